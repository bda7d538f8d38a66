/*
 * Holds one import rule's settings read from a configuration data row, plus its default-value and
 * field-mapping rows from tblImp_DefaultValue and tblImp_MappingField. It also turns a source
 * record into a field-ID=value string, decides whether the rule is due, and writes run totals back
 * to the rule record. Load must run first so that RuleID is set, because both child queries filter
 * on it; the child queries then fill the two lists created in the constructor. ToStringIDs reads
 * MappedFields, ShouldExecute reads Enabled, LastRun and IntervalInHours, and SetLastRunData reads
 * the Total counters. The data-access methods catch exceptions, log them and return normally.
 */
using VNDBUtils;
using MqCenCore;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System;
using System.Data;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MqUtilsNET;
using static MqUtilsNET.MqEventLog;
using VNDBUtils.Sys;

namespace RecordImporter
{
    public abstract partial class ImportRule
    {
        /// <summary>
        /// Column names of a rule row as read by LoadFromDataRow; ImportRuleCollection gathers
        /// every public constant whose name starts with FLD by reflection.
        /// </summary>
        public const string FLD_ID = "nID";
        public const string FLD_NAME = "tName";
        public const string FLD_FILTER = "mFilter";
        public const string FLD_ADDNEW = "bAddNew";
        public const string FLD_SYNC = "bSynch";
        public const string FLD_MAIL_EXT = "nMailExt";
        public const string FLD_IMPORT_AUTH_TYPE = "nImportAuthType";
        public const string FLD_IMPORT_TYPE = "nImportType";
        public const string FLD_PROJECT_ID = "nProjectID";
        public const string FLD_UNIQUE_FIELDS = "tUniqueFields";
        public const string FLD_IMPORT_SRC = "nImportSrc";
        /// <summary>
        /// These four names are looked up as fields of the configuration project in SetLastRunData;
        /// LoadFromDataRow does not read them.
        /// </summary>
        public const string FLD_TOTAL_IMPORTED = "TotalImported";
        public const string FLD_TOTAL_ADDED = "TotalAdded";
        public const string FLD_TOTAL_SYNCHRONIZED = "TotalSynchronized";
        public const string FLD_ERRORS = "Errors";
        /// <summary>
        /// Table names matching the tables queried by GetDefaultValueFields and GetMappedFields.
        /// </summary>
        public const string TBL_IMP_DEFAULT_VALUE = "tblImp_DefaultValue";
        public const string TBL_IMP_MAPPING_FIELD = "tblImp_MappingField";


        /// <summary>
        /// Both lists are created here because GetDefaultValueFields and GetMappedFields only call
        /// Add on them.
        /// </summary>
        public ImportRule()
        {
            DefaultValues = new List <DefaultValueField>();
            MappedFields = new List<MappedField>();
            
        }

        public int AuthID { get; set; }
        public string Name { get; set; }
        public string Filter { get; set; }
        public int AddNew { get; set; }
        public int Synch { get; set; }
        public string MailExt { get; set; }
        public string ExchangeServer { get; set; }
        public int ImportAuthType { get; set; }
        public int SearchType { get; set; }
        public int UseGlobalMappings { get; set; }
        public int TypeProvisioningActions { get; set; }
        public int ImportType { get; set; }
        public int ProjectID { get; set; }
        public string UniqueFields { get; set; }
        public int ImportSrc { get; set; }
        public int ImpADExtras { get; set; }
        public int RuleID { get; set; }
        public MqCenCore.ImportRuleDefinition.ImportEntityType RuleType { get; set; }
        public List<DefaultValueField> DefaultValues { get; set; }
        public List<MappedField> MappedFields { get; set; }
        /// <summary>
        /// DateTime.MinValue is treated by ShouldExecute as never run.
        /// </summary>
        public DateTime LastRun { get; set; }
        public int IntervalInHours { get; set; }
        public string TenantID { get; set; }
        public string ClientID { get; set; }
        public string SecretKey { get; set; }
        public string ADInstance { get; set; }
        public int TotalImported { get; set; }
        public int TotalAdded { get; set; }
        public int TotalSynchronized { get; set; }
        /// <summary>
        /// Written back only when TotalToImport is above zero; see SetLastRunData.
        /// </summary>
        public int Errors { get; set; }
        public bool Enabled { get; set; }
        public int TotalToImport { get; set; }
        
 

