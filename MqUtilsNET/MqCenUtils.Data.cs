/*
 * Data-store and ADO helpers: finding a store by type, computing the next ID from a column
 * maximum, closing recordsets and formatting values through MqSQL10.
 */
using System.Linq;
using MqDBTools404;

namespace MqUtilsNET
{
    /// <summary>
    /// Data-store and ADO helpers of MqCenUtils.
    /// </summary>
    public static partial class MqCenUtils
    {
        public static CMqDataStore GetDataStore(CMqDataStoreCollection dataStores, cenDataStoreType dataStoreType)
        {
            // Returns null when no store has the requested type.
            return dataStores.ItemsArray().Cast<CMqDataStore>().FirstOrDefault(d => d.DataStoreType == dataStoreType);
        }

        public static int GetNewID(ADODB.Connection connection, string table, string field, string where = "")
        {
            object affected;
            // The optional where text is added as given, only when it is not empty.
            ADODB.Recordset max = connection.Execute("SELECT MAX(" + BracketString(field) + ") FROM " + BracketString(table) +
                (string.IsNullOrEmpty(where) ? "" : " WHERE " + where), out affected, 0);
            // The next ID is the current maximum plus one: a maximum of 41 gives 42.
            int newID = IfNullL(max.Fields[0]) + 1;
            CloseRecordsetADO(max);
            return newID;
        }

        public static void CloseRecordsetADO(ADODB._Recordset recordset)
        {
            // A null recordset is ignored.
            if (recordset != null)
            {
                recordset.Close();
            }
        }

        public static string FormatValue(string value, int dataType, int providerType, bool choiceFieldsByValue)
        {
            return new MqSQL10.CMqSQLWhereHelperClass().FormatValue(value, dataType, providerType, choiceFieldsByValue);
        }

        private static object FieldValue(object value)
        {
            // ADODB.Field values are unwrapped to their Value. Any other value is returned as it
            // is.
            return value is ADODB.Field ? ((ADODB.Field)value).Value : value;
        }
    }
}
