/*
 * Runs one unattended pass over employee jobs, resources and workflow actions. It marks jobs whose
 * end date and time have passed as terminated and queues deprovisioning actions for those
 * employees' resources. It then loads the action collection, refreshes the actions that are
 * executing, and starts pending actions whose predecessor is complete and whose earliest start has
 * arrived. Last, it moves resources to provisioned or terminated once none of their queued actions
 * is incomplete. Actions are queued as rows in tblActionExec keyed by tblDts action IDs, and the
 * execution status column of that table is later read back. Most methods log and swallow their own
 * exceptions, so one failing step usually lets the rest of the pass continue.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

using ADODB;

using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;
using MqDBTools404;

namespace MqQUANORAActionExec
{
    [ComVisible(true)]
    public partial class MqQUANORAActionExec: IMqQUANORAActionExec
    {
        private const string ACTIONS_PROJECT_NAME = "Actions";
        private const int USERS_PROJECT_ID = 8;
        /// <summary>
        /// Project ID that must exist in cenApp.Projects before SetResourceProvisionedStatus
        /// changes any resource status; it is copied to a local there because Exists takes it by
        /// ref.
        /// </summary>
        private const int RESOURCE_PROJECT_ID = 15;

        /// <summary>
        /// Entry point for one pass. The order matters: terminated employees are handled first,
        /// then expired assets and pending asset requests, then the collection is loaded and
        /// updated before new actions are started. Resource statuses are settled last, so they
        /// reflect what this pass queued and completed.
        /// </summary>
        public void PerformActions(MqCenX20.CMqProject actionsMqProject, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                MqEventLog.LogInformation("PerformActions Start", MqEventLog.EventLogLevel.HIGH);

                MqCensusSessionCore sessionCore = new MqCensusSessionCore();
                // Logon details for the service account come from the file that
                // VNLogonInfoFile.GetServiceLogonInfoFile names, and supply the user and session
                // file for the trusted session.
                VNLogonInfoFile logonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());

                // If the trusted session cannot be opened, the whole pass is skipped and only the
                // start and end log entries are written.
                if (sessionCore.OpenTrustedSession(logonInfo.User, logonInfo.CenSessionFile, "TRUSTED_SESSION_KEY_PLACEHOLDER"))
                {
                    VNProject vnActionsProject = sessionCore.OpenProject(VNProject.ProjTemplate.ACTIONS);

                    MqActionCol actions = new MqActionCol();
                    // These five locals are filled by GetConnectionSettings through ref parameters
                    // and then passed unchanged to the ticket handlers for updating and starting
                    // actions.
                    string sessionInfo = "";
                    string hdProject = ""; //Project ID of the helpdesk project
                    string cmProject = ""; //Project ID of the change management project
                    string userName = "";
                    string password = "";


                    //this has to happen after sessionCore.OpenProject() because it uses sessionCore.VNLogonInfo
                    MqEventLog.LogInformation("Call Get Connection Settings", MqEventLog.EventLogLevel.HIGH);
                    // GetConnectionSettings rethrows its failures, so a problem reading these
                    // settings lands in the catch below and skips every later step of this pass.
                    GetConnectionSettings(sessionCore.DataStore(VNDataStore.DataStoreType.LICENSE).MQDataStore, ref sessionInfo, ref hdProject, ref cmProject, ref userName, ref password);

                    MqEventLog.LogInformation("GetConnectionSettings: " + sessionInfo + ", " + hdProject + ", " + userName, MqEventLog.EventLogLevel.MEDIUM);


                    //handle resources for terminated employees
                    CheckForNewlyTerminatedEmployees(cenApp, vnActionsProject.DataStore(VNDataStore.DataStoreType.RESOURCES).MQDataStore, vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore, sessionCore.DataStore(VNDataStore.DataStoreType.USERS).MQDataStore);

                    // Runs TriggerActions on the open session before the action collection is
                    // loaded below.
                    ExpiredAssets expiredAssets = new ExpiredAssets();

                    expiredAssets.TriggerActions(sessionCore);

                    MqEventLog.LogInformation("Call Handle Action Request Assets", MqEventLog.EventLogLevel.HIGH);
                    VNAssetMgr assetMgr = new VNAssetMgr();
                    // Pending asset requests are handled with the same session, also before the
                    // collection is loaded.
                    assetMgr.HandlePendingRequests(sessionCore);

                    MqEventLog.LogInformation("Call Load of Actions", MqEventLog.EventLogLevel.HIGH);
                    // The collection is loaded only after the termination step and the asset steps
                    // above have run in this pass.
                    actions.Load("", vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS), vnActionsProject.DataStore(VNDataStore.DataStoreType.USERS));


                    MqEventLog.LogInformation("Call Update Active Actions", MqEventLog.EventLogLevel.HIGH);
                    // Executing actions are refreshed before any new ones are started. A manual
                    // action marked complete here is already complete in the same collection
                    // object, so StartNextActions can start its successor in this same pass.
                    UpdateActiveActions(actions, vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore, vnActionsProject, userName, password, sessionInfo, hdProject, cmProject, cenApp);

                    MqEventLog.LogInformation("Call Start Next Actions", MqEventLog.EventLogLevel.HIGH);
                    // StartNextActions gets the CMqProject wrapped by the VNProject, because it
                    // looks up the license data store through that project's data stores.
                    StartNextActions(cenApp, actions, vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore, vnActionsProject.MqProject, userName, password, sessionInfo, hdProject, cmProject);

                    MqEventLog.LogInformation("Call Set Assets Provisioned Status", MqEventLog.EventLogLevel.HIGH);
                    // An employee ID of 0 means no employee filter, so every qualifying resource
                    // that is not yet provisioned, terminated or terminating is checked for
                    // promotion to provisioned.
                    SetResourceProvisionedStatus(cenApp, vnActionsProject.DataStore(VNDataStore.DataStoreType.RESOURCES).MQDataStore, vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore, actionEventType.provisioning , 0);//unterminated
                    MqEventLog.LogInformation("Call Set Assets De-provisioned Status", MqEventLog.EventLogLevel.HIGH);
                    // With deprovisioning, only resources in TERMINATING status are checked, and
                    // they move to TERMINATED once their actions are all complete.
                    SetResourceProvisionedStatus(cenApp, vnActionsProject.DataStore(VNDataStore.DataStoreType.RESOURCES).MQDataStore, vnActionsProject.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore, actionEventType.deprovisioning, 0);//terminated

                    vnActionsProject.Close();

                    sessionCore.CloseSession();
                }

                MqEventLog.LogInformation("PerformActions End", MqEventLog.EventLogLevel.HIGH);
            }
            catch (Exception ex)
            {
                // Any exception that escapes a step, such as one rethrown by
                // GetConnectionSettings, ends the pass here and is logged as wrapped.
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Queues every tblDts action whose Employee_ID matches and whose Event_Type equals the
        /// given type. Nothing happens when either data store is null or no action matches.
        /// resourcesDat is only null-checked and not otherwise read here.
        /// </summary>
        [ComVisible(true)]
        public void AddActionsToBeExecuted(MqDBTools404.CMqDataStore resourcesDat, MqDBTools404.CMqDataStore actionsDat, int employeeID, actionEventType type, IMqCenApp cenApp)
        {
            try
            {
                MqEventLog.LogInformation("In AddActionsToBeExecuted", MqEventLog.EventLogLevel.MEDIUM);
                if (resourcesDat != null && actionsDat != null)
                {
                    //find the action IDs for the employee
                    string actionIDs = GetActionIDs(employeeID, type, actionsDat);
                    MqEventLog.LogInformation("actionIDs=" + actionIDs, MqEventLog.EventLogLevel.MEDIUM);
                    // GetActionIDs returns an empty string both when no action matches and when
                    // its query fails, so either case queues nothing.
                    if (actionIDs != "")
                    {
                        // The license data store is needed because AddActionsToExecTable reads the
                        // configured pending execution status from it.
                        MqDBTools404.CMqDataStore licDB = MqCenUtils.GetDataStore(cenApp.DataStores, cenDataStoreType.ddtLicense);
                        AddActionsToExecTable(actionsDat, actionIDs, licDB);
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Queues the actions linked to one resource that have the given event type. A
        /// resourceStatus of 0 takes every linked action; any other value takes them only while the
        /// resource row has that status. For deprovisioning, the resource moves to TERMINATING when
        /// something was queued, or straight to TERMINATED when nothing matched. Provisioning with
        /// no match leaves the status unchanged.
        /// </summary>
        [ComVisible(true)]
        public void AddActionsToBeExecutedByResource(MqDBTools404.CMqDataStore resourcesDat, MqDBTools404.CMqDataStore actionsDat, int resourceID, int resourceStatus, actionEventType type, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                if (resourcesDat != null && actionsDat != null)
                {
                    //find the action IDs for the employee
                    string actionIDs = GetActionIDsByResource(resourceID, resourceStatus, type, resourcesDat, actionsDat);
                    if (actionIDs != "")
                    {
                        MqDBTools404.CMqDataStore licDB = MqCenUtils.GetDataStore(cenApp.DataStores, cenDataStoreType.ddtLicense);
                        AddActionsToExecTable(actionsDat, actionIDs, licDB);
                        if (type == actionEventType.deprovisioning)
                        {
                            // TERMINATING is the state that the deprovisioning call of
                            // SetResourceProvisionedStatus looks for later, so this resource is
                            // promoted to TERMINATED once all its queued actions are complete.
                            SetResourceStatus(resourceID, (int)MqCenCore.VNResource.Status.TERMINATING, cenApp);//Terminating
                        }
                    }
                    else if (type == actionEventType.deprovisioning)
                    {
                        SetResourceStatus(resourceID, (int)MqCenCore.VNResource.Status.TERMINATED, cenApp);//Terminated, there are no actions so there is nothing to do
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// First marks overdue jobs as terminated, then walks every terminated job row. For an
        /// employee who still has another active job, only the resources tied to this job's
        /// position, and to the title, department or unit values no other active job shares, are
        /// deprovisioned. Otherwise every deprovisioning action of the employee is queued and the
        /// employee is marked terminated. Each processed employee's resources are then checked for
        /// promotion to TERMINATED.
        /// </summary>
        private void CheckForNewlyTerminatedEmployees(MqCenX20.IMqCenApp cenApp, MqDBTools404.CMqDataStore resourcesDat, MqDBTools404.CMqDataStore actionsDat, MqDBTools404.CMqDataStore usersDB)
        {
            try
            {
                MqEventLog.LogInformation("In CheckForNewlyTerminatedEmployees", MqEventLog.EventLogLevel.MEDIUM);

                //Mark any jobs where the Employee's termination date has passed and its Employment status is not already set to terminated
                SetStatusForTerminatedEmployeeJobs(cenApp, usersDB);

                // The query returns all terminated job rows, not just new ones, so the same
                // employees are processed again on every pass. Repeats do not duplicate work,
                // because AddActionsToExecTable skips actions that already have a tblActionExec
                // row.
                ADODB.Recordset rsTerm = GetRecentlyTerminatedEmployees(usersDB, cenApp);

                while (!rsTerm.EOF)
                {
                    DateTime terminationDate = MqCenUtils.MergeDateAndTime(MqCenUtils.IfNullDate(rsTerm.Fields["End_Date"]),
                                                    MqCenUtils.IfNullDate(rsTerm.Fields["End_Time"]));

                    // The end date and end time are merged into a single instant. For example, an
                    // end of today 09:00 with the clock at 10:30 gives 5400 seconds, which is
                    // positive, so the row is handled; a row with a future end gives a negative
                    // value and is left for a later pass.
                    TimeSpan t = DateTime.Now.Subtract(terminationDate);
                    if (t.TotalSeconds > 0)//has grace period passed
                    {
                        // The nID column of the job table is used as the employee ID here and in
                        // the other job-table queries.
                        int employeeID = MqCenUtils.IfNullL(rsTerm.Fields["nID"]);
                        // The current row is already TERMINATED, so this test is true only when
                        // the employee has some other job row that is null or not terminated. If
                        // the check fails, it returns false, and the employee takes the
                        // full-termination branch.
                        if (EmployeeHasActiveJobs(employeeID, usersDB, cenApp))
                        {
                            //find the role
                            int roleID = MqCenUtils.IfNullL(rsTerm.Fields["Job_Position"]);
                            //terminate all resources for the employee for the given role
                            TerminateJobResources(resourcesDat, actionsDat, employeeID, roleID, cenApp);

                            // Each field is tested on its own. If another active job shares
                            // Department 12, resources tied to role 12 are kept, while those tied
                            // to this job's Job_Title and Unit values are still deprovisioned. All
                            // of these IDs are matched against the single nRoleID column of
                            // tblEmpRes.
                            string[] roleFields = new string[] { "Job_Title", "Department", "Unit" };
                            foreach (string roleField in roleFields)
                            {
                                int roleFieldID = MqCenUtils.IfNullL(rsTerm.Fields[roleField]);
                                if (!EmployeeHasOtherJobsSameRole(employeeID, roleFieldID, roleField, usersDB, cenApp))
                                {
                                    //terminate all resources for the employee for the given role field
                                    TerminateJobResources(resourcesDat, actionsDat, employeeID, roleFieldID, cenApp);
                                }
                            }
                        }
                        else
                        {
                            //flag any resources for execution
                            AddActionsToBeExecuted(resourcesDat, actionsDat, employeeID, actionEventType.deprovisioning, cenApp);
                            //set the employee email/logon to empty
                            SetEmployeeTerminated(employeeID, cenApp);
                        }
                        //now check the state of the resources
                        SetResourceProvisionedStatus(cenApp, resourcesDat, actionsDat, actionEventType.deprovisioning, employeeID);//terminated
                    }
                    rsTerm.MoveNext();
                }
                MqCenUtils.CloseRecordsetADO(rsTerm);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Sets Employment_Status to TERMINATED on every job row whose end date and time lie before
        /// now and that is not already terminated. Returns true even when nothing matched or the
        /// date could not be formatted, and returns false only after an exception.
        /// </summary>
        private bool SetStatusForTerminatedEmployeeJobs(MqCenX20.IMqCenApp cenApp, MqDBTools404.CMqDataStore usersDB)
        {
            try
            {
                MqEventLog.LogInformation("In SetStatusForTerminatedEmployeeJobs", MqEventLog.EventLogLevel.MEDIUM);
                MqSQL10.CMqSQLWhereHelperClass whereHelper = new MqSQL10.CMqSQLWhereHelperClass();
                // The current moment is formatted twice for the store's provider type, once for
                // comparison with End_Date and once for End_Time, as the WHERE clause below uses
                // them.
                string terminationDateParam = whereHelper.FormatValue(DateTime.Now.ToString(), 8, (int)usersDB.GeneralProviderType, false);
                string terminationTimeParam = whereHelper.FormatValue(DateTime.Now.ToString(), 101, (int)usersDB.GeneralProviderType, false);

                string jobTable = GetJobTable(cenApp);

                // If the date cannot be rendered for this provider, no row is updated this pass.
                if (terminationDateParam != "")
                {
                    // A row matches when its end date is before today, or is today with an end
                    // time already passed. For example, End_Date today with End_Time 08:00 and the
                    // clock at 09:15 matches. A null Employment_Status counts as not terminated.
                    string sql = "SELECT [nID], [Employment_Status] FROM [" + jobTable + "]"
                                + " WHERE ([End_Date] < " + terminationDateParam
                                + " OR ([End_Date] = " + terminationDateParam + " AND [End_Time] < " + terminationTimeParam + "))"
                                + " AND ([Employment_Status] <> " + (int)MqCenUtils.EmploymentStatus.TERMINATED + " OR [Employment_Status] IS NULL)";
                    MqEventLog.LogInformation("sql=" + sql, MqEventLog.EventLogLevel.MEDIUM);

                    cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                    ADODB.Recordset rs = new ADODB.RecordsetClass();
                    // A static cursor with optimistic locking lets each matched row be edited and
                    // written back in place through the recordset.
                    rs.Open(sql, usersDB.GetConnection(ref licRet), CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic, (int)ADODB.CommandTypeEnum.adCmdText);
                    if (!rs.EOF)
                    {
                        while (!rs.EOF)
                        {
                            // Every matched row is changed and saved with Update before the cursor
                            // moves, so a failure partway leaves the earlier rows already updated.
                            rs.Fields["Employment_Status"].Value = (int)MqCenUtils.EmploymentStatus.TERMINATED;
                            rs.Update(Type.Missing, Type.Missing);
                            rs.MoveNext();
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Returns an open recordset of every job row with TERMINATED status, with no date limit,
        /// and the caller must close it. On error it logs and returns null.
        /// </summary>
        private ADODB.Recordset GetRecentlyTerminatedEmployees(MqDBTools404.CMqDataStore usersDB, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                string jobTable = GetJobTable(cenApp);

                string sql = "SELECT [nID], [Job_Position], [Job_Title], [Department], [Unit], [End_Date], [End_Time] FROM [" + jobTable + "] WHERE [Employment_Status]=" + (int)MqCenUtils.EmploymentStatus.TERMINATED;

                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                return usersDB.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return null;
            }
        }

        /// <summary>
        /// Works in two stages against two stores. It takes the action IDs linked to the resource
        /// from tblActRes in the resources store, then keeps only those whose tblDts Event_Type
        /// matches in the actions store. Failures are rethrown, and
        /// AddActionsToBeExecutedByResource catches them.
        /// </summary>
        private string GetActionIDsByResource(int resourceID, int resourceStatus, actionEventType type, MqDBTools404.CMqDataStore resourcesDat, MqDBTools404.CMqDataStore actionsDat)
        {
            try
            {
                MqEventLog.LogInformation("In GetActionIDsByResource for resource " + resourceID, MqEventLog.EventLogLevel.MEDIUM);
                string actionIDs = "";
                string actIDs = GetActionIDsForResource(resourceID, resourceStatus, resourcesDat, ",");
                if (actIDs != "")
                {
                    // The IN list is built from the first stage, and the empty case is ruled out
                    // above, so the clause never reads IN ().
                    string sql = "SELECT [nID] FROM [tblDts]"
                                + " WHERE [Event_Type]=" + (int)type + " AND [nID] IN (" + actIDs + ")";
                    object RecordsAffected = null;
                    cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                    ADODB.Recordset rsActionIDs = actionsDat.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);
                    if (!rsActionIDs.EOF)
                    {
                        //Action IDs get separated by commas
                        actionIDs = rsActionIDs.GetString(StringFormatEnum.adClipString, -1, "", ",", "");
                    }
                    // Only the final comma is removed, which leaves the list ready for the SQL IN
                    // clause and for Split in AddActionsToExecTable.
                    if (actionIDs != "" && actionIDs.EndsWith(","))
                    {
                        actionIDs = actionIDs.Substring(0, actionIDs.LastIndexOf(","));
                    }

                    MqCenUtils.CloseRecordsetADO(rsActionIDs);
                }
                MqEventLog.LogInformation("GetActionIDsByResource returning " + actionIDs, MqEventLog.EventLogLevel.MEDIUM);
                return actionIDs;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Builds the comma list of tblDts action IDs for one employee and event type in the same
        /// way as GetActionIDsByResource, but filters on Employee_ID instead of resource links.
        /// </summary>
        private string GetActionIDs(int employeeID, actionEventType type, MqDBTools404.CMqDataStore actionsDat)
        {
            try
            {
                string actionIDs = "";
                MqEventLog.LogInformation("In GetActionIDs for " + employeeID, MqEventLog.EventLogLevel.MEDIUM);

                string sql = "SELECT [nID] FROM [tblDts]"
                            + " WHERE [Event_Type]=" + (int)type + " AND [Employee_ID] = " + employeeID;
                MqEventLog.LogInformation("sql=" + sql, MqEventLog.EventLogLevel.MEDIUM);
                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rsActionIDs = actionsDat.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);
                if (!rsActionIDs.EOF)
                {
                    //Action IDs get separated by commas
                    actionIDs = rsActionIDs.GetString(StringFormatEnum.adClipString, -1, "", ",", "");
                }
                if (actionIDs != "" && actionIDs.EndsWith(","))
                {
                    actionIDs = actionIDs.Substring(0, actionIDs.LastIndexOf(","));
                }

                MqCenUtils.CloseRecordsetADO(rsActionIDs);

                return actionIDs;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                // Errors are swallowed here and an empty list is returned, so the caller simply
                // queues nothing.
                return "";
            }
        }

        /// <summary>
        /// Inserts a pending tblActionExec row for each listed action that has no row yet. All rows
        /// added in one call share a single nID, and each row gets its own nCompositeID from
        /// GetNewID scoped by that nID. An action that already has a row under any status is
        /// skipped, which keeps repeated calls from queuing it twice.
        /// </summary>
        private void AddActionsToExecTable(MqDBTools404.CMqDataStore actionsDat, string actionIDs, MqDBTools404.CMqDataStore dsLic)
        {
            try
            {
                MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, In AddActionsToExecTable with " + actionIDs, MqEventLog.EventLogLevel.HIGH);
                if (actionIDs != "")
                {
                    int newID = 0;
                    cenSetting enSetting = cenSetting.ddsActionPendingExecutionStatus;
                    CMqSetting objSetting = new CMqSettingClass();
                    cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                    ADODB.Connection licDB = dsLic.GetConnection(ref licRet);
                    // The pending status comes from a license setting. If it reads as
                    // ddlexUndefined, ddlexPending is used, so new rows always carry a defined
                    // pending value.
                    MqCenCore.VNAction.ExecutionStatus execStatusPending = (MqCenCore.VNAction.ExecutionStatus)MqCenUtils.IfNullL(objSetting.GetSettingValue(ref licDB, ref enSetting));
                    if (execStatusPending == MqCenCore.VNAction.ExecutionStatus.ddlexUndefined)
                    {
                        execStatusPending = MqCenCore.VNAction.ExecutionStatus.ddlexPending;
                    }

                    licRet = cenDSConnectionReturnEnum.adcOpen;
                    // This ID is taken once, before the loop, so every row inserted below carries
                    // the same nID.
                    newID = MqCenUtils.GetNewID(actionsDat.GetConnection(ref licRet), "tblActionExec", "nID");
                    MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, Adding action execID=" + newID, MqEventLog.EventLogLevel.HIGH);

                    // The comma list is split into separate IDs; for example, "4,9" gives the two
                    // IDs 4 and 9.
                    string[] arrActionIDs = actionIDs.Split(',');

                    ADODB.Recordset rsActionsExec = new ADODB.RecordsetClass();
                    // Only the rows that already exist for these actions are opened. The keyset
                    // cursor with optimistic locking allows AddNew on the same recordset.
                    string sql = "SELECT * FROM tblActionExec WHERE [nActionID] IN (" + actionIDs + ")";
                    rsActionsExec.Open(sql, actionsDat.GetConnection(ref licRet), ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, (int)ADODB.CommandTypeEnum.adCmdText);
                    MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, arrActionIDs.Length=" + arrActionIDs.Length, MqEventLog.EventLogLevel.HIGH);
                    for (int i = 0; i < arrActionIDs.Length ; i++)
                    {
                        // Filtering to one action ID, EOF means that action has no tblActionExec
                        // row yet and should be inserted. Otherwise its existing row is left
                        // alone.
                        rsActionsExec.Filter = "[nActionID]=" + arrActionIDs[i];
                        if (rsActionsExec.EOF)
                        {
                            object[] arFields = new object[] { "nID", "nActionID", "nOrder", MqCenCore.VNAction.FLD_EXEC_STATUS, "nCompositeID" };
                            // nOrder is always 0, and nCompositeID is computed afresh for each row
                            // within the shared nID group.
                            object[] arValues = new object[] { newID, arrActionIDs[i], 0, Convert.ToInt32(execStatusPending), MqCenUtils.GetNewID(actionsDat.GetConnection(ref licRet), "tblActionExec", "nCompositeID", "nID=" + newID) };

                            MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, Add action " + arrActionIDs[i] + " to the table", MqEventLog.EventLogLevel.HIGH);
                            rsActionsExec.AddNew(arFields, arValues);
                        }
                        else
                        {
                            MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, Action " + arrActionIDs[i] + " already exists in table", MqEventLog.EventLogLevel.HIGH);
                        }
                    }
                    rsActionsExec.Close();
                }
                MqEventLog.LogInformation("MqQUANORAActionExec.AddActionsToExecTable, Done AddActionsToExecTable", MqEventLog.EventLogLevel.HIGH);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Only actions whose status is ddlexExecuting are examined. The Active Directory, command
        /// and email types are deliberately no-ops here. Help desk and change management actions
        /// are refreshed only once a ticket exists. Manual actions are completed when the project
        /// reports them complete. Approval actions are passed to the approval handler.
        /// </summary>
        private void UpdateActiveActions(MqActionCol actions, MqDBTools404.CMqDataStore actionsDB, MqCenCore.VNProject project, string userName, string password, string sessionInfo, string hdProject, string cmProject, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                MqEventLog.LogInformation("In UpdateActiveActions", MqEventLog.EventLogLevel.HIGH);
                //for each executing action, determine if it should be updated
                //i.e. if it has complete
                foreach (VNAction action in actions)
                {
                    if (action.ExecStatus == VNAction.ExecutionStatus.ddlexExecuting)
                    {
                        switch (action.ActionType)
                        {
                            case (int)VNAction.Types.ddatActiveDirectory:
                                break;
                            case (int)VNAction.Types.ddatCommand:
                                break;
                            case (int)VNAction.Types.ddatEmail:
                                break;
                            case (int)VNAction.Types.ddatHelpDesk:
                                // A TicketID of 0 or less means the ticket has not been created
                                // yet, so there is nothing to refresh.
                                if (action.TicketID > 0)
                                {
                                    MqHDTicket hdTicket = new MqHDTicket();
                                    hdTicket.HandleUpdateHelpDeskTicket(action, actionsDB, userName, password, sessionInfo, hdProject);
                                }
                                break;
                            case (int)VNAction.Types.ddatChangeMgmt:
                                if (action.TicketID > 0)
                                {
                                    MqCMTicket cmTicket = new MqCMTicket();
                                    cmTicket.HandleUpdateChangeMgmtTicket(action, actionsDB, userName, password, sessionInfo, cmProject);
                                }
                                break;
                            case (int)VNAction.Types.ddatManual:
                                //update assest if this action is complete
                                if (VNAction.ExecutionStatus.ddlexComplete == action.GetStatus(project))//pass in the mqcencore project
                                {
                                    // Updating the in-memory action as well as saving it lets
                                    // StartNextActions see the predecessor as complete within this
                                    // same pass.
                                    action.ExecStatus = VNAction.ExecutionStatus.ddlexComplete;
                                    action.ExecEnd = System.DateTime.Now;
                                    action.Save(actionsDB);
                                }
                                // The manual handler is called whether or not the action just
                                // became complete.
                                MqManual objMQMan = new MqManual();
                                objMQMan.HandleActionUpdated(action, actionsDB, project);
                                break;
                            case (int)VNAction.Types.ddatApproval:
                                MqApproval objMQApp = new MqApproval();
                                // The project is copied into a local because HandleApprovalUpdated
                                // takes it by ref.
                                CMqProject mqProject = project.MqProject;
                                objMQApp.HandleApprovalUpdated(action, actionsDB, ref mqProject, cenApp);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Reads the execution mode once from the license store, defaulting to normal when it is
        /// empty, and passes it to every action started. The return value of each StartAction is
        /// not checked. Returns false only when reading the setting or iterating the collection
        /// throws.
        /// </summary>
        private bool StartNextActions(MqCenX20.IMqCenApp cenApp, MqActionCol actions, MqDBTools404.CMqDataStore actionsDB, MqCenX20.CMqProject project, string userName, string password, string sessionInfo, string hdProject, string cmProject)
        {
            try
            {
                cenSetting enSetting = MqCenX20.cenSetting.ddsActionExecutionMode;
                CMqSetting objSetting = new MqCenX20.CMqSettingClass();
                MqDBTools404.CMqDataStore dsCensus = MqCenUtils.GetDataStore(project.GetAllDataStores(), cenDataStoreType.ddtLicense);
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Connection licDB = dsCensus.GetConnection(ref licRet);
                string execMode = objSetting.GetSettingValue(ref licDB, ref enSetting);
                if (execMode == "")
                {
                    execMode = Constants.EXEC_MODE_NORMAL;
                }
                foreach (VNAction action in actions)
                {
                    if (action != null)
                    {
                        // A pending action starts when its earliest start date has arrived and it
                        // either has no predecessor (PrevAction 0) or its predecessor is in this
                        // collection and complete. For example, action 7 with PrevAction 3 waits
                        // until action 3 is ddlexComplete. A predecessor missing from the
                        // collection keeps the action waiting.
                        if (action.PrevAction == 0 && action.ExecStatus == VNAction.ExecutionStatus.ddlexPending &&
                            action.EarliestStartDate <= DateTime.Now)
                        {
                            //start the no-prevAction job
                            StartAction(cenApp, action, actionsDB, project, userName, password, sessionInfo, hdProject, cmProject, execMode);
                        }
                        else if (action.ExecStatus == VNAction.ExecutionStatus.ddlexPending
                            && actions.Exists(action.PrevAction)
                            && actions.Item(action.PrevAction).ExecStatus == VNAction.ExecutionStatus.ddlexComplete
                            && action.EarliestStartDate <= DateTime.Now)
                        {
                            //start the pending action, now that the prevAction is complete
                            StartAction(cenApp, action, actionsDB, project, userName, password, sessionInfo, hdProject, cmProject, execMode);
                        }
                    }
                } 
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the action type to the matching handler and returns that handler's result.
        /// Help desk and change management actions are started only when TicketID is 0 or less, so
        /// an action that already has a ticket never gets a second one. An unlisted type returns
        /// false.
        /// </summary>
        private bool StartAction(MqCenX20.IMqCenApp cenApp, MqCenCore.VNAction actTemp, MqDBTools404.CMqDataStore actionsDB, MqCenX20.CMqProject project, string userName, string password, string sessionInfo, string hdProject, string cmProject, string execMode)
        {
            try
            {
                bool bExecuted = false;
                MqEventLog.LogInformation("In StartAction for action #" + actTemp.ID + " (Type " + actTemp.ActionType + ")", MqEventLog.EventLogLevel.MEDIUM);
                switch (actTemp.ActionType)
                {
                    case (int)VNAction.Types.ddatHelpDesk://create work item for ticket and start it
                        if (actTemp.TicketID <= 0)
                        {
                            MqHDTicket hdTicket = new MqHDTicket();
                            bExecuted = hdTicket.HandleCreateHelpDeskTicket(cenApp, actTemp, actionsDB, project, userName, password, sessionInfo, hdProject, execMode);
                        }
                        break;
                    case (int)VNAction.Types.ddatChangeMgmt://create work item for ticket and start it
                        if (actTemp.TicketID <= 0)
                        {
                            MqCMTicket cmTicket = new MqCMTicket();
                            bExecuted = cmTicket.HandleCreateChangeMgmtTicket(cenApp, actTemp, actionsDB, project, userName, password, sessionInfo, cmProject, execMode);
                        }
                        break;
                    case (int)VNAction.Types.ddatCommand://start the action
                        MqCommand objMQCmd = new MqCommand();
                        bExecuted = objMQCmd.HandleRunCommand(cenApp, project, actTemp, actionsDB, execMode);
                        break;
                    case (int)VNAction.Types.ddatEmail://start the action
                        MqEmail objMqe = new MqEmail();
                        bExecuted = objMqe.HandleSendEmail(cenApp, project, actTemp, actionsDB, execMode);
                        break;
                    case (int)VNAction.Types.ddatManual://do nothing, just wait
                        MqManual objMQMan = new MqManual();
                        bExecuted = objMQMan.HandleStartManualAction(cenApp, actTemp, actionsDB, project, execMode);
                        break;
                    case (int)VNAction.Types.ddatApproval://do nothing, just wait until they approve it
                        MqApproval objMQApp = new MqApproval();
                        bExecuted = objMQApp.HandleStartApprovalAction(cenApp, actTemp, actionsDB, project, execMode);
                        break;
                    case (int)VNAction.Types.ddatActiveDirectory:
                        MqActiveDirectory objMQAD = new MqActiveDirectory();
                        bExecuted = objMQAD.HandleADTask(cenApp, project, actTemp, actionsDB, execMode);
                        break;
                }
                return bExecuted;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Reads five license settings through one connection and one setting object, and hands
        /// them back through the ref parameters. Each later read overwrites settingValue, so the
        /// assignment after each read is what carries the value out. Exceptions are rethrown and
        /// end the pass in PerformActions.
        /// </summary>
        private void GetConnectionSettings(MqDBTools404.CMqDataStore licDB, ref string sessionInfo, ref string hdProject, ref string cmProject, ref string userName, ref string password)
        {
            try
            {
                cenDSConnectionReturnEnum ret = cenDSConnectionReturnEnum.adcOpen;
                CMqSetting objSetting = new CMqSettingClass();
                ADODB.Connection conn = licDB.GetConnection(ref ret);

                //enc_connInfoFile
                cenSetting enSetting = cenSetting.ddsConnInfoFile;
                string settingValue = objSetting.GetSettingValue(ref conn, ref enSetting);
                if (settingValue != "")
                {
                    // The setting holds a folder, and the session file name is appended to it, so
                    // a folder named Conn becomes Conn joined with censession.xml. An empty
                    // setting stays empty, and no file is then named.
                    settingValue = Path.Combine(settingValue, "censession.xml");
                }
                sessionInfo = settingValue;

                //enc_hdProject
                enSetting = cenSetting.ddsHDProject;
                settingValue = objSetting.GetSettingValue(ref conn, ref enSetting);
                hdProject = settingValue;

                //enc_cmProject
                enSetting = cenSetting.ddsCMProject;
                settingValue = objSetting.GetSettingValue(ref conn, ref enSetting);
                cmProject = settingValue;

                //enc_integrationUser
                enSetting = cenSetting.ddsIntegrationUser;
                settingValue = objSetting.GetSettingValue(ref conn, ref enSetting);
                userName = settingValue;

                //enc_integrationPassword
                enSetting = cenSetting.ddsIntegrationPassword;
                settingValue = objSetting.GetSettingValue(ref conn, ref enSetting);
                password = settingValue;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Promotes resources to PROVISIONED (provisioning) or TERMINATED (deprovisioning). A
        /// resource changes only when no action queued for it in tblActionExec is still incomplete.
        /// For provisioning, every hiring approval action of the linked employee must also be
        /// complete. An empID above 0 limits the check to that employee. Returns false only on an
        /// exception.
        /// </summary>
        private bool SetResourceProvisionedStatus(MqCenX20.IMqCenApp cenApp, MqDBTools404.CMqDataStore resDatDB, MqDBTools404.CMqDataStore actDatDB, actionEventType type, int empID)
        {
            try
            {
                MqEventLog.LogInformation("In SetResourceProvisionedStatus, type=" + type, MqEventLog.EventLogLevel.MEDIUM);

                int newResStatus = (int)MqCenCore.VNResource.Status.PROVISIONED; //Provisioned or terminated
                //show the resources when they're either unterminated or terminated
                string sWhere = "(([Status] NOT IN (" + (int)MqCenCore.VNResource.Status.PROVISIONED + ", " + (int)MqCenCore.VNResource.Status.TERMINATED + ", " + (int)MqCenCore.VNResource.Status.TERMINATING + ")) OR [Status] IS NULL)";

                if (type == actionEventType.deprovisioning)
                {
                    newResStatus = (int)MqCenCore.VNResource.Status.TERMINATED;//Terminated
                    sWhere = "([Status]=" + (int)MqCenCore.VNResource.Status.TERMINATING + ")";
                }
                //show the ones that are marked Show In Summary
                string sql = "SELECT [tblDts].[nID], [tblActRes].[nActID], [tblEmpRes].[nEmpID]"
                            + " FROM (([tblDts] LEFT JOIN [tblActRes] ON [tblDts].[nID] = [tblActRes].[nResID]) LEFT JOIN [tblEmpRes] ON [tblDts].[nID] = [tblEmpRes].[nResID])"
                            + " WHERE ((" + sWhere + ") AND [nUsageType] = 1 AND [tShowInSummary]='-1')";

                if (empID > 0)
                {
                    // Because this filter is on a tblEmpRes column, it also drops resources with
                    // no employee link when an employee is given.
                    sql = sql + " AND [tblEmpRes].[nEmpID]=" + empID;
                }
                MqEventLog.LogInformation("sql=" + sql, MqEventLog.EventLogLevel.MEDIUM);

                ADODB._Recordset rsResActs;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                object objRecordsAffected = new object();
                rsResActs = resDatDB.GetConnection(ref licRet).Execute(sql, out objRecordsAffected, 0);
                if (rsResActs.EOF == false)
                {
                    int RESOURCE_PROJECT_ID = MqQUANORAActionExec.RESOURCE_PROJECT_ID;//15
                    // If this project does not exist in the application, every row is skipped and
                    // no status changes.
                    if (cenApp.Projects.Exists(ref RESOURCE_PROJECT_ID))
                    {
                        int resourceID;
                        int employeeID;
                        while (rsResActs.EOF == false)
                        {
                            resourceID = MqCenUtils.IfNullL(rsResActs.Fields["nID"]);
                            // A resource without an employee link gives a null nEmpID here, which
                            // IfNullL converts before it reaches the approval check.
                            employeeID = MqCenUtils.IfNullL(rsResActs.Fields["nEmpID"]);
                            MqApproval objMQAppX = new MqApproval();
                            // Deprovisioning skips the approval check entirely, and provisioning
                            // waits for every hiring approval action of the employee to be
                            // complete.
                            if (type != actionEventType.provisioning || objMQAppX.AllHiringApprovalActionsAreComplete(employeeID, actDatDB))
                            {
                                if (rsResActs.Fields["nActID"] == null)//there are no actions
                                {
                                    MqEventLog.LogInformation("No actions for " + resourceID, MqEventLog.EventLogLevel.MEDIUM);
                                    SetResourceStatus(resourceID, newResStatus, cenApp);
                                }
                                else
                                {
                                    MqEventLog.LogInformation("There are actions for " + resourceID, MqEventLog.EventLogLevel.MEDIUM);
                                    // Passing 0 as the status takes every action linked to the
                                    // resource, whatever the resource's current status.
                                    if (this.ActionsAreTerminatedForResource(resourceID, resDatDB, actDatDB, 0))//check all actions
                                    {
                                        MqEventLog.LogInformation("All actions for " + resourceID + " are terminated", MqEventLog.EventLogLevel.MEDIUM);
                                        SetResourceStatus(resourceID, newResStatus, cenApp);
                                    }
                                }
                            }
                            rsResActs.MoveNext();
                        }
                    }
                }
                MqCenUtils.CloseRecordsetADO(rsResActs);
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Returns the linked action IDs for a resource joined by delim, with the trailing
        /// delimiter removed, or an empty string when there are none. A resourceStatus of 0 takes
        /// all links; any other value takes them only when the resource's tblDts Status equals it.
        /// Errors are rethrown to the caller.
        /// </summary>
        private string GetActionIDsForResource(int resourceID, int resourceStatus, MqDBTools404.CMqDataStore resDatDB, string delim)
        {
            try
            {
                string actionIDs = "";
                string sql = "";
                if (resourceStatus == 0)//all action IDs
                {
                    sql = "SELECT [nActID] FROM [tblActRes] WHERE [nResID] = " + resourceID;
                }
                else//only action IDs for resources with the given status
                {
                    // The join with tblDts supplies the resource's Status column, which the
                    // non-zero case filters on.
                    sql = "SELECT [nActID] FROM [tblActRes] LEFT JOIN [tblDts] ON [tblActRes].[nResID] = [tblDts].[nID] WHERE [nResID] = " + resourceID + " AND [Status] = " + resourceStatus;
                }

                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rsActs = resDatDB.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);
                if (!rsActs.EOF)
                {
                    //Action IDs get separated by commas
                    actionIDs = rsActs.GetString(StringFormatEnum.adClipString, -1, "", delim, "");
                    // GetString appends delim after every row, including the last, so IDs 4 and 9
                    // with "," give "4,9," and are trimmed to "4,9".
                    if (actionIDs != "" && actionIDs.EndsWith(delim))
                    {
                        actionIDs = actionIDs.Substring(0, actionIDs.LastIndexOf(delim));
                    }
                }
                MqCenUtils.CloseRecordsetADO(rsActs);
                return actionIDs;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// Returns true when none of the resource's linked actions has a tblActionExec row with a
        /// status other than complete, or when the resource has no linked actions. Linked actions
        /// that were never queued have no exec row, so they do not block. On any error it logs the
        /// SQL and returns false, so the caller leaves the status unchanged.
        /// </summary>
        private bool ActionsAreTerminatedForResource(int resourceID, MqDBTools404.CMqDataStore resDatDB, MqDBTools404.CMqDataStore actDatDB, int resourceStatus)
        {
            string sql = "";
            try
            {
                //find out whether the resource object has been updated so it reflects the outcome of the execution of all of its actions
                //so find out whether there are any actions for the resource which have not completed
                bool bIsTerminated = false;
                VNDataStore vnDataStore = new VNDataStore(actDatDB);
                string actionIDs = GetActionIDsForResource(resourceID, resourceStatus, resDatDB, ",");
                MqEventLog.LogInformation("actionIDs for " + resourceID + "=" + actionIDs, MqEventLog.EventLogLevel.MEDIUM);
                if (actionIDs != "")
                {
                    // ToString("d") writes the enum's numeric value into the SQL. For example,
                    // with actions 4 and 9 queued, 4 complete and 9 still executing, the count is
                    // 1, so the result is false.
                    sql = "SELECT Count([nActionID]) FROM [tblActionExec] WHERE [nActionID] IN(" + actionIDs + ") AND [" + VNAction.FLD_EXEC_STATUS + "]<>" + VNAction.ExecutionStatus.ddlexComplete.ToString("d");
                    bIsTerminated = (MqCenUtils.IfNullL(vnDataStore.ExecuteScalar(sql)) == 0);
                }
                else
                {
                    bIsTerminated = true;//there are no actions for the resource
                }
                return bIsTerminated;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("SQL:" + sql);
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Returns true when the employee has at least one job row whose Employment_Status is null
        /// or anything other than TERMINATED. On error it returns false, which sends the caller
        /// down the full-termination branch.
        /// </summary>
        private bool EmployeeHasActiveJobs(int employeeID, MqDBTools404.CMqDataStore usersDB, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                bool empHasActiveJobs = true;
                //find out if any jobs are still active
                string sql = "";
                string jobTable = GetJobTable(cenApp);

                sql = "SELECT * FROM [" + jobTable + "] WHERE [nID]=" + employeeID + " AND ([Employment_Status] IS NULL OR [Employment_Status] <> " + (int)MqCenUtils.EmploymentStatus.TERMINATED + ")";

                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rs = usersDB.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);

                if (rs.EOF)
                {
                    empHasActiveJobs = false;
                }

                MqCenUtils.CloseRecordsetADO(rs);

                return empHasActiveJobs;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Queues deprovisioning for every resource tied to the employee under this role ID in
        /// tblEmpRes. It passes status 0, so all of each resource's deprovisioning actions are
        /// taken, and each resource moves to TERMINATING, or straight to TERMINATED when it has no
        /// such action.
        /// </summary>
        private bool TerminateJobResources(MqDBTools404.CMqDataStore resourcesDat, MqDBTools404.CMqDataStore actionsDat, int empID, int jobID, MqCenX20.IMqCenApp cenApp)
        {
            //Get the employee's resources (both assets and license types) that match the given job ID
            try
            {
                string sql = "SELECT [nResID] FROM [tblEmpRes] WHERE [nEmpID]=" + empID + " AND nRoleID = " + jobID;
                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rs = resourcesDat.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);

                while (!rs.EOF)
                {
                    // Each resource is handled independently, because
                    // AddActionsToBeExecutedByResource catches its own errors, so one failing
                    // resource does not stop the rest.
                    int resID = MqCenUtils.IfNullL(rs.Fields["nResID"].Value);
                    //add all actions for the resource for deprovisioning to the exec table
                    AddActionsToBeExecutedByResource(resourcesDat, actionsDat, resID, 0, actionEventType.deprovisioning, cenApp);
                    rs.MoveNext();
                }

                MqCenUtils.CloseRecordsetADO(rs);
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// The field name is placed into the SQL as a column name. The caller's own row is already
        /// TERMINATED and is excluded by the status test, so a match means some other active job of
        /// this employee shares the value.
        /// </summary>
        private bool EmployeeHasOtherJobsSameRole(int employeeID, int roleID, string roleFieldName, MqDBTools404.CMqDataStore usersDB, MqCenX20.IMqCenApp cenApp)
        {
            try
            {
                bool empHasOtherJobsSameRole = false;
                string sql = "";
                string jobTable = GetJobTable(cenApp);

                sql = "SELECT * FROM [" + jobTable + "] WHERE [" + roleFieldName + "]=" + roleID + " AND [nID]=" + employeeID + " AND ([Employment_Status] IS NULL OR [Employment_Status]<>" + (int)MqCenUtils.EmploymentStatus.TERMINATED + ")";
                object RecordsAffected = null;
                cenDSConnectionReturnEnum licRet = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rs = usersDB.GetConnection(ref licRet).Execute(sql, out RecordsAffected, 0);

                if (!rs.EOF)
                {
                    empHasOtherJobsSameRole = true;
                }

                MqCenUtils.CloseRecordsetADO(rs);

                return empHasOtherJobsSameRole;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Chooses the table that holds job rows: tblUser when the simple-employment license
        /// setting is "1", and tblUser_Employment for any other value, including empty. The setting
        /// is read again on each call, and there is no catch here, so errors reach the caller's
        /// handler.
        /// </summary>
        private string GetJobTable(MqCenX20.IMqCenApp objApp)
        {
            CMqSetting objSetting = new CMqSettingClass();
            string jobTable = "";

            cenDSConnectionReturnEnum ret = cenDSConnectionReturnEnum.adcOpen;

            //Figures out whether to query tblUser or tblUser_Employment for employee data
            //Create a collection and pass it to GetDataStore
            MqDBTools404.CMqDataStore licDB = MqCenUtils.GetDataStore(objApp.DataStores, cenDataStoreType.ddtLicense);
            ADODB.Connection conn = licDB.GetConnection(ref ret);

            cenSetting enSetting = cenSetting.ddsSimpleEmployment;
            if (objSetting.GetSettingValue(ref conn, ref enSetting) == "1")
            {
                jobTable = "tblUser";
            }
            else
            {
                jobTable = "tblUser_Employment";
            }
            return jobTable;
        }

        /// <summary>
        /// Reads one column of the row with the given nID, from the table and data store type that
        /// the field describes, using the project's data stores. A missing row or a null value
        /// gives an empty string, as does any error after it is logged.
        /// </summary>
        private string GetValueOfField(int iID, MqDBTools404.CMqField oField, MqCenX20.CMqProject oProject)
        {
            try
            {
                string result = "";
                string strSQLStmt = "SELECT [" + oField.FieldName + "] FROM [" + oField.TableName + "] WHERE [nID]=" + iID;
                MqDBTools404.CMqDataStore ds = MqCenUtils.GetDataStore(oProject.GetAllDataStores(), oField.TableDSType);
                object objRecords = null;
                cenDSConnectionReturnEnum cenReturn = cenDSConnectionReturnEnum.adcOpen;
                ADODB.Recordset rsData = ds.GetConnection(ref cenReturn).Execute(strSQLStmt, out objRecords, -1);
                if (rsData.EOF == false)
                {
                    // The null test runs before ToString, so a database null becomes an empty
                    // string instead of failing the conversion.
                    if (MqCenUtils.IsNullValue(rsData.Fields[oField.FieldName]))
                    {
                        result = "";
                    }
                    else
                    {
                        result = rsData.Fields[oField.FieldName].Value.ToString();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        
        }
    }
}
