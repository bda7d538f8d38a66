/*
 * Runs the Census service process. It registers the evaluator, mail and record-importer threads
 * and starts each one. It then blocks until StopService is called, either by the SIGINT/SIGTERM
 * watcher thread or by any thread through IMqServiceControl. After that it stops the threads in
 * the order they were registered.
 */
using System.Collections.Generic;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;
using MqEvaluatorCore;
using MqRulesNET;
using MqUtilsNET;

namespace MqService
{
    /// <summary>
    /// The Census service: starts the service threads, and stops them on Ctrl+C, SIGTERM or a thread's StopService.
    /// The service logon file is read from the working folder (PelsaVik\Service/CenService.xml on Mono).
    /// </summary>
    public class MqService : IMqServiceControl
    {
        private readonly ManualResetEvent _stopRequested = new ManualResetEvent(false);
        private readonly List<IMqServiceThread> _threads = new List<IMqServiceThread>();

        public static void Main(string[] args)
        {
            new MqService().Run();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////
        private void Run()
        {
            _threads.Add(new MqEvaluatorEngine());
            _threads.Add(new MqPop.MqPopEngine());
            _threads.Add(new MqRecordImporterThread());

            UnixSignal[] signals = { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) };
            // A background thread, so it does not keep the process alive. On either signal it
            // calls StopService.
            new Thread(() => { UnixSignal.WaitAny(signals, Timeout.Infinite); StopService(); }) { IsBackground = true }.Start();

            foreach (IMqServiceThread thread in _threads)
            {
                // Each thread gets this object so it can stop the whole service.
                thread.OnStart(this);
            }
            MqEventLog.LogInformation("MqService started " + _threads.Count + " service threads");

            // The event stays set, so a StopService call made before this wait still ends it at
            // once.
            _stopRequested.WaitOne();
            foreach (IMqServiceThread thread in _threads)
            {
                thread.OnStop();
            }
            MqEventLog.LogInformation("MqService stopped");
        }
        ////////////////////////////////////////////////////////////////////////////////////////////////
        public void StopService()
        {
            // Setting the event more than once has no further effect, so repeated calls are
            // harmless.
            _stopRequested.Set();
        }
    }
}
