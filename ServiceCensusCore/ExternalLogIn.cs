/*
 * Checks a user name against the census user accounts and builds a login parameter string from the
 * result. LogIn calls IsValidUser, which opens a trusted session from the service logon info file,
 * looks up the user's ID and then closes the session. Only a positive ID yields the full string
 * with logon type, encoded name and ValidUser=1.
 */
using MqCenCore;
using MqUtilsNET;
using System.Text;

namespace ServiceCensusCore
{
    public class ExternalLogIn
    {
        public string LogIn(string userName)
        {
            // This default is returned for unknown users, and also when the trusted session cannot
            // be opened.
            string login = "ValidUser=0&";
            if(IsValidUser(userName))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("LogonType=" + (int)VNRefKeyEnum.VNRefLogonType.LogonType_CensusHostReportPageLink + "&");

                sb.Append("UserName=" + MqCenUtils.URLEncode(userName) + "&");
                sb.Append("ValidUser=1&");

                login = sb.ToString();
            }
            
            return login;
        }

        private bool IsValidUser(string userName)
        {
            bool validUser = false;
            MqCensusSessionCore session = new MqCensusSessionCore();
            VNLogonInfoFile logonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
            if (session.OpenTrustedSession(logonInfo.User, logonInfo.CenSessionFile, "<trusted-session-key>"))
            {
                int userID = UserAccount.GetUserID(userName, session);
                // An ID of zero or less counts as not found.
                if (userID > 0)
                {
                    validUser = true;
                }
            }
            session.CloseSession();
            return validUser;
        }
    }

    public class ExternalLogonInfo
    {
        public string UserName { get; set; }
    }
}