        /// <summary>
        /// Copies the row into the properties in order; if a column is missing or a conversion
        /// throws, the catch logs it, and properties after that point keep their previous values.
        /// </summary>
        private void LoadFromDataRow(DataRow dataRow)
        {
            try
            {
                MqEventLog.LogInformation("ImportRule - LoadFromDataRow");
                
                RuleID = dataRow[FLD_ID].IfNullL();
                Name = dataRow[FLD_NAME].IfNull();
                Filter = dataRow[FLD_FILTER].IfNull();
                AddNew = dataRow[FLD_ADDNEW].IfNullL();
                Synch = dataRow[FLD_SYNC].IfNullL();
                MailExt = dataRow[FLD_MAIL_EXT].IfNull();
                ImportAuthType = dataRow[FLD_IMPORT_AUTH_TYPE].IfNullL();
                ImportType = dataRow[FLD_IMPORT_TYPE].IfNullL();
                ProjectID = dataRow[FLD_PROJECT_ID].IfNullL();
                UniqueFields = dataRow[FLD_UNIQUE_FIELDS].IfNull();
                ImportSrc = dataRow[FLD_IMPORT_SRC].IfNullL();
                Enabled = dataRow.GetL(ConfigurationItem.DtsFields.Enabled.Name) == 1;
                LastRun = dataRow.GetD(ConfigurationItem.DtsFields.LastRun.Name);
                IntervalInHours = dataRow.GetL(ConfigurationItem.DtsFields.Interval.Name);
                // RuleType is derived from the same nImportType column as ImportType, through
                // GetRuleType.
                RuleType = GetRuleType(dataRow[FLD_IMPORT_TYPE].IfNullL());
                ClientID = dataRow.Get(ConfigurationItem.DtsFields.ClientID.Name);
                TenantID = dataRow.Get(ConfigurationItem.DtsFields.TenantID.Name);
                SecretKey = dataRow.Get(ConfigurationItem.DtsFields.SecretKey.Name);
                ADInstance= dataRow.Get(ConfigurationItem.DtsFields.ADInstance.Name);
                // The whole object is serialized for the log, but SecretKey is removed first so it
                // is not written out.
                JObject logged = JObject.FromObject(this);
                logged.Remove(nameof(SecretKey));
                MqEventLog.LogInformation(logged.ToString(Formatting.None));


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("LoadFromDataTable: " + exc.ToString());

            }

        }

        /// <summary>
        /// Only the eUser value is recognised; any other number maps to the enum's default (zero)
        /// value.
        /// </summary>
        private MqCenCore.ImportRuleDefinition.ImportEntityType GetRuleType(int idType)
        {
            MqEventLog.LogInformation("ImportRule.GetRuleType = " + idType);
            if (idType == (int)ImportRuleDefinition.ImportEntityType.eUser)
            {
                return ImportRuleDefinition.ImportEntityType.eUser;
            }
            else
            {
                return default(ImportRuleDefinition.ImportEntityType);
            }
        }

        /// <summary>
        /// Virtual so a derived rule can load extra columns, presumably after calling this base
        /// version.
        /// </summary>
        public virtual void Load(DataRow dataRow)
        {
            LoadFromDataRow(dataRow);
        }

        /// <summary>
        /// Appends one DefaultValueField per tblImp_DefaultValue row whose nID equals RuleID, so
        /// RuleID must already be loaded. The list is not cleared, so a second call adds the same
        /// rows again. Nothing happens when _projectTarget is null.
        /// </summary>
        public void GetDefaultValueFields()
        {
            try
            {

                if (_projectTarget != null)
                {

                    // The rule tables are read from the RecordsConfiguration project's collection
                    // data store.
                    VNProject projLookupTables = _projectTarget.Session.Projects.Get(VNProject.ProjTemplate.RecordsConfiguration);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT [tInternalFieldName],[tInternalTableName],[nInternalDSID]");
                    sb.Append(",[tDefaultValue],[tConditionField],[tConditionValue]" );
                    sb.Append(",[nFieldID]");
                    sb.Append(",[nConditionIndex],[nCVLookupMode");
                    sb.Append("] FROM [tblImp_DefaultValue] WHERE nID = " + RuleID);
                    MqEventLog.LogInformation("GetDefaultValueFields: SQL=" + sb.ToString());
                  
                    using (DataTable dt = projLookupTables.DataStore(VNDataStore.DataStoreType.ProjectCollection).ExecuteQuery(sb.ToString()).Tables[0])
                    {
                        foreach (DataRow r in dt.Rows)
                        {
                            DefaultValueField field = new DefaultValueField();
                            // ToString on a DBNull column yields an empty string, so null columns
                            // become "" rather than null.
                            field.InternalFieldName = r["tInternalFieldName"].ToString();
                            field.InternalTableName = r["tInternalTableName"].ToString();
                            field.InternalDSID = r["nInternalDSID"].ToString();
                            field.DefaultValue = r["tDefaultValue"].ToString();
                            field.ConditionField = r["tConditionField"].ToString();
                            field.ConditionValue = r["tConditionValue"].ToString();
                            field.ConditionIndex = r["nConditionIndex"].ToString();
                            field.CVLookupMode = r["nCVLookupMode"].ToString();
                            field.FieldID = r["nFieldID"].ToString().IfNullL();
                            
                            DefaultValues.Add(field);
                        }
                    }
                }


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("GetDefaultValueFields: " + exc);
            }
        }

