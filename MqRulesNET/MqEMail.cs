using System;
using System.Collections;

namespace MqRulesNET
{
    /// <summary>
    /// An e-mail read from a mailbox, as the mail integration hands it to ProcessMail. Attachments are files of a
    /// temporary folder.
    /// </summary>
    public class MqEMail
    {
        public string UID { get; set; }
        public string From { get; set; }
        public string Recipients { get; set; }
        public string CC { get; set; }
        public string Subject { get; set; }
        public string BodyText { get; set; }
        public bool HTMLBody { get; set; }
        public bool IsMultipartReport { get; set; }
        public DateTime MessageDate { get; set; }
        public DateTime EmailUTCDate { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Attachments { get; set; }
        public ArrayList AttachmentList { get; } = new ArrayList();

        public override string ToString()
        {
            return "UID: " + UID + "; From: " + From + "; To: " + Recipients + "; Subject: " + Subject;
        }
    }

    public class MqMailIntegritySettings : IMqMailIntegritySettings
    {
        public DateTime LastDateProcessed { get; set; }
        public string LastUIDProcessed { get; set; }
    }
}
