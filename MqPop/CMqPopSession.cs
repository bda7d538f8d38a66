using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using CHILKATMAILLib2;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MqCenCore;
using MqCenX20;
using MqRulesNET;
using MqUtilsNET;

namespace MqPop
{
    /// <summary>
    /// One instance serves one polling worker; its fields carry the open census session, the mail
    /// manager and the integrity-cycle counters from one call to the next, so a single instance
    /// should not be driven from two threads at once.
    /// </summary>
    public class CMqPopSession
    {
        /// <summary>
        /// Created fresh by InitializeChilkatManager at the start of each cycle or integrity pass,
        /// used by ConvertToMqEMail and the integrity walk to fetch messages, and set to null by
        /// UnInitializeChilkatManager at the end.
        /// </summary>
        private ChilkatMailMan2 chilkatMailManager;
        /// <summary>
        /// Pause between polling cycles used by HandleSleepForService; InitializeCensus replaces it
        /// on every successful read with the census mail-check setting, taken as whole minutes.
        /// </summary>
        private TimeSpan serviceFrequency;
        /// <summary>
        /// Census application opened by InitializeCensus; the project enumerator and every
        /// MqMailIntegrationManager are built from it, so it must be open before any project is
        /// touched and is closed by UnInitializeCensus.
        /// </summary>
        private IMqCenApp cenApp;
        /// <summary>
        /// Owner of this session; its Running flag is the only stop signal, checked between cycles,
        /// during sleep and before each message.
        /// </summary>
        private IMqServiceThread objParentThread;
        /// <summary>
        /// Number of polling cycles since the last integrity pass; ProcessMailForAllProjects
        /// increments it once per cycle and resets it to 0 after running the pass.
        /// </summary>
        private int intIntegritySleepCounter;
        /// <summary>
        /// Integrity interval in polling cycles. The value 0 means "not read yet", so the census
        /// setting is parsed only while it is 0; a parsed negative value sticks and disables the
        /// pass, while a parsed 0 is re-read every cycle.
        /// </summary>
        private int intMailIntegrityInterval;

        public CMqPopSession()
        {
            objParentThread = null;
            intIntegritySleepCounter = 0;
            intMailIntegrityInterval = 0;
            // Two minutes (hours 0, minutes 2, seconds 0), used until InitializeCensus supplies
            // the configured interval.
            serviceFrequency = new TimeSpan(0, 2, 0);
        }

        public IMqServiceThread ParentThread
        {
            get { return objParentThread; }
            set { objParentThread = value; }
        }

