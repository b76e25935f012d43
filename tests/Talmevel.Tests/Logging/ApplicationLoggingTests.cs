/*
 * Checks the Serilog configuration factory. Each sink keeps its own minimum level and template,
 * including the running-assembly and thread enrichments, and a sink configuration type the factory
 * does not know is rejected. A further test checks that the application logger masks settings
 * overrides in its startup log and formats catalogued events. Console output is redirected to a
 * StringWriter and restored in finally.
 */
using System;
using System.IO;
using Serilog;
using Serilog.Events;
using Talmevel.Log.Application;
using Talmevel.Log.Common;
using Talmevel.Log.Common.Sinks;
using Xunit;

namespace Talmevel.Tests.Logging
{
    public class ApplicationLoggingTests
    {
        [Fact]
        public void ForSinks_WritesThroughFileAndConsoleSinks_WithRunningAssemblyInfo()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "app.log");
            var console = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(console);
            try
            {
                var logger = ConfigurationFactory.ForSinks(
                        new FileLogSinkConfiguration(LogEventLevel.Debug, "{Level}|{Message}|{RunningAssemblyLocation}|{ThreadId}{NewLine}", path, 1024 * 1024, 2),
                        new ConsoleLogSinkConfiguration(LogEventLevel.Warning, "console:{Message}{NewLine}"))
                    .CreateLogger();
                logger.Debug("only in the file");
                logger.Warning("in both");
                // Disposing flushes and closes the file so that it can be read below.
                logger.Dispose();
            }
            finally
            {
                Console.SetOut(previous);
            }

            var lines = File.ReadAllLines(path);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("Debug|only in the file|", lines[0]);
            // RunningAssemblyLocation renders empty between the two bars, and ThreadId is a
            // number.
            Assert.Matches(@"^Warning\|in both\|\|\d+$", lines[1]);
            Assert.Equal("console:in both" + Environment.NewLine, console.ToString());
        }

        [Fact]
        public void ForSinks_RejectsAnUnknownSinkType()
        {
            // A configuration type the factory has no case for raises NotImplementedException.
            Assert.Throws<NotImplementedException>(() => ConfigurationFactory.ForSinks(new UnknownSink()));
        }

        /// <summary>
        /// Passes a level and a template to the base, but its type is not one the factory knows.
        /// </summary>
        private class UnknownSink : LogSinkConfigurationBase
        {
            public UnknownSink() : base(LogEventLevel.Information, "{Message}") { }
        }

        [Fact]
        public void ApplicationLogger_LogsStartupOverridesMasked_AndCataloguedEventsFormatted()
        {
            // The static constructor logs the settings overrides to the platform sink (web.json points it here).
            var events = new StringWriter();
            ApplicationLogger.ReconfigureApplicationLogger(new ILogSinkConfiguration[]
            {
                new TextWriterLogSinkConfiguration(LogEventLevel.Verbose, "{EventId}:{Message}", events)
            });
            // The startup log is read from logs/application.log, relative to the working
            // directory.
            var startupLog = File.ReadAllText(Path.Combine("logs", "application.log"));
            Assert.Contains("Settings overrides loaded", startupLog);
            // Overridden values appear masked: only the last four characters stay visible and the
            // rest become asterisks.
            Assert.Contains("***************cret", startupLog);
            Assert.DoesNotContain("hunter2", startupLog);

            ApplicationLogger.LogSafe(EventDefinition.Talmevel_Settings_Overrides_LoadSuccess, "a = 1", "b = 2");
            // The two arguments fill the required and legacy parts of the message, which are
            // joined by newline characters.
            Assert.Equal("31001:Settings overrides loaded.\nRequired configs:\na = 1\nLegacy configs:\nb = 2", events.ToString());

            // ToException formats the message the same way and uses the last argument as the inner
            // exception.
            var ex = EventDefinition.Talmevel_Settings_Overrides_LoadSuccess.ToException("x", "y", new InvalidOperationException());
            Assert.StartsWith("Settings overrides loaded.", ex.Message);
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }
    }
}
