using System;
using System.Threading;
using MqRulesNET;
using MqUtilsNET;
using RecordImporter;

namespace MqService
{
    /// <summary>
    /// The record importer of the service: each cycle (one minute) runs the user import from Azure AD, whose rules'
    /// intervals decide which of them are due.
    /// </summary>
    public class MqRecordImporterThread : IMqServiceThread
    {
        private const int CYCLE_MILLISECONDS = 60000;

        private readonly ManualResetEvent _stopRequested = new ManualResetEvent(false);
        private Thread _importerThread;

        public bool Running
        {
            get { return _importerThread != null && _importerThread.IsAlive; }
        }

        public void OnStart(IMqServiceControl service)
        {
            _stopRequested.Reset();
            _importerThread = new Thread(Run) { IsBackground = true };
            _importerThread.Start();
        }

        public void OnStop()
        {
            _stopRequested.Set();
            _importerThread.Join();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void Run()
        {
            do
            {
                try
                {
                    ImportCompletion import = new ImportCompletion();
                    SynchronizationContext.SetSynchronizationContext(import);
                    new MSGraphImporter().GetAzureUsers();
                    SynchronizationContext.SetSynchronizationContext(null);
                    WaitHandle.WaitAny(new WaitHandle[] { import.Completed, _stopRequested });
                }
                catch (Exception ex)
                {
                    MqEventLog.LogError(MqException.Wrap(ex));
                }
            }
            while (!_stopRequested.WaitOne(CYCLE_MILLISECONDS));
        }

        /// <summary>
        /// GetAzureUsers is async void: it reports its end to the synchronization context it was started on.
        /// </summary>
        private class ImportCompletion : SynchronizationContext
        {
            public readonly ManualResetEvent Completed = new ManualResetEvent(false);

            public override void OperationCompleted()
            {
                Completed.Set();
            }
        }
    }
}
