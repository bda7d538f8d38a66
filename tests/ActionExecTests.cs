/*
 * Drives the action executor and the asset classes end to end against the server that
 * TestServer.Create builds. Each test edits rows in the server's databases with Execute, then runs
 * a queueing, performing or allocation call, and reads the results back with Query as
 * comma-terminated strings. The constructor writes the service logon file, makes the server folder
 * the working folder and opens a session, which every test passes to the code under test. Dispose
 * puts the working folder back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using MqCenCore;
using MqQUANORAActionExec;
using VNDBUtils;
using Xunit;

namespace Census.Tests
{
    public class ActionExecTests : IDisposable
    {
        /// <summary>
        /// User ID of the employee whose provisioning actions are queued; the deprovisioning test
        /// reads the same ID's jobs from tblUser_Employment.
        /// </summary>
        private const int EMPLOYEE = 4;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets the server that
        /// TestServer.Create returns at that point, with the constructor and Dispose run around it.
        /// </summary>
        private readonly string _server = TestServer.Create();
        /// <summary>
        /// Saved before the constructor changes Environment.CurrentDirectory, which is
        /// process-wide, so Dispose can restore it.
        /// </summary>
        private readonly string _workingFolder = Environment.CurrentDirectory;
        private readonly MqCensusSessionCore _session = new MqCensusSessionCore();
        private readonly MqQUANORAActionExec.MqQUANORAActionExec _executor = new MqQUANORAActionExec.MqQUANORAActionExec();

        public ActionExecTests()
        {
            // the service logon file, where the service looks for it: the working folder on this platform
            string sessionFile = Path.Combine(_server, "CenSession.xml");
            Directory.CreateDirectory(Path.Combine(_server, "PelsaVik", "Service"));
            // The logon file holds one rowset row with an empty password, and with the user and
            // the session-file path hex-encoded by Hex; the path points at CenSession.xml in the
            // server folder.
            File.WriteAllText(Path.Combine(_server, "PelsaVik", "Service", "CenService.xml"), "<xml xmlns:rs='urn:schemas-microsoft-com:rowset' xmlns:z='#RowsetSchema'><rs:data><z:row tUser='" +
                Hex("CenService") + "' tPsw='' tSessionInfo='" + Hex(sessionFile) + "'/></rs:data></xml>");
            // Makes the server folder the working folder, so the service finds
            // PelsaVik/Service/CenService.xml relative to it, and relative paths used by actions,
            // such as the file a command action touches, land in the server folder.
            Environment.CurrentDirectory = _server;
            // Every test relies on this session, so a failed logon stops the test here rather than
            // inside the code under test.
            Assert.True(_session.OpenSession("CenService", "service", sessionFile));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _workingFolder;
        }

        private static string Hex(string text)
        {
            // Writes each character's code as uppercase hex with at least two digits, e.g. "Ab"
            // gives "4162"; codes above 255 take more than two digits.
            return string.Concat(text.Select(c => ((int)c).ToString("X2")));
        }

        private string Query(string database, string sql)
        {
            // As the assertions show, the first column of every row is joined with a comma after
            // each value: two rows give "2,1," and no rows give "".
            return TestServer.DataStore(_server, database, VNDataStore.DataStoreType.vnPrimaryData).ExecuteScalarList(sql, ",", "");
        }

        private void Execute(string database, string sql)
        {
            TestServer.DataStore(_server, database, VNDataStore.DataStoreType.vnPrimaryData).ExecuteNonQuery(sql);
        }

        private string ExecStatuses()
        {
            // One actionID=status pair per queued action, in action order; the test comments read
            // 3 as done, 2 as started and waiting, and 1 as not started yet.
            return Query("CenActions", "SELECT [nActionID] || '=' || [nExecStatus] FROM [tblActionExec] ORDER BY [nActionID]");
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 100 times with 100 ms pauses, about ten seconds, for work that a started
            // program finishes on its own. When time runs out it returns without failing, and the
            // assertion after it then fails.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(100);
            }
        }

        private void QueueProvisioning()
        {
            // Only queues the provisioning actions for EMPLOYEE from the actions project's
            // resources and actions data stores; PerformActions runs them.
            VNProject actions = _session.Projects.Get(VNProject.ProjTemplate.ACTIONS);
            _executor.AddActionsToBeExecuted(actions.DataStore(VNDataStore.DataStoreType.RESOURCES).MQDataStore, actions.DataStore(VNDataStore.DataStoreType.ACTIONS).MQDataStore,
                EMPLOYEE, actionEventType.provisioning, _session.CenSessionApp);
        }

        /// <summary>
        /// On the first run the e-mail reaches the mail queue and help-desk ticket 3 and a change
        /// ticket are created, while action 13 waits behind action 12's open ticket. The resources
        /// of ended jobs are deprovisioned in the same run (actions 21, 22 and 24).
        /// </summary>
        [Fact]
        public void PerformActionsStartsEachActionAfterItsPreviousOneAndFollowsItsTicket()
        {
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.Equal("mjones@census.example|it@census.example|Welcome to Census, mjones,", Query("CenActions", "SELECT [tRecipients] || '|' || [tFrom] || '|' || [tSubject] FROM [tblMailQueue] WHERE [tSubject] LIKE 'Welcome%'"));
            Assert.Equal("3|Set up a workstation for mjones|1,", Query("CenHelpDesk", "SELECT [nID] || '|' || [Summary] || '|' || [nStateID] FROM [tblDts] WHERE [nID] > 2"));
            Assert.Equal("Add mjones to the payroll,", Query("CenChange", "SELECT [Summary] FROM [tblDts] WHERE [Requester] = 'admin' AND [Summary] LIKE 'Add%'"));
            // the e-mail and the directory account are done, the tickets, the badge and the approval wait, the command waits for its ticket
            Assert.Equal("11=3,12=2,13=1,14=3,15=2,16=2,17=2,21=3,22=3,24=3,", ExecStatuses());
            Assert.Equal("3|,", Query("CenActions", "SELECT [Ticket_ID] || '|' || [Ticket_State] FROM [tblDts] WHERE [nID] = 12"));

            // Setting the help-desk ticket's state to 3 lets the second run finish action 12 and
            // record its ticket as Closed, and then complete action 13 behind it.
            Execute("CenHelpDesk", "UPDATE [tblDts] SET [nStateID] = 3 WHERE [nID] = 3");
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.StartsWith("11=3,12=3,13=3,", ExecStatuses());
            Assert.Equal("3|Closed,", Query("CenActions", "SELECT [Ticket_ID] || '|' || [Ticket_State] FROM [tblDts] WHERE [nID] = 12"));
        }

        [Fact]
        public void AnEmailActionWithoutRecipientIsNotSentAndHoldsBackTheNextAction()
        {
            // An empty Email_To keeps action 11 at 1, and the actions that follow it, 12 and 13,
            // stay at 1 as well.
            Execute("CenActions", "UPDATE [tblDts] SET [Email_To] = '' WHERE [nID] = 11");
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.Equal("", Query("CenActions", "SELECT [nID] FROM [tblMailQueue] WHERE [tSubject] LIKE 'Welcome%'"));
            Assert.StartsWith("11=1,12=1,13=1,", ExecStatuses());
        }

        [Fact]
        public void ACommandActionStaysPendingUntilItsProgramStartsWithItsArguments()
        {
            // Previous_Action = 0 frees action 13 from waiting for action 12, so only its command
            // decides its status; a program that cannot start leaves it at 1.
            Execute("CenActions", "UPDATE [tblDts] SET [Previous_Action] = 0, [Command] = 'no-such-program <MqField:Employee_ID>' WHERE [nID] = 13");
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.StartsWith("11=3,12=2,13=1,", ExecStatuses());

            // The field tag becomes the employee ID, so touch creates a file of that name in the
            // server folder. The file appears only after seq's 100000 lines, while the program is
            // already running, hence WaitFor.
            Execute("CenActions", "UPDATE [tblDts] SET [Command] = 'sh -c \"seq 100000; touch <MqField:Employee_ID>\"' WHERE [nID] = 13");
            _executor.PerformActions(null, _session.CenSessionApp);

            WaitFor(() => File.Exists(Path.Combine(_server, "mjones")));
            Assert.True(File.Exists(Path.Combine(_server, "mjones")));
            Assert.StartsWith("11=3,12=2,13=3,", ExecStatuses());
        }

        [Fact]
        public void AnActiveDirectoryActionPassesAFieldWithQuotesAsOneArgument()
        {
            // AD_First_Name takes its value from Comments, which holds double quotes; the
            // assertion expects the quoted name whole after /fn= in the launcher's log line.
            Execute("CenActions", "UPDATE [tblDts] SET [AD_First_Name] = '<MqField:Comments>', [Comments] = 'Mary \"May\"' WHERE [nID] = 14");
            string log = Path.Combine(Path.GetDirectoryName(typeof(VNAssetMgr).Assembly.Location), "DirectoryServicesAdapter.Launcher.log");
            // The log sits beside the assembly and keeps growing across tests and runs, so only
            // the lines written after this count are searched.
            int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            WaitFor(() => File.Exists(log) && File.ReadAllLines(log).Skip(before).Any(l => l.Contains(" /new ")));
            Assert.Contains(" /fn=Mary \"May\" /ln=Jones ", File.ReadAllLines(log).Skip(before).First(l => l.Contains(" /new ")));
        }

        [Fact]
        public void ATicketThatCannotBeCreatedInNormalAndLoggingModeHoldsBackTheNextAction()
        {
            // These two settings changes leave action 12's ticket uncreatable: action 11 still
            // completes, while 12 and the action behind it stay at 1.
            Execute("CenSystem", "UPDATE [tblSettings] SET [tValue] = '3' WHERE [nID] = 416");
            Execute("CenSystem", "UPDATE [tblSettings] SET [tValue] = 'Service Desk' WHERE [nID] = 410");
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.StartsWith("11=3,12=1,13=1,", ExecStatuses());
        }

        [Fact]
        public void AManualActionKeepsTheDelimitersOfItsText()
        {
            // The semicolon and the equals sign must come through unchanged once the field tag is
            // replaced; status 2 means the manual action waits, as the badge does in the first
            // test.
            Execute("CenActions", "UPDATE [tblDts] SET [Comments] = 'Badge for <MqField:Employee_ID>; photo=on file' WHERE [nID] = 16");
            QueueProvisioning();
            _executor.PerformActions(null, _session.CenSessionApp);

            Assert.Equal("2|Badge for mjones; photo=on file,", Query("CenActions", "SELECT [nExecStatus] || '|' || [Comments] FROM [tblActionExec] JOIN [tblDts] ON [tblDts].[nID] = [nActionID] WHERE [nActionID] = 16"));
        }

        [Fact]
        public void AddActionsToBeExecutedQueuesAnActionOnce()
        {
            // Queuing twice must not add rows: there are seven actions, with composite IDs 1 to 7,
            // all at 1. There are no deprovisioning rows, because PerformActions is not called.
            QueueProvisioning();
            QueueProvisioning();

            Assert.Equal("11=1,12=1,13=1,14=1,15=1,16=1,17=1,", ExecStatuses());
            Assert.Equal("1,2,3,4,5,6,7,", Query("CenActions", "SELECT [nCompositeID] FROM [tblActionExec] ORDER BY [nCompositeID]"));
        }

        [Fact]
        public void PerformActionsDeprovisionsTheResourcesOfEndedJobsAndExpiredAssets()
        {
            // Nothing is queued here: PerformActions itself finds the ended jobs and expired
            // assets and runs their deprovisioning actions.
            _executor.PerformActions(null, _session.CenSessionApp);

            // the laptop and the account of the ended job and the expired contractor laptop; not the phone of the job that goes on
            Assert.Equal("21=3,22=3,24=3,", ExecStatuses());
            // Employee 4's jobs, in Job_Position order, keep the statuses 2 and 1; resources 2, 3
            // and 5 reach status 3 and resource 4 stays at 1.
            Assert.Equal("2,1,", Query("CenUsers", "SELECT [Employment_Status] FROM [tblUser_Employment] WHERE [nID] = 4 ORDER BY [Job_Position]"));
            Assert.Equal("2=3,3=3,4=1,5=3,", Query("CenResources", "SELECT [nID] || '=' || [Status] FROM [tblDts] WHERE [nID] BETWEEN 2 AND 5 ORDER BY [nID]"));
        }

        [Fact]
        public void PerformActionsKeepsTheResourcesOfARoleThatAJobWithoutStatusStillHolds()
        {
            // Job 11 gets job title 20 and no Employment_Status. Compared with the previous test,
            // action 22 is no longer run, so a job without status counts as still going on.
            Execute("CenUsers", "UPDATE [tblUser_Employment] SET [Job_Title] = 20, [Employment_Status] = NULL WHERE [Job_Position] = 11");
            _executor.PerformActions(null, _session.CenSessionApp);

            // the directory account of the job title goes on with the job that goes on
            Assert.Equal("21=3,24=3,", ExecStatuses());
        }

        [Fact]
        public void HandlePendingRequestsAllocatesANewAssetToTheRequester()
        {
            // Fills pending request 31 with a new asset, 101, for user 4 and links the two in
            // tblFulfillment. It also counts one fulfilment on the request and changes the
            // sub-status of asset 6.
            Assert.True(new VNAssetMgr().HandlePendingRequests(_session));

            Assert.Equal("101|Monitor|4|2,", Query("CenResources", "SELECT [nID] || '|' || [tName] || '|' || [nUserID] || '|' || [Asset_Sub_Status] FROM [tblDts] WHERE [Asset_Type] = 100 AND [nID] <> 6"));
            Assert.Equal("31=101,", Query("CenActions", "SELECT [nID] || '=' || [nRelID] FROM [tblFulfillment]"));
            Assert.Equal("1|7,", Query("CenActions", "SELECT [Number_Fulfilled] || '|' || [nSubstateID] FROM [tblDts] WHERE [nID] = 31"));
            Assert.Equal("2,", Query("CenResources", "SELECT [Asset_Sub_Status] FROM [tblDts] WHERE [nID] = 6"));
        }

        [Fact]
        public void FulfillRecordsNoFulfillmentForARequestWithoutOwner()
        {
            // With no owner on asset 6, Fulfill returns false and adds no fulfilment row;
            // Number_Fulfilled stays null and the request stays in state 1.
            Execute("CenResources", "UPDATE [tblDts] SET [nUserID] = NULL WHERE [nID] = 6");
            string message = "";
            _session.Projects.Get(VNProject.ProjTemplate.tmplStdResources); // the project open where the asset is allocated
            Assert.False(new VNAssetMgr().Fulfill(4, 31, _session.CenSessionApp, ref message));

            Assert.Equal("", Query("CenActions", "SELECT [nID] FROM [tblFulfillment]"));
            Assert.Equal("|1,", Query("CenActions", "SELECT IFNULL([Number_Fulfilled], '') || '|' || [nStateID] FROM [tblDts] WHERE [nID] = 31"));
        }

        [Fact]
        public void SetAllocatedTotalsWritesTheTotalsOfABulkAsset()
        {
            // Worked numbers for asset 7: 10 current plus 5 allocated match the 15 purchased, and
            // 250.0 over 15 units is 16.666..., written as 16.67.
            Assert.True(new VNAssetAllocation().SetAllocatedTotals(7, _session.Projects.Get(VNProject.ProjTemplate.tmplStdResources).MqProject));

            Assert.Equal("10|5|15|250.0|16.67|10,", Query("CenResources", "SELECT [Current_Quantity] || '|' || [Total_Allocated] || '|' || [Total_Purchased] || '|' || [Total_Costs_Over_Time] || '|' || [Average_Total_Cost_Per_Unit] || '|' || [Amount_to_Order] FROM [tblDts] WHERE [nID] = 7"));
        }
    }
}
