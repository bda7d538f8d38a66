using System;
using MqUtilsNET;
using MqCenX20;
using MqCenCore;
using MqDBTools404;
using MqWebAdapter;


namespace MqQUANORAActionExec
{
    /// <summary>
    /// Contains all logic related to creating and updating HelpDesk tickets
    /// </summary>
    public class MqHDTicket
    {
        /// <summary>
        /// Creates a new HelpDesk ticket
        /// </summary>
        /// <param name="actTemp">The current action being used to create the HelpDesk ticket</param>
        /// <param name="actionsDB">The database connection object of the executing project</param>
        /// <param name="actionsProject">The project object of the executing project</param>
        /// <param name="userName">The userName to use to create the HelpDesk ticket</param>
        /// <param name="password">The password to use to create the HelpDesk ticket</param>
        /// <param name="sessionInfo">The session key to use to create the HelpDesk ticket</param>
        /// <param name="project">The project to create the HelpDesk ticket in</param>
        /// <param name="execMode">The execution mode, log only or fully execute</param>
        /// <returns>Whether or not the procedure was successful</returns>
        public bool HandleCreateHelpDeskTicket(IMqCenApp cenApp, VNAction actTemp, CMqDataStore actionsDB, CMqProject actionsProject, string userName, string password, string sessionInfo, string project, string execMode)
        {
            try
            {
                IMqRecordsMgr recordsMgr = new MqRecordsMgr();

                // Starts as the action's default values; field macros in it are resolved only once
                // the settings check below passes.
                var xmlTicketRequest = actTemp.TicketDefaultValues;

                bool success = false;

                // Set on the in-memory action before the settings check, but written to the store
                // only on the paths that call Save.
                actTemp.ExecStart = DateTime.Now;

                // The password is not part of this check. A null sessionInfo or project throws
                // here, and the catch then returns false.
                if ((userName != "" && sessionInfo.ToString() != "" && project.ToString() != ""))
                {
                    MqMacroHelper macroHelper = new MqMacroHelper();

                    xmlTicketRequest = macroHelper.ResolveMacros(xmlTicketRequest, false, actTemp.ID, actionsProject, cenApp);

                    // Both logging modes write the resolved request to the log file. Only pure
                    // logging mode finishes the action without creating a ticket.
                    if (execMode == Constants.EXEC_MODE_LOGGING || execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING)
                    {
                        MqLogToFile logger = new MqLogToFile(cenApp);
                        logger.LogAction("Running Action " + actTemp.ID + " in log mode - Ticket would have been created in " + project + " with " + xmlTicketRequest);

                        if (execMode == Constants.EXEC_MODE_LOGGING)
                        {
                            // In pure logging mode the action is recorded as Success with no
                            // TicketID, so it never reaches the ticket update path.
                            actTemp.ExecStatus = VNAction.ExecutionStatus.Success;
                            actTemp.ExecEnd = DateTime.Now;
                            success = actTemp.Save(actionsDB);
                        }
                    }

                    // log mode means that we don't just downright call the create ticket
                    if (execMode != Constants.EXEC_MODE_LOGGING)
                    {
                        // Add returns the new ticket ID. Zero or a negative value is treated as a
                        // failed create.
                        var result = recordsMgr.Add(xmlTicketRequest, project, userName, password);

                        if (result > 0)
                        {
                            MqEventLog.LogInformation("New HelpDesk ticket created with ID #" + result);


                            // The ticket ID saved here is what HandleUpdateHelpDeskTicket reads
                            // back. That method sets Success only once the ticket reaches the
                            // closed state.
                            actTemp.ExecStatus = VNAction.ExecutionStatus.Incompleted;
                            actTemp.TicketID = result;
                            success = actTemp.Save(actionsDB);
                        }
                        else
                        {
                            // The action is not saved on this path, so its stored status is
                            // unchanged and the method returns false.
                            MqEventLog.LogWarning("Unable to create HelpDesk ticket with " + xmlTicketRequest);

                        }
                    }

                }
                else
                {
                    MqEventLog.LogWarning("Unable to create the HelpDesk ticket, either the session, project or user setting isn't set");
                }

                // True only when the action was saved: either the log-only completion or a created
                // ticket.
                return success;

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Updates an existing HelpDesk ticket
        /// </summary>
        /// <param name="actTemp">The current action being used to update the HelpDesk ticket</param>
        /// <param name="actionsDB">The database connection object of the executing project</param>
        /// <param name="userName">The userName to use to update the HelpDesk ticket</param>
        /// <param name="password">The password to use to update the HelpDesk ticket</param>
        /// <param name="sessionInfo">The session key to use to update the HelpDesk ticket</param>
        /// <param name="project">The project to create the HelpDesk ticket in</param>
        /// <returns>Whether or not the procedure was successful</returns>
        public bool HandleUpdateHelpDeskTicket(VNAction actTemp, CMqDataStore actionsDB, string userName, string password, string sessionInfo, string project)
        {
            try
            {
                IMqRecordsMgr recordsMgr = new MqRecordsMgr();
                int ticketID = actTemp.TicketID;

                // Semicolon-separated field list. The code reads the fields by position (state
                // first, then owner), so this order must be kept.
                var stateStr = "nStateID;nUserID;dLastUpdateDate;dUpdateTime";

                bool updateReq = false;
                bool success = false;

                if ((userName != "" && sessionInfo.ToString() != "" && project.ToString() != ""))
                {
                    // An empty reply leaves success false without any warning being logged.
                    var ticketRecs = recordsMgr.GetInfo(ticketID, stateStr, project, userName, password);

                    if (ticketRecs != "")
                    {
                        MqXMLHelper xmlHelper = new MqXMLHelper();
                        var stateRS = xmlHelper.XMLStringToRecordset(ticketRecs);


                        // An empty recordset changes nothing and still counts as success, through
                        // the else branch below.
                        if (!stateRS.EOF)
                        {
                            // Fields[0] and Fields[1] follow the order of stateStr.
                            if (actTemp.TicketState != MqCenUtils.IfNull(stateRS.Fields[0]))
                            {
                                actTemp.TicketState = MqCenUtils.IfNull(stateRS.Fields[0]);
                                updateReq = true;
                            }
                            if (actTemp.TicketOwner != MqCenUtils.IfNull(stateRS.Fields[1]))
                            {
                                actTemp.TicketOwner = MqCenUtils.IfNull(stateRS.Fields[1]);
                                updateReq = true;
                            }
                        }

                        MqCenUtils.CloseRecordsetADO(stateRS);

                        if (updateReq)
                        {
                            // Only the closed state ends the action. Any other state or owner
                            // change is saved with the execution status left as it was.
                            if (actTemp.TicketState == Constants.HD_CLOSED_STATE_VALUE)
                            {
                                actTemp.ExecStatus = VNAction.ExecutionStatus.Success;
                                actTemp.ExecEnd = DateTime.Now;
                            }
                            success = actTemp.Save(actionsDB);
                        }
                        else
                        {
                            // Nothing changed, so there is nothing to save. This counts as
                            // success.
                            success = true;
                        }

                    }
                }
                else
                {
                    MqEventLog.LogWarning("Unable to update the HelpDesk ticket, either the session, project or user setting isn't set");
                }

                return success;

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
                return false;
            }
        }
    }
}
