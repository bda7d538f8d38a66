/*
 * Runs the user import of MSGraphImporter against a server made by TestServer and a local Graph
 * server on a free port, then reads users, group memberships and rule figures straight from the
 * databases. The constructor fills a per-test working folder with the service logon file and
 * graph.json and starts the Graph server from that JSON. It then sets GRAPH_BASE_URL and points
 * import rule 2's ADInstance at the same port. Dispose closes the server, clears the variable and
 * deletes the folder. Import switches to the working folder and installs a SynchronizationContext
 * of its own, because GetAzureUsers returns before its work is done, and then waits for that
 * context to hear the operation completed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GraphServer;
using MqCenCore;
using RecordImporter;
using RecordImporter.Models;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    /// <summary>
    /// The Azure AD user import as the service runs it: the logon file in the working folder, the Graph stand-in on a free port.
    /// </summary>
    public class RecordImporterTests : IDisposable
    {
        private readonly string _server = TestServer.Create();
        /// <summary>
        /// A separate folder for each test instance, deleted in Dispose, keeps the logon file and
        /// graph.json of one test from reaching another.
        /// </summary>
        private readonly string _work = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener _graph;
        private readonly VNDataStore _users;
        private readonly VNDataStore _rules;

        public RecordImporterTests()
        {
            Directory.CreateDirectory(Path.Combine(_work, "PelsaVik", "Service"));
            // The password attribute is empty. The user name and the full path of the server's
            // session file are written as two hex digits per character.
            File.WriteAllText(Path.Combine(_work, "PelsaVik", "Service", "CenService.xml"), "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" +
                Hex("CenService") + "' tPsw='' tSessionInfo='" + Hex(Path.Combine(_server, "CenSession.xml")) + "'/></rs:data></xml>");
            // Copied from the test output folder so each test's Graph server works on a copy of
            // its own.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "graph.json"), Path.Combine(_work, "graph.json"));
            // Port 0 makes the OS pick a free port, and stopping the listener frees that port for
            // the Graph server.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _graph = Graph.Start("http://127.0.0.1:" + port + "/", Path.Combine(_work, "graph.json"));
            // The variable is process-wide and is cleared in Dispose. It carries the /v1.0 path,
            // while ADInstance below has a {0} placeholder after the root.
            Environment.SetEnvironmentVariable("GRAPH_BASE_URL", "http://127.0.0.1:" + port + "/v1.0");
            _users = TestServer.DataStore(_server, "CenUsers", VNDataStore.DataStoreType.vnPrimaryData);
            _rules = TestServer.DataStore(_server, "CenConfig", VNDataStore.DataStoreType.vnPrimaryData);
            // Only rule 2 is redirected. Figures and the LastRun query read the same row back.
            _rules.ExecuteNonQuery("UPDATE [tblDts] SET [ADInstance] = 'http://127.0.0.1:" + port + "/{0}' WHERE [nID] = 2");
        }

        public void Dispose()
        {
            _graph.Close();
            Environment.SetEnvironmentVariable("GRAPH_BASE_URL", null);
            Directory.Delete(_work, true);
        }

        private static string Hex(string text)
        {
            return string.Concat(text.Select(c => ((int)c).ToString("X2")));
        }

        /// <summary>
        /// Runs GetAzureUsers (async void) from the working folder and waits until it has finished.
        /// </summary>
        private void Import()
        {
            // The working folder and the synchronization context are process and thread state, so
            // both are saved here and restored in finally even if GetAzureUsers throws before its
            // first await.
            string folder = Environment.CurrentDirectory;
            SynchronizationContext context = SynchronizationContext.Current;
            ImportContext import = new ImportContext();
            try
            {
                Environment.CurrentDirectory = _work;
                // An async void method calls OperationStarted on the current context when it
                // starts and OperationCompleted when it ends, and that second call is what sets
                // Done.
                SynchronizationContext.SetSynchronizationContext(import);
                new MSGraphImporter().GetAzureUsers();
            }
            finally
            {
                // Restored as soon as the call returns, which is when the import first awaits, not
                // when the import finishes.
                SynchronizationContext.SetSynchronizationContext(context);
                Environment.CurrentDirectory = folder;
            }
            // Fails the test if the import has not reported completion within 60 seconds.
            Assert.True(import.Done.Wait(60000));
        }

        private class ImportContext : SynchronizationContext
        {
            /// <summary>
            /// Each Import creates a new context, so every call waits on its own event.
            /// </summary>
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

            public override void OperationCompleted()
            {
                Done.Set();
            }
        }

        /// <summary>
        /// Joins every column of every row with pipes. A null column shows as an empty slot, as in
        /// "|2|2", because DBNull converts to an empty string.
        /// </summary>
        private static string Row(VNDataStore store, string sql)
        {
            return string.Join("|", store.ExecuteQuery(sql).Tables[0].Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));
        }

        private string User(string name, string columns)
        {
            return Row(_users, "SELECT " + columns + " FROM [tblUser] WHERE [tName] = '" + name + "'");
        }

        /// <summary>
        /// Rule 2's added, synchronized, imported and error counts, in that order.
        /// </summary>
        private string Figures()
        {
            return Row(_rules, "SELECT [TotalAdded], [TotalSynchronized], [TotalImported], [Errors] FROM [tblDts] WHERE [nID] = 2");
        }

        private string Groups(string name)
        {
            return Row(_users, "SELECT m.[nGroupID] FROM [tblGroupMembers] m JOIN [tblUser] u ON u.[nID] = m.[nUserID] WHERE u.[tName] = '" + name + "' ORDER BY m.[nGroupID]");
        }

        [Fact]
        public void ImportAddsTheNewUsersUpdatesTheKnownOneAndWritesTheFigures()
        {
            // The user count before the import, kept to check that exactly two users are added.
            string users = Row(_users, "SELECT COUNT(*) FROM [tblUser]");
            Import();

            // A new user gets its name, mail, directory ID and supervisor from the Graph data,
            // along with numeric choice values for the other columns.
            Assert.Equal("Maria Garcia|mgarcia@census.example|2b7f4d10-0002-4c3e-8a27-1f9d6e0b0002|1|John Smith|1|1|2", User("mgarcia", "[tFullName], [tEmail], [tUID], [Location], [Supervisor], [Employment_Status], [State], [Authentication]"));
            // The empty first slot means the mail column is null for this user.
            Assert.Equal("|2|2", User("akim", "[tEmail], [Location], [Authentication]"));
            Assert.Equal("2|3", Groups("mgarcia"));
            Assert.Equal("2|4", Groups("akim"));
            // The existing user keeps ID 2 and now has the directory ID from the Graph data.
            Assert.Equal("2|2b7f4d10-0001-4c3e-8a27-1f9d6e0b0001", User("jsmith", "[nID], [tUID]"));
            Assert.Equal(int.Parse(users) + 2, int.Parse(Row(_users, "SELECT COUNT(*) FROM [tblUser]")));
            // Two added, one synchronized, three imported and no errors.
            Assert.Equal("2|1|3|0", Figures());
            Assert.NotEqual("", _rules.ExecuteScalar("SELECT [LastRun] FROM [tblDts] WHERE [nID] = 2").ToString());
        }

        [Fact]
        public void KnownDirectoryIDsAreMatchedBeforeTheComparedFields()
        {
            // User 2 gets the directory ID the Graph data lists and an outdated mail. User 1 gets
            // the mail that user 2 should end up with, so matching on mail alone would pick user
            // 1.
            _users.ExecuteNonQuery("UPDATE [tblUser] SET [tUID] = '2b7f4d10-0001-4c3e-8a27-1f9d6e0b0001', [tEmail] = 'old@census.example' WHERE [nID] = 2");
            _users.ExecuteNonQuery("UPDATE [tblUser] SET [tEmail] = 'jsmith@census.example' WHERE [nID] = 1");

            Import();

            // The directory ID decides the match: user 2 takes the mail, and the admin keeps ID 1.
            Assert.Equal("2|jsmith@census.example", User("jsmith", "[nID], [tEmail]"));
            Assert.Equal("1", User("admin", "[nID]"));
            Assert.Equal("2|1|3|0", Figures());
        }

        [Fact]
        public void RuleThatRanWithinItsIntervalDoesNotRun()
        {
            // A last run 23 hours ago must fall inside the rule's interval, so this import skips
            // the rule completely.
            _rules.ExecuteNonQuery("UPDATE [tblDts] SET [LastRun] = '" + DateTime.Now.AddHours(-23).ToString() + "' WHERE [nID] = 2");
            string users = Row(_users, "SELECT COUNT(*) FROM [tblUser]");

            Import();

            Assert.Equal(users, Row(_users, "SELECT COUNT(*) FROM [tblUser]"));
            // Figures that were never written read as four empty slots.
            Assert.Equal("|||", Figures());
        }

        [Fact]
        public void TokenCacheKeepsOneEntryAfterTheRulesDirectoryAddressChanges()
        {
            Import();
            // A second free port for a Graph server at a new address.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener moved = Graph.Start("http://127.0.0.1:" + port + "/", Path.Combine(_work, "graph.json"));
            // Clearing LastRun lets the rule run again at once, this time against the moved
            // server.
            _rules.ExecuteNonQuery("UPDATE [tblDts] SET [ADInstance] = 'http://127.0.0.1:" + port + "/{0}', [LastRun] = NULL WHERE [nID] = 2");

            Import();
            moved.Close();

            // The second run adds nobody and synchronizes all three users.
            Assert.Equal("0|3|3|0", Figures());
            // Tokens were fetched from two directory addresses, yet the static token cache holds a
            // single entry.
            Assert.Single(ApplicationDbContext.UserTokenCacheList);
        }

        [Fact]
        public void LoadedRulesHaveTheirFieldsAndTheirImportReportsSuccess()
        {
            MqCensusSessionCore session = new MqCensusSessionCore();
            // A trusted session for the service user, opened with an empty third argument.
            Assert.True(session.OpenTrustedSession("CenService", Path.Combine(_server, "CenSession.xml"), ""));
            ImportRuleCollection rules = new ImportRuleCollection();
            // The first asset rule must load six mapped fields and one default value.
            ImportRule assets = rules.Load<ImportRule>(ImportRuleDefinition.ImportEntityType.eAsset, ImportRuleDefinition.SourceSystemType.ADInstance, session)[0];
            Assert.Equal("6|1", assets.MappedFields.Count + "|" + assets.DefaultValues.Count);

            UserImportRule rule = rules.Load<UserImportRule>(ImportRuleDefinition.ImportEntityType.Users, ImportRuleDefinition.SourceSystemType.ADInstance, session)[0];
            DataTable users = new DataTable();
            // One column per external field name of the user rule, so the row has exactly the
            // fields the rule maps, of which only three are filled.
            rule.MappedFields.ForEach(f => users.Columns.Add(f.ExternalFieldName));
            DataRow user = users.Rows.Add();
            user["id"] = "2b7f4d10-0004-4c3e-8a27-1f9d6e0b0004";
            user["mailNickname"] = "tlee";
            user["displayName"] = "Tom Lee";
            // Import reports success, and the user's full name shows that the row really reached
            // the users project.
            Assert.True(new RecordImporterManager(session.Projects.GetUsersProject()).Import(users, rule));
            Assert.Equal("Tom Lee", User("tlee", "[tFullName]"));
            // The session is closed here because no Dispose step covers it.
            session.CloseSession();
        }
    }
}
