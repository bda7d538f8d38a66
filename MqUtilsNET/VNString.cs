/*
 * Escapes and wraps strings for SQL literals, quoted values and the field=value; property strings.
 */
using System.Linq;

namespace MqUtilsNET
{
    /// <summary>
    /// String helpers for SQL, CSV and the "field=value;" property strings of the records manager.
    /// </summary>
    public class VNString
    {
        public static string SurroundSingleQuote(string value)
        {
            // Embedded quotes are doubled, so O'Neil becomes 'O''Neil'; null becomes ''.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// firstOther is set only when false is returned; empty text gives true.
        /// </summary>
        public static bool IsAlphaNum(string value, ref char firstOther)
        {
            foreach (char c in value.Where(c => !char.IsLetterOrDigit(c)))
            {
                firstOther = c;
                return false;
            }
            return true;
        }

        public static string AddParentheses(string value)
        {
            return "(" + value + ")";
        }

        public static string QuoteValue(string value, string wrapChar)
        {
            return string.IsNullOrEmpty(wrapChar) ? value : wrapChar + value.Replace(wrapChar, wrapChar + wrapChar) + wrapChar;
        }

        public static string PropStringEncode(string value)
        {
            // % is encoded first so that the % of the later escapes is not encoded again: "a=b;5%"
            // gives "a%3Db%3B5%25".
            return (value ?? "").Replace("%", "%25").Replace(";", "%3B").Replace("=", "%3D");
        }
    }
}
