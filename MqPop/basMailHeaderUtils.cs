using System;
using CHILKATMAILLib2;
using MimeKit.Utils;

namespace MqPop
{
    /// <summary>
    /// Header helpers of the mail integration.
    /// </summary>
    internal static class basMailHeaderUtils
    {
        /// <summary>
        /// The date (UTC) at which the mail server received the e-mail: the date after the last ';' of the topmost
        /// Received header. False when there is none or it cannot be read.
        /// </summary>
        public static bool GetReceivedDateUTC(ChilkatEmail2 email, ref DateTime receivedUtc)
        {
            string received = email.GetHeaderField("Received");
            DateTimeOffset date;
            // Parses the text after the last ';'. With no ';', LastIndexOf gives -1, so the whole
            // header is parsed.
            if (!DateUtils.TryParse(received.Substring(received.LastIndexOf(';') + 1), out date))
            {
                // receivedUtc keeps its incoming value whenever false is returned.
                return false;
            }
            receivedUtc = date.UtcDateTime;
            return true;
        }
    }
}
