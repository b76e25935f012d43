/*
 * Pairs an event time with its type; GetMeetingPauseTimesInRecordings acts on recording.paused and
 * recording.resumed.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Models
{
    public class ZoomRecordingEvent
    {
        public DateTime EventTime { get; set; }
        public string EventType { get; set; }
    }
}
