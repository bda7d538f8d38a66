/*
 * Turns a DataTable into delimited text, with an optional header row of column names. Each value
 * goes through VNString.QuoteValue with the wrap string, and values are joined by the column
 * delimiter. Every row, including the last, ends with the row delimiter.
 */
using System;
using System.Data;
using System.Linq;

namespace VNDBUtils
{
    internal class VNDataSet
    {
        public static string ToCSV(DataTable sourceTable, Boolean includeHeaders, String sRowDelim, String sColDelim, string sValWrapChar)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            String[] colNames;

            if (includeHeaders)
            {
                colNames = (from c in sourceTable.Columns.OfType<DataColumn>()
                            select MqUtilsNET.VNString.QuoteValue(c.ColumnName, sValWrapChar)).ToArray();
                sb.Append(string.Join(sColDelim, colNames) + sRowDelim);
            }

            string csvLine = null;

            foreach (DataRow row in sourceTable.Rows)
            {
                // DBNull values become empty strings through ToString before they are quoted.
                csvLine = string.Join(sColDelim, row.ItemArray.Select(field => MqUtilsNET.VNString.QuoteValue(field.ToString(), sValWrapChar)).ToArray());
                sb.Append(csvLine + sRowDelim);
            }

            return sb.ToString();
        }
    }
}
