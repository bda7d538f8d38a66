/*
 * Times the steps of a cycle and logs each result at the diagnostic level with a "Profiler: "
 * prefix. The total watch starts when the object is constructed. Start restarts the step watch
 * under a label, Stop logs that label with the elapsed milliseconds, and Finish logs the total.
 */
using System.Diagnostics;
using MqUtilsNET;

namespace MqRulesNET
{
    /// <summary>
    /// Times the steps of a service cycle and logs them at the diagnostic level.
    /// </summary>
    public class Profiler
    {
        private readonly Stopwatch _total = Stopwatch.StartNew();
        private readonly Stopwatch _step = new Stopwatch();
        private string _label;

        public void Start(string label)
        {
            _label = label;
            // Restart zeroes the step watch, so each Stop reports only the time since the last
            // Start, for example "load: 120 ms".
            _step.Restart();
        }

        public void Stop()
        {
            _step.Stop();
            Message(_label + ": " + _step.ElapsedMilliseconds + " ms");
        }

        public void Message(string message)
        {
            MqEventLog.LogInformation("Profiler: " + message, MqEventLog.EventLogLevel.Diagnostic);
        }

        public void Finish()
        {
            // The total watch is never stopped, so a later call to Finish reports a larger total.
            Message("total: " + _total.ElapsedMilliseconds + " ms");
        }
    }
}
