/*
 * Models one media source on a timeline: a stream, a reaped stream or an event target. Its data is
 * fixed at construction except for SlideChanges and Events. Three factories fill the constructor's
 * parameters for each TimelineStreamType and leave the rest null. Times are seconds. AbsoluteStart
 * converts StartTime to a DateTime for TimelineElement's absolute and relative time mapping.
 * Duration measures to EndTime or, when EndTime is null, to the current time.
 */
using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// IsReference lets one stream shared by several TimelineStreamReference objects serialize once
    /// and read back as one instance.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TimelineStream
    {
        /// <summary>
        /// Requires StartTime. ChkExpect checks it first, and StartTime.Value itself throws
        /// InvalidOperationException on null. TimelineElement adds a reference offset to this value
        /// to place the stream on the absolute clock.
        /// </summary>
        public DateTime AbsoluteStart
        {
            get
            {
                ChkExpect.IsTrue(StartTime.HasValue, "Expect start time to be non-null");
                return TimeHelpers.UtcSecondsToDateTime(StartTime.Value);
            }
        }

        /// <summary>
        /// For a stream still open, with EndTime null, the end is the current time, so repeated
        /// reads grow. Example: StartTime 100 and EndTime 160 give 60 seconds.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                ChkExpect.IsTrue(StartTime.HasValue, "Expect start time to be non-null");
                double endTime = EndTime ?? TimeHelpers.GetUtcSeconds();
                return TimeSpan.FromSeconds(endTime - StartTime.Value);
            }
        }

        /// <summary>
        /// Depends on TimelineStreamType, not StreamType, so event targets report false even though
        /// CreateEventTarget gives them StreamType.Video.
        /// </summary>
        public bool IsVideo
        {
            get
            {
                return (TimelineStreamType == TimelineStreamType.ReapedStream) || (TimelineStreamType == TimelineStreamType.Stream);
            }
        }

        /// <summary>
        /// Passed through by CreateStream and CreateReapedStream; CreateEventTarget always sets it
        /// false.
        /// </summary>
        [DataMember]
        public bool IsBroadcast
        {
            get;
            private set;
        }

        [DataMember]
        public bool? IsProcessed
        {
            get;
            private set;
        }

        [DataMember]
        public bool? LowerBitratePurged
        {
            get;
            private set;
        }

        [DataMember]
        public bool? NormalizeVolume
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds; null marks an open-ended stream for Duration.
        /// </summary>
        [DataMember]
        public double? EndTime
        {
            get;
            private set;
        }

        [DataMember]
        public double? SessionEndTime
        {
            get;
            private set;
        }

        [DataMember]
        public double? SessionStartTime
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds; AbsoluteStart and Duration both need it to be set.
        /// </summary>
        [DataMember]
        public double? StartTime
        {
            get;
            private set;
        }

        [DataMember]
        public Guid PublicID
        {
            get;
            private set;
        }

        [DataMember]
        public Guid SessionPublicId
        {
            get;
            private set;
        }

        [DataMember]
        public MediaFileType? EditMediaFileType
        {
            get;
            private set;
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any code that references it fails to compile; it
        /// is also not a data member.
        /// </summary>
        [Obsolete("Member has been fully deprecated. Do not use.", true)]
        public MediaFileType? EditMediaFileTypeLegacy
        {
            get;
            private set;
        }

        /// <summary>
        /// Has a public setter and is serialized; among the factories, only CreateEventTarget fills
        /// it.
        /// </summary>
        [DataMember]
        public SlideEvent[] SlideChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Not a data member, so events are dropped on serialization; among the factories, only
        /// CreateStream passes events in.
        /// </summary>
        public TimelineEvent[] Events
        {
            get;
            set;
        }

        [DataMember]
        public StreamType StreamType
        {
            get;
            private set;
        }

        /// <summary>
        /// Each factory sets this to its own kind, and it alone decides IsVideo.
        /// </summary>
        [DataMember]
        public TimelineStreamType TimelineStreamType
        {
            get;
            private set;
        }

        [DataMember]
        public string Filename
        {
            get;
            private set;
        }

        [DataMember]
        public string Tag
        {
            get;
            private set;
        }

        /// <summary>
        /// Spans the whole session, because its start and end time are the session's own start and
        /// end. It is never broadcast and has no tag, edit file type or events.
        /// </summary>
        public static TimelineStream CreateEventTarget(
          bool isProcessed,
          double? sessionEndTime,
          double? sessionStartTime,
          Guid publicId,
          Guid sessionPublicId,
          SlideEvent[] slideChanges,
          string filename)
        {
          return new TimelineStream(
                isBroadcast: false,
                isProcessed: isProcessed,
                lowerBitratePurged: null,
                normalizeVolume: null,
                endTime: sessionEndTime,
                sessionEndTime: sessionEndTime,
                sessionStartTime: sessionStartTime,
                startTime: sessionStartTime,
                events: null,
                publicId: publicId,
                sessionPublicId: sessionPublicId,
                editMediaFileType: null,
                slideChanges: slideChanges,
                streamType: StreamType.Video,
                filename: filename,
                tag: null,
                timelineStreamType: TimelineStreamType.EventTarget);
        }

        /// <summary>
        /// Reaped streams carry no events, filename or slide changes, and IsProcessed,
        /// LowerBitratePurged and NormalizeVolume stay null.
        /// </summary>
        public static TimelineStream CreateReapedStream(
        bool isBroadcast,
        double? endTime,
        double? sessionEndTime,
        double? sessionStartTime,
        double? startTime,
        Guid publicId,
        Guid sessionPublicId,
        MediaFileType? editMediaFileType,
        StreamType streamType,
        string tag)
        {
          return new TimelineStream(
                isBroadcast: isBroadcast,
                isProcessed: null,
                lowerBitratePurged: null,
                normalizeVolume: null,
                endTime: endTime,
                sessionEndTime: sessionEndTime,
                sessionStartTime: sessionStartTime,
                startTime: startTime,
                events: null,
                publicId: publicId,
                sessionPublicId: sessionPublicId,
                editMediaFileType: editMediaFileType,
                slideChanges: null,
                streamType: streamType,
                filename: null,
                tag: tag,
                timelineStreamType: TimelineStreamType.ReapedStream);
        }

        /// <summary>
        /// The only factory that passes events, lowerBitratePurged and normalizeVolume through;
        /// IsProcessed and slide changes stay null.
        /// </summary>
        public static TimelineStream CreateStream(
            bool isBroadcast,
            bool? lowerBitratePurged,
            bool? normalizeVolume,
            double? endTime,
            double? sessionEndTime,
            double? sessionStartTime,
            double? startTime,
            TimelineEvent[] events,
            Guid publicId,
            Guid sessionPublicId,
            MediaFileType? editMediaFileType,
            StreamType streamType,
            string filename,
            string tag)
        {
          return new TimelineStream(
                isBroadcast: isBroadcast,
                isProcessed: null,
                lowerBitratePurged: lowerBitratePurged,
                normalizeVolume: normalizeVolume,
                endTime: endTime,
                sessionEndTime: sessionEndTime,
                sessionStartTime: sessionStartTime,
                startTime: startTime,
                events: events,
                publicId: publicId,
                sessionPublicId: sessionPublicId,
                editMediaFileType: editMediaFileType,
                slideChanges: null,
                streamType: streamType,
                filename: filename,
                tag: tag,
                timelineStreamType: TimelineStreamType.Stream);
        }

        /// <summary>
        /// Public, so callers can build combinations the factories do not; the factories differ
        /// only in which arguments they fix.
        /// </summary>
        public TimelineStream(
            bool isBroadcast,
            bool? isProcessed,
            bool? lowerBitratePurged,
            bool? normalizeVolume,
            double? endTime,
            double? sessionEndTime,
            double? sessionStartTime,
            double? startTime,
            TimelineEvent[] events,
            Guid publicId,
            Guid sessionPublicId,
            MediaFileType? editMediaFileType,
            SlideEvent[] slideChanges,
            StreamType streamType,
            string filename,
            string tag,
            TimelineStreamType timelineStreamType)
        {
            IsBroadcast = isBroadcast;
            IsProcessed = isProcessed;
            LowerBitratePurged = lowerBitratePurged;
            NormalizeVolume = normalizeVolume;
            EndTime = endTime;
            SessionEndTime = sessionEndTime;
            SessionStartTime = sessionStartTime;
            StartTime = startTime;
            Events = events;
            PublicID = publicId;
            SessionPublicId = sessionPublicId;
            EditMediaFileType = editMediaFileType;
            SlideChanges = slideChanges;
            StreamType = streamType;
            Filename = filename;
            Tag = tag;
            TimelineStreamType = timelineStreamType;
        }
    }
}
