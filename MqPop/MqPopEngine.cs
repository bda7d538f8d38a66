using System.Threading;
using MqRulesNET;
using MqCenX20;

namespace MqPop
{
    /// <summary>
    /// Runs the mail check on its own thread. The session gets this engine as ParentThread.
    /// </summary>
    public class MqPopEngine : IMqServiceThread
    {
        #region " Members "
        private Thread mailCheckThread;
        private bool mailCheckThreadRunning;
        private IMqServiceControl service;
        #endregion

        #region " Constructors "
        public MqPopEngine()
        {
            mailCheckThreadRunning = false;
        }
        #endregion

        #region " IMqServiceThread Implementation "
        // Is the mail checker currently running:
        public bool Running
        {
            get
            {
                return mailCheckThreadRunning;
            }
        }
        #endregion

        #region " Methods "
        // This method will start the thread for the mail checker:
        public void OnStart(MqRulesNET.IMqServiceControl service)
        {
            this.service = service;
            mailCheckThread = new Thread(StartMailCheck);
            // Set before Start, so Running already reads true when the new thread begins.
            mailCheckThreadRunning = true;
            mailCheckThread.Start();
        }
        // This method stops the mail checker thread:
        public void OnStop()
        {
            // Cleared first. Join then blocks until StartMailCheck returns, so OnStop waits for
            // the session to end.
            mailCheckThreadRunning = false;
            mailCheckThread.Join();
        }

        // This method starts the mail integration in the thread using
        // an integration session:
        public void StartMailCheck()
        {
            CMqPopSession popSession = new CMqPopSession();
            // The parent is assigned before the integration starts.
            popSession.ParentThread = this;
            popSession.StartMailIntegration();
        }

        #endregion
    }
}
