/*
 * Captures trace output in a string through a temporary listener. It checks that the error,
 * warning and info writers prefix each message with its level and the calling class and method.
 */
using System;
using System.Diagnostics;
using System.IO;
using Privifen.Library.Tools;
using Xunit;

namespace Privifen.Tests.Tools
{
    public class TraceUtilityTests
    {
        [Fact]
        public void WritesErrorWarningAndInfoLinesWithTheCallersLocation()
        {
            StringWriter text = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(text);
            Trace.Listeners.Add(listener);
            try
            {
                TraceUtility.WriteError("tank empty");
                TraceUtility.WriteWarning(new InvalidOperationException("valve stuck"));
                TraceUtility.WriteInfo("pump {0} started", 2);
                listener.Flush();
            }
            finally
            {
                // Removed in finally, because Trace.Listeners is process-wide and the listener
                // would otherwise keep receiving later output.
                Trace.Listeners.Remove(listener);
            }

            // Expected location: class and method name, a newline, then a tab and an arrow before
            // the message.
            string location = "TraceUtilityTests.WritesErrorWarningAndInfoLinesWithTheCallersLocation" + Environment.NewLine + "\t-> ";
            Assert.Contains("ERROR: " + location + "tank empty", text.ToString());
            Assert.Contains("WARNING: A InvalidOperationException occured in " + location + "valve stuck", text.ToString());
            Assert.Contains("INFO: " + location + "pump 2 started", text.ToString());
        }
    }
}
