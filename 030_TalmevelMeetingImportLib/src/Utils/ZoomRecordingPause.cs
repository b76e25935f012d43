/*
 * A recording pause: its absolute start time and how long it lasted.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Utils
{
    public class ZoomRecordingPause
    {
        public DateTime PauseStartTime { get; set; }

        public TimeSpan PauseDuration { get; set; }
    }
}
