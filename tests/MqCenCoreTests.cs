/*
 * Runs the Census core API against a fresh test server: logons, projects, configuration values,
 * record edits and the project enumerators. Open logs a known user on with the right password, and
 * each test starts from it, except the logon test, which also writes a service logon file.
 */
using System.IO;
using System.Linq;
using System.Text;
using MqCenCore;
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    public class MqCenCoreTests
    {
        /// <summary>
        /// Each test instance gets its own server from TestServer.Create, so record edits in one
        /// test do not reach another.
        /// </summary>
        private readonly string _sessionFile = Path.Combine(TestServer.Create(), "CenSession.xml");

        private MqCensusSessionCore Open()
        {
            var session = new MqCensusSessionCore();
            Assert.True(session.OpenSession("jsmith", "secret", _sessionFile));
            return session;
        }

        private static string Hex(string text)
        {
            // Each character's code as at least two uppercase hex digits, the form the logon file
            // stores user and session path in.
            return string.Concat(text.Select(c => ((int)c).ToString("X2")));
        }

        [Fact]
        public void SessionsCheckThePasswordAndTrustedSessionsTheUser()
        {
            Assert.Equal("jsmith", Open().GetUserName());
            Assert.False(new MqCensusSessionCore().OpenSession("jsmith", "wrong", _sessionFile));
            // A trusted session skips the password but still refuses a user the server does not
            // know.
            Assert.False(new MqCensusSessionCore().OpenTrustedSession("nobody", _sessionFile, ""));

            string logonFile = Path.Combine(Path.GetDirectoryName(_sessionFile), "CenService.xml");
            // The file holds the user and session path in hex and the password through
            // MqCenUtils.Encrypt, written as UTF-8.
            File.WriteAllText(logonFile, "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" + Hex("CenService") +
                "' tPsw='" + MqCenUtils.Encrypt("service") + "' tSessionInfo='" + Hex(_sessionFile) + "'/></rs:data></xml>", Encoding.UTF8);
            var logon = new VNLogonInfoFile(logonFile);
            var trusted = new MqCensusSessionCore();
            Assert.True(trusted.OpenTrustedSession(logon.User, logon.CenSessionFile, ""));
            Assert.Equal("CenService", trusted.GetUserName());
            // Reading the file back gives the decrypted password and the session path used for the
            // trusted logon.
            Assert.Equal("service", logon.Password);
        }

        [Fact]
        public void ProjectsOpenByIdNameAndTemplate()
        {
            MqCensusSessionCore session = Open();
            Assert.Equal("Help Desk", session.Projects.Get(30).MqProject.ProjectName);
            Assert.Equal(31, session.Projects.Get("Change Management").ID);
            // Projects can be opened by template as well as by id or name.
            Assert.Equal("Records Configuration", session.OpenProject(VNProject.ProjTemplate.RecordsConfiguration).MqProject.ProjectName);
            Assert.Equal("tblUser", session.Projects.GetUsersProject().MainDataTable);
            Assert.True(session.Projects.Exists(20));
            Assert.False(session.Projects.Exists(99));
            Assert.Equal("CenResources", session.OpenProject(VNProject.ProjTemplate.ACTIONS).DataStore(VNDataStore.DataStoreType.RESOURCES).DatabaseName);
            Assert.Equal("Users", session.GetBaseProjectName(8));

            var configuration = new ConfigurationItemManager();
            var mailProject = new VNProject(session.Projects.Get(30).MqProject, null);
            Assert.Equal("50", configuration.GetPropertyValue(ConfigurationItemManager.Property.ePopBundleSize, mailProject));
            // An unset property reads back as the empty string, while ePopBundleSize has the value
            // "50".
            Assert.Equal("", configuration.GetPropertyValue(ConfigurationItemManager.Property.eChilkatReadTimeout, mailProject));
            Assert.Equal("tEmail", new ConfigurationItemManager(session).GetSettingValue(ConfigurationItemManager.Setting.UserFieldsToCompare));
        }

        [Fact]
        public void RecordsAreReadBackAfterAnUpdate()
        {
            VNProject helpDesk = Open().Projects.Get(30);
            Assert.Equal(101, helpDesk.Fields.GetField("Summary").ID);
            Assert.Equal("tblStatus", helpDesk.Fields.GetField(103).ChoiceTable);

            // Updates take "field=value" pairs separated by ';', keyed by field id or column name.
            // PropStringEncode keeps the ';' inside the value from splitting it.
            string update = "101=" + VNString.PropStringEncode("Toner; replaced") + ";nStateID=3";
            int id = 1;
            bool urlDecode = false;
            Assert.True(helpDesk.MqProject.Record.Update(ref update, ref id, ref urlDecode));
            string add = "Summary=Broken screen;Requester=admin";
            // Add takes pairs by field name and returns the new record's id, 3, after the two
            // records already there.
            int newID = helpDesk.MqProject.Record.Add(ref add, ref urlDecode);
            Assert.Equal(3, newID);

            var sql = new SQLStatementBuilder();
            sql.SelectAll(helpDesk.MainDataTable);
            sql.Sort("nID");
            var records = helpDesk.Records.Get(sql);
            Assert.Equal("Toner; replaced", records.Rows[0]["Summary"]);
            Assert.Equal("Broken screen", records.Rows[2]["Summary"]);

            string fields = "Summary;103";
            string info = ((IMqRecordsMgr)helpDesk.MqProject.Record).GetInfo(ref id, ref fields);
            // GetInfo gives the choice field 103 under its column nStateID, showing the choice
            // text "Closed" and not the id 3 written above.
            Assert.Contains("Summary='Toner; replaced' nStateID='Closed'", info);
        }

        [Fact]
        public void ProjectEnumeratorsWalkTheSLAAndMailIntegrationProjects()
        {
            IMqCenApp cenApp = Open().CenSessionApp;
            // Each enumerator keeps its own position: it returns the SLA projects in turn, then
            // null.
            var slaProjects = new ProjectEnumerator(cenApp);
            Assert.Equal("Help Desk", slaProjects.GetNextSLAProject().ProjectName);
            Assert.Equal("Change Management", slaProjects.GetNextSLAProject().ProjectName);
            Assert.Null(slaProjects.GetNextSLAProject());
            // A new enumerator starts over, and only project 30 has mail integration.
            var mailProjects = new ProjectEnumerator(cenApp);
            Assert.Equal(30, mailProjects.GetNextEMailIntegrationProject().ProjectID);
            Assert.Null(mailProjects.GetNextEMailIntegrationProject());
        }
    }
}
