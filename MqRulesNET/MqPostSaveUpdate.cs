/*
 * Recomputes the SLA due times after a project's records are saved. For each SLA of the project,
 * loaded from the core tables, it reads the nID and creation time of each covered record from the
 * main table in the primary store. It then writes creation plus the SLA's minutes as the due time
 * into the SLA record table, keyed by SLA and record. MqSLA.DoEscalation later reads those due
 * times.
 */
using System;
using System.Data;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqRulesNET
{
    /// <summary>
    /// The updates that follow the saving of a project's records: for each SLA of the project, the due time of each
    /// record it covers (its creation plus the SLA's minutes), which the SLA escalation reads.
    /// </summary>
    public class MqPostSaveUpdate
    {
        public enum cenPostSaveUpdateType
        {
            cenPostSaveTypeAll
        }

        private const string CREATED_FIELD = "dCreated";

        private readonly IMqCenApp _cenApp;

        public MqPostSaveUpdate(IMqCenApp cenApp)
        {
            _cenApp = cenApp;
        }

        public void PostSaveUpdate(VNProject project, cenPostSaveUpdateType type)
        {
            try
            {
                // One collection serves both the SLA lookups in the core tables and the record
                // queries in the primary store.
                VNDataStoreCollection dataStores = new VNDataStoreCollection(project.MqProject.GetAllDataStores());
                VNDataStore system = dataStores.Get((int)VNDataStore.DataStoreType.Shared_CoreTables);
                foreach (MqSLA sla in MqSLACol.Load(dataStores, project.ID))
                {
                    // Only records that currently match the SLA's condition get a due time; rows
                    // for records that no longer match are left as they are.
                    foreach (DataRow record in sla.CoveredRecords(dataStores, project.MainDataTable, "nID", CREATED_FIELD).Rows)
                    {
                        int recordID = VNDataRow.GetL(record, "nID");
                        SQLStatementBuilder update = new SQLStatementBuilder();
                        update.Start_Update(MqSLA.TBL_SLA_RECORDS);
                        // For example, a record created at 09:00 under an SLA of 90 minutes gets
                        // dDue 10:30.
                        update.AddUpdateSet("dDue", VNDataRow.GetD(record, CREATED_FIELD).AddMinutes(sla.Minutes));
                        update.AddEqualCondition("nSLAID", sla.ID);
                        update.AddEqualCondition("nRecordID", recordID);
                        // The update runs first. If it changed no row, the pair has no row yet, so
                        // a row with only the two keys is inserted and the same update runs again
                        // to set dDue. Only dDue is written, so the dEscalated value of an
                        // existing row is kept.
                        if (system.ExecuteNonQuery(update) == 0)
                        {
                            SQLStatementBuilder insert = new SQLStatementBuilder();
                            insert.Start_Insert(MqSLA.TBL_SLA_RECORDS);
                            insert.AddInsertField("nSLAID", sla.ID);
                            insert.AddInsertField("nRecordID", recordID);
                            insert.FinishInsert();
                            system.ExecuteNonQuery(insert);
                            system.ExecuteNonQuery(update);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
