/*
 * Declares the fields of an import rule record in the Records Configuration project, each as one
 * static DeclaredDtsField that pairs a numeric field ID with its field name, so callers share one
 * object per field instead of repeating the number and the name.
 */
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// A record of the Records Configuration project (an import rule): its declared fields.
    /// </summary>
    public class ConfigurationItem
    {
        public static class DtsFields
        {
            public static readonly DeclaredDtsField Enabled = new DeclaredDtsField(301, "Enabled");
            public static readonly DeclaredDtsField LastRun = new DeclaredDtsField(302, "LastRun");
            public static readonly DeclaredDtsField Interval = new DeclaredDtsField(303, "Interval");
            public static readonly DeclaredDtsField ClientID = new DeclaredDtsField(304, "ClientID");
            public static readonly DeclaredDtsField TenantID = new DeclaredDtsField(305, "TenantID");
            public static readonly DeclaredDtsField SecretKey = new DeclaredDtsField(306, "SecretKey");
            public static readonly DeclaredDtsField ADInstance = new DeclaredDtsField(307, "ADInstance");
        }
    }
}
