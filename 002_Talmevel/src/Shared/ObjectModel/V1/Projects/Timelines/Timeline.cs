/*
 * Builds an editable timeline from a session's media and presentation streams as an ordered list
 * of TimelineElements, each a span of time that records which streams play in it and at what
 * offset into each stream. The constructor lays one element over the whole session, then splits it
 * at stream edges and at slide changes. Cut, Insert, Layer and Set each split elements at the
 * offsets they touch and then change only the elements between them. Finish drops empty elements
 * and gathers each stream's events into TimelineEvents, which stays null until Finish runs.
 */
using Talmevel.LoggerLib;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;
using Talmevel.Shared.ObjectModel.V1.Sessions;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// Of the members shown, only TimelineElements carries DataMember.
    /// </summary>
    [DataContract]
    public class Timeline
    {
        /// <summary>
        ///  This class does not serialize the raw data objects. The object constructor hydrates some collections that are not serializable.
        /// </summary>
        public TimelineEventReference[] TimelineEvents { get; private set; }

        [DataMember]
        public TimelineElement[] TimelineElements
        {
            // Returns a copied array, so callers can loop over it while the list itself changes,
            // as Finish does when it removes elements.
            get { return this.timelineElements.ToArray(); }
        }
        /// <summary>
        /// Kept in timeline order; no element stores its start, so an element's position is the sum
        /// of the lengths of the elements before it.
        /// </summary>
        private List<TimelineElement> timelineElements = new List<TimelineElement>();

        public Timeline(Session session)
        {
            var streams = session.MediaStreams.Cast<Stream>().Concat(session.PresentationStreams.Cast<Stream>());
            // Streams whose absolute start is not set cannot be placed in time and are left out
            // entirely.
            var streamsForTimeline = streams.Where(stream => stream.Properties["AbsolutelyTimedObject_AbsoluteStart"].Initialized);
            // Streams without a duration are treated as running up to absoluteEnd.
            var streamsWithoutDurations = streamsForTimeline.Where(stream => !stream.Properties["TimedObject_Duration"].Initialized);
            var streamsWithDurations = streamsForTimeline.Where(stream => stream.Properties["TimedObject_Duration"].Initialized);

            // With no placeable streams the timeline stays empty; Insert and Layer then simply
            // append the other timeline's elements.
            if (streamsForTimeline.Any())
            {
                var absoluteStart = streamsForTimeline.Min(stream => stream.AbsoluteStart);
                // If any stream has no duration, the timeline ends at the current UTC time;
                // otherwise it ends at the latest stream end, e.g. streams at 0s for 10s and at 4s
                // for 8s give an end of 12s.
                var absoluteEnd = streamsWithoutDurations.Any()
                    ? DateTime.UtcNow
                    : streamsWithDurations.Max(stream => stream.AbsoluteStart + stream.Duration);
                var duration = absoluteEnd - absoluteStart;
                // A single element spans the whole session at first; the splits below cut it at
                // each stream's bounds.
                this.timelineElements.Add(new TimelineElement(duration));

                foreach (var stream in streamsWithDurations)
                {
                    // The stream's start is converted to an offset from the timeline start, and
                    // the returned elements exactly cover the stream's range.
                    var timelineElementsForStream = this.Split(stream.AbsoluteStart - absoluteStart, stream.Duration);
                    TimeSpan streamReferenceOffset = TimeSpan.Zero;

                    foreach (var timelineElement in timelineElementsForStream)
                    {
                        timelineElement.Add(stream, streamReferenceOffset);
                        // Each element records how far into the stream it begins: a stream split
                        // into elements of 3s and 7s gets offsets 0s and 3s.
                        streamReferenceOffset += timelineElement.Length;
                    }
                }

                foreach (var stream in streamsWithoutDurations)
                {
                    // The length runs from the stream's start to the shared end time.
                    var timelineElementsForStream = this.Split(stream.AbsoluteStart - absoluteStart, absoluteEnd - stream.AbsoluteStart);
                    TimeSpan streamReferenceOffset = TimeSpan.Zero;

                    foreach (var timelineElement in timelineElementsForStream)
                    {
                        timelineElement.Add(stream, streamReferenceOffset);
                        streamReferenceOffset += timelineElement.Length;
                    }
                }

                // Split timelineElements on slide changes so that each timelineElement contains no more than one slide change.
                foreach (var presentationStream in session.PresentationStreams)
                {
                    foreach (var slideChange in presentationStream.SlideChanges)
                    {
                        // Slide changes without a relative start have no position and are skipped.
                        if (slideChange.Properties["RelativelyTimedObject_RelativeStart"].Initialized)
                        {
                            // Example: a presentation starting 4s after the timeline start with a
                            // slide change at 10s splits the timeline at 14s.
                            var offset = presentationStream.AbsoluteStart + slideChange.RelativeStart - absoluteStart;
                            this.Split(offset);
                        }
                    }
                }
            }
        }

        public void Cut(Cut cut)
        {
            // For a non-stream or null target, RelativeStart is used directly as the timeline
            // offset.
            var offset = cut.RelativeStart;

            bool cutTargetValid = true;

            if (cut.Target is Stream)
            {
                var cutStream = (Stream)cut.Target;
                if (cutStream.Properties["AbsolutelyTimedObject_AbsoluteStart"].Initialized)
                {
                    // The cut's start is relative to its stream, so the stream's start relative to
                    // the session start is added, e.g. a stream beginning 5s into the session with
                    // a cut at 2s gives 7s.
                    offset += cutStream.AbsoluteStart - cutStream.Session.AbsoluteStart;
                }
                else
                {
                    // A stream without an absolute start cannot be placed, so the cut is logged
                    // and not applied.
                    cutTargetValid = false;
                }
            }

            if (cutTargetValid)
            {
                // Splitting first makes the cut range fall on whole elements, so removal never
                // affects time outside it.
                var timelineElementsForCut = this.Split(offset, cut.Duration);
                foreach (var timelineElement in timelineElementsForCut)
                {
                    // A stream target removes only that stream; any other target, including null,
                    // empties the elements completely.
                    if (cut.Target != null && cut.Target is Stream)
                    {
                        timelineElement.Remove((Stream)cut.Target);
                    }
                    else
                    {
                        timelineElement.Clear();
                    }
                }
            }
            else
            {
                Logger.Log(EventDefinition.Timeline_Cut_CutTargetNotValid, new object[] { cut.Id });
            }
        }

        public void Finish(TalmevelObjectType[] eventTypes = null)
        {
            // Iterates the copied array, so removing from timelineElements inside the loop does
            // not break the enumeration.
            foreach (var timelineElement in this.TimelineElements)
            {
                // Remove timelineElements with no content
                if (!timelineElement.Streams.Any())
                {
                    this.timelineElements.Remove(timelineElement);
                    continue;
                }

                foreach (var streamReference in timelineElement.Streams)
                {
                    // A null eventTypes includes every event kind; otherwise only the listed kinds
                    // are gathered.
                    IEnumerable<Event> eventsToAdd = null;

                    // Add stream events
                    bool addLabels = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.Label));
                    bool addCaptions = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.Caption));
                    bool addSlideChanges = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.SlideChange));
                    bool addThumbnails = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.Thumbnail));
                    bool addTags = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.StructuredTag));
                    bool addUrls = (eventTypes == null || eventTypes.Contains(TalmevelObjectType.Url));

                    eventsToAdd = (addLabels
                            ? streamReference.Stream.Labels.Cast<Event>()
                            : Enumerable.Empty<Event>())
                        .Concat(addCaptions
                            ? streamReference.Stream.Transcripts.SelectMany(transcript => transcript.Captions).Cast<Event>()
                            : Enumerable.Empty<Event>())
                        .Concat(addTags
                            ? streamReference.Stream.Tags.Cast<Event>()
                            : Enumerable.Empty<Event>())
                        .Concat(addUrls
                            ? streamReference.Stream.Urls.Cast<Event>()
                            : Enumerable.Empty<Event>());

                    // A presentation stream contributes slide changes and a media stream
                    // contributes thumbnails; these are the only two stream kinds checked.
                    if (addSlideChanges && streamReference.Stream is PresentationStream)
                    {
                        var presentationStream = (PresentationStream)streamReference.Stream;
                        eventsToAdd = eventsToAdd.Concat(presentationStream.SlideChanges.Cast<Event>());
                    }
                    else if (addThumbnails && streamReference.Stream is MediaStream)
                    {
                        var mediaStream = (MediaStream)streamReference.Stream;
                        eventsToAdd = eventsToAdd.Concat(mediaStream.Thumbnails.Cast<Event>());
                    }

                    // Keeps events with both a start and a duration that overlap this element's
                    // slice of the stream, then makes their starts relative to the element.
                    // Example: a stream reference offset of 10s and an element of 5s give an event
                    // at 12s a start of 2s, while an event that began at 8s and runs into the
                    // element gets -2s, clamped to 0s.
                    timelineElement.AddEvents(
                        eventsToAdd
                            .Where(streamEvent => streamEvent.Properties["TimedObject_Duration"].Initialized && streamEvent.Properties["RelativelyTimedObject_RelativeStart"].Initialized)
                            .OrderBy(streamEvent => streamEvent.RelativeStart)
                            .Where(streamEvent => MathHelpers.RangesOverlap(
                                streamEvent.RelativeStart,
                                streamEvent.RelativeStart + streamEvent.Duration,
                                streamReference.Offset,
                                streamReference.Offset + timelineElement.Length))
                            .Select(streamEvent => new
                            {
                                streamEvent,
                                eventStartRelativeToTimelineElement = streamEvent.RelativeStart - streamReference.Offset
                            })
                            .Where(a => a.eventStartRelativeToTimelineElement < timelineElement.Length)
                            .Select(a => new
                            {
                                a,
                                adjustedTimelineElementRelativeStart = a.eventStartRelativeToTimelineElement >= TimeSpan.Zero ? a.eventStartRelativeToTimelineElement : TimeSpan.Zero
                            })
                            .Select(a => new TimelineEventReference(a.a.streamEvent, a.adjustedTimelineElementRelativeStart))
                        );
                }
            }

            // Add preprocessed events to Timeline (all TItems in this preprocessed list must contain an ID field)
            var eventReferences = new List<TimelineEventReference>();
            // Running start of the current element in full timeline time.
            var timelineTime = TimeSpan.Zero;
            // Running time that counts only elements containing a primary media stream.
            var projectTimeFromPrimary = TimeSpan.Zero;
            foreach (var timelineElement in this.TimelineElements)
            {
                // An event spanning several elements appears in each, so only its first
                // occurrence, matched by Reference.Id, is kept. Example: elements of 5s with a
                // primary stream and 3s without, then an event 1s into a third element, gives
                // timeline time 9s and primary-relative time 6s.
                eventReferences.AddRange(
                    timelineElement.Events
                        .Where(eventReference => eventReferences.All(alreadyAdded => alreadyAdded.Reference.Id != eventReference.Reference.Id))
                        .Select(eventReference => new
                        {
                            eventReference,
                            eventTimelineTime = eventReference.Offset + timelineTime,
                        })
                        .Select(a => new TimelineEventReference(a.eventReference.Reference, a.eventTimelineTime)
                        {
                            TimelineTimeRelativeToPrimaries = a.eventReference.Offset + projectTimeFromPrimary,
                            TimelineDuration = a.eventReference.TimelineDuration
                        })
                );

                // Advanced after the events are added, so each element's events use its own start.
                timelineTime += timelineElement.Length;

                // Get primary stream if exists
                var timelineElementStreamReferences = timelineElement.Streams
                    .Select(streamReference => new { streamReference, mediaStream = streamReference.Stream as MediaStream })
                    .Where(a => a.mediaStream != null && a.mediaStream.StreamType == StreamType.Primary)
                    .Select(a => a.streamReference);
                // Elements without a primary media stream add nothing to primary-relative time.
                if (timelineElementStreamReferences.Any())
                {
                    projectTimeFromPrimary += timelineElement.Length;
                }
            }

            // Sorted by primary-relative time, so events in elements without a primary stream
            // share times with the events around them.
            this.TimelineEvents = eventReferences.OrderBy(eventReference => eventReference.TimelineTimeRelativeToPrimaries).ToArray();
        }

        public void Insert(TimeSpan offset, Timeline timeline)
        {
            // An empty timeline has nothing to split, so the other timeline's elements are
            // appended.
            if (this.TimelineElements.Any())
            {
                // An offset equal to the total length returns the element count, so the inserted
                // elements are appended at the end.
                int index = this.Split(offset);
                if (index != -1)
                {
                    // Inserted elements push all later elements back by their combined length.
                    this.timelineElements.InsertRange(index, timeline.TimelineElements);
                }
                else
                {
                    // Negative offsets and offsets past the end give -1 and leave the timeline
                    // unchanged.
                    Logger.Warning("Ignoring splice outside of timeline");
                }
            }
            else
            {
                this.timelineElements.AddRange(timeline.TimelineElements);
            }
        }

        public void Layer(TimeSpan offset, Timeline timeline)
        {
            if (this.TimelineElements.Any())
            {
                foreach (var timelineElement in timeline.TimelineElements)
                {
                    // Each source element is matched against the span it covers here; parts that
                    // fall past the end of this timeline find no elements and are dropped, so
                    // layering never lengthens the timeline.
                    var timelineElementsForLayer = this.Split(offset, timelineElement.Length);
                    foreach (var containeeTimelineElement in timelineElementsForLayer)
                    {
                        containeeTimelineElement.Merge(timelineElement);
                    }
                    // Advances by the source element's length so the next source element is
                    // layered right after it.
                    offset += timelineElement.Length;
                }
            }
            else
            {
                this.timelineElements.AddRange(timeline.TimelineElements);
            }
        }

        public void Set(PlaybackProperty playbackProperty)
        {
            // The property applies only to the elements inside its range, split to fit exactly.
            var timelineElementsForProperty = this.Split(playbackProperty.RelativeStart, playbackProperty.Duration);
            foreach (var timelineElement in timelineElementsForProperty)
            {
                timelineElement.Apply(playbackProperty);
            }
        }

        /// <summary>
        /// Find the KVPs TimelineElement for the given TimeSpan offset
        /// </summary>
        /// <param name="offset">TimeSpan specifying the offset by which to search for target TimelineElement</param>
        /// <param name="timelineElementOffset">TimeSpan with value of remaining offset within the target TimelineElement at the time of return (assuming the return value is not null). This should be the desired offset for any split with respect to the this.</param>
        /// <returns>The target TimelineElement, or null if not found</returns>
        private TimelineElement Find(TimeSpan offset, out TimeSpan timelineElementOffset)
        {
            // On a null return this holds the amount by which offset exceeds the total length,
            // zero when offset is exactly at the end, or offset itself when it is negative; Split
            // uses that zero to detect the end.
            timelineElementOffset = offset;

            if (offset >= TimeSpan.Zero)
            {
                foreach (var timelineElement in this.TimelineElements)
                {
                    // The strict comparison sends an offset on a boundary to the next element with
                    // a remainder of zero, e.g. lengths 5s and 3s with offset 5s return the second
                    // element with 0s.
                    if (timelineElement.Length > timelineElementOffset)
                    {
                        return timelineElement;
                    }
                    else
                    {
                        timelineElementOffset -= timelineElement.Length;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns enumerable collection of TimelineElement regardless of TimelineElement
        /// boundaries. Enumerable will end at last TimelineElement if given duration
        /// extends beyond final timeline element.
        /// </summary>
        /// <param name="offset">Specifies beginning of range of enumerated data, beginning of first element returned.</param>
        /// <param name="duration">Specifies end offset of range.</param>
        /// <returns>Enumerable collection of TimelineElement, empty if both TimelineElement and startOffset do not lie within boundaries of a TimelineElement.</returns>
        private IEnumerable<TimelineElement> Find(TimeSpan offset, TimeSpan duration)
        {
            // A zero or negative duration yields nothing.
            if (duration > TimeSpan.Zero)
            {
                foreach (var timelineElement in this.TimelineElements)
                {
                    // Yields each element that ends after the remaining start offset, so with a
                    // negative start the range begins at the first element.
                    if (timelineElement.Length > offset)
                    {
                        yield return timelineElement;
                    }

                    offset -= timelineElement.Length;

                    // Stops once the range end falls at or before the end of the current element.
                    // Example: lengths 5s, 3s, 4s with offset 5s and duration 3s yield only the
                    // second element.
                    if (offset + duration <= TimeSpan.Zero)
                    {
                        break;
                    }
                }
            }
        }

        private IEnumerable<TimelineElement> Split(TimeSpan offset, TimeSpan duration)
        {
            // Splitting at both bounds first makes the elements found below start and end exactly
            // on the range. The offset is measured from the timeline start, so the first split
            // does not change where the second one lands.
            this.Split(offset);
            this.Split(offset + duration);
            // Find runs lazily, taking its copy of the elements when enumeration begins, after
            // both splits are done.
            return this.Find(offset, duration);
        }

        /// <summary>
        /// Splits the timeline at the given offset and returns the index of the TimelineElement starting there,
        /// the number of TimelineElements if the offset is at the end of the timeline, or -1 if it lies outside the timeline.
        /// </summary>
        private int Split(TimeSpan offset)
        {
            TimeSpan timelineElementOffset;
            var timelineElement = this.Find(offset, out timelineElementOffset);
            int index = -1;

            if (timelineElement != null)
            {
                var timelineElementIndex = timelineElements.IndexOf(timelineElement);
                // A zero remainder means offset already falls on the start of an element, so
                // nothing is split.
                if (timelineElementOffset == TimeSpan.Zero)
                {
                    index = timelineElementIndex;
                }
                else if (timelineElementOffset == timelineElement.Length)
                {
                    index = timelineElementIndex + 1;
                }
                else
                {
                    // The part returned by TimelineElement.Split goes right after the original,
                    // e.g. lengths 5s and 3s split at 6s give 5s, 1s, 2s and return index 2.
                    var newTimelineElement = timelineElement.Split(timelineElementOffset);
                    index = timelineElementIndex + 1;
                    timelineElements.Insert(index, newTimelineElement);
                }
            }
            else if (timelineElementOffset == TimeSpan.Zero)
            {
                // The offset is exactly at the end of the timeline, or the timeline is empty and
                // the offset is zero.
                index = this.timelineElements.Count;
            }

            return index;
        }
    }
}
