/*
 * Shared constants for the evaluator engine: timing limits and defaults, the setting code for the
 * evaluation interval, and the folder, file, XML namespace, XPath and attribute names used to read
 * session credentials.
 */
namespace MqEvaluatorCore
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Constants
    {
        public Constants()
        {
        }
        /// <summary>
        /// Milliseconds; the upper bound on one sleep slice between passes, so a stop request waits
        /// at most about this long while the worker is sleeping.
        /// </summary>
        public static readonly int MaxSleepTime = 5000;
        /// <summary>
        /// Minutes; used when the interval setting cannot be parsed as an integer.
        /// </summary>
        public static readonly int DefaultFrequency = 1;
        /// <summary>
        /// Cast to cenSetting and passed to GetSettingValue to read the interval, in minutes,
        /// between evaluation passes.
        /// </summary>
        public static readonly int FrequencySettingID = 9;

        public static readonly string PelsaVikService = "PelsaVik\\Service";
        public static readonly string CenServiceFile = "CenService.xml";
        public static readonly string zNameSpace = "z";
        public static readonly string zNameSpaceValue = "#RowsetSchema";
        /// <summary>
        /// The z prefix resolves only after zNameSpace is bound to zNameSpaceValue in a namespace
        /// manager.
        /// </summary>
        public static readonly string xpathSessionData = "// z:row";
        public static readonly string zUserName = "tUser";
        public static readonly string zPassword = "tPsw";
        public static readonly string xSessionInfo = "tSessionInfo";
    }
}
