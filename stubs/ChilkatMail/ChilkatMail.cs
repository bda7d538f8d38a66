// Stand-in for the Chilkat Mail ActiveX v2 interop (CHILKATMAILLib2): the POP3 mail manager, e-mail and bundle members
// that MqPop calls, handing on to MailKit (POP3) and MimeKit (MIME). Messages are numbered from 1, as MqPop numbers them.
// Failures answer -1 or null and set LastErrorText, as the ActiveX does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;

namespace CHILKATMAILLib2
{
    public interface ChilkatMailMan2
    {
        int UnlockComponent(string unlockCode);
        string MailHost { get; set; }
        string PopUsername { get; set; }
        string PopPassword { get; set; }
        int MailPort { get; set; }
        int PopSsl { get; set; }
        int ConnectTimeout { get; set; }
        int ReadTimeout { get; set; }
        string LastErrorText { get; }
        int CheckMail();
        ChilkatEmailBundle2 GetHeaders(int numBodyLines, int fromIndex, int toIndex);
        ChilkatEmail2 FetchSingleHeaderByUidl(int numBodyLines, string uidl);
        ChilkatEmail2 FetchEmail(string uidl);
    }

    public class ChilkatMailMan2Class : ChilkatMailMan2
    {
        private Pop3Client _client;
        private string _server;

        public string MailHost { get; set; }
        public string PopUsername { get; set; }
        public string PopPassword { get; set; }
        public int MailPort { get; set; } = 110;
        public int PopSsl { get; set; }
        public int ConnectTimeout { get; set; } = 30;
        public int ReadTimeout { get; set; } = 30;
        public string LastErrorText { get; private set; } = "";

        /// <summary>
        /// No licence is needed for the stand-in: answers success for any code.
        /// </summary>
        public int UnlockComponent(string unlockCode)
        {
            return 1;
        }

        public int CheckMail()
        {
            return Call(() => Client().Count, -1);
        }

        public ChilkatEmailBundle2 GetHeaders(int numBodyLines, int fromIndex, int toIndex)
        {
            // numBodyLines is ignored here and only the headers of each message are read, whereas
            // Chilkat's GetHeaders also downloads that many lines of each body.
            return Call(() => new ChilkatEmailBundle2(Enumerable.Range(fromIndex, toIndex - fromIndex + 1).Select(i => Email(i - 1, true)).ToList()), null);
        }

        public ChilkatEmail2 FetchSingleHeaderByUidl(int numBodyLines, string uidl)
        {
            // numBodyLines is ignored in the same way as in GetHeaders, so no body lines come with
            // the header.
            return Call(() => Email(Client().GetMessageUids().IndexOf(uidl), true), null);
        }

        public ChilkatEmail2 FetchEmail(string uidl)
        {
            return Call(() => Email(Client().GetMessageUids().IndexOf(uidl), false), null);
        }

        private ChilkatEmail2 Email(int index, bool headersOnly)
        {
            Pop3Client client = Client();
            if (index < 0 || index >= client.Count)
            {
                throw new ArgumentOutOfRangeException("index", "No message " + (index + 1) + " in the mailbox of " + PopUsername);
            }
            MimeMessage message = headersOnly ? MimeMessage.Load(client.GetStream(index, true)) : client.GetMessage(index);
            return new ChilkatEmail2(message, client.GetMessageUid(index));
        }

        /// <summary>
        /// The POP3 session: connected and logged in on first use, again when the server or user changed.
        /// </summary>
        private Pop3Client Client()
        {
            string server = MailHost + ":" + MailPort + ":" + PopUsername;
            if (_client == null || !_client.IsConnected || !_client.IsAuthenticated || _server != server)
            {
                _client?.Dispose();
                _client = new Pop3Client { Timeout = ConnectTimeout * 1000 };
                _client.Connect(MailHost, MailPort, PopSsl != 0 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
                _client.Authenticate(PopUsername, PopPassword);
                _client.Timeout = ReadTimeout * 1000;
                _server = server;
            }
            return _client;
        }

        private T Call<T>(Func<T> call, T failed)
        {
            try
            {
                LastErrorText = "";
                return call();
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                return failed;
            }
        }
    }

