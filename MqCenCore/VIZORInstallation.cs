/*
 * Finds the Census server folder by opening a session as the user named in the service logon info
 * file, without a credential check, then reading the server location and closing the session
 * again. A refused session becomes an exception, which is logged and rethrown wrapped.
 */
using System;
using MqUtilsNET;

namespace MqCenCore
{
    /// <summary>
    /// The installation's Census server: the one of the service logon's session file.
    /// </summary>
    public static class VIZORInstallation
    {
        public static string ServerFolder()
        {
            try
            {
                MqCensusSessionCore session = new MqCensusSessionCore();
                VNLogonInfoFile logonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                if (!session.OpenTrustedSession(logonInfo.User, logonInfo.CenSessionFile, ""))
                {
                    throw new InvalidOperationException("The session of the service logon could not be opened");
                }
                string folder = session.CenSessionApp.ServerLocation;
                session.CloseSession();
                return folder;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
