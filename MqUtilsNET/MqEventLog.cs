/*
 * Writes each log entry as one line on standard error, prefixed with the level's enum name, such
 * as "Error: ..." or "MEDIUM: ...". The level changes only that prefix; nothing is filtered or
 * routed by it. Errors default to Error, warnings to MEDIUM and information to Information.
 */
using System;

namespace MqUtilsNET
{
    /// <summary>
    /// Event log of the Census .NET parts: each entry is one line on standard error (level name + message).
    /// </summary>
    public static class MqEventLog
    {
        /// <summary>
        /// Names are printed exactly as declared, so MEDIUM, Medium and eMedium give three
        /// different prefixes.
        /// </summary>
        public enum EventLogLevel
        {
            Error,
            Highest,
            HIGH,
            SpecialNotice,
            MEDIUM,
            Medium,
            eMedium,
            Information,
            Informational_Level4,
            Informational_Level5,
            Informational_Level7,
            Low,
            Verbose,
            Diagnostic,
            Debug,
            Debugging,
            elDebug,
            elError,
            LogLevelDetailedDebug,
            DebugOutputWindow,
            cenLogToConsole,
            cenLogToCommLog,
            Log_ImportDriver,
            FROM_WCF_SVC_IMPORT
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Logging

        public static Exception LogError(Exception ex, EventLogLevel level = EventLogLevel.Error)
        {
            // ex.ToString() includes the type, the message and the stack trace. Returning the same
            // exception lets callers log and rethrow in one statement: throw
            // MqEventLog.LogError(...).
            Write(level, ex.ToString());
            return ex;
        }

        public static void LogError(string message, EventLogLevel level = EventLogLevel.Error)
        {
            Write(level, message);
        }

        public static void LogWarning(Exception ex, EventLogLevel level = EventLogLevel.MEDIUM)
        {
            Write(level, ex.ToString());
        }

        public static void LogWarning(string message, EventLogLevel level = EventLogLevel.MEDIUM)
        {
            Write(level, message);
        }

        public static void LogInformation(string message, EventLogLevel level = EventLogLevel.Information)
        {
            Write(level, message);
        }

        private static void Write(EventLogLevel level, string message)
        {
            Console.Error.WriteLine(level + ": " + message);
        }

        #endregion
    }
}