        /// <summary>
        /// Works the same way as GetDefaultValueFields, but reads tblImp_MappingField into
        /// MappedFields. It also appends without clearing and needs RuleID and _projectTarget.
        /// </summary>
        public void GetMappedFields()
        {
            try
            {

                if (_projectTarget != null)
                {

                    VNProject projLookupTables = _projectTarget.Session.Projects.Get(VNProject.ProjTemplate.RecordsConfiguration);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(" SELECT [tInternalFieldName],[tInternalTableName],[nInternalDSID]");
                    sb.Append(",[tExternalFieldName],[nValueTableID],[tExternalFieldFormat]");
                    sb.Append(",[bForeignKey],[bSyncOnlyNewRecord],[nCVLookupMode]");
                    sb.Append(",[nFieldID] ");
                    sb.Append(" FROM [tblImp_MappingField]  WHERE nID = " + RuleID);
                    MqEventLog.LogInformation("GetMappedFields:  SQL=" + sb.ToString());
                    using (DataTable dt = projLookupTables.DataStore(VNDataStore.DataStoreType.ProjectCollection).ExecuteQuery(sb.ToString()).Tables[0])
                    {
                        foreach (DataRow r in dt.Rows)
                        {
                            MappedField field = new MappedField();
                            field.InternalFieldName = r["tInternalFieldName"].ToString();
                            field.InternalTableName  = r["tInternalTableName"].ToString();
                            field.InternalDSID       = r["nInternalDSID"].ToString();
                            field.ExternalFieldName  = r["tExternalFieldName"].ToString();
                            field.ValueTableID       = r["nValueTableID"].ToString();
                            field.ExternalFieldFormat = r["tExternalFieldFormat"].ToString();
                            field.ForeignKey         = r["bForeignKey"].ToString();
                            field.SyncOnlyNewRecord  = r["bSyncOnlyNewRecord"].ToString();
                            field.CVLookupMode       = r["nCVLookupMode"].ToString();
                            field.FieldID = r["nFieldID"].ToString().IfNullL();
                            MappedFields.Add(field);
                        }
                    }
                }


            }
            catch (Exception exc)
            {
                MqEventLog.LogError("GetMappedFields: " + exc);
            }
        }

        /// <summary>
        /// Convierte la fila de excel en una cadena para importar a Vellera.
        /// </summary>
        public string ToStringIDs(DataRow record, VNProject project)
        {
            // One slot is reserved per mapped field. Slots left unfilled stay null, and
            // string.Join renders them as empty. For example, with three mapped fields and two
            // matching columns the result is "a=x;b=y;".
            string[] str = new string[this.MappedFields.Count];
            try
            {
                VNString cls = new MqUtilsNET.VNString();
                Field mapField;
                int count = 0;

                
                // Output order follows the record's column order, not the order of MappedFields.
                foreach (DataColumn column in record.Table.Columns)
                {
                    // Columns are matched to mappings by external name, ignoring case under the
                    // current culture. A column with no mapping, or whose FieldID is not a field
                    // of the project, is skipped.
                    MappedField f = this.MappedFields.FirstOrDefault(m => m.ExternalFieldName.Equals(column.ColumnName, StringComparison.CurrentCultureIgnoreCase));

                    if (f != null && project.Fields.GetField(f.FieldID) != null)
                    {

                        mapField = project.Fields.GetField(f.FieldID);
                        // Each value is encoded with PropStringEncode before being joined, so the
                        // pair becomes fieldID=encodedValue.
                        str[count] = mapField.ID + "=" + VNString.PropStringEncode(record[column.ColumnName].ToString());
                        count++;
                    }
                }
            }
            catch (Exception exc)
            {
                MqEventLog.LogError("ToStringIDs:" + exc);
            }
            // If an exception stops the loop, the pairs built so far are still joined and
            // returned.
            return string.Join(";", str);
        }

