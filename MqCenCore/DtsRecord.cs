using System.Data;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// Base of the classes that stand for one record of a project's main table (tblDts).
    /// </summary>
    public abstract class StdDtsRecordClass<T>
    {
        public int ID { get; set; }
    }

    /// <summary>
    /// One record of a project, read by field name or caption.
    /// </summary>
    public class DtsRecord
    {
        private readonly VNProject _project;
        private readonly DataRow _row;

        public DtsRecord(MqCensusSessionCore session, VNProject project, int id)
        {
            _project = project;
            DataTable record = project.DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery("SELECT * FROM [" + project.MainDataTable + "] WHERE [nID]=" + id).Tables[0];
            _row = record.Rows.Count == 0 ? null : record.Rows[0];
        }

        public object GetFieldValue(string fieldName)
        {
            if (_row == null)
            {
                return null;
            }
            if (!_row.Table.Columns.Contains(fieldName))
            {
                Field field = _project.Fields.GetField(fieldName);
                fieldName = field == null ? fieldName : field.Name;
            }
            return _row.Table.Columns.Contains(fieldName) ? _row[fieldName] : null;
        }
    }
}
