/*
 * Converts loosely typed field values into strings, numbers, booleans and dates. When a value is
 * null, DBNull or cannot be parsed, the result falls back to an empty string, zero, false or the
 * minimum date. Each conversion first passes the value through FieldValue. Values that are not
 * already the target type then go through IfNull's invariant-culture text, so the number and date
 * parsers all read the same text. The string helpers wrap SQL names in brackets and percent-encode
 * text for URLs. Encrypt turns text into Base64 by XOR with a fixed key, and Decrypt undoes it.
 */
using System;
using System.Globalization;
using System.Text;

namespace MqUtilsNET
{
    /// <summary>
    /// Value helpers of the Census .NET parts: null-safe conversions, SQL names, encryption of stored passwords.
    /// </summary>
    public static partial class MqCenUtils
    {
        public enum EmploymentStatus
        {
            ACTIVE = 1,
            TERMINATED = 2
        }

        private const string CRYPT_KEY = "MqCenUtils";

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Null-safe values

        public static bool IsNullValue(object value)
        {
            value = FieldValue(value);
            return value == null || value is DBNull;
        }

        public static string IfNull(object value)
        {
            return IsNullValue(value) ? "" : Convert.ToString(FieldValue(value), CultureInfo.InvariantCulture);
        }

        public static int IfNullL(object value)
        {
            value = FieldValue(value);
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            double number;
            // The text is parsed as a double and then cast, so the fraction is cut toward zero:
            // "12.7" gives 12 and "-3.9" gives -3. Text that does not parse gives 0.
            return double.TryParse(IfNull(value), NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
        }

        public static bool IfNullBoolean(object value)
        {
            value = FieldValue(value);
            if (value is bool)
            {
                return (bool)value;
            }
            string text = IfNull(value).Trim();
            // True only for "true" in any letter case or for a nonzero whole part: "-1" is true,
            // while "0.5" and "yes" are false.
            return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || IfNullL(text) != 0;
        }

        public static DateTime IfNullDate(object value)
        {
            value = FieldValue(value);
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime date;
            // Null or unparsable input gives new DateTime(0), which is DateTime.MinValue, midnight
            // on the first day of year 1.
            return DateTime.TryParse(IfNull(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : new DateTime(0);
        }

        public static decimal IfNullCurrency(object value)
        {
            decimal number;
            // A bool becomes "True" or "False" here, which does not parse, so it gives 0m, unlike
            // IfNullL.
            return decimal.TryParse(IfNull(value), NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? number : 0m;
        }

        public static DateTime MergeDateAndTime(DateTime date, DateTime time)
        {
            // The day comes from date and the clock time from time; the date part of time is
            // dropped.
            return date.Date + time.TimeOfDay;
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Strings

        public static string BracketString(string name)
        {
            // Only the first character is checked: "Name" gives "[Name]" and "[Name]" is returned
            // unchanged. A null name throws.
            return name.StartsWith("[") ? name : "[" + name + "]";
        }

        public static string URLEncode(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        public static string Encrypt(string value)
        {
            return Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(value ?? "")));
        }

        public static string Decrypt(string value)
        {
            return Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(value ?? "")));
        }

        private static byte[] Crypt(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte is XORed with the key characters in turn, so index 10 wraps back to
                // the first key character. The array is changed in place, and running it twice
                // restores the input.
                data[i] ^= (byte)CRYPT_KEY[i % CRYPT_KEY.Length];
            }
            return data;
        }

        #endregion
    }
}
