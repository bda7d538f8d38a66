/*
 * Loads a project's mail integrations from the tblMailIntegration table of its primary data store,
 * keyed by nID. Each integration turns an e-mail into a project record and tracks e-mails per UID
 * in tblMailRecentlySeen. Initialize must run before GetMailIntegrations, because the query reads
 * the project set there. ProcessMail adds the record, copies the attachments and rewrites their
 * paths in the comments, then optionally moves dTimeStamp forward and logs the UID as processed.
 * Every recently-seen query filters by the integration's nID, so integrations sharing a store keep
 * separate rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqRulesNET
{
    /// <summary>
    /// The mail integrations of a project: rows of its tblMailIntegration table.
    /// </summary>
    public class MqMailIntegrationManager : IMqMailIntegrationManager
    {
        private CMqProject _project;

        public void Initialize(IMqCenApp cenApp, CMqProject project)
        {
            _project = project;
        }

        public IMqMailIntegrationCollection GetMailIntegrations()
        {
            VNDataStore store = new VNProject(_project, null).DataStore(VNDataStore.DataStoreType.vnPrimaryData);
            // Every integration built here shares this one data store object.
            return new MqMailIntegrationCollection(store.ExecuteQuery("SELECT * FROM [" + MqMailIntegration.TBL_MAIL_INTEGRATION + "]").Tables[0]
                .Rows.Cast<DataRow>().Select(r => new MqMailIntegration(_project, store, r)));
        }
    }

    public class MqMailIntegrationCollection : IMqMailIntegrationCollection
    {
        private readonly Dictionary<int, IMqMailIntegration> _integrations;

        internal MqMailIntegrationCollection(IEnumerable<MqMailIntegration> integrations)
        {
            // ToDictionary throws if two rows have the same nID.
            _integrations = integrations.ToDictionary(i => i.ID, i => (IMqMailIntegration)i);
        }

        public Array Keys
        {
            // Returns a copy of the keys as an array, for callers that iterate with GetItem.
            get { return _integrations.Keys.ToArray(); }
        }

        public IMqMailIntegration GetItem(int key)
        {
            // An unknown key throws KeyNotFoundException.
            return _integrations[key];
        }
    }

    /// <summary>
    /// A mailbox of a project. Its mail becomes records of the project; the recently-seen table (tblMailRecentlySeen)
    /// remembers each e-mail's UID with its state.
    /// </summary>
    public class MqMailIntegration : IMqMailIntegration
    {
        internal const string TBL_MAIL_INTEGRATION = "tblMailIntegration";
        private const string TBL_RECENTLY_SEEN = "tblMailRecentlySeen";
        private const string ATTACHMENTS_DIR = "Attachments";
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// These numbers are what the nStatus column stores.
        /// </summary>
        private enum SeenStatus
        {
            Unprocessed = 0,
            Processed = 1,
            Failed = 2
        }

        private readonly CMqProject _project;
        private readonly VNDataStore _store;

        internal MqMailIntegration(CMqProject project, VNDataStore store, DataRow row)
        {
            _project = project;
            _store = store;
            ID = MqCenUtils.IfNullL(row["nID"]);
            Name = MqCenUtils.IfNull(row["tName"]);
            Enabled = MqCenUtils.IfNullBoolean(row["fEnabled"]);
            EMailAddress = MqCenUtils.IfNull(row["tEMailAddress"]);
            Hostname = MqCenUtils.IfNull(row["tHostname"]);
            Port = MqCenUtils.IfNullL(row["nPort"]);
            Mailbox = MqCenUtils.IfNull(row["tMailbox"]);
            Password = MqCenUtils.IfNull(row["tPassword"]);
            UseSSL = MqCenUtils.IfNullBoolean(row["fUseSSL"]);
            TimeStamp = MqCenUtils.IfNullDate(row["dTimeStamp"]);
            IntegrityMemory = MqCenUtils.IfNullL(row["nIntegrityMemory"]);
        }

        public int ID { get; private set; }
        public bool Enabled { get; private set; }
        public string Name { get; private set; }
        public string EMailAddress { get; private set; }
        public string Hostname { get; private set; }
        public int Port { get; private set; }
        public string Mailbox { get; private set; }
        public string Password { get; private set; }
        public bool UseSSL { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public int IntegrityMemory { get; private set; }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Processing

        /// <summary>
        /// Creates the record of the e-mail in the project (its attachments copied into the project's data folder) and,
        /// with the time-stamp logic, moves the integration's time stamp up to the e-mail's date.
        /// </summary>
        public bool ProcessMail(MqEMail mail, bool enableTimestampLogic, bool enableRecentActivityLogging)
        {
            try
            {
                CMqRecordsMgr records = _project.Record;
                bool urlDecode = true;
                // CC is added after a ';' only when present: "a@x" with CC "b@y" gives "a@x;b@y".
                string recipients = string.IsNullOrEmpty(mail.CC) ? mail.Recipients : mail.Recipients + ";" + mail.CC;
                // Each value is URL-encoded and urlDecode is true, so characters that are field
                // delimiters are passed encoded to Add.
                string info = "Summary=" + MqCenUtils.URLEncode(mail.Subject) + ";Comments=" + MqCenUtils.URLEncode(mail.BodyText) +
                              ";Requester=" + MqCenUtils.URLEncode(mail.From) + ";Recipients=" + MqCenUtils.URLEncode(recipients) +
                              ";dCreated=" + MqCenUtils.URLEncode(mail.MessageDate.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
                // Add returns the new record's ID, which names the attachment folder below.
                int recordID = records.Add(ref info, ref urlDecode);
                if (mail.AttachmentList.Count > 0)
                {
                    // The folder is <DataFilesLocation>\Attachments\<recordID>. CreateDirectory
                    // also succeeds when the folder already exists.
                    string folder = Directory.CreateDirectory(Path.Combine(_project.DataFilesLocation, ATTACHMENTS_DIR, recordID.ToString())).FullName;
                    string body = mail.BodyText;
                    List<string> files = new List<string>();
                    foreach (string attachment in mail.AttachmentList)
                    {
                        // Only the file name of the temporary attachment is kept, placed in the
                        // record folder and passed through GetUniqueFileName.
                        string file = MqUtils.GetUniqueFileName(Path.Combine(folder, Path.GetFileName(attachment)));
                        File.Copy(attachment, file);
                        // Every occurrence of the temporary path in the body is replaced with the
                        // copied path, so the comments refer to the project's copy.
                        body = body.Replace(attachment, file);
                        files.Add(file);
                    }
                    // A second update rewrites Comments with the new paths and sets Attachments to
                    // the copied paths joined by ';'.
                    info = "Comments=" + MqCenUtils.URLEncode(body) + ";Attachments=" + MqCenUtils.URLEncode(string.Join(";", files));
                    records.Update(ref info, ref recordID, ref urlDecode);
                }
                MqEventLog.LogInformation("Mail integration " + Name + " created record " + recordID + " of project " + _project.ProjectName + " from " + mail,
                    MqEventLog.EventLogLevel.SpecialNotice);

                // The time stamp only moves forward: an older e-mail never lowers it. The property
                // is set before the table row.
                if (enableTimestampLogic && mail.MessageDate > TimeStamp)
                {
                    TimeStamp = mail.MessageDate;
                    _store.ExecuteNonQuery("UPDATE [" + TBL_MAIL_INTEGRATION + "] SET [dTimeStamp] = " + SqlDate(TimeStamp) + " WHERE [nID] = " + ID);
                }
                if (enableRecentActivityLogging)
                {
                    // Both date columns get MessageDate here.
                    LogEmailAsRecentlySeen(mail.MessageDate, mail.UID, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure returns false, including one after Add. A record created before the
                // failure stays in the project.
                MqEventLog.LogError(ex);
                return false;
            }
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Recently seen e-mails

        public bool EmailHasBeenRecentlySeen(string uid, DateTime messageDate, DateTime emailUTCDate)
        {
            // Matches on integration ID and UID only, so a row of any status counts as seen.
            return MqCenUtils.IfNullL(_store.ExecuteScalar("SELECT COUNT(*) FROM [" + TBL_RECENTLY_SEEN + "] WHERE " + WhereUID(uid))) > 0;
        }

        public void LogEmailAsRecentlySeen(DateTime messageDate, string uid, bool processed)
        {
            // processed false stores Unprocessed, and both date columns get messageDate.
            SetSeen(uid, messageDate, messageDate, processed ? SeenStatus.Processed : SeenStatus.Unprocessed);
        }

        public void MarkRecentlySeenEmailAsProcessed(string uid, DateTime messageDate, DateTime emailUTCDate)
        {
            SetSeen(uid, messageDate, emailUTCDate, SeenStatus.Processed);
        }

        public void MarkRecentlySeenEmailAsFailed(string uid, DateTime messageDate, DateTime emailUTCDate)
        {
            SetSeen(uid, messageDate, emailUTCDate, SeenStatus.Failed);
        }

        public void MarkRecentlySeenEmailAsFailed(string uid)
        {
            // Changes the status of an existing row. If no row was updated, a new row is inserted
            // with the current UTC time as both dates.
            if (_store.ExecuteNonQuery("UPDATE [" + TBL_RECENTLY_SEEN + "] SET [nStatus] = " + (int)SeenStatus.Failed + " WHERE " + WhereUID(uid)) == 0)
            {
                SetSeen(uid, DateTime.UtcNow, DateTime.UtcNow, SeenStatus.Failed);
            }
        }

        public void DeleteRecentlySeen(DateTime olderThan)
        {
            // Removes only this integration's rows whose message date is before olderThan.
            _store.ExecuteNonQuery("DELETE FROM [" + TBL_RECENTLY_SEEN + "] WHERE [nIntegrationID] = " + ID + " AND [dMessageDate] < " + SqlDate(olderThan));
        }

        /// <summary>
        /// The date of the oldest e-mail seen since the given date; DateTime.MinValue when there is none.
        /// </summary>
        public DateTime GetOldestRecentlySeenEmailDate(DateTime notBefore)
        {
            object oldest = _store.ExecuteScalar("SELECT MIN([dMessageDate]) FROM [" + TBL_RECENTLY_SEEN + "] WHERE [nIntegrationID] = " + ID +
                                                 " AND [dMessageDate] >= " + SqlDate(notBefore));
            // MIN over no rows gives NULL, which becomes DateTime.MinValue.
            return MqCenUtils.IsNullValue(oldest) ? DateTime.MinValue : MqCenUtils.IfNullDate(oldest);
        }

        /// <summary>
        /// The UIDs of the e-mails that the integrity check found and that were not processed since.
        /// </summary>
        public ArrayList GetUnprocessedEmails()
        {
            // Oldest message date first, so unprocessed e-mails come back in arrival order.
            return new ArrayList(_store.ExecuteQuery("SELECT [tUID] FROM [" + TBL_RECENTLY_SEEN + "] WHERE [nIntegrationID] = " + ID +
                                                     " AND [nStatus] = " + (int)SeenStatus.Unprocessed + " ORDER BY [dMessageDate]").Tables[0]
                .Rows.Cast<DataRow>().Select(r => MqCenUtils.IfNull(r[0])).ToList());
        }

        private void SetSeen(string uid, DateTime messageDate, DateTime emailUTCDate, SeenStatus status)
        {
            // Delete then insert, so each UID has at most one row per integration and the last
            // status written wins.
            _store.ExecuteNonQuery("DELETE FROM [" + TBL_RECENTLY_SEEN + "] WHERE " + WhereUID(uid));
            _store.ExecuteNonQuery("INSERT INTO [" + TBL_RECENTLY_SEEN + "] ([nIntegrationID], [tUID], [dMessageDate], [dEmailUTCDate], [nStatus]) VALUES (" +
                                   ID + ", " + VNString.SurroundSingleQuote(uid) + ", " + SqlDate(messageDate) + ", " + SqlDate(emailUTCDate) + ", " + (int)status + ")");
        }

        private string WhereUID(string uid)
        {
            // The UID is put in single quotes by VNString.SurroundSingleQuote.
            return "[nIntegrationID] = " + ID + " AND [tUID] = " + VNString.SurroundSingleQuote(uid);
        }

        private static string SqlDate(DateTime date)
        {
            // Formats with the invariant culture and the fixed DATE_FORMAT, so the SQL text is the
            // same on any system culture.
            return "'" + date.ToString(DATE_FORMAT, CultureInfo.InvariantCulture) + "'";
        }

        #endregion
    }
}
