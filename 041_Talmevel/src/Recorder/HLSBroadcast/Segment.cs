using System;
using System.Collections.Generic;
using Talmevel.Common;

namespace Talmevel.Recorder.HLSBroadcast
{
    /// <summary>
    /// Data and metadata for an HLS video segment
    /// </summary>
    public class Segment
    {
        /// <summary>
        /// Length of buffer needed in bytes
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// Identifier of ffmpeg process the segment belongs to
        /// </summary>
        public int HlsStreamId { get; private set; }

        /// <summary>
        /// 0 based start time of segment in milliseconds since start of recording
        /// </summary>
        public long Start { get; private set; }

        /// <summary>
        /// Duration of segment in milliseconds
        /// </summary>
        public long Duration { get; private set; }

        /// <summary>
        /// Sequence number in segment index starting at 0
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Returns time when segment was generated
        /// </summary>
        public DateTime Generated { get; private set; }

        /// <summary>
        /// Returns time when attempt to send segment began
        /// </summary>
        public DateTime SendStart { get; set; }

        /// <summary>
        /// Returns time (timespan) segment took to send to server
        /// This is set to TimeSpan.MaxValue if the segment could not be sent
        /// </summary>
        public TimeSpan SendDuration{ get; set; }

        /// <summary>
        /// Buffer with segment data
        /// Goes to null after segment successfully sent to server
        /// </summary>
        public byte[] Data;

        /// <param name="length">Length of buffer for segment data</param>
        /// <param name="hlsStreamId">Identifies ffmpeg process that recorded and sent segment</param>
        /// <param name="start">Start time of segment in milliseconds since recording started</param>
        /// <param name="duration">Duration of segment in milliseconds</param>
        public Segment(int length, int hlsStreamId, long start, long duration)
        {
            Data = new byte[length];
            Length = length;
            HlsStreamId = hlsStreamId;
            Start = start;
            Duration = duration;
            // Int32.MinValue marks a segment that has not yet been given a sequence by
            // SegmentSet.AddAndSetSequence.
            Sequence = Int32.MinValue;
            Generated = DateTime.UtcNow;
            // DateTime.MinValue means no send has been attempted; MarkStart and the Mark checks
            // test for it.
            SendStart = DateTime.MinValue;
            // Starts as MaxValue, the same value as an abandoned segment, until MarkSuccess
            // records a real duration.
            SendDuration = TimeSpan.MaxValue;
        }

        /// <summary>
        /// Mark segment as having begun attempting to send it to the server
        /// </summary>
        public void MarkStart()
        {
            // Only the first attempt is recorded, so on retries SendDuration counts from the first
            // try and includes them all.
            if (SendStart == DateTime.MinValue)
            {
                SendStart = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Mark segment as having successfully been sent to the server
        /// </summary>
        public void MarkSuccess()
        {
            ChkExpect.IsTrue(SendStart > DateTime.MinValue, "Not mark as started");

            SendDuration = DateTime.UtcNow - SendStart;
            // Freeing the buffer is what makes IsComplete true, and also releases the segment
            // bytes.
            Data = null;
        }

        /// <summary>
        /// Mark segment as having been abandoned and not uploaded
        /// </summary>
        public void MarkAbandoned()
        {
            ChkExpect.IsTrue(SendStart > DateTime.MinValue, "Not mark as started");

            // MaxValue is the marker for a segment that was never delivered.
            SendDuration = TimeSpan.MaxValue;
            Data = null;
        }

        /// <summary>
        /// Returns true if the segment has either been succesfully sent to the server or has been abandoned.
        /// </summary>
        public bool IsComplete
        {
            get { return Data == null; }
        }

        // don't allow default constructor
        private Segment() { }
    }

    /// <summary>
    /// Segment set is a sequence (in time) of segments with a single sequence number
    /// that tracks the segments across multiple renditions.
    /// </summary>
    public class SegmentSet : Dictionary<int, Segment>
    {
        // sequence number of segment set in each rendition index
        private int sequence;

        // common start time over all segments
        private long start;

        // common duration over all segments
        private long duration;

        /// <param name="sequence">Sequence number in index</param>
        /// <param name="start">Start time in milliseconds of 0 based timeline</param>
        /// <param name="duration">Duration of segment in milliseconds</param>
        public SegmentSet(int sequence, long start, long duration)
        {
            this.sequence = sequence;
            this.start = start;
            this.duration = duration;
        }

        /// <summary>
        /// Add segment to segment set and set sequence number
        /// </summary>
        /// <param name="segment">Rendition containing video of this time segment</param>
        /// <remarks>It is an error for the start time or duration not to match the segment set</remarks>
        public void AddAndSetSequence(Segment segment)
        {
            ChkExpect.IsTrue(segment.Start == start, "Start time does not match");
            ChkExpect.IsTrue(segment.Duration == duration, "Duration does not match");

            segment.Sequence = sequence;
            // Keyed by stream id, so a second segment from the same stream makes Dictionary.Add
            // throw ArgumentException, and that happens after Sequence has already been set.
            Add(segment.HlsStreamId, segment);
        }
    }
}
