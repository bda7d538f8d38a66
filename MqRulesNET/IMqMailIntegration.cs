/*
 * Declares the contracts of the mail integration. A manager is initialized with the application
 * and a project and hands out a collection of integrations keyed by int. Each integration gives a
 * mailbox's connection settings, processes one mail, and keeps a list of recently seen mail keyed
 * by UID and dates. IMqMailIntegritySettings holds the date and UID of the last mail processed.
 */
using System;
using System.Collections;
using MqCenX20;

namespace MqRulesNET
{
    /// <summary>
    /// A mailbox whose new mail becomes records of a project, with the bookkeeping of the mail it has recently seen.
    /// </summary>
    public interface IMqMailIntegration
    {
        bool Enabled { get; }
        string Name { get; }
        string EMailAddress { get; }
        string Hostname { get; }
        int Port { get; }
        string Mailbox { get; }
        string Password { get; }
        bool UseSSL { get; }
        DateTime TimeStamp { get; }
        int IntegrityMemory { get; }

        /// <summary>
        /// The two flags let the caller switch the timestamp handling and the recording of recent
        /// activity on or off for each call.
        /// </summary>
        bool ProcessMail(MqEMail mail, bool enableTimestampLogic, bool enableRecentActivityLogging);

        /// <summary>
        /// A recently seen entry is identified by UID together with the message date and the UTC
        /// date.
        /// </summary>
        bool EmailHasBeenRecentlySeen(string uid, DateTime messageDate, DateTime emailUTCDate);
        void LogEmailAsRecentlySeen(DateTime messageDate, string uid, bool processed);
        void MarkRecentlySeenEmailAsProcessed(string uid, DateTime messageDate, DateTime emailUTCDate);
        void MarkRecentlySeenEmailAsFailed(string uid, DateTime messageDate, DateTime emailUTCDate);
        /// <summary>
        /// This overload identifies the entry by its UID alone.
        /// </summary>
        void MarkRecentlySeenEmailAsFailed(string uid);
        /// <summary>
        /// Removes the recently seen entries older than the given date.
        /// </summary>
        void DeleteRecentlySeen(DateTime olderThan);
        DateTime GetOldestRecentlySeenEmailDate(DateTime notBefore);
        ArrayList GetUnprocessedEmails();
    }

    public interface IMqMailIntegrationCollection
    {
        /// <summary>
        /// Each key in this array is meant to be passed to GetItem.
        /// </summary>
        Array Keys { get; }

        IMqMailIntegration GetItem(int key);
    }

    public interface IMqMailIntegrationManager
    {
        void Initialize(IMqCenApp cenApp, CMqProject project);

        IMqMailIntegrationCollection GetMailIntegrations();
    }

    /// <summary>
    /// Where the integrity check stands in a mailbox.
    /// </summary>
    public interface IMqMailIntegritySettings
    {
        DateTime LastDateProcessed { get; set; }
        string LastUIDProcessed { get; set; }
    }
}
