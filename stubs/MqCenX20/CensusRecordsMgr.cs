// Stand-in for the Census records manager (CMqRecordsMgr, IMqRecordsMgr, MqCenInt.IMqERecordsMgr): adds, updates and reads
// the records of a project's main table from "<field ID or name>=<value>;..." strings; GetInfo answers ADO persisted XML.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using MqUtilsNET;

namespace MqCenX20
{
    public class CensusRecordsMgr : CMqRecordsMgr, IMqRecordsMgr
    {
        private CensusProject _project;
        private string _fieldDelimiter = ";";
        private string _valueDelimiter = "=";

        public CensusRecordsMgr()
        {
        }

        internal CensusRecordsMgr(CensusProject project)
        {
            _project = project;
        }

        public void Initialize(ref _IMqCenApp objApp, ref CMqProject objProject)
        {
            _project = (CensusProject)objProject;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Records

        public int Add(ref string strRecordInformation, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave = false)
        {
            Dictionary<string, object> values = Parse(strRecordInformation);
            int id = MqCenUtils.IfNullL(_project.Server.Query(_project.Database, "SELECT MAX(nID) FROM [" + _project.MainTable + "]").Rows[0][0]) + 1;
            values["nID"] = id;
            _project.Server.Execute(_project.Database, "INSERT INTO [" + _project.MainTable + "] (" + string.Join(", ", values.Keys.Select(k => "[" + k + "]")) +
                ") VALUES (" + string.Join(", ", values.Keys.Select((k, i) => "@p" + i)) + ")", values.Values.ToArray());
            return id;
        }

        public bool Update(ref string strRecordInformation, ref int lngRecordID, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave = false)
        {
            Dictionary<string, object> values = Parse(strRecordInformation);
            return _project.Server.Execute(_project.Database, "UPDATE [" + _project.MainTable + "] SET " + string.Join(", ", values.Keys.Select((k, i) => "[" + k + "] = @p" + i)) +
                " WHERE nID = @p" + values.Count, values.Values.Concat(new object[] { lngRecordID }).ToArray()) > 0;
        }

        public bool Update(ref string strRecordInformations, ref int lngRecordID, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave, bool blnOnlyUpdateIfChanged, ref bool blnRecordUpdated)
        {
            blnRecordUpdated = Update(ref strRecordInformations, ref lngRecordID, ref blnUrlDecode);
            return blnRecordUpdated;
        }

        public string GetInfo(ref int lngRecordID, ref string strFieldNames, string strConditionFieldName = null, object varConditionValue = null)
        {
            string[] fields = strFieldNames.Split(new[] { _fieldDelimiter }, StringSplitOptions.RemoveEmptyEntries).Select(ColumnName).ToArray();
            DataTable record = _project.Server.Query(_project.Database, "SELECT " + string.Join(", ", fields.Select(f => "[" + f + "]")) +
                " FROM [" + _project.MainTable + "] WHERE nID = @p0", lngRecordID);
            StringBuilder xml = new StringBuilder("<xml xmlns:s='uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882' xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><s:Schema id='RowsetSchema'><s:ElementType name='row'>");
            foreach (string field in fields)
            {
                xml.Append("<s:AttributeType name='" + SecurityElement.Escape(field) + "'/>");
            }
            xml.Append("</s:ElementType></s:Schema><rs:data>");
            foreach (DataRow row in record.Rows)
            {
                xml.Append("<z:row" + string.Concat(fields.Where(f => !(row[f] is DBNull)).Select(f => " " + f + "='" + SecurityElement.Escape(DisplayValue(f, row[f])) + "'")) + "/>");
            }
            return xml.Append("</rs:data></xml>").ToString();
        }

        public object GetValueOfField(int lngRecordID, string strFieldName)
        {
            DataTable record = _project.Server.Query(_project.Database, "SELECT [" + ColumnName(strFieldName) + "] FROM [" + _project.MainTable + "] WHERE nID = @p0", lngRecordID);
            return record.Rows.Count == 0 ? null : record.Rows[0][0];
        }

        public bool SetParseSettings(ref string strFldDelimiter, ref string strFldValueDelimiter)
        {
            _fieldDelimiter = strFldDelimiter;
            _valueDelimiter = strFldValueDelimiter;
            return true;
        }

        public string URLEncode(ref string str)
        {
            return Uri.EscapeDataString(str);
        }

        public string URLDecode(ref string str)
        {
            return Uri.UnescapeDataString(str);
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Fields

        private Dictionary<string, object> Parse(string recordInformation)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string pair in recordInformation.Split(new[] { _fieldDelimiter }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = pair.IndexOf(_valueDelimiter, StringComparison.Ordinal);
                values[ColumnName(pair.Substring(0, split).Trim())] = Uri.UnescapeDataString(pair.Substring(split + _valueDelimiter.Length));
            }
            return values;
        }

        private DataRow Definition(string field)
        {
            DataTable definition = _project.Server.Query(_project.Server.SystemDB, "SELECT * FROM tblDtsFields WHERE nProjectID = @p0 AND " +
                (int.TryParse(field, out _) ? "nID" : "tName") + " = @p1", _project.ProjectID, field);
            return definition.Rows.Count == 0 ? null : definition.Rows[0];
        }

        private string ColumnName(string field)
        {
            DataRow definition = Definition(field);
            return definition == null ? field : (string)definition["tName"];
        }

        private string DisplayValue(string field, object value)
        {
            DataRow definition = Definition(field);
            if (definition == null || definition["tFieldValuesTable"] is DBNull)
            {
                return Convert.ToString(value);
            }
            string database = _project.Server.Database(Convert.ToInt32(definition["nValueTableDSType"]), _project.ProjectID);
            DataTable choice = _project.Server.Query(database, "SELECT tName FROM [" + definition["tFieldValuesTable"] + "] WHERE nID = @p0", value);
            return choice.Rows.Count == 0 ? Convert.ToString(value) : (string)choice.Rows[0][0];
        }

        #endregion

        public bool Initialize(ref MqDBTools404.CMqDataStoreCollection datDatastores, ref MqDBTools404.CMqFieldCollection fldFieldCollection, ref string strProjectName, ref string strProjectDataFilesLocation) => throw new NotSupportedException();
        public bool CancelNewRecord(ref int lngRecordID) => throw new NotSupportedException();
        public bool CreateHistoryRecord(ref int lngDtsRecordID) => throw new NotSupportedException();
        public int AddAttachment(ref int lngRecordID, ref string strFieldName, ref string strRecordInformation, ref bool blnUrlDecode) => throw new NotSupportedException();
        public int RemoveAttachment(ref int lngRecordID, ref string strFieldName, ref string strAttachmentPath, ref bool blnUrlDecode) => throw new NotSupportedException();
        public string get_FieldAliasTemplate() => throw new NotSupportedException();
        public void set_FieldAliasTemplate(ref string p0) => throw new NotSupportedException();
        public bool DeleteRecord(int lngRecordID, ref bool blnRecycle) => throw new NotSupportedException();
        public int Add(string strXmlRecord, string strProject, string strUser, string strPassword) => throw new NotSupportedException();
        public string GetInfo(int lngRecordID, string strFieldNames, string strProject, string strUser, string strPassword) => throw new NotSupportedException();
    }
}
