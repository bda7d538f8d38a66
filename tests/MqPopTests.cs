/*
 * Runs the mail integration cycle of CMqPopSession against a server made by TestServer and a POP3
 * script started as a child process on a free loopback port. The constructor starts the script and
 * waits for it to accept connections. It then points the Help Desk mail integration at that port,
 * writes the service logon file and switches the working folder to the server. Dispose restores
 * the working folder and kills the script. Cycle calls the private ProcessMailForAllProjects
 * through reflection, and Records skips the first two Help Desk records, so the asserts see only
 * records created from mail.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using MqPop;
using MqRulesNET;
using MqUtilsNET;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    /// <summary>
    /// The mail integration cycle as the service runs it, on a server from census/ and the demo mailbox served by the
    /// project's dovecot script on a free port.
    /// </summary>
    public class MqPopTests : IDisposable
    {
        private readonly string _server = TestServer.Create();
        private readonly string _workingFolder = Environment.CurrentDirectory;
        private readonly Process _pop3;
        /// <summary>
        /// ParentThread is a RunningThread, which always reports Running as true and ignores start
        /// and stop, so a cycle can be invoked without a service thread.
        /// </summary>
        private readonly CMqPopSession _session = new CMqPopSession { ParentThread = new RunningThread() };

        private class RunningThread : IMqServiceThread
        {
            public bool Running => true;
            public void OnStart(IMqServiceControl service) { }
            public void OnStop() { }
        }

        public MqPopTests()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped at once so
            // that the script can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The script sits in the MqPop folder beside census/ and runs under bash. Its mail
            // folder and port are passed through environment variables.
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(Path.GetDirectoryName(TestServer.CensusFolder()), "MqPop", "pop3") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["POP3_DIR"] = Path.Combine(_server, "pop3");
            start.EnvironmentVariables["POP3_PORT"] = port.ToString();
            _pop3 = Process.Start(start);
            // Reading standard error asynchronously keeps the redirected pipe drained, so the
            // script cannot stall on a full buffer.
            _pop3.BeginErrorReadLine();
            // Waits at most 100 × 100 ms, about ten seconds, for a connection to succeed. The loop
            // then ends without failing even if the port never opened.
            for (int i = 0; i < 100 && !Listening(port); i++)
            {
                Thread.Sleep(100);
            }
            // There is no WHERE clause, so every mail integration row is pointed at the script's
            // port.
            HelpDesk.ExecuteNonQuery("UPDATE [tblMailIntegration] SET [nPort] = " + port);

            // The service logon file, where the service reads it on Mono: relative to the working folder.
            Directory.CreateDirectory(Path.Combine(_server, "PelsaVik", "Service"));
            // The user name and the relative session file name are written as two hex digits per
            // character, and the password is MqCenUtils.Encrypt output.
            File.WriteAllText(Path.Combine(_server, "PelsaVik", "Service", "CenService.xml"), "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" +
                Hex("CenService") + "' tPsw='" + MqCenUtils.Encrypt("service") + "' tSessionInfo='" + Hex("CenSession.xml") + "'/></rs:data></xml>");
            // Creates a symbolic link named with a literal backslash that points to
            // PelsaVik/Service, so a path joined with a backslash reaches the same logon file.
            Process.Start("ln", "-s PelsaVik/Service \"" + Path.Combine(_server, "PelsaVik\\Service") + "\"").WaitForExit();
            Environment.CurrentDirectory = _server;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _workingFolder;
            _pop3.Kill();
            _pop3.WaitForExit();
        }

        /// <summary>
        /// True when a TCP connection to the loopback port succeeds. A refused connection surfaces
        /// as SocketException and gives false.
        /// </summary>
        private static bool Listening(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes each character as uppercase hex of at least two digits. A character above 0xFF
        /// gives more than two.
        /// </summary>
        private static string Hex(string text)
        {
            return string.Concat(text.Select(c => ((int)c).ToString("X2")));
        }

        private VNDataStore HelpDesk => TestServer.DataStore(_server, "CenHelpDesk", VNDataStore.DataStoreType.vnPrimaryData);

        /// <summary>
        /// IDs 1 and 2 are left out and the rest come in ID order, which is the order the asserts
        /// expect.
        /// </summary>
        private DataRow[] Records => HelpDesk.ExecuteQuery("SELECT * FROM [tblDts] WHERE [nID] > 2 ORDER BY [nID]").Tables[0].Rows.Cast<DataRow>().ToArray();

        private void Cycle()
        {
            // The method is private, so it is looked up by name and invoked with no arguments. If
            // it is renamed, GetMethod returns null and the Invoke call throws.
            typeof(CMqPopSession).GetMethod("ProcessMailForAllProjects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_session, null);
        }

        [Fact]
        public void NewMailBecomesRecordsOnce()
        {
            // The first cycle makes one record per message, and the asserts below fix their order.
            Cycle();
            DataRow[] records = Records;
            Assert.Equal(new[] { "Printer jams on the third floor", "VPN error message", "Backup failed", "Fwd: Licence renewal" }, records.Select(r => r["Summary"]));
            Assert.Equal("\"Help Desk\" <helpdesk@census.example>;jsmith@census.example", records[0]["Recipients"]);
            Assert.Equal("\"Jane Doe\" <jdoe@census.example>", records[0]["Requester"]);
            Assert.Equal("The printer by the kitchen jams on every second page.", records[0]["Comments"].ToString().Trim());

            // The Attachments column holds a file path. The file must exist, and the comments must
            // embed that same path in an img tag.
            string image = records[1]["Attachments"].ToString();
            Assert.Equal("screen.png", Path.GetFileName(image));
            Assert.True(File.Exists(image));
            Assert.Contains("<img src=\"" + image + "\">", records[1]["Comments"].ToString());
            // Carriage returns are removed first, so the comparison holds whichever line endings
            // the saved file has.
            Assert.Equal("02:00 backup started\n02:14 error: disk full", File.ReadAllText(records[2]["Attachments"].ToString()).Replace("\r", ""));
            Assert.Contains("Your licence expires", File.ReadAllText(records[3]["Attachments"].ToString()));
            Assert.Equal("2026-12-10 09:30:00", MqCenUtils.IfNullDate(HelpDesk.ExecuteScalar("SELECT [dTimeStamp] FROM [tblMailIntegration]")).ToString("yyyy-MM-dd HH:mm:ss"));

            // A second cycle over the same mailbox adds no record, and the recently-seen row for
            // one message date ends with status 2.
            Cycle();
            Assert.Equal(4, Records.Length);
            Assert.Equal(2, MqCenUtils.IfNullL(HelpDesk.ExecuteScalar("SELECT [nStatus] FROM [tblMailRecentlySeen] WHERE [dMessageDate] = '2026-12-10 09:40:00'")));
        }

        [Fact]
        public void LateMailOlderThanTheTimeStampIsFoundByTheIntegrityCheck()
        {
            TestServer.DataStore(_server, "CenSystem", VNDataStore.DataStoreType.Shared_CoreTables).ExecuteNonQuery("UPDATE [tblSettings] SET [tValue] = '2' WHERE [nID] = 311");
            Cycle();
            // The late message is put into the maildir only after the first cycle, by which time
            // that cycle has already moved the time stamp.
            File.Copy(Path.Combine(Path.GetDirectoryName(TestServer.CensusFolder()), "MqPop", "late.eml"), Path.Combine(_server, "pop3", "Maildir", "new", "late"));

            // The second cycle skips it (older than the time stamp), then runs the integrity check, which flags it.
            Cycle();
            // Still four records, because this pass skipped the message.
            Assert.Equal(4, Records.Length);
            Cycle();
            // The message only becomes the last record on the third cycle.
            Assert.Equal("Monitor flickers", Records.Last()["Summary"]);
        }
    }
}
