using System;
using System.Linq;
using Talmevel.LoggerLib;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using DataStreamType = Talmevel.Data.StreamType;
using V1StreamType = Talmevel.Shared.ObjectModel.V1.Sessions.Streams.StreamType;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// What the V1 object model's Project (002, Project.GetTimeline) calls on a timeline, taken from 002's older copy of
    /// this class: a session's streams become the timeline streams, and the project's cuts and playback properties
    /// apply to them. The V1 events of the streams are not timeline events, so a timeline built this way has none.
    /// </summary>
    public partial class Timeline
    {
        /// <summary>
        /// Builds the timeline of a V1 session: every stream with a start splits it at its start and end, and the
        /// slide changes of the presentation streams split it further.
        /// </summary>
        public Timeline(Session session)
            : this(CreateTimelineSession(session), false)
        {
            if (this.TimelineElements.Any())
            {
                DateTime timelineStart = TimeHelpers.UtcSecondsToDateTime(this.TimelineStartTime);
                foreach (var presentationStream in session.PresentationStreams)
                {
                    foreach (var slideChange in presentationStream.SlideChanges)
                    {
                        if (slideChange.Properties[RelativelyTimedObject.PropertyNames.RelativeStart].Initialized)
                        {
                            this.Split(presentationStream.AbsoluteStart + slideChange.RelativeStart - timelineStart);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a project cut: a cut of a stream removes that stream from the cut range (its start counts from the
        /// session's start), any other cut empties the range. A stream without a start can't be placed: the cut is
        /// logged and skipped.
        /// </summary>
        public void Cut(Cut cut)
        {
            TimeSpan offset = cut.RelativeStart;
            var cutStream = cut.Target as Stream;
            if (cutStream != null)
            {
                if (!cutStream.Properties[AbsolutelyTimedObject.PropertyNames.AbsoluteStart].Initialized)
                {
                    Logger.Log(EventDefinition.Timeline_Cut_CutTargetNotValid, new object[] { cut.Id });
                    return;
                }

                offset += cutStream.AbsoluteStart - cutStream.Session.AbsoluteStart;
            }

            foreach (TimelineElement element in this.Split(offset, cut.Duration))
            {
                if (cutStream != null)
                {
                    element.Remove(cutStream.Id);
                }
                else
                {
                    element.Clear();
                }
            }
        }

        /// <summary>
        /// Applies a project playback property: within its range, its stream moves to the given order.
        /// </summary>
        public void Set(PlaybackProperty playbackProperty)
        {
            this.Set(TimelinePlaybackProperty.CreateStreamPlaybackProperty(
                playbackProperty.Duration.TotalSeconds,
                playbackProperty.RelativeStart.TotalSeconds,
                playbackProperty.Id,
                playbackProperty.Stream != null ? playbackProperty.Stream.Id : Guid.Empty,
                this.sessionPublicID,
                playbackProperty.Order,
                Talmevel.Data.Core.Models.LifeCycleState.Active,
                null));
        }

        /// <summary>
        /// Finishes a project timeline: elements left with no stream are dropped.
        /// </summary>
        public void Finish(TalmevelObjectType[] eventTypes = null)
        {
            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                if (!timelineElement.Streams.Any())
                {
                    this.timelineElements.Remove(timelineElement);
                }
            }

            this.TimelineEvents = new TimelineEventReference[0];
        }

        private static TimelineSession CreateTimelineSession(Session session)
        {
            TimelineStream[] streams = session.MediaStreams.Cast<Stream>()
                .Concat(session.PresentationStreams.Cast<Stream>())
                .Where(stream => stream.Properties[AbsolutelyTimedObject.PropertyNames.AbsoluteStart].Initialized)
                .Select(stream => TimelineStream.CreateStream(
                    isBroadcast: false,
                    lowerBitratePurged: null,
                    normalizeVolume: null,
                    // A stream without a duration is still running.
                    endTime: stream.Properties[TimedObject.PropertyNames.Duration].Initialized
                        ? TimeHelpers.ToSeconds(stream.AbsoluteStart + stream.Duration)
                        : (double?)null,
                    sessionEndTime: null,
                    sessionStartTime: null,
                    startTime: TimeHelpers.ToSeconds(stream.AbsoluteStart),
                    events: null,
                    publicId: stream.Id,
                    sessionPublicId: session.Id,
                    editMediaFileType: null,
                    streamType: (stream as MediaStream)?.StreamType == V1StreamType.Primary ? DataStreamType.Primary : DataStreamType.Video,
                    filename: null,
                    tag: null))
                .ToArray();

            return new TimelineSession(session.Id, null, new TimelineCut[0], new TimelinePlaybackProperty[0], new TimelineReference[0], streams, null, false);
        }
    }
}
