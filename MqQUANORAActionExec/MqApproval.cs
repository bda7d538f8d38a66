/*
 * Moves approval actions through two steps and, for hiring approvals, adds provisioning actions
 * once every such approval has succeeded. HandleStartApprovalAction reads the voter fields of the
 * action record, resolves macros in them and writes them back with fixed values through the
 * records manager, leaving the action Suspended. HandleApprovalUpdated reads the record's state
 * and marks the action Succeeded when that state is "Closed". For a closed service-request
 * approval, CheckHiringApprovalStatus asks AllHiringApprovalActionsAreComplete, which gets the
 * employee's approval IDs from GetHiringApprovalActionsForEmp and looks for any unfinished one.
 * Failures are logged and returned as false or an empty string.
 */
using ADODB;
using MqDBTools404;
using System;
using MqCenX20;
using MqCenCore;
using MqUtilsNET;


namespace MqQUANORAActionExec
{
    partial class MqApproval
    {
        /// <summary>
        /// These are the pair and key-value separators of the record-manager value format, matching
        /// Constants.REC_MGR_DELIM and REC_MGR_EQUAL_OP.
        /// </summary>
        protected string delimiter = ";";
        protected string equalOp = "=";

        public bool HandleStartApprovalAction(IMqCenApp cenApp, VNAction actTemp, CMqDataStore actionsDB, CMqProject actionsProject, string execMode)
        {
            try
            {
                bool bOperationDone = false;
                bool bUrlDecode = true;
                int actionID = actTemp.ID;
                // The reads of rs.Fields[0] to [2] below rely on GetInfo returning the columns in
                // this order.
                string fields = "Voters_ID1;Voters_ID2;Voters_ID3";
                actTemp.ExecStart = DateTime.Now;

                IMqRecordsMgr recMgr = (IMqRecordsMgr)actionsProject.Record;
                // Get Info
                string values = "21=14;835=1";

                // If GetInfo returns an empty string, or a recordset with no rows, the voter pairs
                // are left out, and the update below runs with only the two fixed pairs.
                string xml = recMgr.GetInfo(actionID, fields);

                if (xml != "")
                {
                    MqXMLHelper helper = new MqXMLHelper();
                    ADODB.Recordset rs = helper.XMLStringToRecordset(xml);

                    if (!rs.EOF)
                    {
                        MqMacroHelper macroHelper = new MqMacroHelper();

                        // Each voter value has macros resolved against this action and is then
                        // URL-encoded before being appended under keys 836 to 838. Encoding keeps
                        // a ';' or '=' inside a value from being read as a separator of the pair
                        // list.
                        values += ";836=" + MqCenUtils.URLEncode(macroHelper.ResolveMacros(MqCenUtils.IfNull(rs.Fields[0]), false, actTemp.ID, actionsProject,cenApp));
                        values += ";837=" + MqCenUtils.URLEncode(macroHelper.ResolveMacros(MqCenUtils.IfNull(rs.Fields[1]), false, actTemp.ID, actionsProject, cenApp));
                        values += ";838=" + MqCenUtils.URLEncode(macroHelper.ResolveMacros(MqCenUtils.IfNull(rs.Fields[2]), false, actTemp.ID, actionsProject, cenApp));
                    }
                }


                bool bRecordUpdated = false;

                // Modes "2" and "3" both log the values that would be written. Only "2" then marks
                // the action Succeeded and saves it, because the update below is skipped in that
                // mode.
                if ((execMode == Constants.EXEC_MODE_LOGGING) || (execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING))
                {
                    // Chances are the action was triggered in log mode. Don't call Update though
                    MqLogToFile oLogger = new MqLogToFile(cenApp);
                    oLogger.LogAction("Running Action " + actTemp.ID + " in log mode - Approval action would have been updated with " + values);
                    if (execMode == Constants.EXEC_MODE_LOGGING)
                    {
                        actTemp.ExecStatus = VNAction.ExecutionStatus.Succeeded;
                        actTemp.ExecEnd = System.DateTime.Now;
                        bOperationDone = actTemp.Save(actionsDB);
                    }
                }

                // Don't do update when in logging mode
                if ((execMode != Constants.EXEC_MODE_LOGGING))
                {
                    // Update
                    if (recMgr.Update(ref values, actionID, ref bUrlDecode, false, false, ref bRecordUpdated))
                    {
                        // After a successful update the action is saved as Suspended, not
                        // Succeeded; HandleApprovalUpdated sets Succeeded once the record state is
                        // "Closed". If Update returns false, nothing is saved and the method
                        // returns false.
                        actTemp.ExecStatus = VNAction.ExecutionStatus.Suspended;
                        bOperationDone = actTemp.Save(actionsDB);
                    }
                }

                return bOperationDone;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        public bool HandleApprovalUpdated(VNAction actTemp, CMqDataStore actionsDB, ref CMqProject project, IMqCenApp cenApp)
        {
            try
            {
                bool bSaveOK = false;
                int actionID = actTemp.ID;
                string fields = "nStateID";
                bool provServicesAction = false;

                // Only the state column is read. An empty XML answer leaves bSaveOK false, while a
                // recordset with no rows counts as success with nothing saved.
                string xml = ((IMqRecordsMgr)project.Record).GetInfo(actionID, fields);
                if (xml != "")
                {
                    MqXMLHelper helper = new MqXMLHelper();
                    ADODB.Recordset rs = helper.XMLStringToRecordset(xml);

                    if (!rs.EOF)
                    {
                        // All approvers have voted. Close the action
                        if (MqCenUtils.IfNull(rs.Fields[0]) == Constants.CONNECT_ACTION_CLOSED_STATE_VALUE)
                        {
                            // Any state other than exactly "Closed" saves the action unchanged and
                            // returns the result of that save.
                            actTemp.ExecStatus = VNAction.ExecutionStatus.Succeeded;
                            actTemp.ExecEnd = System.DateTime.Now;
                            // The action is saved before the hiring check, so its new status is
                            // stored before that check queries the execution statuses.
                            provServicesAction = actTemp.EventType == (int)actionEventType.serviceRequestApproval;
                        }

                        bSaveOK = actTemp.Save(actionsDB);

                        if (provServicesAction)
                        {
                            // The result of CheckHiringApprovalStatus does not change bSaveOK.
                            CheckHiringApprovalStatus(project, actTemp.EmployeeID, cenApp);
                        }
                    }
                    else
                    {
                        bSaveOK = true;
                    }
                }

                return bSaveOK;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        private bool CheckHiringApprovalStatus(CMqProject objProject, int employeeID, IMqCenApp cenApp)
        {
            try
            {
                // Provisioning actions are added only when no hiring approval action is
                // unfinished. Otherwise nothing happens, and true is still returned.
                if (AllHiringApprovalActionsAreComplete(employeeID, MqCenUtils.GetDataStore(objProject.GetAllDataStores(), cenDataStoreType.cenDSActions)))
                {
                    MqEventLog.LogInformation("Adding provisioning actions for " + employeeID + " because all the hiring approval actions are complete");
                    // Since all the approval actions are complete - launch (or queue actions). We should not double check
                    // for in-building status at this point. If the mgr needs to approve the account request then we should
                    // not be checking this.
                    MqQUANORAActionExec quanoraObjects = new MqQUANORAActionExec();
                    // Provisioning actions for the employee are added using the data and actions
                    // stores taken from the project. SetEmployeeActive is then called.
                    quanoraObjects.AddActionsToBeExecuted(MqCenUtils.GetDataStore(objProject.GetAllDataStores(), cenDataStoreType.cenDSDataStore), MqCenUtils.GetDataStore(objProject.GetAllDataStores(), cenDataStoreType.cenDSActions), employeeID, actionEventType.provisioning, cenApp);
                    CMqRecordsMgr recMgr = new CMqRecordsMgr();
                    SetEmployeeActive(employeeID, cenApp);
                }

                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        public bool AllHiringApprovalActionsAreComplete(int employeeID, CMqDataStore actionsDat)
        {
            try
            {
                // Get the user's account request action IDs
                string csIDs = GetHiringApprovalActionsForEmp(employeeID, actionsDat, ",");

                // The IDs arrive comma-separated, such as "12,15", and go straight into an IN
                // list. An empty string counts as all complete, and GetHiringApprovalActionsForEmp
                // also returns an empty string after a logged error.
                if (csIDs != "")
                {
                    // Any execution row for these actions whose status is not Succeeded blocks
                    // completion. An action with no execution row is not counted.
                    string query = "SELECT [nActionID] FROM [tblActionExec] WHERE nActionID IN (" + csIDs + ") AND [" + VNAction.FLD_EXEC_STATUS + "]<>" + (int)VNAction.ExecutionStatus.Succeeded;

                    object rsRecs = null;
                    var ret_val = cenDSConnectionReturnEnum.adcOpen;
                    // The query runs on the store's ADO connection, and rsRecs receives the
                    // records-affected value from ADO's Execute.
                    Recordset rs = actionsDat.GetConnection(ref ret_val).Execute(query, out rsRecs, 0);


                    // A new recordset at EOF means no row matched, so no unfinished action
                    // remains.
                    if (rs.EOF)
                    {
                        // All the account request actions are complete
                        MqCenUtils.CloseRecordsetADO(rs);
                        return true;
                    }
                    else
                    {
                        // There are still un-completed actions
                        MqCenUtils.CloseRecordsetADO(rs);
                        return false;
                    }
                }
                else
                {
                    // No account request actions
                    return true;
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        private string GetHiringApprovalActionsForEmp(int employeeID, CMqDataStore actionsDat, string delim)
        {
            try
            {
                string actIDsList = "";
                // This selects action definitions for this employee with nUsageType 1 and the
                // serviceRequestApproval event type.
                string query = "SELECT [nID] FROM [tblDts] WHERE [Employee_ID]=" + employeeID + " AND [nUsageType]=1 AND [Event_Type]=" + (int)actionEventType.serviceRequestApproval;

                object rsRecs = null;
                var ret_val = cenDSConnectionReturnEnum.adcOpen;
                Recordset rs = actionsDat.GetConnection(ref ret_val).Execute(query, out rsRecs, 0);

                if (!rs.EOF)
                {
                    // GetString with adClipString joins every row (-1), with "" between columns
                    // and delim after each row, including the last. Rows 12 and 15 give "12,15,",
                    // and the trailing delimiter is then cut to give "12,15".
                    actIDsList = rs.GetString(StringFormatEnum.adClipString, -1, "", delim);

                    if (actIDsList != "")
                    {
                        if (actIDsList.EndsWith(delim))
                        {
                            actIDsList = actIDsList.Substring(0, actIDsList.LastIndexOf(delim));
                        }
                    }
                }
                // The recordset is closed whether or not rows were found; an exception before this
                // point skips the close.
                MqCenUtils.CloseRecordsetADO(rs);

                return actIDsList;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return "";
            }
        }

        #region Moved From ADHandler

        private static CMqDataStore GetDataStore(CMqDataStoreCollection dataStoreCollection, int dataStoreType)
        {
            try
            {
                // ItemsArray and Keys are read as parallel arrays. The item at the index of the
                // first matching key is returned, or null when no key matches.
                return (CMqDataStore)GetObjectFromArray(dataStoreCollection.ItemsArray(), dataStoreCollection.Keys(), dataStoreType);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }

        private static object GetObjectFromArray(Array list, Array keys, int key)
        {
            try
            {
                int indexOfArray = 0;
                // The foreach casts each key to int, so a key of another type throws, and the
                // method logs it and returns null.
                foreach (int keyInArray in keys)
                {
                    if (keyInArray == key)
                    {
                        return list.GetValue(indexOfArray);
                    }
                    else
                    {
                        indexOfArray = indexOfArray + 1;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }

        #endregion
    }
}
