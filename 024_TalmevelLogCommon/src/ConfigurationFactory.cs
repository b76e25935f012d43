using System;
using Microsoft.Win32;
using Talmevel.Log.Common.Sinks;
using Talmevel.Settings;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.EventLog;

namespace Talmevel.Log.Common
{
    /// <summary>
    /// Class that creates instances of the logger which are properly configured for Talmevel's needs
    /// </summary>
    public class ConfigurationFactory
    {
        /// <summary>
        /// Returns a Talmevel-configured LoggerConfiguration that will write to the given types of sinks.
        /// </summary>
        /// <param name="sinksToConfigure">Logging sinks to include in the configuration</param>
        /// <returns>Configured LoggerConfiguration</returns>
        public static LoggerConfiguration ForSinks(params ILogSinkConfiguration[] sinksToConfigure)
        {
            // Find lowest log level of all specified sinks - we'll configure the overall logger with this
            // so that logs aren't inappropriately filtered by the parent LoggerConfiguration
            LogEventLevel minimumLevel = LogEventLevel.Fatal;
            // Enrichers add user, machine, process, thread and running-assembly properties to
            // every event, so templates such as WindowsApplicationLogFormat can reference them by
            // name.
            var loggerConfiguration =
                new LoggerConfiguration()
                    #pragma warning disable 612
                    .Enrich.WithEnvironmentUserName()
                    .Enrich.WithMachineName()
                    .Enrich.WithProcessId()
                    .Enrich.WithThreadId()
                    .Enrich.WithThreadName()
                    .Enrich.WithRunningAssemblyInfo();
                    #pragma warning restore 612

            // Sinks are added in the order given; an empty array yields a logger with no sinks and
            // a minimum level of Fatal.
            foreach (var sinkConfiguration in sinksToConfigure)
            {
                // Every sink needs a formatter or a template; the base constructors set only one
                // of them, so this check rejects only a null argument passed to a constructor.
                if (sinkConfiguration.LogFormatTemplate == null && sinkConfiguration.LogFormatter == null)
                {
                    throw new ArgumentNullException(
                        "One of LogFormatTemplate and LogFormatter must be non-null");
                }

                // Only the four known configuration types are mapped; any other
                // ILogSinkConfiguration reaches the default branch and aborts the whole build.
                switch (sinkConfiguration)
                {
                    case ApplicationLogSinkConfiguration applicationLogConfiguration:

                        // Shared by both overloads below so that event IDs come from the "EventId"
                        // property whichever formatting path is used.
                        EventIdProvider eventIdProvider;

                        // Event log setup can fail on hosts without the event log or without
                        // rights to create the source; the failure is reported and the remaining
                        // sinks are still configured.
                        try
                        {
                            // open event log source and complain through the console if that fails
                            eventIdProvider = new EventIdProvider();

                            if (applicationLogConfiguration.LogFormatter != null)
                            {
                                // A formatter takes precedence over a template when both are set.
                                loggerConfiguration.WriteTo.EventLog(applicationLogConfiguration.LogFormatter,
                                    Settings.Default.ApplicationLogSource,
                                    // source name
                                    manageEventSource: true,
                                    restrictedToMinimumLevel: applicationLogConfiguration.MinimumLogLevel,
                                    eventIdProvider: eventIdProvider
                                );
                            }
                            else
                            {
                                loggerConfiguration.WriteTo.EventLog(Settings.Default.ApplicationLogSource,
                                    // source name
                                    manageEventSource: true,
                                    outputTemplate: applicationLogConfiguration.LogFormatTemplate,
                                    formatProvider: null,
                                    restrictedToMinimumLevel: applicationLogConfiguration.MinimumLogLevel,
                                    eventIdProvider: eventIdProvider
                                );
                            }

                            // Runs after the sink is registered, because manageEventSource may
                            // create the source key that FixRegistry then edits.
                            FixRegistry();
                        }
                        catch (Exception exc)
                        {
                            // Goes to stderr because the logger being built is not yet usable for
                            // reporting its own failure.
                            Console.Error.WriteLine("ERROR: Could not open log sink to event log source " +
                                                    Settings.Default.ApplicationLogSource);
                            Console.Error.WriteLine(exc);
                            // Ignore for compatibility reasons
                        }

                        break;
                    case ConsoleLogSinkConfiguration consoleLogSink:
                        if (consoleLogSink.LogFormatter != null)
                        {
                            loggerConfiguration.WriteTo.Console(
                                consoleLogSink.LogFormatter,
                                restrictedToMinimumLevel: consoleLogSink.MinimumLogLevel
                            );
                        }
                        else
                        {
                            loggerConfiguration.WriteTo.Console(
                                restrictedToMinimumLevel: consoleLogSink.MinimumLogLevel,
                                outputTemplate: consoleLogSink.LogFormatTemplate
                            );
                        }

                        break;
                    // The file sink rolls by size only, never by time; shared: true lets several
                    // processes write the same file, and buffered: false writes each event
                    // immediately.
                    case FileLogSinkConfiguration fileLogConfiguration:
                        if (fileLogConfiguration.LogFormatter != null)
                        {
                            loggerConfiguration.WriteTo.File(
                                fileLogConfiguration.LogFormatter,
                                fileLogConfiguration.LogFilepath,
                                restrictedToMinimumLevel: fileLogConfiguration.MinimumLogLevel,
                                fileSizeLimitBytes: fileLogConfiguration.FileSizeLimitBytes,
                                buffered: false,
                                shared: true,
                                flushToDiskInterval: null,
                                rollingInterval: RollingInterval.Infinite,
                                encoding: null,
                                rollOnFileSizeLimit: true,
                                levelSwitch:null,
                                retainedFileCountLimit: fileLogConfiguration.RetainedFileCountLimit
                            );
                        }
                        else
                        {
                            loggerConfiguration.WriteTo.File(
                                path: fileLogConfiguration.LogFilepath,
                                restrictedToMinimumLevel: fileLogConfiguration.MinimumLogLevel,
                                outputTemplate: fileLogConfiguration.LogFormatTemplate,
                                fileSizeLimitBytes: fileLogConfiguration.FileSizeLimitBytes,
                                buffered: false,
                                shared: true,
                                flushToDiskInterval: null,
                                rollingInterval: RollingInterval.Infinite,
                                encoding: null,
                                rollOnFileSizeLimit: true,
                                levelSwitch: null,
                                retainedFileCountLimit: fileLogConfiguration.RetainedFileCountLimit
                            );
                        }

                        break;
                    case TextWriterLogSinkConfiguration textWriterSink:
                        if (textWriterSink.LogFormatter != null)
                        {
                            loggerConfiguration.WriteTo.TextWriter(
                                textWriterSink.LogFormatter,
                                textWriterSink.TextWriter,
                                restrictedToMinimumLevel:textWriterSink.MinimumLogLevel
                                );
                        }
                        else
                        {
                            loggerConfiguration.WriteTo.TextWriter(
                                textWriterSink.TextWriter,
                                restrictedToMinimumLevel: textWriterSink.MinimumLogLevel,
                                outputTemplate: textWriterSink.LogFormatTemplate
                            );
                        }

                        break;
                    // Thrown after earlier sinks were already added, so the partially built
                    // configuration is discarded with the exception.
                    default:
                        throw new NotImplementedException(
                            $"Unsupported log sink type: {sinkConfiguration.GetType().Name}");
                }

                // Lower minimumLevel to this sink's level if the sink accepts less severe events
                if (minimumLevel > sinkConfiguration.MinimumLogLevel)
                {
                    // Example: sinks at Warning and Debug lower the overall level to Debug, and
                    // each sink's own restrictedToMinimumLevel then filters down to its own level.
                    minimumLevel = sinkConfiguration.MinimumLogLevel;
                }
            }

            // Set last because only now are all sink levels known; a higher root level would drop
            // events before any sink saw them.
            loggerConfiguration.MinimumLevel.Is(minimumLevel);

            return loggerConfiguration;
        }

