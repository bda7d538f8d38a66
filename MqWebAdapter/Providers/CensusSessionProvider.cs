using System;
using System.IO;
using System.Linq;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;

namespace MqWebAdapter.Providers
{
    /// <summary>
    /// Opens the sessions of the web adapter on the Census server whose session file (censession.xml) lies in the folder of
    /// the setting ddsConnInfoFile (relative to the folder of the service's session file); the integration password comes
    /// encrypted, as the settings keep it.
    /// </summary>
    public static class CensusSessionProvider
    {
        private const string SESSION_FILE = "censession.xml";

        public static MqCensusSessionCore Open(string userName, string encryptedPassword)
        {
            VNLogonInfoFile logon = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
            MqCensusSessionCore service = new MqCensusSessionCore();
            // The trusted service session is used only to read the setting. It is closed in the
            // finally block even when reading throws.
            if (!service.OpenTrustedSession(logon.User, logon.CenSessionFile, ""))
            {
                throw new InvalidOperationException("The service session could not be opened with " + logon.CenSessionFile);
            }
            cenSetting setting = cenSetting.ddsConnInfoFile;
            string folder;
            try
            {
                // A relative setting is resolved against the service session file's folder. An
                // absolute setting replaces that folder, as Path.Combine does.
                folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(logon.CenSessionFile)), ((CMqCensusSession)service.CenSessionApp).GetSettingValue(ref setting));
            }
            finally
            {
                service.CloseSession();
            }

            // The file name is compared ignoring case. GetFiles throws when the folder does not
            // exist.
            string sessionFile = Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), SESSION_FILE, StringComparison.OrdinalIgnoreCase));
            MqCensusSessionCore session = new MqCensusSessionCore();
            // The password is decrypted only at the moment of opening; a missing file and a
            // refused logon give the same exception.
            if (sessionFile == null || !session.OpenSession(userName, MqCenUtils.Decrypt(encryptedPassword), sessionFile))
            {
                throw new InvalidOperationException("No Census session for " + userName + " in " + folder);
            }
            return session;
        }
    }
}
