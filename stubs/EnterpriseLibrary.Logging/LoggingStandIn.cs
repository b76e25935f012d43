// Stand-in for Enterprise Library Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no registry serves
// here. It holds only what LoggerLib calls: LogEntry, Logger.Write and Logger.FlushContextItems. Each entry is written
// as one Serilog event through the program's own application logger (Talmevel.Log.Application, configured by
// Talmevel.Log.Common: a file off Windows), with the entry's id, categories, machine and extended properties as
// event properties.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Serilog.Events;
using Serilog.Parsing;
using Talmevel.Log.Application;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Message { get; set; }

        public TraceEventType Severity { get; set; } = TraceEventType.Information;

        public IDictionary<string, object> ExtendedProperties { get; set; } = new Dictionary<string, object>();

        public int EventId { get; set; }

        public ICollection<string> Categories { get; set; } = new List<string>();

        public string MachineName { get; set; }
    }

    public static class Logger
    {
        public static void Write(LogEntry log)
        {
            var properties = new List<LogEventProperty>
            {
                new LogEventProperty("EventId", new ScalarValue(log.EventId)),
                new LogEventProperty("Categories", new SequenceValue(log.Categories.Select(category => new ScalarValue(category)))),
                new LogEventProperty("MachineName", new ScalarValue(log.MachineName)),
            };
            properties.AddRange(log.ExtendedProperties
                .Where(property => LogEventProperty.IsValidName(property.Key))
                .Select(property => new LogEventProperty(property.Key, new ScalarValue(property.Value))));

            ApplicationLogger.Logger.Write(new LogEvent(
                System.DateTimeOffset.Now,
                ToLevel(log.Severity),
                null,
                new MessageTemplate(new MessageTemplateToken[] { new TextToken(log.Message ?? string.Empty) }),
                properties));
        }

        /// <summary>
        /// Empties the context items. Nothing in the program sets any, so none are kept and there is nothing to empty.
        /// </summary>
        public static void FlushContextItems()
        {
        }

        private static LogEventLevel ToLevel(TraceEventType severity)
        {
            switch (severity)
            {
                case TraceEventType.Critical:
                    return LogEventLevel.Fatal;
                case TraceEventType.Error:
                    return LogEventLevel.Error;
                case TraceEventType.Warning:
                    return LogEventLevel.Warning;
                case TraceEventType.Verbose:
                    return LogEventLevel.Verbose;
                default:
                    return LogEventLevel.Information;
            }
        }
    }
}