        /// <summary>
        /// Function to "fix" event source registry for the given application
        /// a while prior to 4.8 Talmevel back-end code would create event sources without and EventMessageFile entry. That led to the Event Viewer
        /// rendering the event messages as ugly comma-separted, double-quoted lists. Since that's the behavior with the .NET Framework's
        /// EventLog.WriteEntry function, .NET devs normally modified their install scripts that write the event source entries to add
        /// EventMessageFile entries following the pattern laid out in the relevant MS article on the subject:
        /// https://docs.microsoft.com/en-us/archive/msdn-magazine/2007/february/redux-use-messages-and-categories-in-event-log-entries#using-localized-resource-files-in-event-log-categories
        /// However, doing that straightforwardly leads to the opposite problem, in which the Event Viewer places weird separator characters
        /// between every character in the rendered messages, probably because one or both of the following is true
        /// * we're not using .NET Framework 4.5+
        /// * UTF-8/16 conversion difficulties between different languages for which Talmevel application logging is available
        ///
        /// Further reading on the second bullet point:
        /// https://stackoverflow.com/a/32167743
        /// https://www.reddit.com/r/cpp/comments/ef9nvu/embracing_windows_utf8_part_1_a_brief_look_at_what/
        ///
        /// It's unclear how these interact with *dynamically generated* EventMessageFile resources in .NETStandard 2.0 applications,
        /// but in any case the .NET Framework's MessageResourceFile, the standard-bearer for writing multi-language Windows Event Logs,
        /// appears to do precisely this kind of conversion as part of its pipeline.
        /// </summary>
        private static void FixRegistry()
        {
            // open all registry keys and throw away failures
            try
            {
                // Registry edits need write access to HKLM; without it OpenSubKey throws and the
                // catch below swallows the error.
                var eventLogSource = Settings.Default.ApplicationLogSource;
                // A null key, meaning the source does not exist, makes every later step a no-op
                // through the null-conditional operators.
                using (var eventLogKey = Registry.LocalMachine.OpenSubKey(
                    "SYSTEM\\CurrentControlSet\\Services\\EventLog\\Application\\" + eventLogSource, true))
                {
                    // see if the EventMessageFile entry has been set and write it if it hasn't been so
                    // we cannot distinguish between a missing file and a missing entry in MSDN's reference, so
                    // we simply write the entry
                    if (!System.IO.File.Exists(eventLogKey?.GetValue("EventMessageFile") as string))
                    {
                        // open the key that contains the .NET framework installation
                        using
                        (
                            var ndpKey =
                                Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full")
                        )
                        {
                            // fix event message file it to a valid string
                            var eventMessageFile =
                                System.IO.Path.Combine((string) ndpKey?.GetValue("InstallPath"),
                                    "EventLogMessages.dll");

                            // update the key
                            eventLogKey?.SetValue("EventMessageFile", eventMessageFile);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // To bubble this up to anything other than the console might create more problems than it solves
                // e.g., by triggering host process shutdown
            }
        }
    }
}
