/*
 * Runs the evaluator engine the way the service does, on a server built by TestServer, and checks
 * which records a cycle raises to High priority and that a cycle with no logon file logs an error
 * without stopping the thread. The test class is itself the IMqServiceControl passed to OnStart,
 * so StopService only sets _stopped, and both tests expect it never to be called. The constructor
 * sends Console.Error into _log. Dispose stops an engine that is still running, then puts back the
 * working folder and standard error, so each test leaves this process-wide state as it found it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MqCenCore;
using MqEvaluatorCore;
using MqRulesNET;
using MqUtilsNET;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    public class MqEvaluatorTests : IMqServiceControl, IDisposable
    {
        /// <summary>
        /// Captured at construction so Dispose can return to the folder the tests were started from
        /// after they switch to a server folder.
        /// </summary>
        private readonly string _folder = Environment.CurrentDirectory;
        private readonly TextWriter _stderr = Console.Error;
        /// <summary>
        /// Collects all Console.Error output while a test runs; the missing-file test polls it for
        /// the engine's error text.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        private readonly MqEvaluatorEngine _engine = new MqEvaluatorEngine();
        private bool _stopped;

        public MqEvaluatorTests()
        {
            Console.SetError(_log);
        }

        public void StopService()
        {
            _stopped = true;
        }

        public void Dispose()
        {
            // Stopping only a running engine lets Dispose follow a test that already called OnStop
            // or that failed before OnStart.
            if (((IMqServiceThread)_engine).Running)
            {
                _engine.OnStop();
            }
            Environment.CurrentDirectory = _folder;
            Console.SetError(_stderr);
        }

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Checks the clock every 100 ms and fails through Assert once 60 seconds pass, so
                // a cycle that never reaches the expected state ends the test instead of hanging
                // it.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out");
                System.Threading.Thread.Sleep(100);
            }
        }

        [Fact]
        public void EachCycleEscalatesTheRecordsPastTheirSLAOnce()
        {
            string server = TestServer.Create();
            string sessionFile = Path.Combine(server, "CenSession.xml");
            TestServer.DataStore(server, "CenSystem", VNDataStore.DataStoreType.Shared_CoreTables).ExecuteNonQuery("UPDATE [tblSettings] SET [tValue] = '0' WHERE [nID] = 9");
            // The service user name and the session file path are written as two hex digits per
            // character, and the password is MqCenUtils.Encrypt output.
            string logon = "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" + string.Concat("CenService".Select(c => ((int)c).ToString("X2"))) +
                "' tPsw='" + MqCenUtils.Encrypt("service") + "' tSessionInfo='" + string.Concat(sessionFile.Select(c => ((int)c).ToString("X2"))) + "'/></rs:data></xml>";
            // Written under both names because backslash is an ordinary file-name character where
            // the separator is a slash, so the file is found whichever separator the reading code
            // joins with.
            foreach (string folder in new[] { "PelsaVik\\Service", "PelsaVik/Service" })
            {
                Directory.CreateDirectory(Path.Combine(server, folder));
                File.WriteAllText(Path.Combine(server, folder, "CenService.xml"), logon);
            }
            // The logon file is read relative to the working folder, so the switch has to happen
            // before OnStart.
            Environment.CurrentDirectory = server;

            var session = new MqCensusSessionCore();
            Assert.True(session.OpenSession("jsmith", "secret", sessionFile));
            VNProject helpDesk = session.Projects.Get("Help Desk");
            // The asserts below expect a priority that was never set to read as the empty string.
            Func<int, string> priority = id => MqCenUtils.IfNull(helpDesk.MqProject.Record.GetValueOfField(id, "Priority"));
            // Adds a Help Desk record in state 1 with the given creation time and returns the ID
            // that Record.Add reports.
            Func<DateTime, int> add = created =>
            {
                string values = "Summary=Mail is down;nStateID=1;dCreated=" + created.ToString("yyyy-MM-dd HH:mm:ss");
                bool urlDecode = false;
                return helpDesk.MqProject.Record.Add(ref values, ref urlDecode);
            };
            int recent = add(DateTime.Now);

            _engine.OnStart(this);
            // Record 1 already exists in the server data, so its escalation shows that a first
            // cycle has run.
            WaitFor(() => priority(1) == "High");

            string reset = "Priority=Normal";
            int first = 1;
            bool decode = false;
            // Setting record 1 back to Normal lets the next checks tell whether a later cycle
            // raises it a second time.
            helpDesk.MqProject.Record.Update(ref reset, ref first, ref decode);
            // Backdated five hours, unlike the record added before the engine started, so a cycle
            // should raise it.
            int late = add(DateTime.Now.AddHours(-5));
            WaitFor(() => priority(late) == "High");
            // Record 1 stays Normal after its first escalation, and record 2 and the recent record
            // never get a priority.
            Assert.Equal("Normal", priority(1));
            Assert.Equal("", priority(2));
            Assert.Equal("", priority(recent));

            _engine.OnStop();
            // OnStop must leave Running false, and the engine must never have called StopService
            // on this control.
            Assert.False(((IMqServiceThread)_engine).Running);
            Assert.False(_stopped);
        }

        [Fact]
        public void WithoutTheLogonFileACycleLogsTheErrorAndTheThreadGoesOn()
        {
            // A new empty folder guarantees that no logon file exists relative to the working
            // folder.
            string folder = Path.Combine(Path.GetTempPath(), "census-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;

            _engine.OnStart(this);
            // The engine's error reaches _log because the constructor redirected Console.Error.
            WaitFor(() => _log.ToString().Contains("could not be found"));
            // The failed cycle must leave the thread running.
            Assert.True(((IMqServiceThread)_engine).Running);
            _engine.OnStop();
            Assert.False(((IMqServiceThread)_engine).Running);
            Assert.False(_stopped);
        }
    }
}
