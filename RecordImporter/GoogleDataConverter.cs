using System;
using System.Globalization;
using MqCenCore;
using VNDBUtils;

namespace RecordImporter
{
    /// <summary>
    /// The conversions of Google Workspace (Admin Directory) values to the fields of the Census project they go to:
    /// a property goes to the field of its name, dates in the Census form, yes/no as 1/0.
    /// </summary>
    public class GoogleDataConverter : IDataFieldConverter
    {
        private readonly VNProject _project;

        public GoogleDataConverter(VNProject project, MqCensusSessionCore session)
        {
            _project = project;
        }

        public string FieldName(string propertyName)
        {
            // A property with no field of the same name in the project returns null and is not
            // imported.
            return _project.Fields.GetField(propertyName)?.Name;
        }

        public string Value(string fieldName, object value)
        {
            // GetField is expected to find the field here, because fieldName came from FieldName.
            switch (_project.Fields.GetField(fieldName).DataType)
            {
                case DataType.Date:
                    return Convert.ToDateTime(value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case DataType.DateTime:
                    return Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                case DataType.Boolean:
                    // Any value Convert.ToBoolean accepts works here, e.g. true or "True" gives
                    // "1".
                    return Convert.ToBoolean(value) ? "1" : "0";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
