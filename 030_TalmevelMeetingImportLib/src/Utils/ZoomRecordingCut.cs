/*
 * A span within a stream: its offset from the stream's start and its length.
 */
using System;

namespace Talmevel.MeetingImport.Lib.Utils
{
    public class ZoomRecordingCut
    {
        public TimeSpan RelativeStartTime { get; set; }

        public TimeSpan Duration { get; set; }
    }
}
