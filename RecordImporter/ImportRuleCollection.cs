/*
 * Builds the import rules for one source system. It selects the rows of the RecordsConfiguration
 * project's main table whose nImportSrc equals the source type, and turns each row into a
 * UserImportRule. Each rule then loads its own columns, default values and field mappings before
 * being cast to T and added. An entity type other than eUser or eAsset yields an empty list. The
 * reflection helpers collect ImportRule's FLD column-name constants as plain strings.
 */
using MqCenCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MqUtilsNET;
using VNDBUtils;
using System.Reflection;
namespace RecordImporter
{
    public class ImportRuleCollection
    {
        #region Privados
        private string[] GetSelectFieldNamesForQuery()
        {

            string[] names = new string[0];
            try
            {
              
                names = GetFieldNamesFromType(typeof(ImportRule));


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("RuleCollection.GetSelectFieldNamesForQuery: " + exc);
            }
            return names;
        }
        /// <summary>
        /// Returns the constant's string value, or an empty string for a constant that is not a
        /// string.
        /// </summary>
        private static string GetFieldValue(FieldInfo obj)
        {
            string strValue = string.Empty;
            if (obj.FieldType == typeof(string))
            {
                strValue = (string)obj.GetRawConstantValue();

            }
            return strValue;
        }
        #endregion Privados

        #region Publicos

        /// <summary>
        /// Errors are logged rather than thrown. If, for example, T cannot hold a UserImportRule,
        /// the cast fails and the rules added before that point are returned.
        /// </summary>
        public List<T> Load<T>(ImportRuleDefinition.ImportEntityType entityType, ImportRuleDefinition.SourceSystemType sourceType, MqCensusSessionCore session) where T : ImportRule
        {

            List<T> lstRules = new List<T>();
            try
            {

                ImportRule rule = null;

                VNProject projRules = session.Projects.Get(VNProject.ProjTemplate.RecordsConfiguration);
                SQLStatementBuilder sb = new SQLStatementBuilder();
                sb.SelectAll(projRules.MainDataTable);

                sb.AddEqualCondition("nImportSrc", (int)sourceType);
                // A null result leaves the list empty.
                DataTable QueryResults = projRules.Records.Get(sb);

                if (QueryResults != null)
                {


                    switch (entityType)
                    {

                        case ImportRuleDefinition.ImportEntityType.eUser:
                            MqEventLog.LogInformation("RuleCollection.Load Rules of type Import People: " + QueryResults.Rows.Count);
                            foreach (DataRow Row in QueryResults.Rows)
                            {
                                // Load must precede the two child queries, because they filter on
                                // the RuleID it sets.
                                rule = new UserImportRule(session);
                                rule.Load(Row);
                                rule.GetDefaultValueFields();
                                rule.GetMappedFields();
                                lstRules.Add((T)rule);
                                MqEventLog.LogInformation("ImportRuleCollection.Load Added Rule ID = " + rule.RuleID + " of type People");
                            }

                            break;


                        case ImportRuleDefinition.ImportEntityType.eAsset:
                            MqEventLog.LogInformation("ImportRuleCollection.Load Rules of type Import Assets, Count: " + QueryResults.Rows.Count);
                            foreach (DataRow Row in QueryResults.Rows)
                            {
                                rule = new UserImportRule(session);
                                rule.Load(Row);
                                rule.GetDefaultValueFields();
                                rule.GetMappedFields();
                                lstRules.Add((T)rule);
                                MqEventLog.LogInformation("ImportRuleCollection.Load Added Rule ID = " + rule.RuleID + " of type Assets");
                            }

                            break;

                    }

                }


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("GetRules" + exc);
            }
            return lstRules;

        }

        /// <summary>
        /// Keeps public static const fields (literal and not readonly) whose names start with FLD,
        /// including inherited ones, and returns their values. For example, FLD_ID yields "nID",
        /// while the TBL_ constants are excluded.
        /// </summary>
        private string[] GetFieldNamesFromType(Type type)
        {

            Func<FieldInfo, bool> isFieldNameConstant = fi => (((fi.IsLiteral) && (!fi.IsInitOnly)) && (fi.Name.StartsWith("FLD")));
            return type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Where(isFieldNameConstant).Select(x => GetFieldValue(x)).ToList().ToArray();

        }
        #endregion Publicos
    }
}
