using System;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Microsoft.Owin;
using Microsoft.Owin.Security.Cookies;
using MqCenCore;
using MqUtilsNET;
using ServiceCensusCore.Models;



namespace ServiceCensusCore.Controllers
{
    /// <summary>
    /// Every action needs an authenticated user unless it is marked AllowAnonymous, as IsEnabled
    /// and IsAuthenticated are.
    /// </summary>
    [System.Web.Mvc.Authorize]
    public class MSAuthController : Controller
    {
        public const string LOGON_TYPE_PARAMETER = "LogonType";
        public const string USER_NAME_PARAMETER = "UserName";
        public const string LOGON_FILE_NAME = "logon.asp";

        // Method to grab the Azure token and pass it to the common authentication logic
        // result in /connect/logon.asp
        public RedirectResult GetIdentity()
        {
            string url = "";
            try
            {
                IOwinContext ctx = HttpContext.GetOwinContext();
                // Keeps only the first path segment as the application root, so
                // "/connect/MSAuth/GetIdentity" gives "/connect/logon.asp?".
                url = "/" + HttpContext.Request.Path.Split(new[] { '/' })[1] + "/" + MSAuthController.LOGON_FILE_NAME + "?";
                StringBuilder queryString = new StringBuilder();

                // we know from our authentication process what user / email was logged on 
                // we now need to surface this to census 
                // first take the claim that the Auth side knows that and reflect it here for debugging
                var claimsIdentity = User.Identity as ClaimsIdentity;
                ViewBag.Name = claimsIdentity?.FindFirst("name")?.Value;

                // Setup and lookup the census user 
                string username = claimsIdentity?.FindFirst(ClaimTypes.Name)?.Value;

                // GetUserID returns zero if user not found
                ViewBag.Username = username;
                ViewBag.Subject = claimsIdentity?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
                MqCensusSessionCore mgaUserSession = new MqCensusSessionCore();
                VNLogonInfoFile mgaUserLogon = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                // The session is opened with the service's own logon, not the user's, and is used
                // here only to look up the user.
                bool sessionOpened = mgaUserSession.OpenTrustedSession(mgaUserLogon.User, mgaUserLogon.CenSessionFile,
                    "<trusted-session-key>");
                if (sessionOpened)
                {
                    int userID = UserAccount.GetUserID(username, mgaUserSession);
                    // Only a user found in census gets a logon type and user name, and any other
                    // result is passed on as ValidUser=0.
                    if (userID > 0)
                    {
                        queryString.Append(LOGON_TYPE_PARAMETER + "=" + (int)VNRefKeyEnum.VNRefLogonType.LogonType_CensusHostReportPageLink + "&");
                        // The name is encoded because it may be an e-mail address or hold
                        // characters not valid in a query string.
                        queryString.Append(USER_NAME_PARAMETER + "=" + MqCenUtils.URLEncode(username) + "&");
                        queryString.Append("ValidUser=1&"); // calling ASP code wants this for some reason

                        // Build our post back query
                        url = url + queryString.ToString();
                    }
                    else
                    {
                        // Appending the builder to a string concatenates its text.
                        url = url + queryString.Append("ValidUser=0&");
                    }

                    mgaUserSession.CloseSession();
                }
                else
                {
                    // unknown user, this could be someone who just returns to the web
                    url = url + queryString.Append("ValidUser=0&");
                }

            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            // Exceptions above are logged, not rethrown, so the redirect uses whatever url had
            // been built by then.
            return Redirect(url);
        }

        /// <summary>
        /// Test to see if we are set to do AD or normal classic authentication.
        /// </summary>
        /// <returns>true if configured to use AD, false if normal authentication.</returns>
        [System.Web.Mvc.AllowAnonymous]
        public bool IsEnabled()
        {
            bool authEnabled = false;
            try
            {
                int setting = MqCenUtils.IfNullL(GlobalVariables.Variables[ConfigurationItemManager.Setting.AUTO_LOGON_5_2_ENABLE.ToString()]);
                MqEventLog.LogInformation("MSAuthController.IsEnabled Getting Azure Auth enabled:" + setting, MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                // Only the value 1 turns it on, and any other value or an exception leaves it
                // false.
                authEnabled = (setting == 1);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return authEnabled;
        }

        /// <summary>
        /// Test to see if we are authenticated - if we are the cookie is also present 
        /// so we have an AC to hook up and interact as the user
        /// </summary>
        /// <returns>true if yes.</returns>
        [System.Web.Mvc.AllowAnonymous]
        public bool IsAuthenticated()
        {
            return Request.IsAuthenticated;
        }

        public void LogOut()
        {
            var ctx = Request.GetOwinContext();
            var cookies = ctx.Request.Cookies;
            var authenticationManager = HttpContext.GetOwinContext().Authentication;
            // Signs out of every registered authentication type, not only the cookie.
            authenticationManager.SignOut(
                authenticationManager.GetAuthenticationTypes()
                                     .Select(o => o.AuthenticationType)
                                     .ToArray());
        }
        /// <summary>
        /// Return the username / email associated with this context for V5 auth
        /// </summary>
        /// <returns></returns>
        public string GetUser()
        {
            var ctx = Request.GetOwinContext();
            return ctx.Authentication.User.Identity.Name;
        }

    }
}
