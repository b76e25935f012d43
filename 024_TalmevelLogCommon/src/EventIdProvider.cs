using Serilog.Events;
using Serilog.Sinks.EventLog;

namespace Talmevel.Log.Common
{
    /// <summary>
    /// Custom implementation of Serilog.Sinks.EventLog.IEventIdProvider
    /// for providing EventID properties to EventLog sinks on that basis
    /// </summary>
    public class EventIdProvider : IEventIdProvider
    {
        /// <summary>
        /// Implementation of IEventIdProvider's sole method
        /// </summary>
        /// <param name="logEvent">log event, potentially containing integer property "EventId"</param>
        public ushort ComputeEventId(LogEvent logEvent)
        {
            // Default used only when a value does not fit the range check below.
            ushort eventId = 0;

            try
            {
                ScalarValue eventIdProperty = null;
                // Only a scalar "EventId" is honoured; structured or sequence values are treated
                // as absent.
                if (logEvent.Properties.ContainsKey("EventId"))
                {
                    eventIdProperty = logEvent.Properties["EventId"] as ScalarValue;
                }

                if (eventIdProperty != null)
                {
                    // The unboxing cast accepts only a boxed int; long, string or other values
                    // throw and land in the catch.
                    int eventIdValue = (int) eventIdProperty.Value;

                    // Values above 65535 map to 0; negative ints pass the check and wrap, e.g. -1
                    // becomes 65535.
                    eventId = eventIdValue <= ushort.MaxValue ? (ushort) eventIdValue : (ushort) 0;
                }
                else
                {
                    // Marks events that carry no EventId so they can be told apart in the event
                    // viewer.
                    eventId = 65528; // this is intentionally "out of range"
                }
            }
            catch
            {
                // Distinct from 65528 so a malformed EventId can be told apart from a missing one.
                eventId = 65529; // this is intentionally "out of range"
            }

            return eventId;
        }
    }
}
