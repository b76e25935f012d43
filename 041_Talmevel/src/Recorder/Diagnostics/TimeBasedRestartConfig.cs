/*
 * Holds settings for an automatic restart and decides whether a restart may happen now. A restart
 * is allowed only when the config is enabled, nothing is recording, the local time of day falls
 * inside the restart window, the next scheduled event is far enough away, and the process has run
 * long enough. All values are checked once in the constructor and cannot be set from outside
 * afterwards.
 */
using System;
using Talmevel.Common;

namespace Talmevel.Recorder.Diagnostics
{
    public class TimeBasedRestartConfig
    {
        public bool Enabled { get; private set; }
        public TimeSpan RestartWindowStart { get; private set; }
        public TimeSpan RestartWindowEnd { get; private set; }
        public TimeSpan MinimumTimeBeforeNextScheduledEvent { get; private set; }
        public TimeSpan MinimumProcessUptime { get; private set; }

        public TimeBasedRestartConfig(bool enabled, TimeSpan restartWindowStart, TimeSpan restartWindowEnd, TimeSpan minimumTimeBeforeNextScheduledEvent, TimeSpan minimumProcessUptime)
        {
            // Both window bounds are times of day, checked against the range 00:00:00 to 23:59:59.
            ChkArg.IsInRangeInclusive(restartWindowStart, TimeSpan.Zero, TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59) + TimeSpan.FromSeconds(59), "restartWindowStart");
            ChkArg.IsInRangeInclusive(restartWindowEnd, TimeSpan.Zero, TimeSpan.FromHours(23) + TimeSpan.FromMinutes(59) + TimeSpan.FromSeconds(59), "restartWindowEnd");
            // Both thresholds must be strictly positive, and CanRestartNow compares against them
            // with strict less-than.
            ChkArg.IsGreaterThan(minimumTimeBeforeNextScheduledEvent, TimeSpan.Zero, "minimumTimeBeforeNextScheduledEvent");
            ChkArg.IsGreaterThan(minimumProcessUptime, TimeSpan.Zero, "minimumProcessUptime");

            Enabled = enabled;
            RestartWindowStart = restartWindowStart;
            RestartWindowEnd = restartWindowEnd;
            MinimumTimeBeforeNextScheduledEvent = minimumTimeBeforeNextScheduledEvent;
            MinimumProcessUptime = minimumProcessUptime;
        }

        public bool CanRestartNow(DateTime localNow, bool isRecording, TimeSpan? timeUntilNextScheduledEvent, TimeSpan processUptime)
        {
            ChkArg.IsLocalTime(localNow, "localNow");
            ChkArg.IsGreaterThanOrEqualTo(processUptime, TimeSpan.Zero, "processUptime");

            // Milliseconds are dropped, so 23:59:59.500 still matches a window that ends at
            // 23:59:59.
            TimeSpan localNowTime = new TimeSpan(localNow.Hour, localNow.Minute, localNow.Second);
            // When start is after end, the window wraps past midnight. With start 22:00 and end
            // 02:00, the times 23:30 and 01:15 pass but 12:00 fails. When start equals end, only
            // that one second passes.
            bool isNowInRestartWindow =
                (RestartWindowStart <= RestartWindowEnd && localNowTime >= RestartWindowStart && localNowTime <= RestartWindowEnd) || // can run from START -> START + DUR
                (RestartWindowStart > RestartWindowEnd && (localNowTime >= RestartWindowStart || localNowTime <= RestartWindowEnd)); // can run from START -> 23:59:59 and 00:00:00 -> START + DUR
            // A null value means there is no next event, which counts as sufficient. A remaining
            // time exactly equal to the minimum fails.
            bool isTimeUntilNextScheduledEventSufficient = !timeUntilNextScheduledEvent.HasValue || MinimumTimeBeforeNextScheduledEvent < timeUntilNextScheduledEvent.Value;
            bool isProcessUptimeSufficient = MinimumProcessUptime < processUptime;

            // All five conditions must hold, so a disabled config never allows a restart.
            return
                Enabled &&
                !isRecording &&
                isNowInRestartWindow &&
                isTimeUntilNextScheduledEventSufficient &&
                isProcessUptimeSufficient;
        }
    }
}
