/*
 * Holds the fields shared by event definitions and turns one into a Serilog LogEvent. ToLogEvent
 * takes text that has already been formatted, stamps the current UTC time, maps Severity to a
 * Serilog level and tags the event with an EventId property; the overload without text logs
 * Message as it stands.
 */
using System.Collections.Generic;

using Serilog.Events;
using Serilog.Parsing;

namespace Talmevel.Log.Application
{
    /// <see cref="EventDefinition{T1}" />
    public abstract class EventDefinitionBase
    {
        public string Message { get; }
        public int Id { get; }
        public Severity Sev { get; }
        public Category Category { get; }

        protected EventDefinitionBase(int id, string message, Severity sev)
            : this( id, message, sev, Category.Default ) {}

        protected EventDefinitionBase( int id, string message, Severity sev, Category category )
        {
            Id = id;
            Message = message;
            Sev = sev;
            Category = category;
        }

        internal LogEvent ToLogEvent( string message, System.Exception ex = null )
        {
            // The text becomes one TextToken, so Serilog renders it verbatim and extracts no
            // properties from it. Id is the only property. The timestamp is taken at this call,
            // not when the event is written.
            return new LogEvent(
                System.DateTimeOffset.UtcNow,
                SeverityToLogLevel( Sev ),
                ex,
                new MessageTemplate( new List<MessageTemplateToken> {new TextToken( message )} ),
                new List<LogEventProperty> {new LogEventProperty( "EventId", new ScalarValue( Id ) )} );
        }

        internal LogEvent ToLogEvent( System.Exception ex = null )
        {
            return ToLogEvent( Message, ex );
        }

        private static LogEventLevel SeverityToLogLevel( Severity severity )
        {
            switch ( severity )
            {
                case Severity.Error:
                    return LogEventLevel.Error;

                case Severity.Info:
                    return LogEventLevel.Information;

                case Severity.Verbose:
                    return LogEventLevel.Verbose;

                case Severity.Warning:
                    return LogEventLevel.Warning;

                case Severity.Fatal:
                    return LogEventLevel.Fatal;

                case Severity.Debug:
                    return LogEventLevel.Debug;

                default:
                    // All six Severity members have cases, so this only fires for a value cast
                    // from another integer, and only when an event is built.
                    throw new System.NotImplementedException( $"Unsupported severity level: {severity}" );
            }
        }
    }
}
