// Stand-in for the Census session coclass (CMqCensusSession / IMqCenApp): opens a session on the server that the session
// file names, checks the user against the users table (password, or the signature the Census logon page issued), reads
// settings and opens projects.
using System;
using System.Data;
using System.IO;
using System.Xml.Linq;
using MqUtilsNET;

namespace MqCenX20
{
    public class CensusSession : CMqCensusSession, IMqCenApp
    {
        private CensusServer _server;

        public bool Authenticate { get; set; }

        public string Signature { get; set; }

        public string User { get; private set; }

        public string Password { get; private set; }

        public CMqProject CurrentProject { get; private set; }

        public bool OpenSession(ref string strUserName, ref string strPassword, ref object SessionInfo, ref string strRegistryProfile)
        {
            string sessionFile = Path.GetFullPath((string)SessionInfo);
            XElement session = XDocument.Load(sessionFile).Root;
            CensusServer server = new CensusServer(Path.Combine(Path.GetDirectoryName(sessionFile), (string)session.Attribute("Server") ?? "."),
                (string)session.Attribute("SystemDB"));
            DataTable user = server.Query(server.Database(CensusServer.DS_USERS, 0), "SELECT tPassword FROM tblUser WHERE tName = @p0", strUserName);
            if (user.Rows.Count == 0 || (Authenticate && MqCenUtils.IfNull(user.Rows[0][0]) != MqCenUtils.Encrypt(strPassword ?? ""))
                || (Signature != null && server.Query(server.Database(CensusServer.DS_USERS, 0),
                    "SELECT s.tSignature FROM tblUserSignature s JOIN tblUser u ON u.nID = s.nUserID WHERE u.tName = @p0 AND s.tSignature = @p1", strUserName, Signature).Rows.Count == 0))
            {
                return false;
            }
            _server = server;
            User = strUserName;
            Password = strPassword;
            return true;
        }

        public void CloseSession()
        {
            _server = null;
            CurrentProject = null;
        }

        public string GetSettingValue(ref cenSetting lngSettingID)
        {
            DataTable setting = _server.Query(_server.Database(CensusServer.DS_LICENSE, 0), "SELECT tValue FROM tblSettings WHERE nID = @p0", (int)lngSettingID);
            return setting.Rows.Count == 0 ? "" : MqCenUtils.IfNull(setting.Rows[0][0]);
        }

        public MqDBTools404.CMqDataStoreCollection DataStores
        {
            get { return _server.DataStores(0); }
        }

        public string ServerLocation
        {
            get { return _server.Folder; }
        }

        public string SystemDB
        {
            get { return _server.SystemDB; }
        }

        internal CensusServer Server
        {
            get { return _server; }
        }

        public CMqProjectCollection Projects
        {
            get { return new CensusProjectCollection(_server); }
        }

        public CMqProject OpenProject(ref object project, ref bool fServerFiles)
        {
            DataTable row = _server.Query(_server.SystemDB, "SELECT * FROM tblProjects WHERE " + (project is string ? "tName" : "nID") + " = @p0", project);
            if (row.Rows.Count == 0)
            {
                throw new ArgumentException("The project " + project + " does not exist on " + _server.Folder);
            }
            CurrentProject = new CensusProject(_server, row.Rows[0]);
            return CurrentProject;
        }

        public string get_ClientLocation(ref bool fFromRegistry) => throw new NotSupportedException();
        public CMqFeatureCollection Features => throw new NotSupportedException();
        public string RegProfile => throw new NotSupportedException();
        public CMqAuthenticator Authenticator => throw new NotSupportedException();
        public CMqLicenseMgr LicenseMgr { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public object Properties { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }

    public class CensusProjectCollection : CMqProjectCollection
    {
        private readonly CensusServer _server;

        internal CensusProjectCollection(CensusServer server)
        {
            _server = server;
        }

        public bool Exists(ref int lngProjectID)
        {
            return _server.Query(_server.SystemDB, "SELECT nID FROM tblProjects WHERE nID = @p0", lngProjectID).Rows.Count > 0;
        }
    }
}
