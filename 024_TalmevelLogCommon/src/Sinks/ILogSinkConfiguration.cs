using Serilog.Events;
using Serilog.Formatting;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Augmented stream configuration interface that includes the minimum log level to write to the sink in addition to the
    /// Serilog provided output template
    /// </summary>
    public interface ILogSinkConfiguration
    {
        /// <summary>
        /// Used only when LogFormatter is null; a formatter always wins.
        /// </summary>
        string LogFormatTemplate { get; }
        ITextFormatter LogFormatter { get; }
        LogEventLevel MinimumLogLevel { get; }
    }
}
