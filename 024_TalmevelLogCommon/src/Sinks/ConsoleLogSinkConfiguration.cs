using Serilog.Events;
using Serilog.Formatting;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Configuration class for specifying minimum log level and log format for sinks that write to the standard output stream
    /// </summary>
    public class ConsoleLogSinkConfiguration : LogSinkConfigurationBase
    {
        /// <summary>
        /// Defaults to the short console template with severity and EventId on the first line.
        /// </summary>
        public ConsoleLogSinkConfiguration(LogEventLevel minimumLogLevel)
            : this(minimumLogLevel, Settings.Default.ConsoleApplicationLogFormat)
        {
        }

        public ConsoleLogSinkConfiguration(LogEventLevel minimumLogLevel, string logFormatTemplate)
            : base(minimumLogLevel, logFormatTemplate)
        {
        }

        public ConsoleLogSinkConfiguration(LogEventLevel minimumLogLevel, ITextFormatter logFormatter)
            : base(minimumLogLevel, logFormatter)
        {
        }
    }
}
