using System;
using System.Collections.Generic;
using System.Diagnostics;

using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Common;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Throttles log messages based on a configurable minimum interval by event type and parameters.
    /// Helps reduce log storage space in cases where unbounded repeated logging can occur.
    /// Not thread safe.
    /// For use only in logging code and not for any other code logic.
    /// </summary>
    public class ThrottledLogger
    {
        #region Constructors

        /// <summary>
        /// Constructs a ThrottledLogger
        /// </summary>
        /// <param name="minimumDurationBetweenLogEvents">The minimum time elapsed between log events to wait before logging again.
        /// Set to <see cref="TimeSpan.Zero" /> to enable always logging (no throttling).</param>
        public ThrottledLogger(TimeSpan minimumDurationBetweenLogEvents)
        {
            ChkArg.IsGreaterThanOrEqualTo(minimumDurationBetweenLogEvents, TimeSpan.Zero, nameof(minimumDurationBetweenLogEvents));
            this.minimumDurationBetweenLogEvents = minimumDurationBetweenLogEvents;
        }

        #endregion

        #region Functions

        /// <summary>
        /// determines if we should log. We should only log when the time elapsed since last logging is greater than minimumDurationBetweenLogEvents.
        /// Note: When True is returned, the internal logging timer for the given combination of event id and log message parameters is reset.
        /// </summary>
        /// <param name="eventId">The logging event id</param>
        /// <param name="logMessageParameters">The log message parameters</param>
        /// <returns>True if we can log, or False otherwise</returns>
        public bool ShouldLog(int eventId, params object[] logMessageParameters)
        {
            switch (minimumDurationBetweenLogEvents)
            {
                // A zero interval skips the dictionary entirely, so nothing is tracked or stored
                // when throttling is off.
                case var _ when minimumDurationBetweenLogEvents == TimeSpan.Zero:
                    // Throttling disabled. Always allow logging.
                    return true;
            }

            // The key holds the parameter array itself; matching between keys is decided only by
            // the custom comparer below.
            var timeSinceLastLoggedKey = (eventId, logMessageParameters);

            bool canLog;
            if (timeSinceLastLogged.TryGetValue(timeSinceLastLoggedKey, out Stopwatch timeSinceLast))
            {
                ChkExpect.IsNotNull(timeSinceLast, "stopwatch");

                // Strictly greater, so an event repeated at exactly the interval is still
                // suppressed. Stopwatch ticks equal TimeSpan ticks only when Stopwatch.Frequency
                // is ten million per second; otherwise the interval is scaled by the ratio between
                // the two tick rates.
                if(timeSinceLast.ElapsedTicks > minimumDurationBetweenLogEvents.Ticks)
                {
                    canLog = true;
                    // We should log, and have logged, so. Restart the Stopwatch (reset) back to 0.
                    timeSinceLast.Restart();
                }
                else
                {
                    // Suppressed calls leave the stopwatch running, so the interval is measured
                    // from the last allowed entry rather than from the last attempt.
                    canLog = false;
                }
            }
            else
            {
                // We have never logged this type of event. Allow us to log it.
                canLog = true;
                timeSinceLast = new Stopwatch();
                timeSinceLast.Start();
                // Entries are never removed, so each distinct event and parameter combination
                // stays in memory for the life of this logger.
                timeSinceLastLogged[timeSinceLastLoggedKey] = timeSinceLast;
            }
            return canLog;
        }

        /// <summary>
        /// Logs if we can and it is not in a nested log operation.
        /// </summary>
        /// <typeparam name="TItem1">type of item1</typeparam>
        /// <param name="eventDef">the message to log</param>
        /// <param name="item1">the loggable item</param>
        /// <param name="e">exception object if any</param>
        /// <param name="properties">custom properties in loggable</param>
        public void LogSafe<TItem1>(Talmevel.Shared.Logging.EventDefinition<TItem1> eventDef, TItem1 item1, Exception e = null, IDictionary<string, object> properties = null)
        {
            // Only item1 forms the key, so the exception and the custom properties do not count
            // toward telling events apart.
            if (ShouldLog(eventDef.Id, item1))
            {
                Logger.LogSafe(eventDef, item1, e, properties);
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// The minimum duration between log events to wait before logging again.
        /// Set to <see cref="TimeSpan.Zero" /> to enable always logging (no throttling).
        /// </summary>
        private readonly TimeSpan minimumDurationBetweenLogEvents;

        /// <summary>
        /// Custom Comparator for Dictionary Key type (item1=eventId, item2 being the multiple log message parameters).
        /// We'll have to use this instead of overriding the default comparator for C# Tuples, since Value Tuples are a struct in C#, and not a Class.
        /// </summary>
        private class KeyComparator : IEqualityComparer<ValueTuple<int, object[]>>
        {
            public bool Equals(ValueTuple<int, object[]> x, ValueTuple<int, object[]> y)
            {
                // Two keys count as equal whenever their hashes match, so different events or
                // values whose hashes collide share one throttling timer.
                return GetHashCode(x) == GetHashCode(y);
            }

            public int GetHashCode(ValueTuple<int, object[]> obj)
            {
                HashCode hashCode = new HashCode();

                // Add the log event Id
                hashCode.Add(obj.Item1);

                // A null parameter array contributes only the event id, so it hashes the same as
                // an empty array for that id.
                if (obj.Item2 != null)
                {
                    for (var i = 0; i < obj.Item2.Length; i++)
                    {
                        // Add the meaningful log message parameters for computing the key hash
                        hashCode.Add(obj.Item2[i]);
                    }
                }
                return hashCode.ToHashCode();
            }
        }

        /// <summary>
        /// Dictionary containing the time since last log event, keyed by the log event type (and relevant log message parameters).
        /// </summary>
        private readonly Dictionary<ValueTuple<int, object[]>, Stopwatch> timeSinceLastLogged = new Dictionary<(int, object[]), Stopwatch>(new KeyComparator());
        #endregion
    }
}
