/*
 * Runs a background worker that repeatedly opens a session, processes each project in turn and
 * then sleeps until the next pass. OnStart starts the worker and OnStop clears the shared running
 * flag and joins it; the worker checks that flag between steps, between SLAs and after each sleep
 * slice. For each project the steps run in a set order: post-save update, SLA evaluation, action
 * execution, then close. The session object and the pass interval are refreshed on every pass, so
 * a changed interval setting takes effect on the next cycle. An exception that escapes a pass is
 * logged and the hosting service is asked to stop.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;
using MqCenX20;
using MqCenCore;
using MqRulesNET;
using MqUtilsNET;

namespace MqEvaluatorCore
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class MqEvaluatorEngine : IMqServiceThread
    {
        /// <summary>
        /// Set in OnStart; the worker uses it to stop the service when a pass fails.
        /// </summary>
        private IMqServiceControl service;

        private Thread evaluatorThread;
        /// <summary>
        /// Cleared by OnStop; the worker checks it only at its checkpoints, so any step already
        /// running finishes first.
        /// </summary>
        private bool evaluatorThreadRunning;
        /// <summary>
        /// Defaults to one minute and is replaced after each successful InitializeCensus.
        /// </summary>
        private TimeSpan evaluatorFrequency;

        /// <summary>
        /// Holds an open session only between InitializeCensus and UnInitializeCensus, or until
        /// initialization fails.
        /// </summary>
        private IMqCenApp censusApp = null;

        /////////////////////////////////////////////////////////////////////////
        public MqEvaluatorEngine()
        {
            // TimeSpan(0, 1, 0) is one minute.
            evaluatorFrequency = new TimeSpan(0, Constants.DefaultFrequency, 0);
        }
        /////////////////////////////////////////////////////////////////////////

        #region IMqServiceThread Members

        bool IMqServiceThread.Running
        {
            // True from OnStart until OnStop clears it.
            get { return evaluatorThreadRunning; }
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////
        public void OnStart(IMqServiceControl service)
        {
            this.service = service;

            evaluatorThread = new Thread(new ThreadStart(this.StartEvaluator));
            // Set before Start so that the worker's first loop check sees true.
            evaluatorThreadRunning = true;
            evaluatorThread.Start();
        }
        /////////////////////////////////////////////////////////////////////////
        public void OnStop()
        {
            evaluatorThreadRunning = false;
            // Blocks until the worker reaches a checkpoint and exits. During the sleep phase the
            // wait is at most MaxSleepTime, 5000 ms.
            evaluatorThread.Join();
        }
        /////////////////////////////////////////////////////////////////////////
        private void StartEvaluator()
        {
            // Exceptions rethrown by the helper steps land here and end the worker; EvaluateSLA
            // logs its own inner failures and does not end it.
            try
            {
                while (evaluatorThreadRunning)
                {
                    Profiler profiler = new Profiler();
                    profiler.Start("InitializeCensus");
                    // When the session cannot be opened, project work is skipped, but the pass
                    // still collects garbage and sleeps before retrying.
                    if (InitializeCensus())
                    {
                        profiler.Stop();
                        // Get all available projects
                        ProjectEnumerator projEnum = new ProjectEnumerator(censusApp);

                        _cenSess = new MqCenCore.MqCensusSessionCore(censusApp);
                        // Projects are pulled one at a time until the enumerator returns null.
                        CMqProject project = projEnum.GetNextSLAProject();
                        while (project != null)
                        {
                            VNProject vnProject = new VNProject(project, _cenSess);

                            profiler.Message("Project: " + project.ProjectName);
                            
                            // Update and save project
                            profiler.Start("PostSaveUpdate");
                            DoPostSaveUpdate(vnProject);
                            profiler.Stop();

                            // Evaluate each SLA
                            if (!evaluatorThreadRunning)
                                break;

                            profiler.Start("EvaluateSLA");
                            EvaluateSLA(project);
                            profiler.Stop();
                            
                            // Execute actions until the list is empty for the project
                            if (!evaluatorThreadRunning)
                                break;

                            profiler.Start("ExecuteActions");
                            ExecuteActions(project);
                            profiler.Stop();
                            
                            ExecuteRegularProjectServiceTasks(project);
                            

                            // Close and save the project file
                            profiler.Start("CloseProject");
                            project.CloseProject();
                            // Nulling the project means the close after the loop runs only when a
                            // stop check broke out with a project still open.
                            project = null;
                            vnProject.Close();
                            profiler.Stop();

                            // Get next project
                            project = projEnum.GetNextSLAProject();
                        }

                        // A stop leaves the loop with its project still open
                        if (project != null)
                            project.CloseProject();

                        profiler.Start("UnInitializeCensus");
                        // The session is closed at the end of every pass and reopened at the start
                        // of the next one.
                        UnInitializeCensus();
                        profiler.Stop();
                    }

                    profiler.Start("GC.Collect");
                    GC.Collect();
                    profiler.Stop();

                    profiler.Finish();

                    // Wait until the next wake up time
                    DateTime startSleepTime = DateTime.Now;
                    // Example: a one-minute interval is 60000 ms, so the worker sleeps about 12
                    // slices of 5000 ms. When the remainder is, say, 3000 ms, it sleeps exactly
                    // that. A zero or negative interval skips the wait.
                    TimeSpan timespan = new TimeSpan(0);

                    while (timespan < evaluatorFrequency)
                    {
                        double actualWaitTime = evaluatorFrequency.Subtract(timespan).TotalMilliseconds;

                        if (actualWaitTime <= Constants.MaxSleepTime)
                            Thread.Sleep((int)actualWaitTime);
                        else
                            Thread.Sleep(Constants.MaxSleepTime);

                        // Checked after every slice so that OnStop waits for at most one slice.
                        if (!evaluatorThreadRunning)
                            break;
                        
                        // Elapsed time is measured from the wall clock, so sleeps that overrun
                        // shorten the remaining wait.
                        timespan = DateTime.Now.Subtract(startSleepTime);
                    }
                }
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
                // StopService is called from the worker thread itself, after the loop has already
                // been abandoned.
                this.service.StopService();
            }
        }

        ////////////////////////////////////////////////////////////////////////////
        private void EvaluateSLA(CMqProject project)
        {
            // The inner catch logs and swallows SLA failures, so the project still goes on to
            // action execution. Because that catch sits outside the loop, one failing SLA skips
            // the remaining SLAs of the same project.
            try
            {
                if (project == null)
                    return;

                try
                {
                    Profiler profiler = new Profiler();
                    profiler.Message(">>> SLA EVALUATION <<<\n");

                    // create SLA collection
                    MqSLACol slaCol = new MqSLACol();
                    // Initialize binds the collection to the project and must come before Load.
                    slaCol.Initialize(project);

                    // load SLA collection
                    slaCol.Load();

                    // iterate thru collection exec escalations
                    Array slaKeys = (Array)slaCol.Keys();

                    // The keys come back as an untyped Array, and each element is cast to int to
                    // look up its SLA.
                    for (int ind = 0; ind < slaKeys.GetLength(0); ind++)
                    {
                        if (!evaluatorThreadRunning)
                            break;

                        IMqSLA item = slaCol.Item((int)slaKeys.GetValue(ind));
                        
                        // Every non-null SLA receives the engine before the active check,
                        // including inactive ones.
                        if (item != null)
                            item.SetEvaluatorEngine(this);
                        
                        // Only active SLAs escalate; inactive ones are noted in the profile, and
                        // null entries are skipped without a message.
                        if ( item != null && item.IsActive() )
                        {
                            profiler.Start("DoEscalation (Project: " + project.ProjectName + ", SLA:  " + item.Name +")");
                            item.DoEscalation(this.censusApp, project);
                            profiler.Stop();
                        }
                        else if ( item != null )
                        {
                            profiler.Message(string.Format("SLA ({0}) is not active and won't be evaluated.", item.Name));
                        }
                    }

                    profiler.Finish();
                }
                catch (Exception exc)
                {
                    MqUtilsNET.MqEventLog.LogError(exc);
                }
            }
            catch (Exception ex)
            {
                throw MqUtilsNET.MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
            }
        }
        ////////////////////////////////////////////////////////////////////////////
        private void ExecuteActions(CMqProject project)
        {
            try
            {
                // A new queue is built for each project. A failure here is logged, wrapped and
                // rethrown, which ends the worker through StartEvaluator's catch.
                MqActionsQueue actQueue = new MqActionsQueue(this.censusApp);
                actQueue.ExecuteActions(project);
            }
            catch (Exception ex)
            {
                throw MqUtilsNET.MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
            }
        }
        ////////////////////////////////////////////////////////////////////////////
        private void DoPostSaveUpdate(VNProject project)
        {
            try
            {
               // Uses the session carried by the VNProject, which is the session core created for
               // the current pass, and requests every post-save update type.
               MqPostSaveUpdate psu = new MqPostSaveUpdate(project.Session.CenSessionApp);
               psu.PostSaveUpdate(project, MqPostSaveUpdate.cenPostSaveUpdateType.cenPostSaveTypeAll );
            }
            catch (Exception ex)
            {
                throw MqUtilsNET.MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
            }
        }        
        #region Evaluator core behavior

        ////////////////////////////////////////////////////////////////////////////
        private bool InitializeCensus()
        {
            // Returns true once the session is open and the interval is read. On failure it closes
            // any partly opened session, clears censusApp and returns false.
            try
            {
                string user = string.Empty;
                string password = string.Empty;
                string sessionFile = string.Empty;

                // Throws if the credential file or its row is missing; the catch below logs that
                // and returns false.
                GetCensusSessionInfo(ref user, ref password, ref sessionFile);

                // Initialize the Census object
                CMqCensusSession cenSessApp = new CMqCensusSession();
                // turn off authentication no need to login to get Session ID
                cenSessApp.Authenticate = false;
                // Stored before OpenSession so that the catch can close the session if opening
                // fails.
                this.censusApp = (IMqCenApp)cenSessApp;

                // The session file path is passed by reference as a boxed object in the switches
                // argument.
                object switches = sessionFile;
                string sessionName = string.Empty;
                // Open the cen session using the CenService.xml info
                censusApp.OpenSession(ref user, ref password, ref switches, ref sessionName);

                // Retrieve monitor inerval
                cenSetting cenSet = (cenSetting)Constants.FrequencySettingID;
                string evaluatorFreq = cenSessApp.GetSettingValue(ref cenSet);
                int evaluatorFreqInt = Constants.DefaultFrequency;
                try
                {
                    // For example, "5" gives 5 minutes, while non-numeric text keeps the default
                    // of 1. A null value converts to 0, which makes the sleep loop skip waiting.
                    evaluatorFreqInt = Convert.ToInt32(evaluatorFreq);
                }
                catch {}

                evaluatorFrequency = new TimeSpan(0, evaluatorFreqInt, 0);
                return true;
            }
            catch (Exception ex)
            {
                if (censusApp != null)
                {
                    censusApp.CloseSession();
                    censusApp = null;
                }

                // The exact type is compared, so subclasses of COMException fall through to
                // logging. Only this one error code returns false silently.
                if ( ex.GetType() == typeof( System.Runtime.InteropServices.COMException ) &&
                    ((System.Runtime.InteropServices.COMException)ex).ErrorCode == unchecked((int)0x800401E1))
                {
                    return false;
                }
                
                
                MqEventLog.LogError(MqException.Wrap( ex ));
                return false;
            }
        }
        ////////////////////////////////////////////////////////////////////////////
        private void UnInitializeCensus()
        {
            try
            {
                if (this.censusApp != null)
                    this.censusApp.CloseSession();

                // Cleared even when censusApp was already null, so the next pass always starts
                // with a new session object.
                this.censusApp = null;
            }
            catch (Exception ex)
            {
                // A close failure propagates to StartEvaluator and stops the service.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
        ////////////////////////////////////////////////////////////////////////////
        private void GetCensusSessionInfo(ref string user, ref string password, ref string sessionFile)
        {
            try
            {
                // Prefers the 32-bit common files folder and falls back when that path comes back
                // empty.
                string commonFiles32 = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                if (commonFiles32 == "")
                    commonFiles32 = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);

                // The path is the common files folder, then the PelsaVikService subfolder, then
                // CenServiceFile.
                string cenServiceFile = Path.Combine( Path.Combine(commonFiles32, Constants.PelsaVikService), Constants.CenServiceFile);
                if (!File.Exists(cenServiceFile))
                    throw new Exception(string.Format("The file {0} could not be found. The session cannot be opened", cenServiceFile));

                XmlDocument doc = new XmlDocument();
                // With a null resolver, external references in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(cenServiceFile);

                XmlNamespaceManager mng = new XmlNamespaceManager(doc.NameTable);
                mng.AddNamespace(Constants.zNameSpace, Constants.zNameSpaceValue);

                // Only the first matching row is read.
                XmlNode node = doc.SelectSingleNode(Constants.xpathSessionData, mng);
                if (node == null)
                    throw new Exception(string.Format("Missing data or bad format in file {0}. The session cannot be opened", cenServiceFile));

                // A missing attribute makes the indexer return null and InnerText throw; that
                // error is wrapped like the others.
                user = node.Attributes[Constants.zUserName].InnerText;
                password = node.Attributes[Constants.zPassword].InnerText;
                sessionFile = node.Attributes[Constants.xSessionInfo].InnerText;

                // The user name and session file are hex-decoded, and the password is decrypted
                // only when it is non-empty, so an empty password stays empty.
                user = MqHexDecode.Decode(user);
                sessionFile = MqHexDecode.Decode(sessionFile);

                if (password.Length > 0)
                    password = MqCenUtils.Decrypt(password);
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
                
        /// <summary>
        /// Called once per project, after actions run and before the project is closed; its body is
        /// empty.
        /// </summary>
        private void ExecuteRegularProjectServiceTasks(CMqProject project)
        {
            // Currently there are no regular Project Service Tasks
        }

        #endregion

    }
}
