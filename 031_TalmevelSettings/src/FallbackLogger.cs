/*
 * Builds a standalone Serilog logger and uses it to record one fatal event when configuration
 * overrides fail to load. The logger adds user, machine, process, thread and running-assembly
 * details to each event and formats it as JSON. On Windows it writes to the event log, and on
 * other systems to a shared, size-rolled file. LogFatalError builds a fresh logger on every call
 * and writes one Fatal event that carries the exception.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System;
using System.IO;
using Microsoft.Extensions.Configuration;
using Serilog;
using Serilog.Events;
using Serilog.Parsing;
using Serilog.Sinks.EventLog;

namespace Talmevel.Settings
{
    internal static class FallbackLogger
    {
        private const string Message = "Exception occurred during config override load";
        /// <summary>
        /// Every event written through the event log sink gets this same id, supplied by
        /// EventIdProvider below.
        /// </summary>
        private const int EventId = 65527;
        private const string LinuxEventLogPath = @"/var/log/talmevel/application.log";

        internal static ILogger CreateFallbackLogger()
        {
            var logConfig = new LoggerConfiguration()
                .Enrich.WithEnvironmentUserName()
                .Enrich.WithMachineName()
                .Enrich.WithProcessId()
                .Enrich.WithThreadId()
                .Enrich.WithThreadName()
                .Enrich.WithRunningAssemblyInfo();

            // The sink is chosen when the logger is built, from the running OS. The file sink uses
            // shared so several processes can append to one file, and rollOnFileSizeLimit so a new
            // file starts once the size limit is reached.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var location = Assembly.GetEntryAssembly()?.Location;
                // The event source is named after the entry assembly's file, with spaces turned
                // into hyphens: "My App.exe" gives "My-App". With no entry assembly or an empty
                // location, the fixed name is used.
                var appSource = string.IsNullOrWhiteSpace(location) ? "TalmevelWeb" : Path.GetFileNameWithoutExtension(location).Replace(' ', '-');

                // manageEventSource lets the sink register the source itself, and "." targets the
                // local machine.
                logConfig.WriteTo.EventLog(
                    new Serilog.Formatting.Json.JsonFormatter(),
                    appSource,
                    null /* logName */ ,
                    ".",
                    manageEventSource: true,
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    eventIdProvider: new EventIdProvider()
                );
            }
            else
            {
                //Serialize the log messages out to a file as JSON
                logConfig.WriteTo.File(
                    new Serilog.Formatting.Json.JsonFormatter(),
                    LinuxEventLogPath,
                    restrictedToMinimumLevel: LogEventLevel.Verbose,
                    fileSizeLimitBytes: 1073741824 /* 1GB */,
                    shared: true,
                    rollOnFileSizeLimit: true
                );
            }

            // The logger-wide minimum matches the sinks' restrictedToMinimumLevel, so no event is
            // dropped by level.
            logConfig.MinimumLevel.Is(LogEventLevel.Verbose);

            return logConfig.CreateLogger();
        }

        internal static void LogFatalError(Exception ex)
        {
            // A new logger is built on each call and shares no state with any other logger.
            var fallbackLogger = FallbackLogger.CreateFallbackLogger();
            // The event is built by hand from a single text token, so Message is written as it
            // stands and is not parsed as a template. It carries no properties beyond those the
            // enrichers add.
            var logEvent = new LogEvent(
                                DateTimeOffset.Now,
                                LogEventLevel.Fatal,
                                ex,
                                new MessageTemplate(new List<MessageTemplateToken>() { new TextToken(Message, -1) }),
                                new List<LogEventProperty>()
                            );
            fallbackLogger.Write(logEvent);
        }

        public class EventIdProvider : IEventIdProvider
        {
            public ushort ComputeEventId(LogEvent logEvent)
            {
                return EventId;
            }
        }
    }
}