        /// <summary>
        /// Builds a fieldID=value; string for the run statistics and saves it to the rule's own
        /// record (recordID = RuleID). Each statistic is included only when its field exists in the
        /// configuration project. Does nothing when _session is null.
        /// </summary>
        public void SetLastRunData()
        {
           string lastRunData = string.Empty;
            
            try
            {
                
                if (_session != null)
                {
                    MqEventLog.LogInformation("ImportRule.SetLastRunData Start ");
                    VNProject project = _session.Projects.Get(VNProject.ProjTemplate.RecordsConfiguration);
                    Field f = project.Fields.GetField(ConfigurationItem.DtsFields.LastRun);
                    if (f != null)
                    {
                        // The timestamp uses DateTime.Now formatted with the current culture.
                        lastRunData = lastRunData + f.ID + "=" + DateTime.Now.ToString() + ";";
                        f = null;
                    }
                    f = project.Fields.GetField(FLD_TOTAL_ADDED, TableRelationshipType.Direct);
                    if (f != null)
                    {
                        lastRunData = lastRunData + f.ID + "=" + TotalAdded + ";";
                        f = null;
                    }

                    f = project.Fields.GetField(FLD_TOTAL_SYNCHRONIZED, TableRelationshipType.Direct);
                    if (f != null)
                    {
                        lastRunData = lastRunData + f.ID + "=" + TotalSynchronized + ";";
                        f = null;
                    }

                    f = project.Fields.GetField(FLD_TOTAL_IMPORTED, TableRelationshipType.Direct);
                    if (f != null)
                    {
                        // The imported total is computed as TotalAdded + TotalSynchronized rather
                        // than taken from TotalImported. For example, 3 added and 5 synchronized
                        // store 8.
                        int total_imported = TotalAdded + TotalSynchronized;
                        lastRunData = lastRunData + f.ID + "=" + total_imported + ";";
                        f = null;
                    }
                    f = project.Fields.GetField(FLD_ERRORS, TableRelationshipType.Direct);
                    // Errors are written only when TotalToImport is positive, so a run with
                    // nothing to import leaves the stored error count unchanged.
                    if (f != null && TotalToImport>0)
                    {
                        lastRunData = lastRunData + f.ID + "=" + Errors + ";";
                        }
                    MqEventLog.LogInformation("ImportRule.SetLastRunData To save:\n" + lastRunData);

                    // The save is skipped when none of the fields were found.
                    if (!string.IsNullOrEmpty(lastRunData))
                    {
                        string values = lastRunData;
                        int recordID = RuleID;
                        bool added = false;
                        project.MqProject.Record.Update(ref values, ref recordID, ref added, false);
                    }

                }




            }
            catch (Exception exc)
            {
                MqEventLog.LogError("SetLastRun:" + exc);
            }
        }

        /// <summary>
        /// Returns true only for an enabled rule that has never run, or whose elapsed minutes since
        /// LastRun exceed IntervalInHours * 60. For example, with a 24-hour interval and a last run
        /// 25 hours ago, 1500 &gt; 1440 gives true. With an interval of 0, any positive elapsed
        /// time qualifies.
        /// </summary>
        public bool ShouldExecute()
        {
            bool ret = false;

            try
            {
                if (Enabled)
                {
                    TimeSpan d = DateTime.Now - this.LastRun;
                    Double TotalMinutes = d.TotalMinutes;
                    MqEventLog.LogInformation("GetRuleToExecute:Now= " + DateTime.Now + "Last Run= " + this.LastRun + " Difference =" + TotalMinutes,  MqEventLog.EventLogLevel.Log_ImportDriver);

                    if (this.LastRun == DateTime.MinValue) //No lo ha ejecutado nunca
                    {
                        ret = true;
                    }
                    if (TotalMinutes > (IntervalInHours * 60)) ret = true;


                }

            }
            catch (Exception exc)
            {
                MqEventLog.LogError(exc);

            }

            return ret;

        }
    }
}
