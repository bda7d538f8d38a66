/*
 * Models a project's SLAs. MqSLACol loads the SLA rows of a project from the SLA table in the core
 * tables, sorted by nID, and each MqSLA fills itself through Load(DataRow). CoveredRecords selects
 * from the main table in the primary store using the SLA's condition. DoEscalation takes the SLA
 * record rows whose due time has passed and that are not yet escalated, keeps those whose record
 * is still covered, and writes the escalation values into each one through the project's
 * Record.Update. It then stamps the row's dEscalated time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqRulesNET
{
    /// <summary>
    /// A service level agreement of a project: the records it covers (a condition on the main table), the minutes they
    /// have from their creation, and the field values written to a covered record that is past its limit.
    /// </summary>
    public interface IMqSLA
    {
        string Name { get; }

        void SetEvaluatorEngine(IMqServiceThread engine);

        bool IsActive();

        void DoEscalation(IMqCenApp cenApp, CMqProject project);
    }

    public class MqSLA : IMqSLA, IDataLoadable
    {
        internal const string TBL_SLA = "tblSLA";
        internal const string TBL_SLA_RECORDS = "tblSLARecords";

        /// <summary>
        /// Optional; when it is null, escalation never checks for a stop.
        /// </summary>
        private IMqServiceThread _engine;
        private bool _active;

        public int ID { get; private set; }

        public string Name { get; private set; }

        public string Condition { get; private set; }

        public int Minutes { get; private set; }

        public string Escalation { get; private set; }

        /// <summary>
        /// Maps one row of the SLA table to the properties; it is used when the SLA list is loaded
        /// through the data store.
        /// </summary>
        public void Load(DataRow row)
        {
            ID = VNDataRow.GetL(row, "nID");
            Name = VNDataRow.Get(row, "tName");
            _active = VNDataRow.GetB(row, "fActive");
            Condition = VNDataRow.Get(row, "tWhere");
            Minutes = VNDataRow.GetL(row, "nMinutes");
            Escalation = VNDataRow.Get(row, "tEscalation");
        }

        public void SetEvaluatorEngine(IMqServiceThread engine)
        {
            _engine = engine;
        }

        public bool IsActive()
        {
            return _active;
        }

        /// <summary>
        /// The ids of the project's records that this SLA covers.
        /// </summary>
        internal DataTable CoveredRecords(VNDataStoreCollection dataStores, string mainTable, params string[] fields)
        {
            SQLStatementBuilder sql = new SQLStatementBuilder();
            sql.Select(fields, mainTable);
            // The condition is AND-ed into the WHERE clause as SQL text, so it must be valid
            // against the main table.
            sql.AndToAllWhere(Condition);
            return dataStores.Get((int)VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery(sql).Tables[0];
        }

        /// <summary>
        /// Writes the escalation's field values to each covered record past its due time that this SLA has not escalated yet.
        /// </summary>
        public void DoEscalation(IMqCenApp cenApp, CMqProject project)
        {
            try
            {
                VNDataStoreCollection dataStores = new VNDataStoreCollection(project.GetAllDataStores());
                VNDataStore system = dataStores.Get((int)VNDataStore.DataStoreType.Shared_CoreTables);
                // Reads the main table name from the project row, with the same query as
                // VNProject.MainDataTable.
                string mainTable = MqCenUtils.IfNull(system.ExecuteScalar("SELECT [tMainTable] FROM [tblProjects] WHERE [nID] = " + project.ProjectID));
                // This set filters the due rows to records that still match the condition; a
                // record that stopped matching keeps its row but is not escalated.
                HashSet<int> covered = new HashSet<int>(CoveredRecords(dataStores, mainTable, "nID").Rows.Cast<DataRow>().Select(r => VNDataRow.GetL(r, "nID")));

                // One timestamp serves both as the due cut-off and as the dEscalated stamp, so all
                // records of one run share it.
                DateTime now = DateTime.Now;
                SQLStatementBuilder due = new SQLStatementBuilder();
                due.Select("nRecordID", TBL_SLA_RECORDS);
                due.AddEqualCondition("nSLAID", ID);
                due.AddCondition_IsNull("dEscalated");
                due.AddLTCondition("dDue", now);
                // A null result becomes an empty array, so the loop then runs zero times.
                int[] dueRecords = system.Execute_GetIDs(due) ?? new int[0];

                foreach (int recordID in dueRecords.Where(covered.Contains))
                {
                    // Checked before each record, so a stop ends the run between records. Records
                    // not reached keep a null dEscalated and are found again on the next run.
                    if (_engine != null && !_engine.Running)
                        break;

                    // Copied into locals because Update takes its arguments by reference, so
                    // Escalation and recordID are not changed by it.
                    string values = Escalation;
                    int id = recordID;
                    bool urlDecode = false;
                    project.Record.Update(ref values, ref id, ref urlDecode);

                    SQLStatementBuilder escalated = new SQLStatementBuilder();
                    escalated.Start_Update(TBL_SLA_RECORDS);
                    escalated.AddUpdateSet("dEscalated", now);
                    escalated.AddEqualCondition("nSLAID", ID);
                    escalated.AddEqualCondition("nRecordID", recordID);
                    // The stamp is written only after Update returns. If Update throws, the catch
                    // logs and throws again, this record stays due, and the records after it are
                    // not handled in this run.
                    system.ExecuteNonQuery(escalated);

                    MqEventLog.LogInformation(string.Format("SLA {0} escalated record {1} of {2}", Name, recordID, project.ProjectName));
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }

    /// <summary>
    /// The SLAs of a project, by id.
    /// </summary>
    public class MqSLACol
    {
        /// <summary>
        /// Keyed by SLA ID; Load clears and refills the dictionary.
        /// </summary>
        private readonly Dictionary<int, IMqSLA> _items = new Dictionary<int, IMqSLA>();
        private CMqProject _project;

        /// <summary>
        /// Must run before Load, which reads the project's data stores and ID.
        /// </summary>
        public void Initialize(CMqProject project)
        {
            _project = project;
        }

        public void Load()
        {
            try
            {
                _items.Clear();
                foreach (MqSLA sla in Load(new VNDataStoreCollection(_project.GetAllDataStores()), _project.ProjectID))
                {
                    _items[sla.ID] = sla;
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        internal static List<MqSLA> Load(VNDataStoreCollection dataStores, int projectID)
        {
            SQLStatementBuilder sql = new SQLStatementBuilder();
            sql.SelectAll(MqSLA.TBL_SLA);
            sql.AddEqualCondition("nProjectID", projectID);
            sql.Sort("nID");
            List<MqSLA> slas = new List<MqSLA>();
            dataStores.Get((int)VNDataStore.DataStoreType.Shared_CoreTables).Load(sql, slas);
            return slas;
        }

        public object Keys()
        {
            // A snapshot of the current IDs, returned as an object; each ID is meant to be passed
            // to Item.
            return _items.Keys.ToArray();
        }

        public IMqSLA Item(int key)
        {
            IMqSLA sla;
            // An unknown key gives null.
            return _items.TryGetValue(key, out sla) ? sla : null;
        }
    }
}
