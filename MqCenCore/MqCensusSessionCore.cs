/*
 * Opens a Census session through CMqCensusSession and keeps the resulting IMqCenApp, which the
 * other members use to reach data stores and projects. Each OpenSession overload ends in Open and
 * differs in whether credentials are checked, whether a signature is passed, and whether the
 * application object is stored in the ASP.NET session under one key. UseActiveSession later reads
 * it back from there. OpenProject records the project it returns as CurrentProject, and
 * CloseSession closes that project before closing the Census session.
 */
using System;
using System.Web;
using System.Web.SessionState;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The .NET side of a Census session: wraps the Census application object (IMqCenApp) and opens projects.
    /// </summary>
    public class MqCensusSessionCore
    {
        /// <summary>
        /// Key of the ASP.NET session entry holding the IMqCenApp; the web overloads write it, and
        /// UseActiveSession and DoesSessionExist read it.
        /// </summary>
        private const string SESSION_KEY = "MqSession";

        /// <summary>
        /// Stays null until Open succeeds or UseActiveSession runs, so DataStore and GetUserName
        /// need one of those first.
        /// </summary>
        private IMqCenApp _cenApp;

        public MqCensusSessionCore()
        {
        }

        public MqCensusSessionCore(IMqCenApp cenApp)
        {
            _cenApp = cenApp;
        }

        public IMqCenApp CenSessionApp
        {
            get { return _cenApp; }
        }

        public VNProject CurrentProject { get; private set; }

        public VNProjectCollection Projects
        {
            // A new collection bound to this session is made on each read.
            get { return new VNProjectCollection(this); }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Session

        public bool OpenSession(string userName, string password, string sessionInfoFile)
        {
            // Without a web session, the credentials are checked.
            return Open(userName, password, sessionInfoFile, true);
        }

        public bool OpenSession(string userName, string password, string sessionInfoFile, HttpSessionState session, bool trusted)
        {
            // trusted skips the credential check; the application object goes into the web session
            // only when the open succeeded.
            bool opened = Open(userName, password, sessionInfoFile, !trusted);
            if (opened)
            {
                session[SESSION_KEY] = _cenApp;
            }
            return opened;
        }

        public void OpenSession(string userName, string signature, HttpRequest request, string sessionInfoFile)
        {
            // Opens with an empty password and no credential check, passing the signature on; a
            // refusal is logged and thrown rather than returned.
            if (!Open(userName, "", sessionInfoFile, false, signature))
            {
                throw MqEventLog.LogError(new MqException("The session was refused for " + userName, null));
            }
            // Uses HttpContext.Current, so this needs a running web request with session state.
            HttpContext.Current.Session[SESSION_KEY] = _cenApp;
        }

        public bool OpenTrustedSession(string userName, string sessionInfoFile, string key)
        {
            // Opens with an empty password and no credential check.
            return Open(userName, "", sessionInfoFile, false);
        }

        private bool Open(string userName, string password, string sessionInfoFile, bool authenticate, string signature = null)
        {
            try
            {
                CMqCensusSession session = new CMqCensusSession();
                // Authenticate and Signature are set before OpenSession so that they apply to it.
                session.Authenticate = authenticate;
                session.Signature = signature;
                // OpenSession takes all its arguments by ref, hence the locals below.
                IMqCenApp cenApp = (IMqCenApp)session;
                object sessionInfo = sessionInfoFile;
                string registryProfile = "";
                if (!cenApp.OpenSession(ref userName, ref password, ref sessionInfo, ref registryProfile))
                {
                    MqEventLog.LogWarning("MqCensusSessionCore.OpenSession, the session was refused for " + userName);
                    return false;
                }
                // _cenApp is replaced only on success, so a refused open keeps any earlier
                // application object.
                _cenApp = cenApp;
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as false, the same as a refusal.
                MqEventLog.LogError(MqException.Wrap(ex));
                return false;
            }
        }

        public void UseActiveSession()
        {
            // A missing entry leaves _cenApp null; DoesSessionExist can be called first to check.
            _cenApp = (IMqCenApp)HttpContext.Current.Session[SESSION_KEY];
        }

        public bool DoesSessionExist()
        {
            return HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session[SESSION_KEY] != null;
        }

        public void CloseSession()
        {
            // The project is closed first, while the session it belongs to is still open.
            CloseProject();
            // The null-conditional call lets a session that was never opened be closed without
            // error.
            _cenApp?.CloseSession();
            _cenApp = null;
        }

        public void CloseAllConnections()
        {
            // every data store call opens and closes its own connection: none stays open
        }

        public string GetUserName()
        {
            return _cenApp.User;
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Projects and data stores

        public VNProject OpenProject(VNProject.ProjTemplate template)
        {
            // CurrentProject is the last project opened; CloseProject and CloseSession close only
            // that one.
            CurrentProject = Projects.Get(template);
            return CurrentProject;
        }

        public VNProject OpenProject(string projectName)
        {
            CurrentProject = Projects.Get(projectName);
            return CurrentProject;
        }

        public void CloseProject()
        {
            if (CurrentProject != null)
            {
                CurrentProject.Close();
                CurrentProject = null;
            }
        }

        public VNDataStore DataStore(VNDataStore.DataStoreType dataStoreType)
        {
            return DataStore((int)dataStoreType);
        }

        public VNDataStore DataStore(int dataStoreType)
        {
            // A new collection over the Census data stores is built on each call and picks the
            // store by its numeric type.
            return new VNDataStoreCollection(_cenApp.DataStores).Get(dataStoreType);
        }

        public string GetBaseProjectName(int projectID)
        {
            return MqCenUtils.IfNull(DataStore(VNDataStore.DataStoreType.Shared_CoreTables).ExecuteScalar("SELECT [tName] FROM [tblProjects] WHERE [nID] = " + projectID));
        }

        #endregion
    }
}
