/*
 * Constants shared by the utilities: a 260-character path limit, two mail-check setting numbers
 * and a 24-hour timestamp format.
 */
namespace MqUtilsNET
{
    public static class CenUtilsNETConstants
    {
        public const int PATH_MAX_CHARACTER_LIMIT = 260;
        public const int SETTINGS_MAIL_CHECK_INTERVAL = 310;
        public const int SETTINGS_MAIL_INTEGRITY_CHECK_INTERVAL = 311;
        public const string DATETIME_OUTPUT_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
