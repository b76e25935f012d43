using System.IO;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Json;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Configuration class for specifying minimum log level, and log format for sinks that write to the given output stream
    /// </summary>
    public class TextWriterLogSinkConfiguration : LogSinkConfigurationBase
    {
        /// <summary>
        /// Not owned here; the caller keeps the writer open for the logger's lifetime and disposes
        /// it.
        /// </summary>
        public TextWriter TextWriter { get; }
        /// <summary>
        /// Defaults to JSON, so output is machine-readable unless a template is given.
        /// </summary>
        public TextWriterLogSinkConfiguration(LogEventLevel minimumLogLevel, TextWriter textWriter) : this(minimumLogLevel,
            new JsonFormatter(), textWriter)
        {
        }

        public TextWriterLogSinkConfiguration(LogEventLevel minimumLogLevel, string logFormatTemplate, TextWriter textWriter) :
            base(minimumLogLevel, logFormatTemplate)
        {
            this.TextWriter = textWriter;
        }

        public TextWriterLogSinkConfiguration(LogEventLevel minimumLogLevel, ITextFormatter logFormatter, TextWriter textWriter) :
            base(minimumLogLevel, logFormatter)
        {
            this.TextWriter = textWriter;
        }
    }
}
