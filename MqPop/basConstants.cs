/*
 * Constants of the mail integration: separators, temp folder and file extension, the service logon
 * file and its rowset names, and POP defaults.
 */
namespace MqPop
{
    /// <summary>
    /// Constants of the mail integration: separators, the service logon file and its attributes, POP defaults.
    /// </summary>
    internal static class basConstants
    {
        public const string SEMI_COLON = ";";
        public const string TEMP_DATA_DIR = "MailTemp";
        public const string EML_EXTENSION = ".eml";

        public const string PELSAVIK_SERVICE = "PelsaVik\\Service";
        public const string CEN_SERVICE_FILE = "CenService.xml";
        public const string Z_NAMESPACE = "z";
        public const string Z_NAMESPACE_VALUE = "#RowsetSchema";
        /// <summary>
        /// Per XPath, the space after // is allowed, so this selects every z:row element. The
        /// prefix z must be bound to Z_NAMESPACE_VALUE for the expression to resolve.
        /// </summary>
        public const string X_PATH_SESSION_DATA = "// z:row";
        public const string Z_USERNAME = "tUser";
        public const string Z_PASSWORD = "tPsw";
        public const string X_SESSION_INFO = "tSessionInfo";

        // Milliseconds.
        public const double MAX_SLEEP_TIME = 5000;

        // Seconds.
        public const int POP_CONNECTION_TIMEOUT_DEFAULT = 30;
        public const int POP_READ_TIMEOUT_DEFAULT = 30;
        /// <summary>
        /// A count of messages per bundle, not seconds.
        /// </summary>
        public const int POP_BUNDLE_SIZE_DEFAULT = 100;
    }
}
