using System;
using System.Text;

namespace MqUtilsNET
{
    /// <summary>
    /// Decodes the hex strings of the service logon file (two hex digits a character).
    /// </summary>
    public static class MqHexDecode
    {
        public static string Decode(string hex)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i + 1 < hex.Length; i += 2)
            {
                text.Append((char)Convert.ToInt32(hex.Substring(i, 2), 16));
            }
            return text.ToString();
        }
    }
}
