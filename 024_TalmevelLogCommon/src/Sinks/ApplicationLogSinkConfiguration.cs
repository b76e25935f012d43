using Serilog.Events;
using Serilog.Formatting;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Configuration class for specifying minimum log level and log format for sinks that write to the Windows Event Log
    /// </summary>
    public class ApplicationLogSinkConfiguration : LogSinkConfigurationBase
    {
        /// <summary>
        /// Uses the Windows multi-line template, which relies on the enrichers added in
        /// ConfigurationFactory.
        /// </summary>
        public ApplicationLogSinkConfiguration(LogEventLevel minimumLogLevel) : this(minimumLogLevel, Settings.Default.WindowsApplicationLogFormat)
        {
        }

        public ApplicationLogSinkConfiguration(LogEventLevel minimumLogLevel, string logFormatTemplate) : base(minimumLogLevel, logFormatTemplate)
        {
        }

        public ApplicationLogSinkConfiguration(LogEventLevel minimumLogLevel, ITextFormatter logFormatter) : base(minimumLogLevel, logFormatter)
        {
        }
    }
}
