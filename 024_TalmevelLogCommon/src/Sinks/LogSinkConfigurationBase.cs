/*
 * Holds a sink's minimum level and at most one output form, a template or an ITextFormatter.
 * ForSinks reads these to pick an overload and lower the logger's minimum.
 */
using Serilog.Events;
using Serilog.Formatting;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Configuration class for specifying minimum log level
    /// </summary>
    public class LogSinkConfigurationBase : ILogSinkConfiguration
    {
        public string LogFormatTemplate { get; private set; }
        public ITextFormatter LogFormatter { get; private set; }
        public LogEventLevel MinimumLogLevel { get; private set; }

        public LogSinkConfigurationBase(LogEventLevel minimumLogLevel, string logFormatTemplate)
        {
            this.LogFormatTemplate = logFormatTemplate;
            // Nulling the formatter steers ForSinks to the template branch. A null template leaves
            // both null, which ForSinks rejects.
            this.LogFormatter = null;
            this.MinimumLogLevel = minimumLogLevel;
        }

        public LogSinkConfigurationBase(LogEventLevel minimumLogLevel, ITextFormatter logFormatter)
        {
            this.LogFormatTemplate = null;
            this.LogFormatter = logFormatter;
            this.MinimumLogLevel = minimumLogLevel;
        }
    }
}
