/*
 * Reads a POP mailbox through a Chilkat mail manager and returns the UIDLs of the messages an
 * integration should process next. GetMessages drives the flow. It configures the manager, takes
 * the message count from the server or an override, and picks a bundle size. It then sets the
 * reference timestamp and calls FindFirstMessageToProcess, which binary-searches the mailbox by
 * received date for the first message at or after that timestamp. Next it widens the bundle while
 * its first and last messages share a date, and walks the range collecting UIDLs. The
 * chilkatMailManager, totalMessageCount and lastProcessedMsgDate fields are set by GetMessages
 * before FindFirstMessageToProcess reads them, so the search only works when called from there.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using MqRulesNET;
using CHILKATMAILLib2;
using MqUtilsNET;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using MqCenX20;
using MqCenCore;

namespace MqPop
{
    /// <summary>
    /// Holds per-call state in fields, so one instance should serve one GetMessages call at a time;
    /// a second overlapping call would overwrite the manager, count and timestamp the first call is
    /// searching with.
    /// </summary>
    public class MqMessageReader
    {
        #region " Fields "
        /// <summary>
        /// The caller's mail manager, stored by GetMessages so FindFirstMessageToProcess can fetch
        /// headers without taking it as a parameter; a null value makes the search return -1.
        /// </summary>
        private ChilkatMailMan2 chilkatMailManager;
        /// <summary>
        /// Reference date that message received dates are compared against: either the caller's
        /// timestamp override or the integration's stored timestamp.
        /// </summary>
        private DateTime lastProcessedMsgDate;
        /// <summary>
        /// Number of messages on the server, or the caller's override; used as the upper bound of
        /// the 1-based search range and of the bundle end index.
        /// </summary>
        private int totalMessageCount;
        private MqFileLog objFileLog;
        #endregion

        #region " Methods "
        /// <summary>
        /// Copies the connection settings from the integration onto the manager, then applies
        /// connect and read timeouts taken from the project's configuration items. Empty or
        /// unparsable values fall back to the default constants. The mailbox is not contacted here;
        /// GetTotalMessagesInMailbox makes the first server call.
        /// </summary>
        public void ConfigureMailManager(ref ChilkatMailMan2 mailManager, IMqMailIntegration integration, CMqProject project)
        {
            string strConnectionTimeout = string.Empty;
            string strReadTimeout = string.Empty;
            ConfigurationItemManager manager = new ConfigurationItemManager();
            VNProject vnProject = null;
            vnProject = new VNProject(project, null);
            
            mailManager.MailHost = integration.Hostname;
            mailManager.PopUsername = integration.Mailbox;
            mailManager.PopPassword = integration.Password;
            mailManager.MailPort = integration.Port;
            // The manager takes a COM-style boolean, so true is written as -1 and false as 0.
            mailManager.PopSsl = integration.UseSSL ? -1 : 0;

            // Pull the configuration item overrides for the Chilkat Mailman
            strConnectionTimeout = manager.GetPropertyValue(ConfigurationItemManager.Property.eChilkatConnectTimeout, vnProject);
            strReadTimeout = manager.GetPropertyValue(ConfigurationItemManager.Property.eChilkatReadTimeout, vnProject);

            // Strings.Len returns 0 for both null and empty strings, so a missing configuration
            // item also falls back to the default.
            if (Strings.Len(strConnectionTimeout) == 0)
            {
                strConnectionTimeout = Conversions.ToString(basConstants.POP_CONNECTION_TIMEOUT_DEFAULT);
            }

            if (Strings.Len(strReadTimeout) == 0)
            {
                strReadTimeout = Conversions.ToString(basConstants.POP_READ_TIMEOUT_DEFAULT);
            }

            // Convert.ToInt32 throws on text such as "abc" or on a value beyond Int32 range, and
            // the catch then applies the default instead of letting configuration errors stop the
            // integration.
            try
            {
                mailManager.ConnectTimeout = Convert.ToInt32(strConnectionTimeout);
            }
            catch (Exception)
            {
                mailManager.ConnectTimeout = Convert.ToInt32(basConstants.POP_CONNECTION_TIMEOUT_DEFAULT);
            }
            try
            {
                mailManager.ReadTimeout = Convert.ToInt32(strReadTimeout);
            }
            catch (Exception)
            {
                mailManager.ReadTimeout = Convert.ToInt32(basConstants.POP_READ_TIMEOUT_DEFAULT);
            }

            // The logged values are the strings that were read, so an unparsable setting appears
            // here as it was read, even though the default was applied.
            MqEventLog.LogInformation("Mailman is using a Connect timeout of '" + strConnectionTimeout + "' as well as a Read timeout of '" + strReadTimeout + "'.", MqEventLog.EventLogLevel.eMedium);
        }

        /// <summary>
        /// Returns the manager's CheckMail count, which connects to the server. A thrown error is
        /// replaced by a wrapped exception carrying the integration name and the manager's
        /// LastErrorText. A returned -1 is not handled here; GetMessages checks for it.
        /// </summary>
        public int GetTotalMessagesInMailbox(ChilkatMailMan2 mailManager, IMqMailIntegration integration)
        {
            try
            {
                return (mailManager.CheckMail());
            }
            catch (Exception)
            {
                string strException = "Error connecting to server for integration: " + integration.Name + Environment.NewLine + Environment.NewLine + "Additional Information: " + Environment.NewLine + Environment.NewLine + mailManager.LastErrorText;
                // When called from GetMessages, this exception is caught there and wrapped and
                // passed to LogError a second time with the same message text.
                throw MqEventLog.LogError(MqException.Wrap(new Exception(strException)));
            }
        }

        /// <summary>
        /// Convenience overload: a MinValue timestamp selects the integration's stored timestamp,
        /// bundle size 0 selects the configured size, -1 asks the server for the count, and null
        /// settings leave integrity mode off.
        /// </summary>
        public ArrayList GetMessages(ChilkatMailMan2 mailManager, IMqMailIntegration integration, CMqProject project)
        {
            DateTime timestampOverride = DateTime.MinValue;
            IMqMailIntegritySettings integritySettings = null;
            return GetMessages(mailManager, integration, project, 0, ref timestampOverride, -1, ref integritySettings);
        }

        /// <summary>
        /// Returns an ArrayList of UIDL strings in mailbox order. In integrity mode the ref
        /// timestamp and the settings object are updated to the last message examined, so the
        /// caller can record where this bundle ended. An empty list is returned when the mailbox is
        /// empty or no starting message is found.
        /// </summary>
        public ArrayList GetMessages(ChilkatMailMan2 mailManager, IMqMailIntegration integration, CMqProject project, int bundleSizeOverride, ref DateTime timestampOverrideFirstEmailToProcess, [Optional, DefaultParameterValue(-1)] int totalEmailsNumberOverride, [Optional, DefaultParameterValue(null)] ref IMqMailIntegritySettings objMailIntegritySettings)
        {
            string str;
            ArrayList messages = new ArrayList();
            bool integrityModeEnabled; // True when the User requests to run the integration from a certain date
            string bundleValidationLog = string.Empty; // Log text of the bundle validation
            int bundleSize; // Size of the bundle to load from the mailman
            bool totalMessageCountOverridden = false;
            bool timestampOverridden = false;
            bool messagesDropped = false;
            integrityModeEnabled = false;
            // Integrity mode depends only on whether a settings object was supplied; its contents
            // are not read here.
            if (objMailIntegritySettings != null) { integrityModeEnabled = true; }
            // Must be assigned before FindFirstMessageToProcess runs, since that method reads the
            // field rather than the parameter.
            chilkatMailManager = mailManager;
            ConfigureMailManager(ref chilkatMailManager, integration, project);

            // Get the total message count:
            try
            {
                // Only a positive override replaces the server count, so 0 and the default -1 both
                // query the server.
                if (totalEmailsNumberOverride <= 0)
                {
                    totalMessageCount = GetTotalMessagesInMailbox(chilkatMailManager, integration);
                }
                else
                {
                    totalMessageCount = totalEmailsNumberOverride;
                    totalMessageCountOverridden = true;
                }
            }
            catch (Exception)
            {
                string strError = "Error connecting to server for integration: " + integration.Name + Environment.NewLine + Environment.NewLine + "Additional Information: " + Environment.NewLine + Environment.NewLine + chilkatMailManager.LastErrorText;
                throw MqEventLog.LogError(MqException.Wrap(new Exception(strError)));
            }
            
            MqEventLog.LogInformation("MailMan reports that there are '" + totalMessageCount + "' messages available on the server for address '" + integration.EMailAddress + "'.", MqEventLog.EventLogLevel.eMedium);
            
            // CheckMail reports failure as -1 instead of throwing; an override cannot produce this
            // value because it must be positive.
            if (totalMessageCount == -1)
            {
                throw MqEventLog.LogError(MqException.Wrap(new Exception("Error connecting to server:\\r\\n" + chilkatMailManager.LastErrorText)));
            }

            // pull the email bundle size to process at one time:
            if (bundleSizeOverride > 0)
            {
                // A positive caller override takes precedence over the configured bundle size.
                bundleSize = bundleSizeOverride;
            }
            else
            {
                string strCurrentBundleSize = string.Empty;
                ConfigurationItemManager manager = new ConfigurationItemManager();
                VNProject vnProject = null;
                vnProject = new VNProject(project, null);

                // Pull client's current bundle size interval:
                strCurrentBundleSize = manager.GetPropertyValue(ConfigurationItemManager.Property.ePopBundleSize, vnProject);

                // Empty configuration, unparsable text and non-positive numbers such as "0" or
                // "-5" all end up using the default bundle size.
                if (Strings.Len(strCurrentBundleSize) == 0)
                {
                    bundleSize = basConstants.POP_BUNDLE_SIZE_DEFAULT;
                }
                else
                {
                    try
                    {
                        bundleSize = Convert.ToInt32(strCurrentBundleSize);
                    }
                    catch (Exception)
                    {
                        bundleSize = basConstants.POP_BUNDLE_SIZE_DEFAULT;
                    }
                }
                if (bundleSize <= 0)
                {
                    bundleSize = basConstants.POP_BUNDLE_SIZE_DEFAULT;
                }
            }

            // new DateTime() equals DateTime.MinValue, so the overload's MinValue argument means
            // "no override" and the integration's stored timestamp is used.
            if (DateTime.Compare(timestampOverrideFirstEmailToProcess, new DateTime()) == 0)
            {
                lastProcessedMsgDate = integration.TimeStamp;
            }
            else
            {
                // Pull the client's specified timestamp:
                lastProcessedMsgDate = timestampOverrideFirstEmailToProcess;

                timestampOverridden = true;
            }

            // With an empty mailbox the search is skipped and an empty list is returned.
            if (totalMessageCount > 0)
            {
                // Receives a 1-based message index, or -1 when there is nothing newer to process
                // or the search failed.
                int intStartingIndex = FindFirstMessageToProcess(integration, integrityModeEnabled);
                if (intStartingIndex != -1) {
                    // The end index is inclusive. For example, a start of 40 with a bundle size of
                    // 25 gives an end of 64.
                    int intEndIndex = intStartingIndex + (bundleSize - 1);
                    bool lastBundleProcessed = false;
                    bool reachedEndOfMailbox = false;
                    int originalBundleSize = bundleSize;
                    bundleValidationLog = "=== Bundle Validation Log ===" + Environment.NewLine;
                    bundleValidationLog += "Current DateTime: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                    bundleValidationLog += "Current DateTime (UTC): " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                    bundleValidationLog += "Last processed e-mail date (UTC): " + lastProcessedMsgDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                    bundleValidationLog += "Total Message Count: " + Conversions.ToString(totalMessageCount) + Environment.NewLine;
                    bundleValidationLog += "Integrity Mode Enabled: " + Convert.ToString(integrityModeEnabled) + Environment.NewLine;
                    bundleValidationLog += "Original Start Index: " + intStartingIndex + Environment.NewLine;
                    bundleValidationLog += "Original End Index: " + intEndIndex + Environment.NewLine;
                    bundleValidationLog += "Original Bundle Size: " + originalBundleSize + Environment.NewLine;
                    bundleValidationLog += "====================" + Environment.NewLine;
                    bundleValidationLog += Environment.NewLine;
                    // Doubles the bundle until its first and last messages have different dates or
                    // the mailbox end is reached. With a start of 40, an end of 64 and equal
                    // dates, the bundle becomes 50 and the end 89. With 80 messages the end is
                    // then clamped to 80, and the loop stops there whatever the dates are. The
                    // doubling ensures the end index eventually reaches the count, so the loop
                    // terminates.
                    while (!lastBundleProcessed)
                    {
                        // Message indices are 1-based, so totalMessageCount is the last valid
                        // index. An end index exactly equal to the count also raises the
                        // end-of-mailbox flag.
                        if (intEndIndex >= totalMessageCount)
                        {
                            bundleValidationLog += "Bundle range end index '" + intEndIndex + "' was beyond or equal to the total message count '" + Conversions.ToString(totalMessageCount) + "'. Using the total message count as the end index instead." + Environment.NewLine;
                            intEndIndex = totalMessageCount;
                            reachedEndOfMailbox = true;
                            bundleValidationLog += "End of mailbox flag raised." + Environment.NewLine;
                        }
                        // Evaluate the start and end e-mail:
                        ChilkatEmail2 oStartMessage = chilkatMailManager.GetHeaders(0, intStartingIndex, intStartingIndex).GetEmail(0);
                        // Fetches only the header of the single message at the end index, which is
                        // enough to read its dates.
                        ChilkatEmail2 oEndMessage = chilkatMailManager.GetHeaders(0, intEndIndex, intEndIndex).GetEmail(0);

                        DateTime oStartEmailDate = new DateTime();
                        DateTime oEndEmailDate = new DateTime();

                        // The received date taken from the headers is preferred, and the message's
                        // own Date value is used only when it cannot be read. The same fallback is
                        // applied everywhere a message date is needed.
                        if (!basMailHeaderUtils.GetReceivedDateUTC(oStartMessage, ref oStartEmailDate))
                            oStartEmailDate = oStartMessage.EmailDate;

                        if (!basMailHeaderUtils.GetReceivedDateUTC(oEndMessage, ref oEndEmailDate))
                            oEndEmailDate = oEndMessage.EmailDate;

                        // The two branches are complementary: differing dates accept the bundle,
                        // and equal dates either grow it or stop at the mailbox end.
                        if (DateTime.Compare(oStartEmailDate, oEndEmailDate) != 0)
                        {
                            bundleValidationLog += "First and last e-mail in the bundle DO NOT have the same timestamp." + Environment.NewLine;
                            bundleValidationLog += "First E-mail: " + oStartEmailDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                            bundleValidationLog += "Last E-mail: " + oEndEmailDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                            bundleValidationLog += "Current bundle size accepted." + Environment.NewLine;
                            lastBundleProcessed = true;
                        }
                        else if (DateTime.Compare(oStartEmailDate, oEndEmailDate) == 0)
                        {
                            //Both e-mails have the same timestamp:
                            bundleValidationLog += "First and last e-mail in the bundle have the same timestamp." + Environment.NewLine;
                            if (!reachedEndOfMailbox)
                            {
                                //Get a larger bundle:
                                bundleSize = bundleSize * 2;
                                intEndIndex = intStartingIndex + (bundleSize - 1);
                                bundleValidationLog += "Resizing bundle to '" + bundleSize + "'." + Environment.NewLine;
                            }
                            else
                            {
                                //we're unable to resize, we're at the end of the mailbox:
                                bundleValidationLog += "Can't resize the bundle - we're at the end of the mailbox. " + Environment.NewLine;
                                lastBundleProcessed = true;
                            }
                        }
                    }
                    bundleValidationLog += Environment.NewLine;
                    bundleValidationLog += "====================" + Environment.NewLine;
                    bundleValidationLog += "Revised Start Index: " + intStartingIndex + Environment.NewLine;
                    bundleValidationLog += "Revised End Index: " + intEndIndex + Environment.NewLine;
                    bundleValidationLog += "Revised Bundle Size: " + bundleSize + Environment.NewLine;
                    bundleValidationLog += Environment.NewLine + "Bundle validation completed." + Environment.NewLine;
                    MqEventLog.LogInformation(bundleValidationLog, MqEventLog.EventLogLevel.eMedium);
                    bool validMessages = false;
                    // Guards the collection loop against an empty or inverted range.
                    if (intEndIndex >= intStartingIndex)
                    {
                        // Write log information:
                        str = "=== GetMessages Log ===" + Environment.NewLine;
                        str += "MqPop version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + Environment.NewLine;
                        str += "Current DateTime: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                        str += "Current DateTime (UTC): " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                        str += "Last processed e-mail date (UTC): " + lastProcessedMsgDate.ToString("yyyy-MM-dd HH:mm:ss");
                        if (timestampOverridden)
                        {
                            str += " (override active)";
                        }
                        str += Environment.NewLine;
                        str += "Integration E-mail Address: " + integration.EMailAddress + Environment.NewLine;
                        str += "Message Count: " + totalMessageCount;
                        if (totalMessageCountOverridden)
                        {
                            str += " (override active)";
                        }
                        str += Environment.NewLine;
                        str += "Range to process: " + intStartingIndex + " to " + intEndIndex + Environment.NewLine;
                        str += "Original Bundle size: " + originalBundleSize + Environment.NewLine;
                        str += "Revised Bundle size: " + bundleSize + Environment.NewLine;
                        str += "Integrity Mode Enabled: " + Convert.ToString(integrityModeEnabled) + Environment.NewLine + Environment.NewLine;

                        // Visits each index from start to end inclusive, fetching one header at a
                        // time.
                        for (int intCurrentEmail = intStartingIndex, loopTo = intEndIndex; intCurrentEmail <= loopTo; intCurrentEmail++)
                        {
                            // Reset for every message so an earlier acceptance does not carry
                            // over.
                            validMessages = false;
                            ChilkatEmail2 oMessage = chilkatMailManager.GetHeaders(0, intCurrentEmail, intCurrentEmail).GetEmail(0);
                            DateTime oMessageDate = new DateTime();
                            if (!basMailHeaderUtils.GetReceivedDateUTC(oMessage, ref oMessageDate))
                            {
                                str += "Failed to get the received date from the message header. " + Environment.NewLine;
                                str += "Instead, will use the message date, but it may not be same as the server.  " + Environment.NewLine;
                                oMessageDate = oMessage.EmailDate;
                            }

                            str += "Checking message '" + intCurrentEmail + "'" + Environment.NewLine;
                            str += "Message Subject: " + oMessage.subject + Environment.NewLine;
                            str += "Message Date: " + oMessageDate.ToString() + Environment.NewLine;
                            str += "Message UIDL: " + oMessage.uidl + Environment.NewLine;
                            str += "Message Sender: " + oMessage.From + Environment.NewLine;
                            // Messages the integration reports as recently seen are dropped in
                            // both modes; the other checks only apply to messages not yet seen.
                            if (!integration.EmailHasBeenRecentlySeen(oMessage.uidl, oMessageDate, oMessage.EmailDate))
                            {
                                str += "This message has not been recently integrated." + Environment.NewLine;
                                if (!integrityModeEnabled)
                                {
                                    // Outside integrity mode a message dated exactly at the
                                    // reference timestamp is still accepted. This is why the
                                    // search returns the earliest message sharing that timestamp
                                    // rather than the first newer one.
                                    if (DateTime.Compare(oMessageDate, lastProcessedMsgDate) >= 0)
                                    {
                                        // message is new, use it:
                                        validMessages = true;
                                    }
                                    else
                                    {
                                        // message is older and must be discarded:
                                        validMessages = false;
                                    }
                                }
                                else
                                {
                                    // integrity mode is on, accept the message:
                                    validMessages = true;
                                }
                                // ArrayList.Contains compares strings by value, so a UIDL returned
                                // twice by the server is added only once.
                                if (validMessages)
                                {
                                    // Add this to the collection to be processed by the engine:
                                    if (!messages.Contains(oMessage.uidl))
                                    {
                                        str += "Added this message to the message collection." + Environment.NewLine;
                                        messages.Add(oMessage.uidl);
                                    }
                                    else
                                    {
                                        str += "Did NOT add this message to the message collection - it already existed." + Environment.NewLine;
                                    }
                                }
                            }
                            else
                            {
                                str += "Dropping message - it has already been processed. UID has been recently seen." + Environment.NewLine;
                                str += "Message Date: " + oMessageDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                                // Recorded so that, outside integrity mode, a summary warning can
                                // point to the detailed log.
                                messagesDropped = true;
                            }

                            // Update the timestamp if integrity mode is enabled so that we can post
                            // an update to Rules Engine later on after this bundle has been processed:
                            if (integrityModeEnabled)
                            {
                                // Every visited message updates these values, including dropped
                                // ones, so after the loop they describe the message at the end
                                // index.
                                timestampOverrideFirstEmailToProcess = oMessageDate;

                                // Update the integration settings object:
                                objMailIntegritySettings.LastDateProcessed = oMessageDate;
                                objMailIntegritySettings.LastUIDProcessed = oMessage.uidl;
                            }
                            str += Environment.NewLine;
                        }

                        MqEventLog.LogInformation(str, MqEventLog.EventLogLevel.eMedium);
                        // Integrity mode suppresses the warning because re-reading already seen
                        // messages is expected when replaying from a date.
                        if (messagesDropped & !integrityModeEnabled)
                        {
                            MqEventLog.LogInformation("At least one message was dropped (not integrated) - check the previous logs for details.", MqEventLog.EventLogLevel.eMedium);
                        }
                    }
                }
            }

            // The list holds UIDLs only; callers must fetch message bodies separately.
            return messages;
        }

        /// <summary>
        /// Binary-searches the 1-based range 1 to totalMessageCount for a message whose received
        /// date equals lastProcessedMsgDate, assuming dates ascend with index. It then steps
        /// backwards over earlier messages with the same date. It returns that index, the first
        /// newer index, or -1. Any exception is logged with the partial trace and also yields -1.
        /// </summary>
        private int FindFirstMessageToProcess(IMqMailIntegration integration, bool blnIntegrityMode = false)
        {
            DateTime curDate = new DateTime();
            int result;
            string str = "";
            try
            {
                ChilkatEmailBundle2 chilkatBundle;
                ChilkatEmail2 chilkatMail;
                int intLowRange = 1;
                int intHighRange = totalMessageCount;

                // The first probe is half the span, not the midpoint from the low end. For
                // example, 100 messages give floor(99 / 2) = 49, and a single message gives 0,
                // which is raised to 1.
                int intTarget = Convert.ToInt32(Math.Floor(Convert.ToDecimal((intHighRange - intLowRange) / 2.0d)));
                if (intTarget == 0)
                {
                    intTarget = 1;
                }

                str = "=== FindFirstMessageToProcess Log ===" + Environment.NewLine;
                str += "Current DateTime: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                str += "Current DateTime (UTC): " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                str += "Last processed e-mail date (UTC): " + lastProcessedMsgDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                str += "Integration E-mail Address: " + integration.EMailAddress + Environment.NewLine;
                str += "Message Count: " + totalMessageCount + Environment.NewLine;
                str += "Integrity Mode Enabled: " + Convert.ToString(blnIntegrityMode) + Environment.NewLine;
                str += "MqPop version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + Environment.NewLine + Environment.NewLine;

                while (true)
                {
                    // Without a manager no headers can be read, so the search ends with -1.
                    if (!(chilkatMailManager == null))
                    {
                        chilkatBundle = chilkatMailManager.GetHeaders(0, intTarget, intTarget);

                        if (!(chilkatBundle == null))
                        {
                            chilkatMail = chilkatBundle.GetEmail(0);
                            str += "Checking message '" + intTarget + "'" + Environment.NewLine;
                            if (!(chilkatMail == null))
                            {
                                bool blnDateUTCRetrieved = basMailHeaderUtils.GetReceivedDateUTC(chilkatMail, ref curDate);

                                if (!blnDateUTCRetrieved)
                                {
                                    str += "Failed to get the received date from the message header. Instead, will use the message date, but it may not be same as the server. " + Environment.NewLine + Environment.NewLine;
                                    curDate = chilkatMail.EmailDate;
                                }
                                str += "Message Subject: " + chilkatMail.subject + Environment.NewLine;
                                str += "Message UIDL: " + chilkatMail.uidl + Environment.NewLine;
                                str += "Message Date: " + curDate.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                                str += "Message Sender: " + chilkatMail.From + Environment.NewLine;

                                // Check if the message date falls behind the date timestamp saved to the rules engine:
                                if (DateTime.Compare(curDate, lastProcessedMsgDate) < 0)
                                {
                                    str += "This message has already been processed." + Environment.NewLine;
                                    str += "Looking for newer message." + Environment.NewLine;
                                    str += "Message Date '" + curDate.ToString("yyyy-MM-dd HH:mm:ss") + "' was older than the integration timestamp '" + lastProcessedMsgDate.ToString("yyyy-MM-dd HH:mm:ss") + "'" + Environment.NewLine;
                                    // The probed message is older than the reference date, so the
                                    // search continues above it.
                                    intLowRange = intTarget + 1;
                                }
                                // Check if the message date falls ahead of the date timestamp saved to the rules engine:
                                else if (DateTime.Compare(curDate, lastProcessedMsgDate) > 0)
                                {
                                    str += "This message has not been processed." + Environment.NewLine;
                                    str += "Looking for older message." + Environment.NewLine;
                                    str += "Message Date '" + curDate.ToString("yyyy-MM-dd HH:mm:ss") + "' was newer than the integration timestamp '" + lastProcessedMsgDate.ToString("yyyy-MM-dd HH:mm:ss") + "'" + Environment.NewLine;
                                    // The probed message is newer than the reference date, so the
                                    // search continues below it.
                                    intHighRange = intTarget - 1;
                                }
                                else if (blnIntegrityMode || intTarget < totalMessageCount)
                                {
                                    // Exact date match: the search stops here unless this is the
                                    // last message outside integrity mode.
                                    break;
                                }
                                else
                                {
                                    // Reached the end of the mailbox:
                                    str += "We've reached the end of the mailbox - there is nothing beyond the timestamp e-mail." + Environment.NewLine;
                                    str += "There are no new messages on the server." + Environment.NewLine;
                                    // The only exact match is the last message, so outside
                                    // integrity mode nothing newer exists. The -1 also skips the
                                    // backward walk.
                                    intTarget = -1;
                                    break;
                                }
                            }
                            else
                            {
                                MqEventLog.LogWarning("The mail integration tried to process the email with ID " + Conversions.ToString(intTarget) + " in integration with " + integration.EMailAddress + " but the email object was null. Continuing to the next email.");
                                str += "The chilkatMail object that was received is null" + Environment.NewLine;
                                // An unreadable message is treated like an older one and skipped
                                // upward.
                                intLowRange = intTarget + 1;
                            }
                        }
                        else
                        {
                            // Invalid bundle:
                            MqEventLog.LogWarning("FindFirstMessageToProcess - The chilkatBundle Is Nothing. Increasing count " + Conversions.ToString(intTarget) + " by 1");
                            intLowRange = intTarget + 1;
                        }

                        // Validate new range and set new target:
                        str += "Validating range and setting new target..." + Environment.NewLine;
                        str += "Range(" + Conversions.ToString(intLowRange) + "," + Conversions.ToString(intHighRange) + ") Target=" + Conversions.ToString(intTarget) + Environment.NewLine;

                        // When more than two positions remain, the next probe is the floor of the
                        // midpoint; for example, range (10, 20) gives 15. Otherwise the probe
                        // moves to the low end; for example, range (3, 4) gives 3.
                        if (intLowRange < intHighRange)                                                                 // Result: Target = diff / 2 of range
                        {
                            if ((intHighRange - intLowRange) > 2)                                                           // (i.e. Range(3,4) will have 3 as a target)
                            {
                                intTarget = Convert.ToInt32(Math.Floor(Convert.ToDecimal(((intHighRange - intLowRange) / 2.0d + intLowRange))));
                            }
                            else if (intTarget != intLowRange)
                            {
                                intTarget = intLowRange;
                            }
                        }
                        else if (intLowRange > intHighRange)
                        {
                            if (DateTime.Compare(curDate, lastProcessedMsgDate) < 0)
                            {
                                intTarget += 1;
                            }
                            break;
                        }
                        else if (intLowRange == intHighRange)
                        {
                            // One candidate remains and it is probed on the next pass.
                            intTarget = intLowRange;
                        }
                        else
                        {
                            if (intHighRange < 1)
                            {
                                intTarget = 1;
                                str += "All messages on the server are to be processed." + Environment.NewLine;
                                break;
                            }
                            else if (intLowRange > totalMessageCount)
                            {
                                intTarget = -1;
                                break;
                            }
                        }
                        str += "Range(" + Conversions.ToString(intLowRange) + "," + Conversions.ToString(intHighRange) + ") After Validation. Target=" + Conversions.ToString(intTarget) + Environment.NewLine;
                        str += Environment.NewLine;
                    }
                    else
                    {
                        MqEventLog.LogWarning("FindFirstMessageToProcess - The chilkatMailManager Is Nothing");
                        intTarget = -1;
                        break;

                    }
                }

                // A target past the end means every message was older than the reference date.
                // Normal mode then has nothing to process, while integrity mode still starts at
                // the last message.
                if (intTarget > totalMessageCount)
                {
                    if (!blnIntegrityMode)
                    {
                        intTarget = -1;
                    }
                    else
                    {
                        intTarget = totalMessageCount;
                    }
                }
                str += Environment.NewLine;

                // Make sure there's no earlier messages that have exactly the same timestamp as the target:
                if (intTarget > 1)
                {
                    // The binary search can land anywhere inside a run of messages sharing the
                    // reference date. For example, if messages 5 to 8 share it and the search hits
                    // 7, the walk moves to 5 and stops when message 4 is older.
                    str += "Found a message that matches the timestamp: " + intTarget + Environment.NewLine;
                    str += "Will now check for any previous e-mails that match the same timestamp." + Environment.NewLine;
                    while (true)
                    {
                        int intPreviousEmailToTarget = intTarget - 1;
                        // Index 1 is the first message, so the walk cannot go below it.
                        if (intPreviousEmailToTarget > 0)
                        {
                            // Get the previous bundle:
                            chilkatBundle = chilkatMailManager.GetHeaders(0, intPreviousEmailToTarget, intPreviousEmailToTarget);
                            chilkatMail = chilkatBundle?.GetEmail(0);
                            if (chilkatMail != null)
                            {
                                str += "Checking e-mail '" + Conversions.ToString(intPreviousEmailToTarget) + "' with UID '" + chilkatMail.uidl + "'" + Environment.NewLine;
                                bool blnDateUTCRetrieved = basMailHeaderUtils.GetReceivedDateUTC(chilkatMail, ref curDate);
                                if (!blnDateUTCRetrieved)
                                {
                                    str += "Failed to get the received date from the message header. Instead, will use the message date, but it may not be same as the server. " + Environment.NewLine + Environment.NewLine;
                                    curDate = chilkatMail.EmailDate;
                                }
                                if (DateTime.Compare(curDate, lastProcessedMsgDate) == 0)
                                {
                                    if (intPreviousEmailToTarget >= 1)
                                    {
                                        str += "E-mail also matches the timestamp. Will check the one before." + Environment.NewLine;
                                    }
                                    else
                                    {
                                        str += "E-mail also matches the timestamp. No previous e-mails are available." + Environment.NewLine;
                                    }

                                    // Use this as the first new message:
                                    intTarget = intPreviousEmailToTarget;
                                }
                                else if (DateTime.Compare(curDate, lastProcessedMsgDate) < 0)
                                {
                                    str += "E-mail's date is lower than the timestamp date." + Environment.NewLine;
                                    break;
                                }
                                else
                                {
                                    // A previous message newer than the reference date breaks the
                                    // ascending-date assumption, so the walk keeps the current
                                    // target instead of moving further.
                                    MqEventLog.LogWarning("The e-mail headers provided by the mailman were out of order.", MqEventLog.EventLogLevel.eMedium);
                                    break;
                                }
                            }
                            else
                            {
                                MqEventLog.LogWarning("The mail integration tried to process the previous email with ID " + Conversions.ToString(intPreviousEmailToTarget) + " in integration with " + integration.EMailAddress + " but the email object was null. Continuing to the next email.");
                                str += "The chilkatMail object that was received is null" + Environment.NewLine;
                                // An unreadable previous message ends the walk, keeping the last
                                // confirmed index.
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    str += "No new e-mails were detected." + Environment.NewLine;
                }

                str += "First message that matches the timestamp: " + intTarget + Environment.NewLine;
                MqEventLog.LogInformation(str, MqEventLog.EventLogLevel.eMedium);
                result = intTarget;
            }
            catch (Exception ex)
            {
                // Failures end the search with -1, so GetMessages returns an empty list instead of
                // propagating the exception.
                MqEventLog.LogError(ex);
                MqEventLog.LogWarning(str);
                result = -1;
            }

            return result;
        }

        #endregion
    }
}
