/*
 * Wraps MqCensusSessionCore to open, check and close a user session and its connections. It serves
 * both as web methods and as a plain object that the dashboard pages create with new. Each method
 * builds a fresh MqCensusSessionCore, so this class keeps no state of its own between calls.
 * Failures are wrapped in an Exception whose message names the method, then logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Script.Services;
using MqCenCore;
using MqUtilsNET;

namespace DashEndpoint
{
    [WebService(Namespace = "http://fabrikam.example/webservices/mqcencoreweb/mqcensession/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class MqCenSession : System.Web.Services.WebService
    {

        #region PUBLIC METHODS

        [WebMethod(EnableSession = true)]
        public void OpenSession(String UserName, String Signature)
        {
            try
            {
                // The user name and the configured session info file path are logged at verbose
                // level; the signature is not.
                MqEventLog.LogInformation("DashEndpoint Session UserName - " + UserName + ", CenSessionInfoFile - " + Properties.Settings.Default.CenSessionInfoFile, MqEventLog.EventLogLevel.Verbose);
                MqCensusSessionCore sess = new MqCensusSessionCore();
                sess.OpenSession(UserName, Signature, HttpContext.Current.Request, Properties.Settings.Default.CenSessionInfoFile);
            }
            catch (Exception ex)
            {
                // The original exception is logged first, then logged again inside a wrapper whose
                // message names this method.
                MqEventLog.LogError(ex);
                Exception tex = new Exception("MqCensession.asmx OpenSession error", ex);
                MqEventLog.LogError(tex);
                throw tex;
            }
        }

        // intended to be used by the Visual Studio web app and not meant to be expose to the user
        // when debugging is enabled for the web app, the function will always create a session for the user predefined in the settings
        [WebMethod(EnableSession = true)]
        public void OpenDebugSession()
        {
            try
            {
                // IsDebuggingEnabled follows the application's compilation debug setting. Without
                // it the call throws before any session is opened, and the wrapper below reports
                // that.
                if (!HttpContext.Current.IsDebuggingEnabled)
                {
                    throw new InvalidOperationException("Debug sessions are only available when debugging is enabled.");
                }
                MqCensusSessionCore sess = new MqCensusSessionCore();
                // Opens a session for the user name and password in application settings and
                // passes the current ASP.NET session to the core.
                sess.OpenSession(Properties.Settings.Default.CenUserName, Properties.Settings.Default.CenPassword, Properties.Settings.Default.CenSessionInfoFile, HttpContext.Current.Session, false);
            }
            catch (Exception ex)
            {
                Exception tex = new Exception("MqCensession.asmx OpenDebugSession error", ex);
                MqEventLog.LogError(tex);
                throw tex;
            }
        }


        [WebMethod(EnableSession = true)]
        public void CloseSession()
        {
            try
            {
                MqEventLog.LogInformation("MqCenSession.CloseSession called", MqEventLog.EventLogLevel.Verbose);
                MqCensusSessionCore sess = new MqCensusSessionCore();
                MqEventLog.LogInformation("MqCenSession.CloseSession, closing ADO and .net SqlConnections", MqEventLog.EventLogLevel.Verbose);
                // Teardown order: connections close first, then the active session is attached and
                // closed, then the MqSession entry is removed, and finally the ASP.NET session is
                // abandoned.
                sess.CloseAllConnections();
                MqEventLog.LogInformation("MqCenSession.CloseSession, getting active MqCenApp session", MqEventLog.EventLogLevel.Verbose);
                sess.UseActiveSession();
                MqEventLog.LogInformation("MqCenSession.CloseSession, closing active MqCenApp session", MqEventLog.EventLogLevel.Verbose);
                try
                {
                    // A failure here is treated as an already closed session and only logged, so
                    // cleanup continues.
                    sess.CloseSession();
                }
                catch
                {
                    MqEventLog.LogInformation("MqCenSession.CloseSession, failed close MqCenApp session, object already closed", MqEventLog.EventLogLevel.Verbose);
                }
                MqEventLog.LogInformation("MqCenSession.CloseSession, removing .net MqSession from HttpSessionState", MqEventLog.EventLogLevel.Verbose);
                try
                {
                    // A failed removal is likewise logged and skipped.
                    HttpContext.Current.Session.Remove("MqSession");
                }
                catch
                {
                    MqEventLog.LogInformation("MqCenSession.CloseSession, failed to remove removing .net MqSession from HttpSessionState, object already removed", MqEventLog.EventLogLevel.Verbose);
                }
                MqEventLog.LogInformation("MqCenSession.CloseSession, abandoning .net HttpSessionState", MqEventLog.EventLogLevel.Verbose);
                // Abandon ends the ASP.NET session once the request completes, so later requests
                // get a new session.
                Session.Abandon();
            }
            catch (Exception ex)
            {
                Exception tex = new Exception("MqCensession.asmx CloseSession error", ex);
                MqEventLog.LogError(tex);
                throw tex;
            }
        }


        [WebMethod(EnableSession = true)]
        public void CloseAllConnections()
        {
            try
            {
                MqEventLog.LogInformation("MqCenSession.CloseAllConnections called", MqEventLog.EventLogLevel.Verbose);
                MqCensusSessionCore sess = new MqCensusSessionCore();
                // Only connections are closed and the session stays open; DashBoard and
                // WidgetLibrary call this on every unload.
                sess.CloseAllConnections();
            }
            catch (Exception ex)
            {
                Exception tex = new Exception("MqCensession.asmx CloseAllConnections error", ex);
                MqEventLog.LogError(tex);
                throw tex;
            }
        }

        [WebMethod(EnableSession = true)]
        public Boolean DoesSessionExist()
        {
            try
            {
                MqCensusSessionCore sess = new MqCensusSessionCore();
                // Returns the core's answer; an exception is wrapped and rethrown, never turned
                // into false.
                return sess.DoesSessionExist();
            }
            catch (Exception ex)
            {
                Exception tex = new Exception("MqCensession.asmx DoesSessionExist error", ex);
                MqEventLog.LogError(tex);
                throw tex;
            }
        }
        #endregion

    }
}
