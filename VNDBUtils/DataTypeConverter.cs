/*
 * Maps an application data type, and for numbers a size, to the SQL Server type name that
 * DBTable.GetSQLFieldDefinition puts in an ALTER TABLE clause; types not listed map to an empty
 * string.
 */
namespace VNDBUtils
{
    internal class DataTypeConverter
    {
        public static string ConvertToSQLName(DataType dataType, int size)
        {
            string result = "";

            switch (dataType)
            {
                case DataType.SingleChoice:
                    result = "INT";
                    break;
                case DataType.Number:
                    // Number becomes DECIMAL(14,4) only when the size equals
                    // Field.DataSizeEnum.Double; any other size gives INT.
                    if (size == (int)Field.DataSizeEnum.Double)
                    {
                        result = "DECIMAL(14,4)";
                    }
                    else
                    {
                        result = "INT";
                    }
                    break;
                case DataType.Decimal:
                    result = "DECIMAL(14,4)";
                    break;
                case DataType.Date:
                case DataType.Time:
                case DataType.DateTime:
                    result = "DATETIME";
                    break;
                case DataType.Memo:
                case DataType.MultiChoice:
                case DataType.HTML:
                    result = "NVARCHAR(MAX)";
                    break;
                case DataType.Text:
                case DataType.Password:
                    // No length is set here; DBTable.GetSQLFieldDefinition appends " (size)" for
                    // these two types.
                    result = "NVARCHAR";
                    break;
                case DataType.Currency:
                    result = "MONEY";
                    break;
                case DataType.Boolean:
                    result = "BIT";
                    break;
                // Unlisted types return "", which leaves the column definition without a type.
                default:
                    break;
            }
            return result;
        }
    }
}
