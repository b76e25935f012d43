using System;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Parsed contents of the ExtendedInfo of the Schedule object.
    /// </summary>
    public class ScheduleInfoExtendedInfo
    {
        /// <summary>
        /// This is read from the "rrPingIntervalSeconds" key with invariant parsing.
        /// </summary>
        public int PingIntervalsSeconds { get; set; }

        public double ServerTimeInUtcFileSeconds { get; set; }

        public bool UseWmvPreviewKey { get; set; }

        public Guid ScheduleVersion { get; set; }
    }
}
