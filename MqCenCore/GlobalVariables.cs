/*
 * Builds a name-to-value map of every ConfigurationItemManager.Setting. Each read opens a trusted
 * session from the service logon file, queries each setting, closes the session and returns a new
 * dictionary.
 */
using System;
using System.Collections.Generic;
using MqUtilsNET;

namespace MqCenCore
{
    /// <summary>
    /// The server's settings by name (the names of ConfigurationItemManager.Setting), read through the service logon.
    /// </summary>
    public static class GlobalVariables
    {
        public static Dictionary<string, object> Variables
        {
            get
            {
                try
                {
                    Dictionary<string, object> variables = new Dictionary<string, object>();
                    MqCensusSessionCore session = new MqCensusSessionCore();
                    VNLogonInfoFile logonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                    // When the session fails to open, no setting is read and the returned
                    // dictionary is empty.
                    if (session.OpenTrustedSession(logonInfo.User, logonInfo.CenSessionFile, ""))
                    {
                        try
                        {
                            ConfigurationItemManager settings = new ConfigurationItemManager(session);
                            // Enum.GetValues lists the settings by value, so UserFieldsToCompare
                            // (420) is read before AUTO_LOGON_5_2_ENABLE (421). The keys are the
                            // member names.
                            foreach (ConfigurationItemManager.Setting setting in Enum.GetValues(typeof(ConfigurationItemManager.Setting)))
                            {
                                variables[setting.ToString()] = settings.GetSettingValue(setting);
                            }
                        }
                        finally
                        {
                            // The session closes in finally even when a setting read throws. The
                            // outer catch then logs the wrapped exception and rethrows it.
                            session.CloseSession();
                        }
                    }
                    // Each read of Variables costs one logon, and repeated reads return separate
                    // dictionaries.
                    return variables;
                }
                catch (Exception ex)
                {
                    throw MqEventLog.LogError(MqException.Wrap(ex));
                }
            }
        }
    }
}
