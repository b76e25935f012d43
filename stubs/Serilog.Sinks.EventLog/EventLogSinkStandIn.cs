// Stand-in for the Serilog.Sinks.EventLog package, which no registry serves here. It holds only the members the
// code calls. The Windows event log does not exist on this machine, so asking for the sink throws
// PlatformNotSupportedException; the callers only ask for it on Windows (or catch the failure) and use the file sink
// elsewhere.
using System;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Sinks.EventLog;

namespace Serilog.Sinks.EventLog
{
    public interface IEventIdProvider
    {
        ushort ComputeEventId(LogEvent logEvent);
    }
}

namespace Serilog
{
    public static class LoggerConfigurationEventLogExtensions
    {
        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, ITextFormatter formatter,
            string source, string logName = null, string machineName = ".", bool manageEventSource = false,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose, IEventIdProvider eventIdProvider = null)
        {
            throw new PlatformNotSupportedException("The Windows event log is not available on this platform");
        }

        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
            string logName = null, string machineName = ".", bool manageEventSource = false, string outputTemplate = null,
            IFormatProvider formatProvider = null, LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
            IEventIdProvider eventIdProvider = null)
        {
            return EventLog(loggerConfiguration, (ITextFormatter)null, source, logName, machineName, manageEventSource,
                restrictedToMinimumLevel, eventIdProvider);
        }
    }
}