    public class ChilkatEmailBundle2
    {
        private readonly List<ChilkatEmail2> _emails;

        internal ChilkatEmailBundle2(List<ChilkatEmail2> emails)
        {
            _emails = emails;
        }

        public ChilkatEmail2 GetEmail(int index)
        {
            return index < _emails.Count ? _emails[index] : null;
        }
    }

    public class ChilkatEmail2
    {
        private readonly MimeMessage _message;
        private readonly List<MimePart> _attachments;
        private readonly List<string> _attachmentNames;
        private readonly List<MimePart> _related;
        private readonly List<MessagePart> _messages;

        internal ChilkatEmail2(MimeMessage message, string uidl)
        {
            _message = message;
            this.uidl = uidl;
            _attachments = message.Attachments.OfType<MimePart>().ToList();
            _attachmentNames = _attachments.Select((a, i) => a.FileName ?? "attachment" + (i + 1)).ToList();
            _related = message.BodyParts.OfType<MimePart>().Where(p => p.ContentId != null && !p.IsAttachment && !(p is TextPart)).ToList();
            _messages = message.BodyParts.OfType<MessagePart>().ToList();
        }

        public string uidl { get; private set; }
        public string subject => _message.Subject ?? "";
        public string From => _message.From.ToString();
        public DateTime EmailDate => _message.Date.UtcDateTime;
        public DateTime LocalDate => _message.Date.LocalDateTime;
        public string Body => _message.HtmlBody ?? _message.TextBody ?? "";
        public string LastErrorText { get; private set; } = "";

        public int HasHtmlBody() => _message.HtmlBody != null ? 1 : 0;
        public int HasPlainTextBody() => _message.TextBody != null ? 1 : 0;
        public string GetHtmlBody() => _message.HtmlBody;
        public int IsMultipartReport() => _message.Body is MultipartReport ? 1 : 0;
        public string GetHeaderField(string fieldName) => _message.Headers[fieldName] ?? "";

        public int NumTo => _message.To.Mailboxes.Count();
        public string GetTo(int index) => _message.To.Mailboxes.ElementAt(index).ToString();
        public int NumCC => _message.Cc.Mailboxes.Count();
        public string GetCC(int index) => _message.Cc.Mailboxes.ElementAt(index).ToString();

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Attachments

        public int NumAttachments => _attachments.Count;

        public string GetAttachmentFilename(int index) => _attachmentNames[index];

        public int SetAttachmentFilename(int index, string filename)
        {
            _attachmentNames[index] = filename;
            return 1;
        }

        public int SaveAllAttachments(string dirPath)
        {
            try
            {
                for (int i = 0; i < _attachments.Count; i++)
                {
                    using (FileStream file = File.Create(Path.Combine(dirPath, _attachmentNames[i])))
                    {
                        _attachments[i].Content.DecodeTo(file);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.Message;
                return 0;
            }
        }

        public void DropAttachments()
        {
            _attachments.Clear();
            _attachmentNames.Clear();
        }

        public int NumRelatedItems => _related.Count;
        public string GetRelatedFilename(int index) => _related[index].FileName ?? _related[index].ContentId;
        public string GetRelatedContentID(int index) => _related[index].ContentId;

        public byte[] GetRelatedData(int index)
        {
            using (MemoryStream data = new MemoryStream())
            {
                _related[index].Content.DecodeTo(data);
                return data.ToArray();
            }
        }

        public int NumAttachedMessages => _messages.Count;
        public ChilkatEmail2 GetAttachedMessage(int index) => new ChilkatEmail2(_messages[index].Message, "");

        public int SaveEml(string emlPath)
        {
            _message.WriteTo(emlPath);
            return 1;
        }

        #endregion
    }
}
