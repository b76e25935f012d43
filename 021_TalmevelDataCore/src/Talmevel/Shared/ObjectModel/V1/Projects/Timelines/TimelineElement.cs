/*
 * Holds one segment of a timeline: its length, the source session id, an ordered list of stream
 * references with offsets, and a list of event references whose durations are derived from their
 * offsets. Adding or filtering events re-sorts the list and recomputes each event's
 * TimelineDuration. Apply attaches playback properties to streams and can reorder them. That order
 * matters later, because TryGetAbsoluteTime falls back to the first stream and TryGetRelativeTime
 * takes the first stream whose window matches. Split, Merge, Remove and Clear edit only the stream
 * list.
 */
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineElement
    {
        /// <summary>
        /// Returns a fresh array on each call, so changing the array leaves the list alone, though
        /// its elements are the same objects.
        /// </summary>
        public TimelineEventReference[] Events
        {
            get
            {
                return events.ToArray();
            }
        }

        [DataMember]
        public TimeSpan Length
        {
            get;
            private set;
        }

        public TimelineStreamReference[] Streams
        {
            get
            {
                return streams.ToArray();
            }
        }

        [DataMember]
        public Guid SourceSessionPublicId
        {
            get;
            private set;
        }

        [DataMember]
        public bool NormalizeVolume
        {
            get;
            set;
        }

        [DataMember]
        private List<TimelineEventReference> events = new List<TimelineEventReference>();

        [DataMember]
        private List<TimelineStreamReference> streams = new List<TimelineStreamReference>();

        public TimelineElement(TimeSpan length, Guid sourceSessionPublicId)
        {
            Length = length;
            SourceSessionPublicId = sourceSessionPublicId;
        }

        public void AddEvents(IEnumerable<TimelineEventReference> events, bool removeZeroLengthEvents)
        {
            this.events.AddRange(events);
            onEventsChanged(removeZeroLengthEvents);
        }

        /// <summary>
        /// Sorts events by offset, then by the referenced event's relative start. Each event then
        /// gets a duration that runs until the next event of the same EventTargetType, or to Length
        /// for the last of its type. Example: Length 60s with two events of one type at 10s and 25s
        /// gives 15s and 35s. Two events of one type at the same offset leave the earlier one with
        /// zero, and an offset at or past Length gives zero or less; removeZeroLengthEvents drops
        /// both cases.
        /// </summary>
        protected void onEventsChanged(bool removeZeroLengthEvents)
        {
            events = events.OrderBy(e => e.Offset.TotalSeconds).ThenBy(e => e.Reference.GetRelativeStart()).ToList();
            var lastEventReferenceByTargetType = new Dictionary<Data.EventTargetType, TimelineEventReference>();

            foreach (TimelineEventReference timelineEventReference in events)
            {
                TimelineEventReference lastEventReferenceOfTargetType = null;
                if (lastEventReferenceByTargetType.TryGetValue(timelineEventReference.Reference.EventTargetType, out lastEventReferenceOfTargetType))
                {
                    lastEventReferenceOfTargetType.TimelineDuration = timelineEventReference.Offset - lastEventReferenceOfTargetType.Offset;
                }

                timelineEventReference.TimelineDuration = Length - timelineEventReference.Offset;
                lastEventReferenceByTargetType[timelineEventReference.Reference.EventTargetType] = timelineEventReference;
            }

            if (removeZeroLengthEvents)
            {
                events.RemoveAll(((timelineEvent) => timelineEvent.TimelineDuration <= TimeSpan.Zero));
            }
        }

        public void FilterToEncoderEventsOnly()
        {
            events.RemoveAll(((timelineEvent) => timelineEvent.Reference.EventTargetType != Data.EventTargetType.Encoder));
            onEventsChanged(removeZeroLengthEvents: true);
        }

        public void Add(TimelineStream stream, TimeSpan offset)
        {
            streams.Add(new TimelineStreamReference(stream, offset));
        }

        public void Apply(TimelinePlaybackProperty playbackProperty)
        {
            // Only properties for an active stream are applied; a stream id with no match is
            // ignored without error.
            if (playbackProperty.StreamId.HasValue && playbackProperty.StreamLifeCycleState == Data.Core.Models.LifeCycleState.Active)
            {
                TimelineStreamReference stream = streams.FirstOrDefault(s => s.Stream.PublicID == playbackProperty.StreamId.Value);
                if (stream != null)
                {
                    if (playbackProperty.Order.HasValue)
                    {
                        streams.Remove(stream);
                        // The index is clamped after the removal. With three streams, Order 5
                        // becomes index 2 (the end), and a negative Order becomes 0.
                        streams.Insert(
                            Math.Min(Math.Max(0, playbackProperty.Order.Value), streams.Count),
                            stream);
                    }

                    stream.PlaybackProperty = playbackProperty;
                }
            }
        }

        public bool TryGetAbsoluteTime(TimeSpan relativeTime, out DateTime absoluteTime)
        {
            // Succeeds only for a time inside [0, Length) with at least one stream; on failure
            // absoluteTime is left at the current UTC time.
            bool tryGetAbsoluteTime = relativeTime >= TimeSpan.Zero && relativeTime < Length && Streams.Any();
            absoluteTime = DateTime.UtcNow;
            if (tryGetAbsoluteTime)
            {
                // A stream whose playback property targets the main player wins; otherwise the
                // first stream in list order is used.
                TimelineStreamReference preferredStream =
                    Streams.FirstOrDefault(stream => stream.PlaybackProperty != null && stream.PlaybackProperty.PlayerLocation == Projects.PlaybackProperties.PlayerLocation.MainPlayer)
                    ?? Streams.First();

                DateTime streamAbsoluteStart = preferredStream.Stream.AbsoluteStart + preferredStream.Offset;
                absoluteTime = streamAbsoluteStart + relativeTime;
            }

            return tryGetAbsoluteTime;
        }

        public bool TryGetRelativeTime(DateTime absoluteTime, out TimeSpan relativeTime)
        {
            bool relativeTimeFound = false;
            relativeTime = TimeSpan.Zero;
            // Checks streams in list order and stops at the first whose window contains the time;
            // that window runs from its absolute start plus offset for Length. Overlapping streams
            // therefore resolve to the earlier one.
            foreach (TimelineStreamReference streamRef in Streams)
            {
                DateTime streamAbsoluteStart = streamRef.Stream.AbsoluteStart + streamRef.Offset;
                DateTime streamAbsoluteEnd = streamAbsoluteStart + Length;
                bool greaterEqualStreamAbsoluteStart = absoluteTime >= streamAbsoluteStart;
                bool lessThanStreamAbsoluteEnd = absoluteTime < streamAbsoluteEnd;
                if (greaterEqualStreamAbsoluteStart && lessThanStreamAbsoluteEnd)
                {
                    relativeTime = absoluteTime - streamAbsoluteStart;
                    relativeTimeFound = true;
                    break;
                }
            }

            return relativeTimeFound;
        }

        public void Clear()
        {
            streams.Clear();
        }

        public void Merge(TimelineElement timelineElement)
        {
            // Appends the other element's reference objects themselves, so both elements then
            // share them and their playback properties.
            streams.AddRange(timelineElement.Streams);
        }

        public void Remove(Guid streamPublicId)
        {
            streams.RemoveAll(reference => reference.Stream.PublicID == streamPublicId);
        }

        /// <summary>
        /// Cuts this element at offset. This element keeps [0, offset), and the returned element
        /// has length Length minus offset, with every stream shifted by offset. Example: Length 90s
        /// and Split(30s) with a stream at offset 5s give a new 60s element with that stream at
        /// 35s. The new references carry no playback property, and events stay here.
        /// </summary>
        public TimelineElement Split(TimeSpan offset)
        {
            TimelineElement newElement = new TimelineElement(Length - offset, SourceSessionPublicId);
            foreach (TimelineStreamReference reference in streams)
            {
                newElement.Add(reference.Stream, reference.Offset + offset);
            }

            Length = offset;
            return newElement;
        }
    }
}
