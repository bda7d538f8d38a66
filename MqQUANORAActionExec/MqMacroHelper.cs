/*
 * Replaces field macros in a text with values from one project record, or with values supplied by
 * a caller. ResolveMacros collects the distinct field names, fetches them in one GetInfo call, and
 * transforms each value, URL-encoding it if asked. ReplaceFieldMacros is also called with other
 * value sources.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MqCenX20;
using MqUtilsNET;

namespace MqQUANORAActionExec
{
    public partial class MqMacroHelper
    {
        /// <summary>
        /// Escapes the prefix so it matches literally, then captures everything up to the first
        /// '&gt;' as the field name, ignoring case.
        /// </summary>
        private static readonly Regex FIELD_MACRO = new Regex(Regex.Escape(Constants.MQ_FIELD_MACRO_PREFIX) + "([^>]+)>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Replaces each field macro (&lt;MqField:Name&gt;) of a text with the value of that field of the record, after the
        /// transformations of the field (tblFieldMacroTransf).
        /// </summary>
        public string ResolveMacros(string text, bool urlEncode, int recordID, MqCenX20.CMqProject project, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                // Text without macros skips the setup and the record query. A null text comes back
                // as "".
                if (string.IsNullOrEmpty(text) || !FIELD_MACRO.IsMatch(text))
                {
                    return text ?? "";
                }
                InitializeMacroCollection(project, cenApp);
                // Duplicates are dropped, so a text using A, B, A requests "A;B" and each field is
                // read once.
                string fields = string.Join(";", FIELD_MACRO.Matches(text).Cast<Match>().Select(m => m.Groups[1].Value).Distinct());
                ADODB.Recordset record = new MqXMLHelper().XMLStringToRecordset(((IMqRecordsMgr)project.Record).GetInfo(ref recordID, ref fields));
                return ReplaceFieldMacros(text, f =>
                {
                    // If the record is not found (EOF), each macro gets "" before TransformField
                    // runs.
                    string value = TransformField(f, record.EOF ? "" : MqCenUtils.IfNull(GetFieldValue(record, f)), project);
                    return urlEncode ? MqCenUtils.URLEncode(value) : value;
                });
            }
            catch (Exception ex)
            {
                // Logs the error and rethrows it wrapped, so the caller still sees the failure.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        internal static string ReplaceFieldMacros(string text, Func<string, string> fieldValue)
        {
            return FIELD_MACRO.Replace(text, m => fieldValue(m.Groups[1].Value));
        }
    }
}
