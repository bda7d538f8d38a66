/*
 * Adds and reads records of a named project for a given user. Each call opens a Census session,
 * works on that project's record manager and closes the session in a finally block, so the session
 * closes on success and on failure. Add turns an XML element into the field=value string the
 * record manager takes, while GetInfo passes its arguments straight through. Any exception is
 * wrapped, written to standard error through MqEventLog and thrown again. Every other
 * IMqRecordsMgr member throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using MqWebAdapter.Providers;

namespace MqWebAdapter
{
    /// <summary>
    /// The records manager of the Census web adapter: adds and reads the records of a project by its name, in a session
    /// opened for the given user. A record to add is an XML element whose child elements are its fields and values.
    /// </summary>
    public class MqRecordsMgr : IMqRecordsMgr
    {
        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Records

        public int Add(string strXmlRecord, string strProject, string strUser, string strPassword)
        {
            try
            {
                MqCensusSessionCore session = CensusSessionProvider.Open(strUser, strPassword);
                try
                {
                    // Each direct child becomes name=value with a percent-encoded value, joined by
                    // ';': <r><Name>A;B</Name><Age>5</Age></r> gives "Name=A%3BB;Age=5". The
                    // root's name is ignored, and a child with nested elements contributes all of
                    // its descendant text.
                    string record = string.Join(";", XElement.Parse(strXmlRecord).Elements().Select(e => e.Name.LocalName + "=" + Uri.EscapeDataString(e.Value)));
                    bool urlDecode = true;
                    // Record.Add takes both arguments by ref, hence the locals; urlDecode is true
                    // because the values were percent-encoded above.
                    return session.Projects.Get(strProject).MqProject.Record.Add(ref record, ref urlDecode);
                }
                finally
                {
                    // Closing in finally releases the session even when parsing, the project
                    // lookup or Add throws.
                    session.CloseSession();
                }
            }
            catch (Exception ex)
            {
                // LogError returns the wrapped exception, so it is logged once and then thrown to
                // the caller.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        public string GetInfo(int lngRecordID, string strFieldNames, string strProject, string strUser, string strPassword)
        {
            try
            {
                MqCensusSessionCore session = CensusSessionProvider.Open(strUser, strPassword);
                try
                {
                    // Called through the IMqRecordsMgr interface, which takes the record ID and
                    // the field names by ref.
                    return ((IMqRecordsMgr)session.Projects.Get(strProject).MqProject.Record).GetInfo(ref lngRecordID, ref strFieldNames);
                }
                finally
                {
                    session.CloseSession();
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        #endregion

        /// <summary>
        /// The remaining interface members are not offered by this adapter; each one throws
        /// NotSupportedException.
        /// </summary>
        public void Initialize(ref _IMqCenApp objApp, ref CMqProject objProject) => throw new NotSupportedException();
        public bool SetParseSettings(ref string strDelimiter, ref string strEqualOperator) => throw new NotSupportedException();
        public int Add(ref string strRecordInformation, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave = false) => throw new NotSupportedException();
        public bool Update(ref string strRecordInformations, ref int lngRecordID, ref bool blnUrlDecode, bool blnConvertFieldValuesToUTF16ForSave, bool blnOnlyUpdateIfChanged, ref bool blnRecordUpdated) => throw new NotSupportedException();
        public string GetInfo(ref int lngRecordID, ref string strFieldsName, string strConditionFieldName, object varConditionValue) => throw new NotSupportedException();
        public int AddAttachment(ref int lngRecordID, ref string strFieldName, ref string strRecordInformations, ref bool blnUrlDecode) => throw new NotSupportedException();
        public int RemoveAttachment(ref int lngRecordID, ref string strFieldName, ref string strRecordInformations, ref bool blnUrlDecode) => throw new NotSupportedException();
        public bool CancelNewRecord(ref int lngRecordID) => throw new NotSupportedException();
        public string URLEncode(ref string str) => throw new NotSupportedException();
        public string URLDecode(ref string str) => throw new NotSupportedException();
        public bool CreateHistoryRecord(ref int lngDtsRecordID) => throw new NotSupportedException();
        public string get_FieldAliasTemplate() => throw new NotSupportedException();
        public void set_FieldAliasTemplate(ref string p0) => throw new NotSupportedException();
        public bool DeleteRecord(int lngRecordID, ref bool blnRecycle) => throw new NotSupportedException();
    }
}
