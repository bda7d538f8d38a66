/*
 * Tests the dashboard layer: the query engine, the Census and SQL data providers, widget
 * preferences and session logon. Tests that need an ASP.NET web application run inside a new
 * AppDomain through InWebApp. There Request builds an HttpContext with a fresh session and, for a
 * given user, opens a Census session into it. The server folder reaches the callbacks through
 * AppDomain data read by the static Server property, not through the test instance. That way each
 * callback captures nothing of the test object, which DoCallBack would otherwise have to carry
 * into the other domain.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Xml.Linq;
using DashEndpoint;
using MqCenCore;
using MqDashBoard;
using MqUtilsNET;
using Xunit;

namespace Census.Tests
{
    public class DashboardTests
    {
        private readonly string _server = TestServer.Create();

        private static string Server
        {
            // Only set inside a domain made by InWebApp; elsewhere it is null.
            get { return (string)AppDomain.CurrentDomain.GetData("server"); }
        }

        // Runs a test as a request of the dashboard web app (its web root the test's server folder) in a domain of its
        // own: ASP.NET turns the configuration of the domain it runs in into a web application's.
        private void InWebApp(CrossAppDomainDelegate test)
        {
            // The new domain copies the current setup, so it loads the same assemblies and
            // configuration.
            AppDomain domain = AppDomain.CreateDomain("dashboard", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Both values must be set before DoCallBack: ASP.NET reads .appVPath as the app
                // path /dashboard, and Server reads "server".
                domain.SetData(".appVPath", "/dashboard");
                domain.SetData("server", _server);
                domain.DoCallBack(test);
            }
            finally
            {
                // In finally, so a failed assertion inside the callback still unloads the domain.
                AppDomain.Unload(domain);
            }
        }

        // A request with its ASP.NET session, and the Census session the web methods use.
        private static void Request(string user, string password)
        {
            HttpContext context = new HttpContext(new WorkerRequest(Server));
            // Each call gets a new session container, so a second Request, e.g. switching users,
            // starts with empty session state.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("test", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            // A null user skips the Census logon, for tests that open their session themselves or
            // need none.
            if (user != null)
            {
                Assert.True(new MqCensusSessionCore().OpenSession(user, password, Path.Combine(Server, "CenSession.xml"), context.Session, false));
            }
        }

        private class WorkerRequest : SimpleWorkerRequest
        {
            private readonly string _webRoot;

            public WorkerRequest(string webRoot) : base("/dashboard", webRoot, "Dashboard.asmx", "", new StringWriter())
            {
                _webRoot = webRoot;
            }

            public override string MapPath(string path)
            {
                // Expects paths under /dashboard/ and maps them onto the web root, e.g.
                // "/dashboard/CenSession.xml" becomes <web root>/CenSession.xml.
                return Path.Combine(_webRoot, path.Substring("/dashboard/".Length));
            }
        }

        private static string Items(XElement data)
        {
            // Flattens the provider's XML to "Field:Value" pairs joined by commas, in document
            // order.
            return string.Join(",", data.Elements("Item").Select(i => i.Element("Field").Value + ":" + i.Element("Value").Value));
        }

        [Fact]
        public void QueryEngineRunsASavedQueryAsCountSubTotalAndRows()
        {
            MqCensusSessionCore session = new MqCensusSessionCore();
            Assert.True(session.OpenSession("jsmith", "secret", Path.Combine(_server, "CenSession.xml")));
            session.OpenProject("Change Management");
            MqQueryEngine engine = new MqQueryEngine(session, session.CurrentProject);

            // new int[1] passes a single zero field id. A count query answers one row whose first
            // cell is the total, 6.
            Assert.Equal(6, (int)engine.GetQueryDataSet(1, new int[1], QueryStyle.Count).Tables[0].Rows[0][0]);
            // Subtotals on field 103 give one row per state with its count: 2 + 1 + 3 = 6.
            DataTable groups = engine.GetQueryDataSet(1, new[] { 103 }, QueryStyle.SubTotal).Tables[0];
            Assert.Equal(new Dictionary<string, int> { { "Open", 2 }, { "In Progress", 1 }, { "Closed", 3 } },
                groups.Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => (int)r[1]));
            DataTable rows = engine.GetQueryDataSet(2, new int[1], QueryStyle.Normal).Tables[0];
            Assert.Equal(new[] { "Printer out of toner:jsmith", "Upgrade mail server:jsmith" }, rows.Rows.Cast<DataRow>().Select(r => r[0] + ":" + r[1]));
        }

        [Fact]
        public void GetCountGroupByTopKeepsTheTopGroupsAndSumsTheOthers()
        {
            InWebApp(() =>
            {
                Request("jsmith", "secret");
                // Keeps the top 2 groups of field 103 and sums the rest into "Other": Closed 3 and
                // Open 2 stay, and In Progress's 1 becomes Other:1.
                Assert.Equal("Closed:3,Open:2,Other:1", Items(new DashBoardDataProviderCensus().GetCountGroupByTop("VIEWID1", 1, 103, 2, true)));
            });
        }

        [Fact]
        public void UpdateWidgetsFillsTheShortestColumnAndLocationsKeepTheClientsLayout()
        {
            InWebApp(() =>
            {
                Request("jsmith", "secret");
                IDashBoardPreferences preferences = new DashBoardPreferencesCensus();
                // The stored layout before any change: widget 1 in column 1, widgets 15 and 17 in
                // column 2, column 3 empty.
                Assert.Equal("column1=1&column2=15,17&column3=", preferences.GetSettingsString());

                // UpdateWidgetLocations stores the client's string as given, moving 17 to column
                // 3.
                new Dashboard().UpdateWidgetLocations("column1=1&column2=15&column3=17");
                Assert.Equal("column1=1&column2=15&column3=17", preferences.GetSettingsString());
                // With one widget in each column, the new widget 18 lands in column 2.
                new Dashboard().UpdateWidgets("18", "");
                Assert.Equal("column1=1&column2=15,18&column3=17", preferences.GetSettingsString());
                // Installed widgets report their column number as taken from the layout, 18
                // included.
                Assert.Equal(new[] { "1:1", "15:2", "17:3", "18:2" }, preferences.GetInstalledWidgets().Elements("UserWidget")
                    .Select(w => w.Element("ID").Value + ":" + w.Element("Column").Value));

                // A saved layout may hold a widget that is no longer available to the user ("Top states", widget 16).
                new Dashboard().UpdateWidgetLocations("column1=1&column2=15,16&column3=17");
                // Widget 16 stays in the stored string, and 18 is still placed in column 2 beside
                // it.
                new Dashboard().UpdateWidgets("18", "");
                Assert.Equal("column1=1&column2=15,16,18&column3=17", preferences.GetSettingsString());
            });
        }

        [Fact]
        public void CensusPreferencesListOnlyTheWidgetsOfViewsTheUserMaySee()
        {
            InWebApp(() =>
            {
                Request("jsmith", "secret");
                // This user's list leaves out widget 16, which the admin account also sees.
                Assert.Equal(new[] { "1", "15", "17", "18" }, new DashBoardPreferencesCensus().GetAvailableWidgets().Elements("UserWidget").Select(w => w.Element("ID").Value));
                Request("admin", "admin");
                Assert.Equal(new[] { "1", "15", "16", "17", "18" }, new DashBoardPreferencesCensus().GetAvailableWidgets().Elements("UserWidget").Select(w => w.Element("ID").Value));
            });
        }

        [Fact]
        public void OpenSessionWithAWrongSignatureIsRefused()
        {
            InWebApp(() =>
            {
                Request(null, null);
                string sessionFile = Path.Combine(Server, "CenSession.xml");
                // A wrong value throws MqException and leaves no session behind. The other value
                // then opens one.
                Assert.Throws<MqException>(() => new MqCensusSessionCore().OpenSession("jsmith", "wrong", HttpContext.Current.Request, sessionFile));
                Assert.False(new MqCensusSessionCore().DoesSessionExist());
                new MqCensusSessionCore().OpenSession("jsmith", "5f2c9a71e04b", HttpContext.Current.Request, sessionFile);
                Assert.True(new MqCensusSessionCore().DoesSessionExist());
            });
        }

        [Fact]
        public void SqlProviderAnswersGetDataFromCustomQueries()
        {
            // Takes CustomQueries.xml from the DashEndpoint folder beside the Census folder.
            string webRoot = Path.Combine(Path.GetDirectoryName(TestServer.CensusFolder()), "DashEndpoint");
            File.Copy(Path.Combine(webRoot, "CustomQueries.xml"), Path.Combine(_server, "CustomQueries.xml"));
            // Maps the project to the SQL Server provider, with the server folder as data source
            // and CenChange as catalog.
            new XElement("Projects", new XElement("Project", new XElement("Name", "Change Management"), new XElement("ProviderType", "SQLServer"),
                new XElement("ConnectionString", "Data Source=" + _server + ";Initial Catalog=CenChange"))).Save(Path.Combine(_server, "SQLProjectProviders.xml"));
            InWebApp(() =>
            {
                // No Census logon: the SQL provider answers from the connection string alone.
                Request(null, null);
                // Custom query 1 yields a count per user, 3 each for the two users.
                Assert.Equal("admin:3,jsmith:3", Items(new DashBoardDataProviderSQL().GetData("Change Management", 1)));
            });
        }
    }
}
