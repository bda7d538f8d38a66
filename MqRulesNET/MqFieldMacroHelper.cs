/*
 * Resolves a field macro to the ID of the matching project field, returned as a string. Initialize
 * wraps the project in a VNProject with a new session, and it must run before ResolveMacro, which
 * reads that project. ResolveMacro removes the optional prefix, looks the name up in the project's
 * fields, and returns the ID, or an empty string when no field matches.
 */
using System;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqRulesNET
{
    /// <summary>
    /// Resolves a field macro (&lt;MqField:name&gt;, or the bare field name) to the ID of that field of the project.
    /// </summary>
    public class MqFieldMacroHelper
    {
        private const string MQ_FIELD_MACRO_PREFIX = "<MqField:";

        private VNProject _project;

        public void Initialize(CMqProject project, IMqCenApp cenApp, object record)
        {
            _project = new VNProject(project, new MqCensusSessionCore(cenApp));
        }

        public string ResolveMacro(string macro)
        {
            try
            {
                // A null macro becomes an empty string rather than throwing.
                string name = (macro ?? "").Trim();
                if (name.StartsWith(MQ_FIELD_MACRO_PREFIX, StringComparison.OrdinalIgnoreCase))
                {
                    // For example, " <MqField:Status> " is trimmed, the prefix is matched without
                    // regard to case and removed, leaving "Status>", and the trailing '>' is cut,
                    // giving "Status". A bare "Status" passes through unchanged.
                    name = name.Substring(MQ_FIELD_MACRO_PREFIX.Length).TrimEnd('>').Trim();
                }
                Field field = _project.Fields.GetField(name);
                return field == null ? "" : field.ID.ToString();
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
