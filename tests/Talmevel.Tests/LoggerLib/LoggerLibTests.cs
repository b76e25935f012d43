/*
 * Routes the LoggerLib Logger through the application logger into a temporary file and checks the
 * exact lines written for catalogued events and for a performance tracker. A second test checks
 * that a format with too few arguments is logged as raw text, captured through the test hook. Both
 * the emit switch and TestHook are static, so each is restored in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Serilog.Events;
using Talmevel.Log.Application;
using Talmevel.Log.Common.Sinks;
using Talmevel.LoggerLib;
using Talmevel.Recorder;
using Xunit;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Tests.LoggerLib
{
    public class LoggerLibTests
    {
        [Fact]
        public void LoggerLog_ReachesTheApplicationLogFile_AndPerformanceTrackerLogsACall()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "loggerlib.log");
            // The template writes id, level, categories and message separated by bars, so each
            // line can be compared whole.
            ApplicationLogger.ReconfigureApplicationLogger(new ILogSinkConfiguration[]
            {
                new FileLogSinkConfiguration(LogEventLevel.Verbose, "{EventId}|{Level}|{Categories}|{Message}{NewLine}", path, 1024 * 1024, 2),
            });
            // The previous setting is kept so that finally can restore it.
            bool emitted = Logger.SetEmitLogMessagesDuringTestExecution(true);
            try
            {
                var cutId = Guid.NewGuid();
                Logger.Log(EventDefinition.Timeline_Cut_CutTargetNotValid, new object[] { cutId });
                // As the upload service's Worker logs a failed login: the exception and its own type, no format arguments.
                Logger.Log(EventDefinition.Recorder_ProblemContructingCommunicationWithServer_Exception, new Exception("refused"), typeof(Worker));

                // web.json turns on the counters and the metric entries (Talmevel.Shared settings). The counter
                // category was never set up here (Windows performance counters), so Stop skips the counters.
                Assert.False(PerformanceCounterCategory.Exists(PerformanceTracker.CategoryName));
                new PerformanceTracker(TrackerId.GetCaptions).Stop(4);

                string[] lines;
                // FileShare.ReadWrite lets the file be read while the logger still holds it open.
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                }

                // The cut id fills the message's single placeholder.
                Assert.Equal("2006|Warning|[\"Talmevel\"]|Cut " + cutId + " was skipped: its target stream has no absolute start.", lines[0]);
                // The exception's text is absent because the template has no exception field.
                Assert.Equal("8605|Error|[\"Talmevel\"]|Problem contructing communication with server exception.", lines[1]);
                // The tracker logs at Information under the Metric category, with the elapsed
                // milliseconds.
                Assert.Matches(@"^2005\|Information\|\[""Metric""\]\|GetCaptions took \d+ ms\.$", lines[2]);
                // Exactly three lines: one for each call above.
                Assert.Equal(3, lines.Length);
            }
            finally
            {
                Logger.SetEmitLogMessagesDuringTestExecution(emitted);
            }
        }

        [Fact]
        public void LoggerLog_WithTooFewArgumentsOneOfThemNull_LogsTheRawTextInsteadOfThrowing()
        {
            string logged = null;
            // The hook sees every event, but only id 11002 is kept.
            Logger.TestHook = (id, message, severity) => { if (id == 11002) logged = message; };
            try
            {
                // The format has four placeholders, but only two arguments are given, one of them
                // null.
                Logger.Log(EventDefinition.TransferHelper_DefaultChunkAcquirer_UnhandledException, "stream", null);
            }
            finally
            {
                Logger.TestHook = null;
            }

            // The null argument appears as the word null in the comma-joined argument list.
            Assert.Equal("String format failed for message \"Reading the chunk of stream {0} (object {1}) at {2}, {3} bytes failed.\", and arguments \"stream,null\"", logged);
        }
    }
}
