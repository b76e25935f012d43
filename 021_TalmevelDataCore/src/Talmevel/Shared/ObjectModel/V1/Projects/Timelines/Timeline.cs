/*
 * Builds a session's playback timeline as an ordered list of TimelineElement segments. Each
 * segment has a length and references to the streams playing during it, with an offset into each
 * stream. The constructor lays video streams over one segment spanning the session and splits it
 * at each stream's start and end. ApplyTimelineModifications then applies playback properties and
 * cuts, and merges or inserts referenced timelines. Finish attaches filtered events, a thumbnail
 * event and question lists, and drops segments without a primary stream. All of these rely on
 * Split, which adds a boundary at an offset, and Find, which walks cumulative segment lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Common.Helpers;
using Talmevel.Data;
using Talmevel.Data.Core.Models;
using EventTargetType = Talmevel.Data.EventTargetType;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// The timeline of a session
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class Timeline
    {
        /// <summary>
        /// Default event types for leading events
        /// </summary>
        public static readonly EventTargetType[] DefaultLeadingEvents = { EventTargetType.Slide };

        /// <summary>
        /// Default includes for events
        /// </summary>
        public static readonly Event.IncludeOptions[] DefaultIncludes = { Event.IncludeOptions.SessionInformation, Event.IncludeOptions.StreamInformation };

        private Guid sessionPublicID;

        /// <summary>
        /// Segments in play order. Positions are implicit: a segment starts at the sum of the
        /// lengths of the segments before it. Split inserts into this list, Insert and Layer add to
        /// it, and Finish removes from it.
        /// </summary>
        private List<TimelineElement> timelineElements = new List<TimelineElement>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Timeline" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="splitOnSlides">if set to <c>true</c> [split on slides].</param>
        public Timeline(TimelineSession session, bool splitOnSlides)
        {
            // Only video streams with a known start time shape the layout. CompareStreams puts
            // them in the order in which they are added to each segment.
            var streams = session.Streams.Where(stream => stream.StartTime.HasValue && stream.IsVideo).ToList();
            streams.Sort(CompareStreams);

            this.sessionPublicID = session.PublicID;
            this.TimelineSession = session;

            // Streams that have not ended are handled separately because they run to the computed
            // timeline end rather than their own end.
            var streamsWithoutEnd = streams.Where(stream => !stream.EndTime.HasValue).ToArray();
            var streamsWithEnd = streams.Where(stream => stream.EndTime.HasValue).ToArray();
            // Event targets come from every session stream, whether or not it is video or has a
            // start time. The query is lazy and is only enumerated inside the streams.Any()
            // branch.
            var eventTargets = session.Streams.Where(et => et.TimelineStreamType == TimelineStreamType.EventTarget);

            // If no video stream has a start time, the timeline stays empty and TimelineStartTime
            // stays 0.
            if (streams.Any())
            {
                // Earliest stream start in absolute seconds. Every relative offset in this class
                // is measured from it.
                double startTime = streams.Min(stream => stream.StartTime.Value);
                this.TimelineStartTime = startTime;

                // If any stream is still open, the timeline runs to the current UTC time.
                // Otherwise it runs to the latest stream end. Max is only reached when every
                // stream has an end, so streamsWithEnd is non-empty there.
                double endTime = streamsWithoutEnd.Any()
                    ? TimeHelpers.ToSeconds(DateTime.UtcNow)
                    : streamsWithEnd.Max(stream => stream.EndTime.Value);

                // One segment initially covers the whole span. For example, streams starting at
                // 100 and 130 with a latest end of 190 give a single 90-second segment, which is
                // then split per stream.
                TimeSpan streamRelativeEndTime = TimeSpan.FromSeconds(endTime - startTime);
                this.timelineElements.Add(new TimelineElement(streamRelativeEndTime, session.PublicID));

                foreach (TimelineStream stream in streamsWithEnd)
                {
                    // Stream start relative to the timeline. With a timeline start of 100 and a
                    // stream from 130 to 160, this is 30s and the duration is 30s.
                    TimeSpan streamRelativeStart = TimeSpan.FromSeconds(stream.StartTime.Value - startTime);
                    double streamEnd = stream.EndTime.Value;
                    TimeSpan streamDuration = TimeSpan.FromSeconds(streamEnd - stream.StartTime.Value);

                    // Split adds boundaries at the stream's start and end, here at 30s and 60s. It
                    // then returns exactly the segments that cover the stream.
                    IEnumerable<TimelineElement> affectedElements = this.Split(streamRelativeStart, streamDuration);

                    // Each covered segment records where in the stream it begins. If the range
                    // spans segments of 10s and 20s, they get stream offsets 0 and 10s.
                    TimeSpan offset = TimeSpan.Zero;

                    foreach (TimelineElement element in affectedElements)
                    {
                        element.Add(stream, offset);
                        offset += element.Length;
                    }
                }

                foreach (TimelineStream stream in streamsWithoutEnd)
                {
                    // An open stream's duration runs to the computed end, which is the current
                    // time, so it fills the rest of the timeline.
                    TimeSpan streamRelativeStart = TimeSpan.FromSeconds(stream.StartTime.Value - startTime);
                    TimeSpan streamDuration = TimeSpan.FromSeconds(endTime - stream.StartTime.Value);

                    IEnumerable<TimelineElement> affectedElements = this.Split(streamRelativeStart, streamDuration);

                    TimeSpan offset = TimeSpan.Zero;

                    foreach (TimelineElement element in affectedElements)
                    {
                        element.Add(stream, offset);
                        offset += element.Length;
                    }
                }

                foreach (TimelineStream stream in eventTargets)
                {
                    // Event targets are placed from the session start time to the timeline end. If
                    // the session has no start time, the target is skipped.
                    var startTimeMaybe = session.StartTime;
                    if (!startTimeMaybe.HasValue) { continue; }

                    TimeSpan streamRelativeStart = TimeSpan.FromSeconds(startTimeMaybe.Value - startTime);
                    TimeSpan streamDuration = TimeSpan.FromSeconds(endTime - startTimeMaybe.Value);

                    // Find, unlike Split, creates no boundaries. Event targets only attach to the
                    // segments already shaped by the video streams.
                    IEnumerable<TimelineElement> affectedElements = this.Find(streamRelativeStart, streamDuration);

                    TimeSpan offset = TimeSpan.Zero;

                    foreach (TimelineElement element in affectedElements)
                    {
                        element.Add(stream, offset);
                        offset += element.Length;
                    }

                    // With splitOnSlides, each timed slide change becomes a segment boundary.
                    // Split does nothing for times before the timeline start or at or past its
                    // end.
                    if (splitOnSlides)
                    {
                        foreach (SlideEvent slideEvent in stream.SlideChanges)
                        {
                            if (slideEvent.AbsoluteSeconds.HasValue)
                            {
                                TimeSpan slideRelativeStart = TimeSpan.FromSeconds(slideEvent.AbsoluteSeconds.Value - startTime);
                                Split(slideRelativeStart);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the timeline session.
        /// </summary>
        /// <value>The timeline session.</value>
        public TimelineSession TimelineSession
        {
            // The session the timeline was built from. Finish and ApplyTimelineModifications read
            // its flags, question lists, cuts, references and playback properties.
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeline start time.
        /// </summary>
        /// <value>The timeline start time.</value>
        public double TimelineStartTime
        {
            // Absolute seconds of the earliest video stream start, used as the zero point for
            // relative offsets and for stream cuts.
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeline session's events.
        /// </summary>
        /// <value>The timeline sessions's events.</value>
        public TimelineEvent[] AllEventsInSession
        {
            // Every event Finish kept after filtering, across all processed streams, including
            // events that landed in no segment. FilterToEncoderEventsOnly narrows it to slides.
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeline session's events that weren't included (hidden from viewer or filtered for event types)
        /// </summary>
        /// <value>The timeline session's events that weren't included.</value>
        public TimelineEvent[] AllEventsOutsideOfTimeline
        {
            // Both arrays are only assigned in Finish, so this property depends on Finish having
            // run.
            get
            {
                // A hash set of placed event IDs keeps each membership test constant-time while
                // filtering all session events.
                HashSet<Guid> timelineEventIds = new HashSet<Guid>();
                timelineEventIds.UnionWith(this.TimelineEvents.Select(te => te.Reference.PublicID));

                return this.AllEventsInSession.Where(ev => !timelineEventIds.Contains(ev.PublicID)).ToArray();
            }
        }

        /// <summary>
        /// Gets the timeline session's events.
        /// </summary>
        /// <value>The timeline sessions's events.</value>
        public TimelineEventReference[] TimelineEvents
        {
            // Events placed on the output timeline, with offsets measured after segments without a
            // primary stream are removed. Set by Finish.
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeline session's question lists
        /// </summary>
        public TimelineQuestionListReference[] TimelineQuestionLists
        {
            // Question lists placed on the output timeline, deduplicated by list ID and ordered by
            // output time. Set by Finish.
            get;
            private set;
        }

        /// <summary>
        /// Gets the timeline elements.
        /// </summary>
        /// <value>The timeline elements.</value>
        [DataMember]
        public TimelineElement[] TimelineElements
        {
            get
            {
                // Returns a snapshot array of the same element objects. Loops over it can add or
                // remove list entries without disturbing the iteration.
                return this.timelineElements.ToArray();
            }
        }

        /// <summary>
        /// Cuts the specified cut.
        /// </summary>
        /// <param name="cut">The cut.</param>
        public void Cut(TimelineCut cut)
        {
            // cut.Start is in seconds from the timeline start for non-stream cuts.
            TimeSpan start = TimeSpan.FromSeconds(cut.Start);

            bool includeCut = true;
            // For a stream cut, Start is relative to the stream, so it is shifted by the stream's
            // start. With a timeline start of 1000, a stream start of 1030 and cut.Start 5, the
            // cut begins 35s into the timeline.
            if (cut.TimelineCutType == TimelineCutType.Stream)
            {
                if (cut.StreamLifeCycleState == cut.SessionLifeCycleState && cut.StreamStartTime.HasValue)
                {
                    start += TimeSpan.FromSeconds(cut.StreamStartTime.Value - this.TimelineStartTime);
                }
                else
                {
                    // A stream cut whose stream and session lifecycle states differ, or whose
                    // stream has no start time, is ignored.
                    includeCut = false;
                }
            }

            if (includeCut)
            {
                // Split isolates exactly the cut range. A stream cut removes only that stream from
                // each piece, and any other cut calls Clear on the piece.
                foreach (TimelineElement element in this.Split(start, TimeSpan.FromSeconds(cut.Duration)))
                {
                    if (cut.TimelineCutType == TimelineCutType.Stream)
                    {
                        element.Remove(cut.StreamId);
                    }
                    else
                    {
                        element.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Finishes the timeline.
        /// </summary>
        /// <param name="timelineOptions">The timeline options.</param>
        /// <param name="deliveryThumbnail">The delivery thumbnail.</param>
        public void Finish(TimelineOptions timelineOptions, DeliveryThumbnail deliveryThumbnail)
        {
            // Keyed by stream ID, so each stream's events are filtered and timed once even when
            // the stream spans many segments. The values later become AllEventsInSession.
            Dictionary<Guid, TimelineEvent[]> eventCache = new Dictionary<Guid, TimelineEvent[]>();
            // Keyed by event ID and shared across streams. An event without an entry here is never
            // placed on the timeline.
            Dictionary<Guid, TimeSpan?> eventDurations = new Dictionary<Guid, TimeSpan?>();
            // Flag that stops the delivery thumbnail event from being added more than once across
            // all segments.
            bool shouldAddThumnailEvent = false;

            if (!timelineOptions.AllowMultiplePrimaries)
            {
                // Find the first occurrence of a stream type.
                // Any instance of this stream type beyond the first occurrence
                // needs to be removed from the timeline.
                foreach (TimelineElement timelineElement in this.TimelineElements)
                {
                    // Within one segment, primary streams are ordered by start time. All but the
                    // earliest-starting one are removed from the segment.
                    var primaryStreams = timelineElement.Streams.Select(streamReference => new { streamReference, stream = streamReference.Stream })
                        .Where(d => d.stream.StreamType == StreamType.Primary)
                        .OrderBy(d => d.stream.StartTime)
                        .Select(d => d.stream)
                        .ToArray();

                    if (primaryStreams.Count() > 1)
                    {
                        foreach (var primaryStream in primaryStreams.Skip(1))
                        {
                            timelineElement.Remove(primaryStream.PublicID);
                        }
                    }
                }
            }

            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                // A segment normalizes volume if the session asks for it or any of its primary
                // streams does. A null stream flag counts as false.
                timelineElement.NormalizeVolume =
                    this.TimelineSession.NormalizeVolume ||
                    timelineElement.Streams.Any(stream => stream.Stream.StreamType == StreamType.Primary && (stream.Stream.NormalizeVolume ?? false));

                // Only segments with a primary stream receive events.
                if (timelineElement.Streams.Any(stream => stream.Stream.StreamType == StreamType.Primary))
                {
                    // A null EventTypes means no filtering. An empty array means no events at all,
                    // so nothing is cached and AllEventsInSession ends up empty.
                    if (timelineOptions.EventTypes == null || timelineOptions.EventTypes.Any())
                    {
                        foreach (TimelineStreamReference streamReference in timelineElement.Streams)
                        {
                            TimelineEvent[] allTimelineEventsForStream;

                            if (!eventCache.TryGetValue(streamReference.Stream.PublicID, out allTimelineEventsForStream))
                            {
                                if (streamReference.Stream.IsVideo && streamReference.Stream.Events != null)
                                {
                                    // Kept events are sorted by time. The language test only
                                    // applies when AllLanguages is set, and only to chapter,
                                    // transcript and search-keyphrase events. With AllLanguages
                                    // {"en"}, a French transcript is dropped but a French slide
                                    // event is kept.
                                    allTimelineEventsForStream =
                                        streamReference
                                        .Stream
                                        .Events
                                        .Where(e =>
                                            {
                                                // Filter out events based on the TimelineOptions input object.
                                                // IF: There are no allowed event types specified; or
                                                // IF: The event type matches an allowed type
                                                if (timelineOptions.EventTypes == null ||
                                                    timelineOptions.EventTypes.Contains(e.EventTargetType))
                                                {
                                                    // IF: unhidden events only are requested; and
                                                    // IF: the event is set to be hidden from viewer
                                                    if (!timelineOptions.IncludeHiddenEvents && e.HiddenFromViewer == true)
                                                    {
                                                        // This event should be filtered out.
                                                        return false;
                                                    }

                                                    // Default to returning "true".
                                                    return

                                                    // IF: we are not filtering by language; or
                                                    // IF: the event isn't language-specific; or
                                                    // IF: the event language is one of the ones we're including.
                                                    timelineOptions.AllLanguages == null ||

                                                    // Add/pass chapters not of type 'Language' regardless of language selection (bug 146810).
                                                    !(
                                                        e.EventTargetType == EventTargetType.Chapter ||
                                                        e.EventTargetType == EventTargetType.Transcript ||
                                                        e.EventTargetType == EventTargetType.SearchKeyphrase
                                                    ) ||

                                                    // By this point we know that this is a transcript or a chapter, so:
                                                    timelineOptions.AllLanguages.Contains(e.Language);
                                                }

                                                // Filter out events that don't meet our requirements above.
                                                return false;
                                            })
                                        .OrderBy(e => e.Time)
                                        .ToArray();
                                }
                                else if (!streamReference.Stream.IsVideo && streamReference.Stream.SlideChanges != null)
                                {
                                    // Non-video streams contribute their slide changes, each
                                    // converted to an event, and only when slides are an allowed
                                    // type.
                                    if (timelineOptions.EventTypes == null || timelineOptions.EventTypes.Contains(EventTargetType.Slide))
                                    {
                                        allTimelineEventsForStream = streamReference
                                            .Stream
                                            .SlideChanges
                                            .Select(slideEvent => TimelineEvent.Create(slideEvent.ToEvent()))
                                            .OrderBy(e => e.Time)
                                            .ToArray();
                                    }
                                    else
                                    {
                                        // An empty array still gets cached, so this stream is not
                                        // examined again and later code sees no events.
                                        allTimelineEventsForStream = Enumerable.Empty<TimelineEvent>().ToArray();
                                    }
                                }
                                else
                                {
                                    allTimelineEventsForStream = Enumerable.Empty<TimelineEvent>().ToArray();
                                }

                                // Each event lasts until the next event of the same target;
                                // the last one lasts until the end of the stream.
                                var lastEventByTarget = new Dictionary<Guid, TimelineEvent>();

                                // Events are in time order, so each event of a target gets the gap
                                // to the target's next event as its duration. For a target with
                                // events at 10, 25 and 40, the first two last 15s each.
                                for (int i = 0; i < allTimelineEventsForStream.Count(); i++)
                                {
                                    var ev = allTimelineEventsForStream[i];

                                    // In this implementation, there are also events that don't have an associated
                                    // stream target. In this case, don't evaluate
                                    if (ev.EventTargetId.HasValue && ev.Time.HasValue)
                                    {
                                        TimelineEvent existing = null;

                                        if (lastEventByTarget.TryGetValue(ev.EventTargetId.Value, out existing))
                                        {
                                            eventDurations[existing.PublicID] = TimeSpan.FromSeconds(ev.Time.Value - existing.Time.Value);
                                        }

                                        lastEventByTarget[ev.EventTargetId.Value] = ev;
                                    }
                                }

                                foreach (var ev in lastEventByTarget.Values)
                                {
                                    // The last event of each target lasts until the stream's
                                    // absolute end, which is its start plus its duration. Its time
                                    // in UTC seconds is converted to a DateTime for the
                                    // subtraction.
                                    var streamAbsoluteEnd = streamReference.Stream.AbsoluteStart + streamReference.Stream.Duration;
                                    eventDurations[ev.PublicID] = streamAbsoluteEnd - TimeHelpers.UtcSecondsToDateTime(ev.Time.Value);
                                }

                                // Cached after the durations are computed, so cache hits for later
                                // segments find durations already present.
                                eventCache[streamReference.Stream.PublicID] = allTimelineEventsForStream;
                            }

                            // Keeps timed events that have a duration, in start order. Leading
                            // event types (Slide by default) are treated as spanning their
                            // duration; all other types are treated as a single point. So a slide
                            // at 50s lasting 20s overlaps a segment covering stream time 60–90s.
                            // Its start relative to the segment is then -10s, which is clamped to
                            // 0.
                            var streamEventReferences =
                                from e in allTimelineEventsForStream
                                let relativeStart = e.GetRelativeStart()
                                where eventDurations.ContainsKey(e.PublicID) && relativeStart.HasValue
                                let duration = eventDurations[e.PublicID]
                                orderby relativeStart.Value
                                let overlapDuration = (timelineOptions.LeadingEvents ?? DefaultLeadingEvents).Contains(e.EventTargetType) ? duration.Value : TimeSpan.Zero
                                where MathHelpers.RangesOverlap(streamReference.Offset, streamReference.Offset + timelineElement.Length, relativeStart.Value, relativeStart.Value + overlapDuration, true, false)
                                let eventStartRelativeToTimelineElement = relativeStart.Value - streamReference.Offset
                                where eventStartRelativeToTimelineElement < timelineElement.Length
                                let adjustedTimelineElementRelativeStart = eventStartRelativeToTimelineElement >= TimeSpan.Zero ? eventStartRelativeToTimelineElement : TimeSpan.Zero
                                select new TimelineEventReference(e, adjustedTimelineElementRelativeStart);

                            // The segment-relative references and the zero-length option are
                            // handed to the segment.
                            timelineElement.AddEvents(streamEventReferences, timelineOptions.RemoveZeroLengthEvents);

                            // The thumbnail attaches to the first stream whose ID matches either
                            // the thumbnail's stream ID or its slide event target ID.
                            if (deliveryThumbnail != null && !shouldAddThumnailEvent)
                            {
                                if (deliveryThumbnail.ExtendedProperties.StreamPublicId == streamReference.Stream.PublicID ||
                                    deliveryThumbnail.ExtendedProperties.SlideEventTargetPublicId == streamReference.Stream.PublicID)
                                {
                                    Event thumbnailEvent = deliveryThumbnail.ToEvent();
                                    TimeSpan eventStart = thumbnailEvent.GetRelativeStart().Value;

                                    // The thumbnail is a point event. It goes into the segment
                                    // whose stream range contains its start, clamped to the
                                    // segment start.
                                    if (MathHelpers.RangesOverlap(streamReference.Offset, streamReference.Offset + timelineElement.Length, eventStart, eventStart, true, true))
                                    {
                                        TimeSpan eventStartRelativeToTimelineElement = eventStart - streamReference.Offset;
                                        if (eventStartRelativeToTimelineElement < timelineElement.Length)
                                        {
                                            TimeSpan timelineElementRelativeStart = eventStartRelativeToTimelineElement >= TimeSpan.Zero ? eventStartRelativeToTimelineElement : TimeSpan.Zero;
                                            TimelineEventReference eventReference = new TimelineEventReference(thumbnailEvent, timelineElementRelativeStart);
                                            timelineElement.AddEvents(new TimelineEventReference[] { eventReference }, timelineOptions.RemoveZeroLengthEvents);
                                            shouldAddThumnailEvent = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // This second pass converts segment-relative positions into output positions, meaning
            // time counted only over segments that have a primary stream.
            List<TimelineEventReference> eventReferences = new List<TimelineEventReference>();
            List<TimelineQuestionListReference> questionListReferences = new List<TimelineQuestionListReference>();
            // Per source session, the total length of that session's segments seen so far, whether
            // kept or removed. It gives a segment's position within its source session.
            Dictionary<Guid, TimeSpan> sessionDurations = new Dictionary<Guid, TimeSpan>();
            TimeSpan outputRelativeTime = TimeSpan.Zero;

            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                bool hasPrimaryStream = timelineElement.Streams.Any(stream => stream.Stream.StreamType == StreamType.Primary);
                if (!sessionDurations.ContainsKey(timelineElement.SourceSessionPublicId))
                {
                    sessionDurations[timelineElement.SourceSessionPublicId] = TimeSpan.Zero;
                }
                // Example: source session S has segments A (10s, primary), B (5s, no primary) and
                // C (20s, primary). For C, sessionRelativeTime is 15s and outputRelativeTime is
                // 10s.
                TimeSpan sessionRelativeTime = sessionDurations[timelineElement.SourceSessionPublicId];
                if (hasPrimaryStream)
                {
                    // An event appearing in several segments is kept only at its first occurrence.
                    // Its offset becomes output time by adding the lengths of the kept segments
                    // before it.
                    eventReferences.AddRange(
                        timelineElement
                            .Events
                            .Where(eventReference =>
                                eventReferences.All(alreadyAdded =>
                                    alreadyAdded.Reference.PublicID != eventReference.Reference.PublicID
                                )
                            )
                            .Select(eventReference =>
                                new TimelineEventReference(eventReference.Reference, eventReference.Offset + outputRelativeTime)
                                {
                                    TimelineTimeRelativeToPrimaries = eventReference.Offset + outputRelativeTime,
                                    TimelineDuration = eventReference.TimelineDuration
                                }
                            )
                    );

                    if (this.TimelineSession.QuestionLists != null)
                    {
                        // Question lists of this segment's source session whose session time falls
                        // within the segment are mapped to output time. In the S example, a list
                        // at 18s falls in C and lands at 18 - 15 + 10 = 13s. A list already added
                        // is skipped.
                        questionListReferences.AddRange(
                            this.TimelineSession.QuestionLists
                            .Select(questionList => new
                            {
                                questionList,
                                quizRelativeTime = TimeSpan.FromSeconds(questionList.SessionRelativeTime)
                            })
                            .Where(d =>
                                d.questionList.ExtendedProperties.SessionPublicId == timelineElement.SourceSessionPublicId &&
                                MathHelpers.RangesOverlap(sessionRelativeTime.TotalSeconds, (sessionRelativeTime + timelineElement.Length).TotalSeconds, d.quizRelativeTime.TotalSeconds, d.quizRelativeTime.TotalSeconds, true, true) &&
                                !questionListReferences.Any(q => q.Reference.PublicId == d.questionList.PublicId)
                            )
                            .Select(d =>
                                new TimelineQuestionListReference(
                                    new TimelineQuestionList(d.questionList.IsSessionPlaybackBlocking, d.questionList.Name, d.questionList.PublicId),
                                    d.quizRelativeTime - sessionRelativeTime + outputRelativeTime
                                )
                                {
                                    TimelineTimeRelativeToPrimaries = d.quizRelativeTime - sessionRelativeTime + outputRelativeTime
                                }
                            )
                        );
                    }

                    outputRelativeTime += timelineElement.Length;
                }
                else
                {
                    // Segments without a primary stream leave the list and add nothing to output
                    // time. The loop walks the array copy, so the removal does not affect it.
                    this.timelineElements.Remove(timelineElement);
                }

                // Removed segments still count here, because question list times are measured in
                // the source session's own time.
                sessionDurations[timelineElement.SourceSessionPublicId] += timelineElement.Length;
            }

            // Output time is recomputed from zero over the remaining segments, which now all have
            // a primary stream, so it matches the positions assigned above.
            outputRelativeTime = TimeSpan.Zero;
            if (timelineOptions.ServerAuthoritativeLeadingEvents)
            {
                var calculatedElements = new HashSet<Guid>();

                foreach (TimelineElement timelineElement in this.TimelineElements)
                {
                    if (!calculatedElements.Contains(timelineElement.SourceSessionPublicId))
                    {
                        // The earliest leading event of the source session, by output offset,
                        // among the events placed above.
                        var leadingEvent = eventReferences
                            .Where(e =>
                                e.Reference.SessionId == timelineElement.SourceSessionPublicId &&
                                (timelineOptions.LeadingEvents ?? DefaultLeadingEvents).Contains(e.Reference.EventTargetType)
                            )
                            .OrderBy(e => e.Offset)
                            .FirstOrDefault();

                        // No event overrides this state: push it forward
                        if (leadingEvent != null)
                        {
                            // The event is stretched back to the start of the session's first
                            // segment. For a first segment at 30s and a slide at 42s lasting 8s,
                            // the duration becomes 20s and the time becomes 30s. Its Offset stays
                            // at 42s.
                            leadingEvent.TimelineDuration = leadingEvent.TimelineDuration + (leadingEvent.Offset - outputRelativeTime);
                            leadingEvent.TimelineTimeRelativeToPrimaries = outputRelativeTime;
                        }

                        // Ensure we don't re-evaluate this for this session in this timeline
                        calculatedElements.Add(timelineElement.SourceSessionPublicId);
                    }

                    outputRelativeTime += timelineElement.Length;
                }
            }

            // Flattens every cached stream's filtered events, whether or not they were placed.
            this.AllEventsInSession = eventCache.Values.SelectMany(eventList => eventList).ToArray();
            // Sorted by TimelineTimeRelativeToPrimaries, which differs from Offset for a leading
            // event adjusted above.
            this.TimelineEvents = eventReferences.OrderBy(eventReference => eventReference.TimelineTimeRelativeToPrimaries).ToArray();
            this.TimelineQuestionLists = questionListReferences.OrderBy(questionListReference => questionListReference.TimelineTimeRelativeToPrimaries).ToArray();
        }

        /// <summary>
        /// Applies the timeline modifications.
        /// </summary>
        /// <param name="referenceTimelines">The reference timelines.</param>
        public void ApplyTimelineModifications(Dictionary<TimelineReference, Timeline> referenceTimelines)
        {
            // Playback properties that target one of this session's own streams apply to this
            // timeline, in start order. The query is lazy and is enumerated again below to exclude
            // these properties.
            IEnumerable<TimelinePlaybackProperty> hostPlaybackProperties = this.TimelineSession.PlaybackProperties
                .Where(playbackProperty => this.TimelineSession.Streams.Any(stream => stream.PublicID == playbackProperty.StreamId))
                .OrderBy(playbackProperty => playbackProperty.Start);

            foreach (TimelinePlaybackProperty hostPlaybackProperty in hostPlaybackProperties)
            {
                this.Set(hostPlaybackProperty);
            }

            // Delivery reference cuts are collected per child timeline and applied only after the
            // loop. This way every position adjustment below is computed against the child's
            // segments before any of these cuts splits them.
            var childSessionCuts = new Dictionary<Timeline, List<TimelineCut>>();
            // Cuts are processed in start order. Non-reference cuts change this timeline at once.
            foreach (TimelineCut cut in this.TimelineSession.Cuts.OrderBy(cut => cut.Start))
            {
                if (cut.TimelineCutType == TimelineCutType.Reference)
                {
                    TimelineReference reference = this.TimelineSession.References.FirstOrDefault(r => r.PublicId == cut.DeliveryReferenceId);

                    if (reference != null)
                    {
                        if (reference.ReferenceType == ProjectReferenceType.Delivery)
                        {
                            // Cut positions skip the child's segments that have no streams.
                            // Stream-less segments before the cut push its start back, and those
                            // inside it lengthen it. With child segments of 10s (streams), 5s
                            // (empty) and 20s (streams), a cut at 12s lasting 4s becomes a cut at
                            // 17s.
                            var start = cut.Start;
                            var duration = cut.Duration;
                            // The dictionary must contain every delivery reference a cut names.
                            // The indexer throws otherwise.
                            Timeline childTimeline = referenceTimelines[reference];
                            double totalTimelinePosition = 0;
                            foreach (var timelineElement in childTimeline.TimelineElements)
                            {
                                // Comparisons use the cut's original bounds, not the adjusted
                                // start and duration.
                                if (totalTimelinePosition > cut.Start + cut.Duration)
                                {
                                    break;
                                }

                                if (!timelineElement.Streams.Any())
                                {
                                    if (totalTimelinePosition < cut.Start)
                                    {
                                        start += timelineElement.Length.TotalSeconds;
                                    }
                                    else if (totalTimelinePosition < cut.Start + cut.Duration)
                                    {
                                        duration += timelineElement.Length.TotalSeconds;
                                    }
                                }

                                totalTimelinePosition += timelineElement.Length.TotalSeconds;
                            }

                            List<TimelineCut> existingCuts;
                            if (!childSessionCuts.TryGetValue(childTimeline, out existingCuts))
                            {
                                existingCuts = new List<TimelineCut>();
                                childSessionCuts[childTimeline] = existingCuts;
                            }

                            // A new session-type cut is created with the adjusted values and keeps
                            // the original cut ID.
                            existingCuts.Add(TimelineCut.CreateSessionCut(duration, start, cut.CutId));
                        }
                        else
                        {
                            // Cuts on other reference types are passed to the referenced timeline
                            // unchanged.
                            referenceTimelines[reference].Cut(cut);
                        }
                    }
                }
                else
                {
                    this.Cut(cut);
                }
            }

            foreach (var childSession in childSessionCuts.Keys)
            {
                foreach (TimelineCut cut in childSessionCuts[childSession])
                {
                    childSession.Cut(cut);
                }
            }

            // The remaining properties go to the referenced timeline whose session ID matches. A
            // property with no matching reference is ignored.
            IEnumerable<TimelinePlaybackProperty> referenceTimelinePlaybackProperties = this.TimelineSession.PlaybackProperties
                .Where(playbackProperty => !hostPlaybackProperties.Any(hostPlaybackProperty => hostPlaybackProperty.PublicId == playbackProperty.PublicId))
                .OrderBy(playbackProperty => playbackProperty.Start);

            foreach (TimelinePlaybackProperty playbackProperty in referenceTimelinePlaybackProperties)
            {
                TimelineReference reference = referenceTimelines.Keys
                    .FirstOrDefault(r => r.ReferenceSessionPublicId == playbackProperty.SessionId);

                if (reference != null && referenceTimelines.ContainsKey(reference))
                {
                    referenceTimelines[reference].Set(playbackProperty);
                }
            }

            // References are merged from the latest start backwards. An Insert at a later offset
            // therefore does not shift the offsets of references that are still to be merged.
            // Session references are layered onto existing segments, and delivery references are
            // inserted as new time.
            foreach (KeyValuePair<TimelineReference, Timeline> referenceTimeline in referenceTimelines.OrderByDescending(referenceTimeline => referenceTimeline.Key.Start).ThenByDescending(referenceTimeline => referenceTimeline.Key.Order).ToArray())
            {
                switch (referenceTimeline.Key.ReferenceType)
                {
                    case ProjectReferenceType.Session:
                        this.Layer(TimeSpan.FromSeconds(referenceTimeline.Key.Start), referenceTimeline.Value);
                        break;
                    case ProjectReferenceType.Delivery:
                    case ProjectReferenceType.DeliveryNoSessionContent:
                        this.Insert(TimeSpan.FromSeconds(referenceTimeline.Key.Start), referenceTimeline.Value);
                        break;
                    default:
                        throw new NotSupportedException("ProjectReferenceType");
                }
            }
        }

        /// <summary>
        /// Gets the duration of the timeline.
        /// </summary>
        /// <returns>The duration.</returns>
        public TimeSpan GetDuration()
        {
            // An empty timeline returns zero before Sum is called.
            if (!this.TimelineElements.Any())
            {
                return TimeSpan.Zero;
            }

            return this
                .TimelineElements
                .Sum(te => te.Length);
        }

        /// <summary>
        /// Filters the timeline to encoder events only.
        /// </summary>
        public void FilterToEncoderEventsOnly()
        {
            // Both event arrays are first assigned in Finish, so this method depends on Finish
            // having run. The arrays are cut down to slide events.
            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                timelineElement.FilterToEncoderEventsOnly();
            }

            this.AllEventsInSession = this.AllEventsInSession.Where(e => e.EventTargetType == EventTargetType.Slide).ToArray();
            this.TimelineEvents = this.TimelineEvents.Where(e => e.Reference.EventTargetType == EventTargetType.Slide).ToArray();
        }

        /// <summary>
        /// Determines whether the timeline includes the specified absolute time.
        /// </summary>
        /// <param name="absoluteTime">The absolute time.</param>
        /// <param name="streamId">The id of the stream that absoluteTime corresponds to.</param>
        /// <param name="streamStartTime">The start time of the stream that absoluteTime corresponds to.</param>
        /// <returns>Whether the timeline includes the absolute time for the stream.</returns>
        public bool IncludesAbsoluteTimeForStream(double absoluteTime, Guid streamId, double streamStartTime)
        {
            // Stays false if no segment with a primary stream references the stream.
            bool containsTime = false;

            foreach (var timelineElement in this.TimelineElements)
            {
                var hasPrimaryStream = timelineElement.Streams.Any(stream => stream.Stream.StreamType == StreamType.Primary);
                var streamReference = timelineElement.Streams.FirstOrDefault(stream => stream.Stream.PublicID == streamId);

                if (hasPrimaryStream && streamReference != null)
                {
                    // The absolute time is converted to stream time. For a stream starting at
                    // 1000, time 1045 becomes 45s, which falls in a segment referencing the stream
                    // at offset 30s with length 20s.
                    var streamRelativeTime = TimeSpan.FromSeconds(absoluteTime - streamStartTime);

                    containsTime = MathHelpers.RangesOverlap(streamReference.Offset, streamReference.Offset + timelineElement.Length, streamRelativeTime, streamRelativeTime, true, true);

                    if (containsTime)
                    {
                        break;
                    }
                }
            }

            return containsTime;
        }

        /// <summary>
        /// Determines whether the timeline contains the specified relative time.
        /// </summary>
        /// <param name="relativeTime">The relative time.</param>
        /// <param name="absoluteTime">The absolute time.</param>
        /// <returns>Whether the timeline contained the time.</returns>
        public bool TryGetAbsoluteTime(TimeSpan relativeTime, out DateTime absoluteTime)
        {
            bool timeIsSet = false;
            // The out parameter needs a value on every path. After a failed search it holds
            // whatever the last segment call wrote.
            absoluteTime = DateTime.UtcNow;

            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                if (timelineElement.TryGetAbsoluteTime(relativeTime, out absoluteTime))
                {
                    timeIsSet = true;
                    break;
                }

                // Subtracting each skipped segment's length makes relativeTime relative to the
                // next segment.
                relativeTime -= timelineElement.Length;
            }

            return timeIsSet;
        }

        /// <summary>
        /// Determines whether the timeline contains the specified absolute time.
        /// </summary>
        /// <param name="absoluteTime">The absolute time.</param>
        /// <param name="relativeTime">The relative time.</param>
        /// <returns>Whether the timeline contained the time.</returns>
        public bool TryGetRelativeTime(DateTime absoluteTime, out TimeSpan relativeTime)
        {
            bool timeIsSet = false;
            relativeTime = TimeSpan.Zero;

            // Start of the current segment on the timeline. It is added to the segment-relative
            // result of the first segment that contains the absolute time.
            TimeSpan offset = TimeSpan.Zero;
            foreach (TimelineElement timelineElement in this.TimelineElements)
            {
                if (timelineElement.TryGetRelativeTime(absoluteTime, out relativeTime))
                {
                    relativeTime += offset;
                    timeIsSet = true;
                    break;
                }

                offset += timelineElement.Length;
            }

            return timeIsSet;
        }

        /// <summary>
        /// Inserts the specified timeline at the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="timeline">The timeline.</param>
        public void Insert(TimeSpan offset, Timeline timeline)
        {
            if (this.TimelineElements.Any())
            {
                // Split returns the index of the segment that starts at the offset. Inserting
                // there pushes later segments back by the inserted length. For segments of 10s and
                // 20s with offset 15s, the list becomes 10, 5, 15 and the insertion index is 2. An
                // offset equal to the total length appends. An offset outside the timeline inserts
                // nothing.
                int index = this.Split(offset);
                if (index != -1)
                {
                    // The inserted segments are the same element objects as the other timeline's,
                    // not copies.
                    this.timelineElements.InsertRange(index, timeline.TimelineElements);
                }
            }
            else
            {
                this.timelineElements.AddRange(timeline.TimelineElements);
            }
        }

        /// <summary>
        /// Layers the specified timeline at the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <param name="timeline">The timeline.</param>
        public void Layer(TimeSpan offset, Timeline timeline)
        {
            if (this.TimelineElements.Any())
            {
                // Each child segment is merged into the pieces of this timeline covering its span,
                // and the offset then advances by its length. Parts past this timeline's end match
                // no segment and are not merged.
                foreach (TimelineElement timelineElement in timeline.TimelineElements)
                {
                    foreach (TimelineElement element in this.Split(offset, timelineElement.Length))
                    {
                        element.Merge(timelineElement);
                    }

                    offset += timelineElement.Length;
                }
            }
            else
            {
                // An empty timeline simply takes the other timeline's segments.
                this.timelineElements.AddRange(timeline.TimelineElements);
            }
        }

        /// <summary>
        /// Sets the specified playback property.
        /// </summary>
        /// <param name="playbackProperty">The playback property.</param>
        public void Set(TimelinePlaybackProperty playbackProperty)
        {
            // The property's start and duration, in seconds from the timeline start, are isolated
            // by Split, and each covered segment applies the property.
            foreach (TimelineElement element in this.Split(TimeSpan.FromSeconds(playbackProperty.Start), TimeSpan.FromSeconds(playbackProperty.Duration)))
            {
                element.Apply(playbackProperty);
            }
        }

        /// <summary>
        /// Returns the segment containing the offset, with the offset made relative to that
        /// segment. A segment is chosen only if its length exceeds the remaining offset, so an
        /// offset on a boundary maps to the next segment at 0. A negative offset returns null with
        /// the offset unchanged. An offset at or past the end returns null with the remainder past
        /// the end, which is exactly 0 at the end.
        /// </summary>
        private TimelineElement Find(TimeSpan offset, out TimeSpan timelineElementOffset)
        {
            timelineElementOffset = offset;

            if (offset >= TimeSpan.Zero)
            {
                foreach (TimelineElement timelineElement in this.TimelineElements)
                {
                    if (timelineElement.Length > timelineElementOffset)
                    {
                        return timelineElement;
                    }

                    timelineElementOffset -= timelineElement.Length;
                }
            }

            return null;
        }

        /// <summary>
        /// Lazily yields the segments overlapping the span from offset to offset plus duration. A
        /// zero or negative duration yields nothing. For segments 10, 20 and 30 with offset 15 and
        /// duration 20, the second and third are yielded. Enumeration reads the segment list at
        /// that moment.
        /// </summary>
        private IEnumerable<TimelineElement> Find(TimeSpan offset, TimeSpan duration)
        {
            if (duration > TimeSpan.Zero)
            {
                foreach (TimelineElement timelineElement in this.TimelineElements)
                {
                    if (timelineElement.Length > offset)
                    {
                        yield return timelineElement;
                    }

                    offset -= timelineElement.Length;
                    // Stops once the remaining offset plus duration is no longer positive, meaning
                    // the range ends at or before the current position.
                    if (offset + duration <= TimeSpan.Zero)
                    {
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// Both boundaries are created eagerly before the lazy Find runs. The yielded segments
        /// therefore cover the range exactly, clipped to the timeline.
        /// </summary>
        private IEnumerable<TimelineElement> Split(TimeSpan offset, TimeSpan duration)
        {
            this.Split(offset);
            this.Split(offset + duration);
            return this.Find(offset, duration);
        }

        /// <summary>
        /// Ensures a segment boundary at the offset and returns the index of the segment starting
        /// there. It returns the list count at the exact end, and -1 for offsets before the start
        /// or past the end.
        /// </summary>
        private int Split(TimeSpan offset)
        {
            TimeSpan timelineElementOffset;
            TimelineElement split = this.Find(offset, out timelineElementOffset);
            int index = -1;
            if (split != null)
            {
                int splitIndex = this.timelineElements.IndexOf(split);
                if (timelineElementOffset == TimeSpan.Zero)
                {
                    index = splitIndex;
                }
                else if (timelineElementOffset == split.Length)
                {
                    index = splitIndex + 1;
                }
                else
                {
                    // The segment's own Split returns the part from the offset onward, which is
                    // inserted right after it.
                    var split2 = split.Split(timelineElementOffset);
                    index = splitIndex + 1;
                    this.timelineElements.Insert(index, split2);
                }
            }
            else if (timelineElementOffset == TimeSpan.Zero)
            {
                index = this.timelineElements.Count;
            }

            return index;
        }

        // A comparison function to be used in a List<TimelineStream>.Sort() call that sorts
        // streams in the approriate order for display.
        private int CompareStreams(TimelineStream first, TimelineStream second)
        {
            // Streams are ordered first by their StreamType enum value. Primary streams then go by
            // ascending start time, and other types by descending start time. The casts rely on
            // the constructor passing only streams that have a start time.
            int cmp = first.StreamType.CompareTo(second.StreamType);
            if (cmp == 0)
            {
                if (first.StreamType != StreamType.Primary)
                {
                    cmp = ((double)second.StartTime).CompareTo((double)first.StartTime);
                }
                else
                {
                    cmp = ((double)first.StartTime).CompareTo((double)second.StartTime);
                }
            }

            return cmp;
        }
    }
}
