/*
 * Maps event-log style reports onto TraceUtility's three levels; nothing is written to the Windows
 * event log. The private constructor keeps the class static in use.
 */
using System;
using System.Diagnostics;

namespace Privifen.Library.Tools
{
    /// <summary>
    /// Reports errors and notices. They are written through TraceUtility.
    /// </summary>
    public sealed class EventLogUtility
    {
        private EventLogUtility()
        {
        }

        public static void WriteEntry(Exception e)
        {
            TraceUtility.WriteError(e);
        }

        public static void WriteEntry(string message, EventLogEntryType type)
        {
            // FailureAudit counts as an error, and Warning as a warning. Everything else,
            // Information and SuccessAudit included, goes out as info.
            if (type == EventLogEntryType.Error || type == EventLogEntryType.FailureAudit)
            {
                TraceUtility.WriteError(message);
            }
            else if (type == EventLogEntryType.Warning)
            {
                TraceUtility.WriteWarning(message);
            }
            else
            {
                TraceUtility.WriteInfo(message);
            }
        }
    }
}