        /// <summary>
        /// Long-running entry point for the polling thread. Helpers catch their own errors, so an
        /// exception reaching this catch is rare, but if one does it ends the loop for good: it is
        /// logged and not rethrown.
        /// </summary>
        public void StartMailIntegration()
        {
            try
            {
                // Checked once per cycle; a stop requested during the sleep is noticed sooner,
                // because HandleSleepForService returns as soon as it sees Running go false.
                while (objParentThread.Running)
                {
                    ProcessMailForAllProjects();
                    HandleSleepForService();
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// One-shot integrity pass; ProcessMailForAllProjects calls it when the cycle counter
        /// reaches the interval, and any error is only logged.
        /// </summary>
        public void StartMailIntegrityCheck()
        {
            try
            {
                VerifyMailIntegrityForAllProjects();
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Opens its own census session and mail manager, because the processing cycle has already
        /// released its own pair before this runs. It then decides per project, from a
        /// configuration item, whether to verify that project's integrations, and finally tears
        /// everything down again.
        /// </summary>
        private void VerifyMailIntegrityForAllProjects()
        {
            try
            {
                CMqProject project = null;
                ProjectEnumerator enumerator = null;
                string mailIntInterval = string.Empty;
                bool proceed;
                string configValue;
                // The single & evaluates both initializers even when the census one returns false;
                // the body, including the teardown calls, runs only when both returned true.
                if (InitializeCensus(ref mailIntInterval) & InitializeChilkatManager())
                {
                    enumerator = new ProjectEnumerator(cenApp);
                    if (enumerator != null)
                    {
                        // Returns the next project that has e-mail integration, or null once all
                        // have been returned, which ends the loop.
                        project = enumerator.GetNextEMailIntegrationProject();
                        while (project != null)
                        {
                            ConfigurationItemManager configManager = new ConfigurationItemManager();
                            VNProject vnProject = new VNProject(project, null);

                            configValue = configManager.GetPropertyValue(
                                ConfigurationItemManager.Property.ProjectShouldRunEmailIntegrityFunction, vnProject);

                            // Empty setting means run the check. Otherwise the text is read as an
                            // integer and then as a boolean: "0" gives false, "1" or "7" give
                            // true, and text that is not an integer, such as "yes", throws and
                            // falls back to true.
                            if (Strings.Len(configValue) == 0)
                            {
                                proceed = true;
                            }
                            else
                            {
                                try
                                {
                                    proceed = Convert.ToBoolean(Convert.ToInt32(configValue));
                                }
                                catch (Exception ex)
                                {
                                    proceed = true;
                                }
                            }

                            if (proceed)
                            {
                                VerifyMailIntegrityOfIntegrationsForProject(project);
                            }

                            // Each project is closed before the next is fetched, whether or not
                            // its integrity check ran.
                            project.CloseProject();
                            project = enumerator.GetNextEMailIntegrationProject();
                        }
                    }
                    // Teardown mirrors the setup: session closed, mail manager reference dropped,
                    // then a forced collection so the released COM object can be reclaimed.
                    UnInitializeCensus();
                    UnInitializeChilkatManager();
                    GC.Collect();
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Loads the project's mail integrations through a manager bound to the shared census
        /// session and verifies each enabled one. A failure in one integration is swallowed so the
        /// others still run; only a failure while loading the collection is logged.
        /// </summary>
        private void VerifyMailIntegrityOfIntegrationsForProject(CMqProject objProject)
        {
            try
            {
                IMqMailIntegrationCollection cIntegrations = null;
                IMqMailIntegrationManager miManager = new MqMailIntegrationManager();
                miManager.Initialize(cenApp, objProject);
                cIntegrations = miManager.GetMailIntegrations();

                foreach (object lKey in cIntegrations.Keys)
                {
                    try
                    {
                        // Collection keys come back as objects and are converted to int for the
                        // lookup.
                        IMqMailIntegration integration = cIntegrations.GetItem(Conversions.ToInteger(lKey));

                        if (integration.Enabled)
                        {
                            VerifyMailIntegrityOfIntegration(integration, objProject);
                        }
                    }
                    catch (Exception e)
                    {
                        //Don't let an individual thread that failed to GetItem, or to VerifyMailIntegrityOfIntegration,
                        //stop the overall failuare.
                    }
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Integrity walk for one mailbox. It prunes recently-seen records older than the memory
        /// window and takes the oldest remaining date as the start point (aborting if there is
        /// none). It then fetches UIDs in bundles and logs every message dated before the
        /// integration timestamp as recently seen with the processed flag false. A trace is built
        /// in strdebug and logged once at the end.
        /// </summary>
        private void VerifyMailIntegrityOfIntegration(IMqMailIntegration integration, CMqProject project)
        {
            try
            {
                // Returns before any mailbox access if a stop was requested.
                if (!objParentThread.Running)
                {
                    return;
                }

                MqEventLog.LogWarning("Running E-mail Integrity Verification process against e-mail [" +
                                      integration.EMailAddress + "], which is part of project [" + project.ProjectName + "].",
                    MqEventLog.EventLogLevel.SpecialNotice);
                var messageReader = new MqMessageReader();
                var intTotalMessages = 0;
                DateTime nextMessageDate = default;
                string nextUid;
                var blnDone = false;
                var strLastProcesseUid = string.Empty;
                DateTime lastProcessedDate;
                var integrityMemory = 0;
                string strdebug = string.Empty;
                ChilkatEmail2 nextChilkatEmail;
                IMqMailIntegritySettings cIntSettings = new MqMailIntegritySettings();
                strdebug = strdebug + "=== VerifyMailIntegrityOfIntegration ===" + Environment.NewLine;
                // Memory window in days; any value below 1 falls back to 5, so 0 or -3 give 5 and
                // 10 stays 10.
                if (integration.IntegrityMemory < 1)
                {
                    integrityMemory = 5;
                }
                else
                {
                    integrityMemory = integration.IntegrityMemory;
                }

                strdebug = strdebug + "Memory (days): " + integrityMemory.ToString() + Environment.NewLine;

                // Example: with a memory of 5 days at UTC noon on some day, the threshold is noon
                // five days earlier; records before it are deleted and the oldest remaining one
                // becomes the starting date.
                var tresholdDate = DateTime.UtcNow.AddDays(0 - integrityMemory);
                integration.DeleteRecentlySeen(tresholdDate);
                var oldestDateInRecentUids = integration.GetOldestRecentlySeenEmailDate(tresholdDate);
                strdebug = strdebug + "Treshold Date: " + tresholdDate.ToString() + Environment.NewLine;
                strdebug = strdebug + "Oldest Recent E-mail Date: " + oldestDateInRecentUids.ToString() + Environment.NewLine;
                string sMailIntegrityBundleSize;
                int intBundleSize;
                int intPass;
                // DateTime.MinValue serves as "no date", which the else branch logs as the
                // recent-email table having nothing for this integration.
                if (DateTime.Compare(oldestDateInRecentUids, DateTime.MinValue) != 0)
                {
                    strdebug = strdebug + "Oldest Recent E-mail has a valid date." + Environment.NewLine;
                    // Configure the mail manager for the integration in question.
                    messageReader.ConfigureMailManager(ref chilkatMailManager, integration, project);
                    intTotalMessages = messageReader.GetTotalMessagesInMailbox(chilkatMailManager, integration);

                    // A zero count skips the walk entirely, leaving only the empty-mailbox note in
                    // the trace.
                    if (intTotalMessages > 0)
                    {
                        var cManager = new ConfigurationItemManager();
                        var projectWrapper = new VNProject(project, null);
                        sMailIntegrityBundleSize =
                            cManager.GetPropertyValue(
                                ConfigurationItemManager.Property.ProjectMailIntegrityIntegrationBundleSizeLocalOverride,
                                projectWrapper);

                        // Bundle size comes from the project override. Empty uses
                        // POP_BUNDLE_SIZE_DEFAULT, "50" gives 50, and "abc" (parse fails and gives
                        // -1) or "0" also fall back to the default.
                        if (Strings.Len(sMailIntegrityBundleSize) == 0)
                        {
                            intBundleSize = basConstants.POP_BUNDLE_SIZE_DEFAULT;
                        }
                        else
                        {
                            try
                            {
                                intBundleSize = Convert.ToInt32(sMailIntegrityBundleSize);
                            }
                            catch (Exception e)
                            {
                                intBundleSize = -1;
                            }

                            if (intBundleSize <= 0)
                            {
                                intBundleSize = basConstants.POP_BUNDLE_SIZE_DEFAULT;
                            }
                        }
                        // 1-based count of messages logged so far, used both in the trace and as a
                        // guard against logging more messages than the mailbox holds.
                        intPass = 1;
                        while (!blnDone)
                        {
                            // Sets the done flag when more messages have been logged than the
                            // mailbox count reported; the loop ends when the while condition is
                            // next checked.
                            if (intPass > intTotalMessages)
                            {
                                MqEventLog.LogError("The number of e-mails processed exceeded the total messages available in the inbox. " +
                                                      "This doesn't make sense - Integrity process terminated.",
                                    MqEventLog.EventLogLevel.SpecialNotice);

                                blnDone = true;
                            }

                            //Processed marker!
                            strdebug = strdebug + Environment.NewLine + "Grabbing a bundle..." + Environment.NewLine;
                            // Snapshot of the settings taken before GetMessages, which receives
                            // cIntSettings by reference, so the no-progress check below can
                            // compare before and after values.
                            lastProcessedDate = cIntSettings.LastDateProcessed;
                            strLastProcesseUid = cIntSettings.LastUIDProcessed;
                            // Both the start date and the settings are passed by reference, so the
                            // end-of-bundle comparisons see whatever values the reader leaves in
                            // them.
                            var messages = messageReader.GetMessages(chilkatMailManager, integration, project, intBundleSize, ref oldestDateInRecentUids, intTotalMessages, ref cIntSettings);

                            // The fetch can take a while, so the stop flag is checked again before
                            // any header is read.
                            if (!objParentThread.Running)
                            {
                                MqEventLog.LogWarning(
                                    "Failed to process message bundle because the MailIntegrity engine was not running. (VerifyMailIntegrityOfIntegration)",
                                    MqEventLog.EventLogLevel.SpecialNotice);
                                break;
                            }
                            if (messages.Count > 0)
                            {
                                strdebug = strdebug + "We have '" + messages.Count.ToString() + "' messages to process in this bundle." + Environment.NewLine + Environment.NewLine;

                                foreach (var message in messages)
                                {
                                    // Each bundle entry is converted to its UIDL string, which
                                    // keys both the header fetch and the recently-seen record.
                                    nextUid = Conversions.ToString(message);
                                    if (!objParentThread.Running)
                                    {
                                        MqEventLog.LogWarning(
                                            "Failed to process message because the MailIntegrity engine was not running. (VerifyMailIntegrityOfIntegration)",
                                            MqEventLog.EventLogLevel.SpecialNotice);
                                        // Returns rather than breaks, so the strdebug trace
                                        // collected so far is not logged.
                                        return;
                                    }
                                    //Moving to a point of recognition of UIDL.
                                    nextChilkatEmail = chilkatMailManager.FetchSingleHeaderByUidl(0, nextUid);
                                    // Prefers the UTC received date from the headers; if it cannot
                                    // be read, the Date value of the message is used instead.
                                    if (!basMailHeaderUtils.GetReceivedDateUTC(nextChilkatEmail, ref nextMessageDate))
                                    {
                                        nextMessageDate = nextChilkatEmail.EmailDate;
                                    }

                                    // A message dated at or after the integration timestamp is
                                    // left to normal polling, and the first such message ends the
                                    // whole walk, not just this bundle.
                                    if (DateTime.Compare(nextMessageDate, integration.TimeStamp) >= 0)
                                    {
                                        strdebug = strdebug + "Failed to process message with UIDL " + nextChilkatEmail.uidl + " because the date of the email (" + nextMessageDate.ToString() + ") is >= the integration timestamp (" + integration.TimeStamp.ToString() + ")." + Environment.NewLine;
                                        blnDone = true;
                                        break;
                                    }

                                    strdebug = strdebug + "Logging message #" + intPass.ToString() + " as unprocessed." + Environment.NewLine;
                                    strdebug = strdebug + "Message Date: " + nextMessageDate.ToString() + Environment.NewLine;
                                    strdebug = strdebug + "Message UIDL: " + nextChilkatEmail.uidl + Environment.NewLine + Environment.NewLine;
                                    // The false flag records the message as not yet processed;
                                    // ProcessIntegration's second phase integrates whatever
                                    // GetUnprocessedEmails reports.
                                    integration.LogEmailAsRecentlySeen(nextMessageDate, nextUid, false);

                                    intPass += 1;
                                }

                            }
                            else
                            {
                                // An empty bundle means nothing is left to read, so the walk ends.
                                strdebug = strdebug + "No messages to process in this bundle. " + Environment.NewLine;
                                blnDone = true;
                            }

                            // Two further end conditions: the start date has reached the
                            // integration timestamp, or the reader made no progress. Example: if
                            // LastDateProcessed was 10:00 with UID "a" before the fetch, and
                            // afterwards the start date is 10:00 and LastUIDProcessed is still
                            // "a", the same e-mail would be read again, so the walk stops.
                            if (DateTime.Compare(oldestDateInRecentUids, integration.TimeStamp) >= 0)
                            {
                                blnDone = true;
                            }
                            else if (DateTime.Compare(lastProcessedDate, oldestDateInRecentUids) == 0 & string.CompareOrdinal(strLastProcesseUid, cIntSettings.LastUIDProcessed) ==
                                     0)
                            {
                                MqEventLog.LogWarning(
                                    "Mail Integrity stopped processing because it encountered the same e-mail twice. (UID:" +
                                    strLastProcesseUid + ", Date:" + lastProcessedDate.ToString(),
                                    MqEventLog.EventLogLevel.SpecialNotice);
                                blnDone = true;
                            }
                        }
                    }
                    else
                    {
                        strdebug = strdebug + "The mailbox was empty, could not proceed." + Environment.NewLine;
                    }
                }
                else
                {
                    strdebug = strdebug + "Oldest Recent E-mail has an INVALID date. Abort." + Environment.NewLine;
                    strdebug = strdebug + "This is usually because the recent e-mail table has no records for the integration." + Environment.NewLine;
                }

                // Written as a single information entry, so one mailbox's whole trace stays
                // together in the log.
                MqEventLog.LogInformation(strdebug);
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Two phases for one integration. First, new UIDs from the reader are integrated with the
        /// timestamp check and recent-activity logging on. Second, e-mails the integration reports
        /// as unprocessed are integrated with both off. An MqException ends this integration
        /// silently, so the caller moves on to the next; any other exception is logged.
        /// </summary>
        private void ProcessIntegration(IMqMailIntegration integration, CMqProject project)
        {
            try
            {
                if (!objParentThread.Running)
                {
                    return;
                }

                MqEventLog.LogWarning(
                    "Running E-mail Integration process against e-mail [" + integration.EMailAddress +
                    "], which is part of project [" + project.ProjectName + "].",
                    MqEventLog.EventLogLevel.SpecialNotice);


                var messageReader = new MqMessageReader();

                string uid;
                int pass;

                // The count from this list is used only in the log lines; each UID is fetched in
                // full later by ConvertToMqEMail.
                var uids = messageReader.GetMessages(chilkatMailManager, integration, project);

                MqEventLog.LogInformation("Processing Integration: " + integration.Name + Environment.NewLine + "Found " +
                                          uids.Count + " new e-mail(s) to process",
                    MqEventLog.EventLogLevel.SpecialNotice);

                // 1-based counter used only for the "message n of m" log lines; it is reset before
                // the second phase.
                pass = 1;
                foreach (var _uid in uids)
                {
                    uid = Conversions.ToString(_uid);
                    MqEventLog.LogInformation("Processing message " + pass + " of " + uids.Count + " with UID '" + uid +
                                                "'. (ProcessIntegration - Integrating new e-mails)",
                        MqEventLog.EventLogLevel.SpecialNotice);

                    PrepareEmailAndProcess(project, integration, uid);

                    pass += 1;
                }

                // The uids variable is reused for the second phase; the first list is no longer
                // needed.
                uids = integration.GetUnprocessedEmails();
                pass = 1;
                if (uids.Count > 0)
                {
                    MqEventLog.LogInformation("Integrating '" + uids.Count + "' e-mail(s) that were marked as 'unprocessed' by the Integrity process.",
                                              MqEventLog.EventLogLevel.SpecialNotice);
                    foreach (var _uid in uids)
                    {
                        uid = Conversions.ToString(_uid);
                        MqEventLog.LogInformation("Processing message " + pass + " of " + uids.Count + " with UID '" + uid +
                                                    "'. (ProcessIntegration - Integrating e-mails marked as unprocessed)",
                            MqEventLog.EventLogLevel.SpecialNotice);

                        // The timestamp check is turned off because the integrity walk logs a
                        // message only when its date is before the integration timestamp, so with
                        // the check on each of these would be rejected as already processed.
                        PrepareEmailAndProcess(project, integration, uid, false, false);

                        pass += 1;
                    }
                }
                else
                {
                    MqEventLog.LogInformation("Did not find any e-mails that were marked as 'unprocessed' by the Integrity process.",
                                              MqEventLog.EventLogLevel.SpecialNotice);
                }
            }
            catch (MqException me)
            {
                //Continue on to next integration.
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Converts one message, decides whether it may be integrated, calls ProcessMail, and then
        /// marks the UID as processed or failed on the integration. If Running is false it returns
        /// without marking anything. An exception anywhere is logged with the UID and swallowed, so
        /// a message whose processing threw may end up with no mark at all.
        /// </summary>
        public void PrepareEmailAndProcess(CMqProject project, IMqMailIntegration integration, string messageUID,
            bool blnEnableTimestampLogic = true, bool blnEnableRecentActivityLogging = true)
        {
            MqEMail aEmail;
            bool blnProcess = true;
            bool blnFailed = false;
            try
            {
                if (!objParentThread.Running)
                {
                    MqEventLog.LogWarning(
                        "Failed to process message because the POP Engine was not running. (PrepareEmailAndProcess)",
                        MqEventLog.EventLogLevel.SpecialNotice);
                    return;
                }

                // Fetches the full message through the shared mail manager; a null result (fetch
                // returned nothing, or conversion threw) is treated as a failure below.
                aEmail = this.ConvertToMqEMail(messageUID, project);
                if (aEmail != null)
                {
                    if (blnEnableTimestampLogic)
                    {
                        //Timestamp logic
                        if (DateTime.Compare(aEmail.MessageDate, integration.TimeStamp) >= 0)
                        {
                            MqEventLog.LogInformation(
                                "Message is eligible for integration - the message date '" +
                                aEmail.MessageDate.ToString("yyyy-MM-dd HH:mm:ss") +
                                "' is newer than the integration timestamp '" +
                                integration.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") +
                                "'. (PrepareEmailAndProcess)",
                                MqEventLog.EventLogLevel.SpecialNotice);
                        }
                        else
                        {
                            blnProcess = false;

                            MqEventLog.LogWarning(
                                "Message is NOT eligible for integration - it has already been processed. (PrepareEmailAndProcess)" + Environment.NewLine +
                                "Message Date: " + aEmail.MessageDate.ToString() + Environment.NewLine +
                                aEmail.ToString(),
                                MqEventLog.EventLogLevel.SpecialNotice);
                        }
                    }

                    //FROM and TO validation. If these values are blank, nothing will route. Don't bother processing; send to abandoned loc.
                    if (Strings.Len(aEmail.From) == 0 | Strings.Len(aEmail.Recipients) == 0)
                    {
                        blnProcess = false;

                        MqEventLog.LogWarning(
                            "Message is NOT eligible for integration - Either the TO or the FROM is blank. (PrepareEmailAndProcess)" + Environment.NewLine +
                            "Message Date: " + aEmail.MessageDate.ToString() + Environment.NewLine +
                            aEmail.ToString(),
                            MqEventLog.EventLogLevel.SpecialNotice);
                    }

                    if (blnProcess)
                    {
                        // The two flags are passed through, so ProcessMail applies the same
                        // timestamp and recent-activity settings; a false return counts as a
                        // failure.
                        if (!integration.ProcessMail(aEmail, blnEnableTimestampLogic, blnEnableRecentActivityLogging))
                        {
                            blnFailed = true;
                        }
                    }
                    else
                    {
                        // A message rejected by either check above is marked failed, not
                        // processed.
                        blnFailed = true;
                    }

                    if (!blnFailed)
                    {
                        // A successful message is marked with its UID, its message date and the
                        // date taken from the e-mail itself.
                        integration.MarkRecentlySeenEmailAsProcessed(messageUID, aEmail.MessageDate, aEmail.EmailUTCDate);
                    }
                }
                else
                {
                    MqEventLog.LogWarning(
                        "Message is NOT eligible for integration - The MqEmail representation of the message was null. (PrepareEmailAndProcess)", MqEventLog.EventLogLevel.SpecialNotice);
                    blnFailed = true;
                }

                // Failure marking uses the dated overload when a converted e-mail exists, and the
                // UID-only overload when conversion produced null.
                if (blnFailed & integration != null)
                {
                    if (aEmail != null)
                    {
                        integration.MarkRecentlySeenEmailAsFailed(messageUID, aEmail.MessageDate, aEmail.EmailUTCDate);
                    }
                    else
                    {
                        integration.MarkRecentlySeenEmailAsFailed(messageUID);
                    }
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError("Failed to process message with UID '" + messageUID + "'. (PrepareEmailAndProcess). Error: " + e.Message,
                    MqEventLog.EventLogLevel.SpecialNotice);
            }
        }

        private void ReportInvalidXMLCharacters(string strBody)
        {
            try
            {
                string strInvalidCharacters;
                strInvalidCharacters = string.Empty;
                byte[] bytes = new ASCIIEncoding().GetBytes(strBody);
                bool blnFoundIssue = false;
                // Information.UBound returns the last index, so an empty array gives -1 and the
                // loop does not run.
                for (long i = 0, loopTo = Information.UBound(bytes, 1); i <= loopTo; i++)
                {
                    // In C# & binds tighter than |, so the test reads (1 to 8) or 11 or 12 or (14
                    // to 31); bytes 9, 10 and 13 pass.
                    if (bytes[(int)i] >= 1 & bytes[(int)i] <= 8 | bytes[(int)i] == 11 |
                        bytes[(int)i] == 12 | bytes[(int)i] >= 14 & bytes[(int)i] <= 31)
                    {
                        strInvalidCharacters += "[" + (i > 0 ? Conversions.ToString(bytes[(int)(i - 1L)]) : "") + " " +
                                                Conversions.ToString(bytes[(int)i]) + " " +
                                                (i < loopTo ? Conversions.ToString(bytes[(int)(i + 1L)]) : "") + "] ";
                        blnFoundIssue = true;
                    }
                }

                if (blnFoundIssue)
                {
                    MqEventLog.LogInformation("Invalid characters found in message: " + strInvalidCharacters + "   (Included - the byte before, and the byte after each problematic character)",
                        MqEventLog.EventLogLevel.Information);
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e, MqEventLog.EventLogLevel.SpecialNotice);
            }
        }

        /// <summary>
        /// Fetches a message by UID and builds an MqEMail from it. The body (HTML cleaned first,
        /// else plain text) and dates are copied, recipients are joined, and regular attachments,
        /// embedded images and attached messages are written as files in a fresh GUID folder under
        /// the project's temporary data directory. Every saved path goes into both AttachmentList
        /// and the separated Attachments string. Returns null if the fetch gave nothing or any step
        /// threw.
        /// </summary>
        private MqEMail ConvertToMqEMail(string messageUID, CMqProject project)
        {
            MqEMail oReturnValue = null;
            // The fetch sits outside the try, so an exception here goes to the caller, where
            // PrepareEmailAndProcess logs it.
            var chilkatEmail = this.chilkatMailManager.FetchEmail(messageUID);
            var attachmentCounter = 0;
            var attachmentPathAllowance = 0;
            string attachmentPath;
            string filename;
            int filenameLength;
            string offFilename;
            // Separate reserved-name lists for regular attachments and for attached messages, so
            // the shortening helper avoids clashes only within each kind.
            var reservedFilenames = new ArrayList();
            var reservedFilenamesMsg = new ArrayList();
            try
            {
                if (chilkatEmail != null)
                {
                    ChilkatEmail2 msgEmail;
                    int intCounter;
                    var mqEmail = new MqEMail();
                    var strMailLog = "=== ConvertToMqEmail Log ===" + Environment.NewLine;
                    strMailLog = strMailLog + "Message UID: " + chilkatEmail.uidl + Environment.NewLine;
                    strMailLog = strMailLog + Environment.NewLine;
                    // HasHtmlBody returns an int, nonzero meaning true; an HTML body wins over
                    // plain text, and a message with neither gets an empty body.
                    if (chilkatEmail.HasHtmlBody() != 0)
                    {
                        ReportInvalidXMLCharacters(chilkatEmail.Body);
                        mqEmail.BodyText = MqHtmlUtils.CleanHTML(chilkatEmail.GetHtmlBody());
                        mqEmail.HTMLBody = true;
                    }
                    else if (chilkatEmail.HasPlainTextBody() != 0)
                    {
                        ReportInvalidXMLCharacters(chilkatEmail.Body);
                        mqEmail.BodyText = chilkatEmail.Body;
                    }
                    else
                    {
                        mqEmail.BodyText = string.Empty;
                    }

                    mqEmail.IsMultipartReport = Convert.ToBoolean(chilkatEmail.IsMultipartReport());
                    mqEmail.From = chilkatEmail.From;

                    DateTime messageDate = default;
                    // Header path: MessageDate holds the UTC received date, TimeStamp its
                    // local-time conversion, and EmailUTCDate the e-mail's own Date value.
                    if (basMailHeaderUtils.GetReceivedDateUTC(chilkatEmail, ref messageDate))
                    {
                        mqEmail.MessageDate = messageDate;
                        mqEmail.TimeStamp = messageDate.ToLocalTime();
                        mqEmail.EmailUTCDate = chilkatEmail.EmailDate;
                        MqEventLog.LogInformation("UTC Date retrieved from header: " + mqEmail.MessageDate.ToString()
                            + "; Local Date retrieved from header: " + mqEmail.TimeStamp.ToString()
                            + "; UTC Date retrieved from email: " + chilkatEmail.LocalDate.ToString()
                            + "; Local Date retrieved from email: " + chilkatEmail.EmailDate.ToString()
                            , MqEventLog.EventLogLevel.SpecialNotice);
                    }
                    else
                    {
                        //Fallback
                        strMailLog = strMailLog + "Failed to interpret the received date included in the e-mail header. Will use the received date from the e-mail object instead." + Environment.NewLine;
                        // Fallback path: TimeStamp takes the e-mail's local date, while
                        // MessageDate and EmailUTCDate both take its Date value.
                        mqEmail.TimeStamp = chilkatEmail.LocalDate;
                        mqEmail.MessageDate = chilkatEmail.EmailDate;
                        mqEmail.EmailUTCDate = chilkatEmail.EmailDate;
                        MqEventLog.LogInformation("UTC Date retrieved from email: " + mqEmail.MessageDate.ToString()
                            + "; Local Date retrieved from email: " + mqEmail.TimeStamp.ToString()
                            + "; Unable to get header from the email"
                            , MqEventLog.EventLogLevel.SpecialNotice);
                    }

                    mqEmail.Subject = chilkatEmail.subject;
                    mqEmail.UID = chilkatEmail.uidl;
                    // Addresses are appended with basConstants.SEMI_COLON only between entries, so
                    // two recipients "a" and "b" give "a", separator, "b", with nothing leading or
                    // trailing; CC below uses the same pattern.
                    for (intCounter = 0; intCounter <= chilkatEmail.NumTo - 1; intCounter++)
                    {
                        if (intCounter > 0)
                            mqEmail.Recipients += basConstants.SEMI_COLON;
                        mqEmail.Recipients += chilkatEmail.GetTo(intCounter);
                    }

                    for (intCounter = 0; intCounter <= chilkatEmail.NumCC - 1; intCounter++)
                    {
                        if (intCounter > 0)
                            mqEmail.CC += basConstants.SEMI_COLON;
                        mqEmail.CC += chilkatEmail.GetCC(intCounter);
                    }
                    // Files live under DataFilesLocation in TEMP_DATA_DIR, which
                    // DeleteTempAttachDir removes recursively after the project's integrations
                    // have all run.
                    attachmentPath = project.DataFilesLocation;
                    attachmentPath = System.IO.Path.Combine(attachmentPath, basConstants.TEMP_DATA_DIR);
                    if (!System.IO.Directory.Exists(attachmentPath))
                    {
                        System.IO.Directory.CreateDirectory(attachmentPath);
                    }

                    // A new GUID subfolder per message keeps equal attachment names from different
                    // messages apart.
                    attachmentPath = System.IO.Path.Combine(attachmentPath, Guid.NewGuid().ToString());
                    if (!System.IO.Directory.Exists(attachmentPath))
                    {
                        System.IO.Directory.CreateDirectory(attachmentPath);
                    }

                    //Path checking for attachments.
                    //Based on # of characters in the attachmentPath
                    attachmentPathAllowance = attachmentPath.Length;
                    //Next, processing attachments normally..
                    for (attachmentCounter = 0; attachmentCounter <= chilkatEmail.NumAttachments - 1; attachmentCounter++)
                    {
                        filename = chilkatEmail.GetAttachmentFilename(attachmentCounter);

                        //Only the last component of the attachment name is used, so it is saved inside attachmentPath.
                        string leafFilename = GetAttachmentLeafName(filename);
                        if (!string.Equals(leafFilename, filename, StringComparison.Ordinal))
                        {
                            filename = leafFilename;
                            chilkatEmail.SetAttachmentFilename(attachmentCounter, filename);
                        }

                        //Checking attachment length and trying to avoid the filename being the issue.
                        filenameLength = filename.Length;
                        strMailLog = strMailLog + "Processing regular attachment '" + (attachmentCounter + 1).ToString() + "' of '" +
                                     chilkatEmail.NumAttachments.ToString() + "':" + Environment.NewLine +
                                     "Filename:" + filename + " (" + filenameLength.ToString() + " characters)" + Environment.NewLine +
                                     "Directory:" + attachmentPath + "(" + attachmentPathAllowance.ToString() + " characters)" +
                                     Environment.NewLine + Environment.NewLine;

                        //Check to handle combined length of attachment + temp directory
                        if ((attachmentPathAllowance + filenameLength) >= CenUtilsNETConstants.PATH_MAX_CHARACTER_LIMIT)
                        {
                            strMailLog = strMailLog + "Regular attachment '" + (attachmentCounter + 1).ToString() + "' was in violation of the maximum path length, with '" +
                                         (attachmentPathAllowance + filenameLength).ToString() + "' characters." + Environment.NewLine;
                            filename = MqUtils.ShortenFilenameToCharLimit((CenUtilsNETConstants.PATH_MAX_CHARACTER_LIMIT - attachmentPathAllowance),
                            filename, reservedFilenames);
                            strMailLog = strMailLog + "Regular attachment '" + (attachmentCounter + 1).ToString() + "' is being saved as '" + filename + "' (" + filename.Length.ToString() + " characters)." + Environment.NewLine;
                            chilkatEmail.SetAttachmentFilename(attachmentCounter, filename);
                        }

                        //Reserved filenames
                        if (!reservedFilenames.Contains(filename))
                        {
                            strMailLog = strMailLog + "Regular attachment '" + (attachmentCounter + 1).ToString() + "' with name '" + filename + "' marked as reserved." +
                                         Environment.NewLine;
                            reservedFilenames.Add(filename);
                        }
                        else
                        {
                            strMailLog = strMailLog + "Regular attachment '" + (attachmentCounter + 1).ToString() + "' with name '" + filename +
                                         "' was already marked as reserved." + Environment.NewLine;
                        }
                    }

                    // Saves every attachment under its current, possibly renamed, name; Chilkat's
                    // LastErrorText is logged whether or not anything failed.
                    chilkatEmail.SaveAllAttachments(attachmentPath);
                    strMailLog = strMailLog + "ChilkatMail.SaveAllAttachments LastError property:" +
                                 chilkatEmail.LastErrorText + Environment.NewLine;
                    if (chilkatEmail.NumAttachments > 0)
                    {
                        strMailLog = strMailLog + "ChilkatRead: Attachments were found and were temporarily saved to: " +
                                     attachmentPath + Environment.NewLine;
                    }
                    else
                    {
                        strMailLog = strMailLog + "ChilkatRead: No attachments found." + Environment.NewLine;
                    }

                    // Set true once the first path is added, so the separator goes before every
                    // later entry; it is shared by all three loops, so attachments, images and
                    // .eml files form one list, for example p1, separator, p2, separator, p3.
                    bool blnFirst = false;
                    for (attachmentCounter = 0; attachmentCounter <= chilkatEmail.NumAttachments - 1; attachmentCounter++)
                    {
                        string newFilename;
                        // When GetValidFileName changes the name (ignoring case), the saved file
                        // is moved to a unique path built from the cleaned name; a change in case
                        // only leaves the file where it was saved.
                        newFilename = MqUtils.GetValidFileName(chilkatEmail.GetAttachmentFilename(attachmentCounter));

                        if (string.Compare(newFilename, chilkatEmail.GetAttachmentFilename(attachmentCounter), true) != 0)
                        {
                            // re-name the file:
                            newFilename = MqUtils.GetUniqueFileName(System.IO.Path.Combine(attachmentPath, newFilename));
                            System.IO.File.Move(System.IO.Path.Combine(attachmentPath, chilkatEmail.GetAttachmentFilename(attachmentCounter)), newFilename);
                        }
                        else
                        {
                            newFilename = System.IO.Path.Combine(attachmentPath, newFilename);
                        }

                        strMailLog = strMailLog + "ConvertToMqEmail is adding '" + newFilename + "' to the attachment list." + Environment.NewLine;
                        mqEmail.AttachmentList.Add(newFilename);

                        if (blnFirst)
                            mqEmail.Attachments += basConstants.SEMI_COLON;
                        mqEmail.Attachments += newFilename;
                        blnFirst = true;
                    }

                    // Attachments are removed from the in-memory message after being saved; the
                    // files on disk stay for ProcessMail.
                    chilkatEmail.DropAttachments();

                    //Capturing embedded images:
                    strMailLog = strMailLog + "Preparing to process embedded images..." + Environment.NewLine;
                    // Embedded parts are written to unique names in the same folder, and each
                    // "cid:" reference in the body is replaced with the saved file's full path.
                    // Example: "cid:img1" in an img src becomes the local path of the file written
                    // for that part.
                    for (intCounter = 0; intCounter <= chilkatEmail.NumRelatedItems - 1; intCounter++)
                    {
                        // embedded file and reference.
                        if (!System.IO.Directory.Exists(attachmentPath))
                        {
                            strMailLog = strMailLog + "Creating directory '" + attachmentPath + "'." + Environment.NewLine;
                            System.IO.Directory.CreateDirectory(attachmentPath);
                        }

                        strMailLog = strMailLog + "Processing embedded image '" + intCounter.ToString() + "'..." + Environment.NewLine;

                        string strFilename;

                        strFilename = MqUtils.GetValidFileName(chilkatEmail.GetRelatedFilename(intCounter));
                        strFilename = System.IO.Path.Combine(attachmentPath, strFilename);
                        strFilename = MqUtils.GetUniqueFileName(strFilename);

                        // GetUniqueFileName runs first, so this guard and FileMode.CreateNew,
                        // which throws if the file exists, should rarely meet an existing file.
                        if (!System.IO.File.Exists(strFilename))
                        {
                            var fileStream =
                                new System.IO.FileStream(strFilename, System.IO.FileMode.CreateNew);
                            var binaryWriter = new System.IO.BinaryWriter(fileStream);
                            try
                            {
                                binaryWriter.Write((byte[])chilkatEmail.GetRelatedData(intCounter));
                            }
                            finally
                            {
                                binaryWriter.Close();
                            }

                            strMailLog = strMailLog + "(ConvertToMqEMail): " + strFilename + " created successfully" +
                                         Environment.NewLine;
                        }
                        else
                        {
                            strMailLog = strMailLog + "(ConvertToMqEMail): " + strFilename + " already exists" +
                                         Environment.NewLine;
                        }

                        strMailLog = strMailLog + Environment.NewLine;
                        //replace Content-Id with new file name to help load images properly in the HTML view
                        mqEmail.BodyText = mqEmail.BodyText.Replace("cid:" + chilkatEmail.GetRelatedContentID(intCounter), strFilename);
                        mqEmail.AttachmentList.Add(strFilename);

                        if (blnFirst)
                            mqEmail.Attachments += basConstants.SEMI_COLON;
                        mqEmail.Attachments += strFilename;
                        blnFirst = true;
                    }

                    //Email files as EML files
                    strMailLog = strMailLog + "Preparing to attach embedded messages as EML attachments..." + Environment.NewLine + Environment.NewLine;

                    // Attached messages are saved as .eml files named from their subject plus
                    // EML_EXTENSION, under the same path-length and reserved-name rules as regular
                    // attachments but using their own reserved list; an empty subject leaves a
                    // name made only of the extension.
                    for (attachmentCounter = 0; attachmentCounter <= chilkatEmail.NumAttachedMessages - 1; attachmentCounter++)
                    {
                        msgEmail = chilkatEmail.GetAttachedMessage(attachmentCounter);
                        attachmentPathAllowance = attachmentPath.Length;
                        offFilename = MqUtils.GetValidFileName(msgEmail.subject).Trim() + basConstants.EML_EXTENSION;
                        strMailLog = strMailLog + "Processing .Msg attachment '" + (attachmentCounter + 1).ToString() + "' of '" +
                                     chilkatEmail.NumAttachedMessages.ToString() + "':" + Environment.NewLine +
                                     "Filename:" + offFilename + " (" + offFilename.Length.ToString() + " characters)" + Environment.NewLine +
                                     "Directory:" + attachmentPath + "(" + attachmentPath.Length.ToString() + " characters)" +
                                     Environment.NewLine + Environment.NewLine;
                        filenameLength = offFilename.Length;
                        if ((attachmentPathAllowance + filenameLength) >= CenUtilsNETConstants.PATH_MAX_CHARACTER_LIMIT)
                        {
                            strMailLog = strMailLog + ".Msg attachment '" + (attachmentCounter + 1).ToString() + "' was in violation of the maximum path length, with '" +
                                         (attachmentPathAllowance + filenameLength).ToString() + "' characters." + Environment.NewLine;
                            offFilename = MqUtils.ShortenFilenameToCharLimit((CenUtilsNETConstants.PATH_MAX_CHARACTER_LIMIT - attachmentPathAllowance),
                                offFilename, reservedFilenamesMsg);
                        }

                        //Reserved filenames
                        if (!reservedFilenamesMsg.Contains(offFilename))
                        {
                            strMailLog = strMailLog + ".Msg attachment '" + (attachmentCounter + 1).ToString() + "' with name '" + offFilename + "' marked as reserved." +
                                         Environment.NewLine;
                            reservedFilenamesMsg.Add(offFilename);
                        }
                        else
                        {
                            strMailLog = strMailLog + ".Msg attachment '" + (attachmentCounter + 1).ToString() + "' with name '" + offFilename +
                                         "' was already marked as reserved." + Environment.NewLine;
                        }

                        offFilename = System.IO.Path.Combine(attachmentPath, offFilename);
                        strMailLog = strMailLog + ".Msg attachment '" + (attachmentCounter + 1).ToString() + "' is being saved to '" +
                                     offFilename + "' (" + offFilename.Length.ToString() + " characters)." + Environment.NewLine;
                        // Only these files are written by the code shown here instead of by
                        // SaveAllAttachments.
                        msgEmail.SaveEml(offFilename);
                        mqEmail.AttachmentList.Add(offFilename);
                        if (blnFirst)
                            mqEmail.Attachments += basConstants.SEMI_COLON;
                        mqEmail.Attachments += offFilename;
                        blnFirst = true;
                    }

                    // The whole conversion trace is logged once, and only when conversion
                    // succeeds; the error path logs a summary of the message instead.
                    MqEventLog.LogInformation(strMailLog, MqEventLog.EventLogLevel.SpecialNotice);
                    oReturnValue = mqEmail;
                    return oReturnValue;
                }

                // Reached only when FetchEmail returned null.
                MqEventLog.LogWarning("Unable to get mail with UID " + messageUID + " in ConvertToMqEMail",
                    MqEventLog.EventLogLevel.SpecialNotice);
            }
            catch (Exception e)
            {
                int IntLine = Information.Erl();
                // The summary includes UID, subject, date and sender of the fetched message, so a
                // failing message can be identified from the log.
                MqEventLog.LogError(GetFormattedMessage(e,
                    ";UID: " + chilkatEmail.uidl + "; Subject: " + chilkatEmail.subject + "; Date: " +
                    Conversions.ToString(chilkatEmail.EmailDate) + "; From: " + chilkatEmail.From +
                    ", @Line#" + Conversions.ToString(IntLine)));
            }

            return oReturnValue;
        }

        /// <summary>
        /// Returns the last path component of an attachment name; null is returned unchanged. The
        /// separators are backslash, slash and colon. A leaf made only of dots becomes underscores:
        /// "C:\\tmp\\a.pdf" gives "a.pdf", "dir/.." gives "__", and "dir/" gives an empty string.
        /// </summary>
        private static string GetAttachmentLeafName(string filename)
        {
            if (filename == null)
            {
                return filename;
            }

            int separatorIndex = filename.LastIndexOfAny(new[] { '\\', '/', ':' });
            string leaf = separatorIndex >= 0 ? filename.Substring(separatorIndex + 1) : filename;
            if (leaf.Trim('.').Length == 0)
            {
                leaf = leaf.Replace('.', '_');
            }

            return leaf;
        }

        /// <summary>
        /// Joins message, extra text and stack trace with no separators; callers start the extra
        /// text with ";" to mark the boundary.
        /// </summary>
        private string GetFormattedMessage(Exception e, string strAddMsg)
        {
            var sb = new StringBuilder();
            sb.Append(e.Message);
            sb.Append(strAddMsg);
            sb.Append(e.StackTrace);
            return sb.ToString();
        }

        /// <summary>
        /// Replaces chilkatMailManager with a new instance and unlocks it. The return value of
        /// UnlockComponent is not checked, so true means only that neither call threw; false is
        /// returned after logging.
        /// </summary>
        public bool InitializeChilkatManager()
        {
            bool blnReturn = default;
            try
            {
                chilkatMailManager = new ChilkatMailMan2Class();

                chilkatMailManager.UnlockComponent("YOUR_CHILKAT_UNLOCK_CODE");

                blnReturn = true;
            }
            catch (Exception e)
            {
                MqEventLog.LogError("Problem creating & unlocking Chilkat Mailmanager component." + Environment.NewLine + "Additional Info: " + e.Message);
            }

            return blnReturn;
        }

        /// <summary>
        /// Drops the reference so the COM object can be collected; callers follow with GC.Collect.
        /// The returned object is always null.
        /// </summary>
        public object UnInitializeChilkatManager()
        {
            object functionReturnValue = default;
            try
            {
                this.chilkatMailManager = null;
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Opens the census session described by the service configuration file under Common
        /// Program Files and stores it in cenApp. Before returning it also sets serviceFrequency
        /// from the mail-check setting and passes the integrity-interval setting back through the
        /// ref argument. Returns the result of OpenSession; any exception, such as a missing file,
        /// missing node or non-numeric setting, is logged and gives false.
        /// </summary>
        public bool InitializeCensus([Optional, DefaultParameterValue("")] ref string strMailIntegrityInterval)
        {
            bool blnRetVal = default;
            string cfgpath;
            MqCenX20.CMqCensusSession censusSession;
            var oDoc = new System.Xml.XmlDocument();
            object paramStr = new object();
            try
            {
                censusSession = new MqCenX20.CMqCensusSession();
                cfgpath = System.IO.Path.Combine(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), basConstants.PELSAVIK_SERVICE), basConstants.CEN_SERVICE_FILE);
                if (!System.IO.File.Exists(cfgpath))
                {
                    throw new Exception(string.Format("The file {0} could not be found. The session cannot be opened", cfgpath));
                }

                oDoc.Load(cfgpath);
                string strUserName, strPwd, strPath;
                var ns = new System.Xml.XmlNamespaceManager(oDoc.NameTable);
                ns.AddNamespace(basConstants.Z_NAMESPACE, basConstants.Z_NAMESPACE_VALUE);
                // The session node is looked up by XPath with the namespace registered above;
                // without it the file is treated as malformed.
                var node = oDoc.SelectSingleNode(basConstants.X_PATH_SESSION_DATA, ns);
                if (node == null)
                {
                    throw new Exception(string.Format("Missing data or bad format in file {0}. The session cannot be opened", cfgpath));
                }
                else
                {
                    // The path and user name are hex-decoded; the password is decrypted only when
                    // non-empty, so an empty password is passed as is.
                    strPath = node.Attributes[basConstants.X_SESSION_INFO].InnerText;
                    strUserName = MqHexDecode.Decode(node.Attributes[basConstants.Z_USERNAME].InnerText);
                    strPwd = node.Attributes[basConstants.Z_PASSWORD].InnerText;
                    strPath = MqHexDecode.Decode(strPath);
                    // Only the user name is written out; the password is masked in the log.
                    MqEventLog.LogInformation("PopSession.InitializeCensus is trying to authenticate with credentials '" + strUserName + "//********' and path '" + strPath + "'.'", MqEventLog.EventLogLevel.Diagnostic);
                    if (strPwd.Length > 0)
                    {
                        strPwd = MqCenUtils.Decrypt(strPwd);
                    }

                    // cenApp is assigned before OpenSession, so it refers to this session even if
                    // opening returns false.
                    censusSession.Authenticate = true;
                    cenApp = (IMqCenApp)censusSession;
                    paramStr = strPath;
                    string strBuf = null;
                    bool blnOpen = cenApp.OpenSession(ref strUserName, ref strPwd, ref paramStr, ref strBuf);
                    int intVal;
                    var setting = (MqCenX20.cenSetting)CenUtilsNETConstants.SETTINGS_MAIL_CHECK_INTERVAL;
                    // The setting is read as whole minutes; "5" gives a five-minute sleep between
                    // cycles. A non-numeric value throws, leaving serviceFrequency and the ref
                    // argument unchanged and the method returning false.
                    intVal = (int)Conversions.ToLong(censusSession.GetSettingValue(ref setting));
                    this.serviceFrequency = new TimeSpan(0, intVal, 0);
                    // Mail Integrity Interval.
                    setting = (MqCenX20.cenSetting)CenUtilsNETConstants.SETTINGS_MAIL_INTEGRITY_CHECK_INTERVAL;
                    // Returned as raw text; ProcessMailForAllProjects parses it into a number of
                    // cycles.
                    strMailIntegrityInterval = censusSession.GetSettingValue(ref setting);
                    blnRetVal = blnOpen;
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
            finally
            {
                paramStr = null;
            }

            return blnRetVal;
        }

        /// <summary>
        /// Closes the shared census session; errors are logged only, and the returned object is
        /// always null.
        /// </summary>
        public object UnInitializeCensus()
        {
            object functionReturnValue = default;
            try
            {
                cenApp.CloseSession();
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }

            return functionReturnValue;
        }

        /// <summary>
        /// One polling cycle: open session and mail manager, then for each project process its
        /// enabled integrations, delete its temporary attachment folder and close it, then release
        /// both. Afterwards the integrity counter advances even if initialization failed, and when
        /// it reaches the interval the integrity pass runs with its own fresh session.
        /// </summary>
        private void ProcessMailForAllProjects()
        {
            try
            {
                CMqProject project = null;
                ProjectEnumerator enumerator = null;
                string strMailIntegrityInterval = string.Empty;
                if (InitializeCensus(ref strMailIntegrityInterval) & InitializeChilkatManager())
                {
                    enumerator = new ProjectEnumerator(cenApp);
                    if (enumerator != null)
                    {
                        project = enumerator.GetNextEMailIntegrationProject();
                        while (project != null)
                        {
                            MqEventLog.LogInformation("Process all integrations in project " + project.ProjectName,
                                MqEventLog.EventLogLevel.SpecialNotice);
                            ProcessIntegrationsForProject(project);
                            DeleteTempAttachDir(project);
                            project.CloseProject();
                            project = enumerator.GetNextEMailIntegrationProject();
                        }
                    }

                    UnInitializeCensus();
                    UnInitializeChilkatManager();
                    GC.Collect();
                }

                // Mail Integrity.
                intIntegritySleepCounter = checked(intIntegritySleepCounter + 1);
                // Parsed only while the interval is still 0. Empty or non-numeric text gives 30;
                // "12" gives 12; "-1" gives -1, which sticks and disables the pass.
                if (intMailIntegrityInterval == 0)
                {
                    if (Strings.Len(strMailIntegrityInterval) == 0)
                    {
                        intMailIntegrityInterval = 30;
                    }
                    else
                    {
                        try
                        {
                            intMailIntegrityInterval = Convert.ToInt32(strMailIntegrityInterval);
                        }
                        catch (Exception e)
                        {
                            intMailIntegrityInterval = 30;
                        }
                    }
                }

                // Example: with an interval of 30 and a two-minute sleep, the pass runs on every
                // 30th cycle, roughly once an hour plus processing time; an interval of 0 or less
                // never runs it.
                if (intMailIntegrityInterval > 0 & intIntegritySleepCounter >= intMailIntegrityInterval)
                {
                    StartMailIntegrityCheck();
                    intIntegritySleepCounter = 0;
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Same pattern as the integrity loop: each enabled integration is processed, and a failure
        /// in one is swallowed so the rest still run.
        /// </summary>
        private void ProcessIntegrationsForProject(CMqProject objProject)
        {
            try
            {
                IMqMailIntegrationCollection cIntegrations = null;
                IMqMailIntegrationManager miManager = new MqMailIntegrationManager();
                miManager.Initialize(cenApp, objProject);
                cIntegrations = miManager.GetMailIntegrations();
                foreach (object lKey in cIntegrations.Keys)
                {
                    try
                    {
                        IMqMailIntegration integration = cIntegrations.GetItem(Conversions.ToInteger(lKey));
                        if (integration.Enabled)
                        {
                            this.ProcessIntegration(integration, objProject);
                        }
                    }
                    catch (Exception e)
                    {
                        //Don't let an individual thread that failed to GetItem, or to ProcessIntegration,
                        //stop the overall failuare.
                    }
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Removes the project's whole temporary folder, including every message's GUID subfolder,
        /// so attachment paths passed to ProcessMail stop existing after this; a locked file makes
        /// the delete fail, which is only logged.
        /// </summary>
        private void DeleteTempAttachDir(CMqProject objProject)
        {
            try
            {
                var attachmentPath = objProject.DataFilesLocation;
                attachmentPath = System.IO.Path.Combine(attachmentPath, basConstants.TEMP_DATA_DIR);
                if (System.IO.Directory.Exists(attachmentPath))
                {
                    System.IO.Directory.Delete(attachmentPath, true);
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }

        /// <summary>
        /// Sleeps until wall-clock time since entry reaches serviceFrequency, in slices no longer
        /// than MAX_SLEEP_TIME milliseconds, checking Running after each slice so a stop is noticed
        /// within one slice. Elapsed time is re-measured from DateTime.Now each round, so any
        /// oversleep shortens the next slice. A zero frequency does not sleep at all.
        /// </summary>
        private void HandleSleepForService()
        {
            try
            {
                var dtStartingPoint = DateTime.Now;
                var tsDuration = new TimeSpan(0L);
                // TimeSpan.Compare returns -1 while the elapsed time is still shorter than the
                // target.
                while (TimeSpan.Compare(tsDuration, serviceFrequency) == -1)
                {
                    // Remaining time in milliseconds. Example: with 120000 ms due and 30000
                    // already elapsed, 90000 remain, capped at MAX_SLEEP_TIME for this slice.
                    var dblSleepTime = serviceFrequency.Subtract(tsDuration).TotalMilliseconds;
                    if (dblSleepTime <= basConstants.MAX_SLEEP_TIME)
                    {
                        System.Threading.Thread.Sleep((int)Math.Round(dblSleepTime));
                    }
                    else
                    {
                        System.Threading.Thread.Sleep((int)Math.Round(basConstants.MAX_SLEEP_TIME));
                    }

                    if (!objParentThread.Running)
                        break;
                    tsDuration = DateTime.Now.Subtract(dtStartingPoint);
                }
            }
            catch (Exception e)
            {
                MqEventLog.LogError(e);
            }
        }
    }
}
