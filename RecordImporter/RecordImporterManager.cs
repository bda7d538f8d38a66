/*
 * Passes a source table and an import rule to the rule's own import logic, for the project given
 * at construction. Only user rules are handled.
 */
using MqCenCore;
using MqUtilsNET;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;

namespace RecordImporter
{
	public partial class RecordImporterManager
	{
        public RecordImporterManager(VNProject projectImportTo)
        {
            _projectImportTo = projectImportTo;
        }

        /// <summary>
        /// Returns true only for a Users rule whose records imported without an exception.
        /// SetLastRunData runs after ImportRecords, so a failed import leaves the last-run data
        /// unchanged. Other rule types, and any logged exception, give false.
        /// </summary>
        public bool Import(System.Data.DataTable sourceData, ImportRule rule)
        {
            //We recive the records and the Rule
            try
			{
                switch (rule.RuleType)
                {
                    case MqCenCore.ImportRuleDefinition.ImportEntityType.Users:
                        UserImportRule userRule = (UserImportRule)rule;
                        userRule.ImportRecords(sourceData);
                        // This will execute the update of LastRun 
                        userRule.SetLastRunData();
                        return true;
                    default:
                        break;
                }
            }
            catch (Exception e)
			{
                MqEventLog.LogError(e);
            }

			return false;
		}

    }
}
