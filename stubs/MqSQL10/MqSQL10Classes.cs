// Stand-in for the MqSQL10 classes: SQL literals for the SQL Server stand-in, and the macro collection's start.
using System;
using System.Globalization;

namespace MqSQL10
{
    public class CMqSQLWhereHelperClass : CMqSQLWhereHelper
    {
        private const int DATA_TYPE_DATE = 8;
        private const int DATA_TYPE_TIME = 101;
        private const int DATA_TYPE_DATETIME = 109;

        public string FormatValue(string strValue, int lngDataType, int lngExecuterProviderType, bool fChoiceFieldsByValue)
        {
            switch (lngDataType)
            {
                case DATA_TYPE_DATE:
                    return "{ts '" + DateTime.Parse(strValue).ToString("yyyy-MM-dd 00:00:00", CultureInfo.InvariantCulture) + "'}";
                case DATA_TYPE_TIME:
                    return "{ts '" + DateTime.Parse(strValue).ToString("1899-12-30 HH:mm:ss", CultureInfo.InvariantCulture) + "'}";
                case DATA_TYPE_DATETIME:
                    return "{ts '" + DateTime.Parse(strValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'}";
                default:
                    return double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out _) ? strValue : "'" + strValue.Replace("'", "''") + "'";
            }
        }
    }

    public class CMqMacroCollectionClass : CMqMacroCollection
    {
        private MqDBTools404.CMqDataStore _macros;

        public void Initialize(ref MqDBTools404.CMqDataStore dsMacros, ref string strProjectFolder, ref object objCenApp)
        {
            _macros = dsMacros;
        }
    }
}
