/*
 * Static readers that pull a typed value out of a DataRow by column name. When the row's table has
 * no such column they return a fixed default: "" for Get, 0 for GetL, a zero-tick DateTime for
 * GetD, false for GetB and 0m for GetC. Columns that exist are converted by the matching
 * MqCenUtils IfNull helper.
 */
using System;
using System.Data;
using MqUtilsNET;

namespace VNDBUtils
{
    public class VNDataRow
    {
        /// <summary>
        /// Any exception, for example from a null row, is treated as a missing column. The getters
        /// then fall back to their defaults instead of throwing.
        /// </summary>
        public static Boolean ColumnExists(DataRow row, string columnName)
        {
            Boolean colExists = false;
            try
            {
                DataColumnCollection drc = row.Table.Columns;
                if (drc.Contains(columnName)) { colExists = true; }
            }
            catch (System.Exception)
            {
                colExists = false;
            }

            return colExists;
        }

        public static String Get(DataRow row, string columnName)
        {
            string newReturn = "";

            if (ColumnExists(row, columnName))
            {
                newReturn = MqCenUtils.IfNull(row[columnName]);
            }
            return newReturn;
        }

        public static Int32 GetL(DataRow row, string columnName)
        {
            int newReturn = 0;

            if (ColumnExists(row, columnName))
            {
                newReturn = MqCenUtils.IfNullL(row[columnName]);
            }
            return newReturn;
            
        }
        public static DateTime GetD(DataRow row, string columnName)
        {
            // new DateTime(0) is midnight on 1 January 0001, the same value as DateTime.MinValue.
            DateTime newReturn = new DateTime(0);

            if (ColumnExists(row, columnName))
            {
                newReturn = MqCenUtils.IfNullDate(row[columnName]);
            }
            return newReturn;
        }

        public static bool GetB(DataRow row, string columnName)
        {
            bool newReturn = false;

            if (ColumnExists(row, columnName))
            {
                newReturn = MqCenUtils.IfNullBoolean(row[columnName]);
            }
            return newReturn;
        }

        public static decimal GetC(DataRow row, string columnName)
        {
            decimal newReturn = 0m;

            if (ColumnExists(row, columnName))
            {
                newReturn = MqCenUtils.IfNullCurrency(row[columnName]);
            }
            return newReturn;
        }
    }
}
