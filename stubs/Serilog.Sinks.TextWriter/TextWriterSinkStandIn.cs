// Stand-in for the Serilog.Sinks.TextWriter package, which no registry serves here. It holds only the two
// WriteTo.TextWriter forms the code calls and writes each event through Serilog core's own formatters.
using System;
using System.IO;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;

namespace Serilog
{
    public static class LoggerConfigurationTextWriterExtensions
    {
        private const string DefaultOutputTemplate = "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level}] {Message}{NewLine}{Exception}";

        /// <summary>
        /// Both overloads here lack the package's LoggingLevelSwitch parameter, so a level switch
        /// cannot be passed in as it can with Serilog.Sinks.TextWriter.
        /// </summary>
        public static LoggerConfiguration TextWriter(this LoggerSinkConfiguration sinkConfiguration, TextWriter textWriter,
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum, string outputTemplate = DefaultOutputTemplate,
            IFormatProvider formatProvider = null)
        {
            return TextWriter(sinkConfiguration, new MessageTemplateTextFormatter(outputTemplate ?? DefaultOutputTemplate, formatProvider),
                textWriter, restrictedToMinimumLevel);
        }

        public static LoggerConfiguration TextWriter(this LoggerSinkConfiguration sinkConfiguration, ITextFormatter formatter,
            TextWriter textWriter, LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum)
        {
            if (textWriter == null) throw new ArgumentNullException(nameof(textWriter));
            if (formatter == null) throw new ArgumentNullException(nameof(formatter));
            return sinkConfiguration.Sink(new TextWriterSink(textWriter, formatter), restrictedToMinimumLevel);
        }

        private class TextWriterSink : ILogEventSink
        {
            private readonly TextWriter textWriter;
            private readonly ITextFormatter formatter;
            private readonly object syncRoot = new object();

            public TextWriterSink(TextWriter textWriter, ITextFormatter formatter)
            {
                this.textWriter = textWriter;
                this.formatter = formatter;
            }

            public void Emit(LogEvent logEvent)
            {
                lock (syncRoot)
                {
                    formatter.Format(logEvent, textWriter);
                    textWriter.Flush();
                }
            }
        }
    }
}
