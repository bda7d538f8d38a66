using System;
using MqUtilsNET;
using MqCenX20;
using MqDBTools404;
using MqCenCore;

namespace MqQUANORAActionExec
{
    class MqEmail
    {
        /// <summary>
        /// Process to handle all necessary processing related to an Action being an Email alert
        /// </summary>
        /// <param name="actTemp">current action that triggered the execution of the email</param>
        /// <param name="actionsDB">the databaes object of the executing project</param>
        /// <param name="actionsProject">the project object of the executing project</param>
        /// <param name="execMode">The execution mode, log only or fully execute</param>
        /// <returns>a flag representing whether or not the execution was successful</returns>
        public bool HandleSendEmail(IMqCenApp cenApp, CMqProject actionsProject, VNAction actTemp, CMqDataStore actionsDB, string execMode)
        {

            try
            {
                bool success = false;
                actTemp.ExecStart = DateTime.Now;

                cenDSConnectionReturnEnum rt = new cenDSConnectionReturnEnum();
                rt = cenDSConnectionReturnEnum.cenDSConnectionCreated;

                // Both To and From must be non-empty before macro resolution. A value that
                // resolves to empty is not rechecked.
                if (actTemp.EmailTo != "" && actTemp.EmailFrom != "")
                {
                    //add email to vnMailQueue (for standard vn emailer to pick up)
                    int newMailID = MqCenUtils.GetNewID(actionsDB.GetConnection(ref rt), Constants.TBL_MAIL_QUEUE, Constants.FLD_ID);

                    MqMacroHelper macroHelper = new MqMacroHelper();

                    // Resolved values replace the macro text on actTemp itself before the save
                    // below.
                    actTemp.EmailTo = macroHelper.ResolveMacros(actTemp.EmailTo, false, actTemp.ID, actionsProject, cenApp);
                    actTemp.EmailFrom = macroHelper.ResolveMacros(actTemp.EmailFrom, false, actTemp.ID, actionsProject, cenApp);
                    actTemp.EmailCc = macroHelper.ResolveMacros(actTemp.EmailCc, false, actTemp.ID, actionsProject, cenApp);
                    actTemp.EmailSubject = macroHelper.ResolveMacros(actTemp.EmailSubject, false, actTemp.ID, actionsProject, cenApp);
                    actTemp.EmailBody = macroHelper.ResolveMacros(actTemp.EmailBody, false, actTemp.ID, actionsProject, cenApp);

                    if (execMode == Constants.EXEC_MODE_LOGGING || execMode == Constants.EXEC_MODE_NORMAL_AND_LOGGING)
                    {
                        MqLogToFile logger = new MqLogToFile(cenApp);
                        logger.LogAction("Running Action " + actTemp.ID + " in log mode - Email would have been sent to " + actTemp.EmailTo + " from " + actTemp.EmailFrom + " with subject: " + actTemp.EmailSubject + "; and body: " + actTemp.EmailBody);
                    }

                    if (execMode != Constants.EXEC_MODE_LOGGING)
                    {
                        AddMailQueueRow(newMailID, actTemp.EmailFrom, actTemp.EmailTo, actTemp.EmailCc, actTemp.EmailSubject, actTemp.EmailBody, "", actTemp.EmailBodyIsHTML, "", 0, false, actionsDB);
                    }

                    // Success is set in every mode, including pure logging where nothing is
                    // queued. Sending is left to whatever reads the mail queue.
                    actTemp.ExecStatus = VNAction.ExecutionStatus.Success;
                    actTemp.ExecEnd = DateTime.Now;
                    success = actTemp.Save(actionsDB);
                }
                else
                {
                    MqEventLog.LogWarning("There must be both a recipient and a sender for the email (Action ID: " + actTemp.ID + ")");
                }

                return success; 

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
                return false;
            }
        }

        /// <summary>
        /// Adds an entry in the mail queue table (same vnMailQueue table that CenMail reads to send mail)
        /// </summary>
        /// <param name="id">the id to create the mail queue entry with</param>
        /// <param name="from">the from string for the email</param>
        /// <param name="recipients">the to string for the email</param>
        /// <param name="cc">the cc string for the email</param>
        /// <param name="subject">the subject string for the email</param>
        /// <param name="bodyText">the body string for the email</param>
        /// <param name="attachments">the attachments for the email</param>
        /// <param name="htmlBody">whether the body of the email is formatted as HTML</param>
        /// <param name="replyTo">the reply to for the email</param>
        /// <param name="messageID">the messageID for the email</param>
        /// <param name="requireReceipt">whether or not the email requires a read receipt</param>
        /// <param name="actionsDat">the database for the executing project</param>
        private void AddMailQueueRow(int id, string from, string recipients, string cc, string subject, string bodyText, string attachments, bool htmlBody, string replyTo, int messageID, bool requireReceipt, CMqDataStore actionsDat)
        {
            // The queue table takes flags as 0 or 1 integers.
            int iHtmlBody = 0;

            if (htmlBody)
                iHtmlBody = 1;

            int iRequireReceipt = 0;

            if (requireReceipt)
                iRequireReceipt = 1;

            ADODB.RecordsetClass rsMailQ = new ADODB.RecordsetClass();

            cenDSConnectionReturnEnum rt = new cenDSConnectionReturnEnum();

            // WHERE 0=1 returns no rows but opens an updatable keyset recordset carrying the
            // table's columns, ready for AddNew.
            rsMailQ.Open("SELECT * FROM " + MqCenUtils.BracketString(Constants.TBL_MAIL_QUEUE) + " WHERE 0=1", actionsDat.GetConnection(ref rt), ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockOptimistic, (int)ADODB.CommandTypeEnum.adCmdText);

            // cols and vals are parallel arrays, with vals[i] written into column cols[i], so both
            // must keep the same order and length 11.
            object[] cols = new object[11];
            object[] vals = new object[11];


            cols[0] = Constants.FLD_ID;
            cols[1] = Constants.FLD_FROM;
            cols[2] = Constants.FLD_RECIPIENTS;
            cols[3] = Constants.FLD_CC;
            cols[4] = Constants.FLD_SUBJECT;
            cols[5] = Constants.FLD_BODY_TEXT;
            cols[6] = Constants.FLD_mATTACHMENTS;
            cols[7] = Constants.FLD_HTML_BODY;
            cols[8] = Constants.FLD_REPLY_TO;
            cols[9] = Constants.FLD_MESSAGE_ID;
            cols[10] = Constants.FLD_REQUIRE_RECEIPT;

            vals[0] = id;
            vals[1] = from;
            vals[2] = recipients;
            vals[3] = cc;
            vals[4] = subject;
            vals[5] = bodyText;
            vals[6] = attachments;
            vals[7] = iHtmlBody;
            vals[8] = replyTo;
            vals[9] = messageID;
            vals[10] = iRequireReceipt;

            // AddNew with field and value arrays posts the row at once in immediate update mode,
            // so closing without Update keeps it.
            rsMailQ.AddNew(cols, vals);

            rsMailQ.Close();

        }
    }
}
