/*
 * Keeps a timeline segment of fixed Length together with its event references and an ordered list
 * of stream references. AddEvents merges and sorts events by offset, then gives each event a
 * duration that runs until the next event of the same object type or to the segment end. Apply
 * moves one stream to a new position in the list. Split cuts the segment in two at an offset. The
 * new tail segment gets copies of the stream references but no events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract]
    public class TimelineElement
    {
        [DataMember]
        public TimeSpan Length { get; private set; }

        public TimelineEventReference[] Events
        {
            // Returns an array copy, so callers cannot add or remove entries in the stored list.
            get { return events.ToArray(); }
        }

        [DataMember]
        private List<TimelineEventReference> events = new List<TimelineEventReference>();

        [DataMember]
        private List<TimelineStreamReference> streams = new List<TimelineStreamReference>();

        public TimelineStreamReference[] Streams
        {
            get { return streams.ToArray(); }
        }

        public TimelineElement(TimeSpan length)
        {
            Length = length;
        }

        public void AddEvents(IEnumerable<TimelineEventReference> events)
        {
            this.events.AddRange(events);
            // OrderBy is stable, so events with equal offsets keep the order in which they were
            // added.
            this.events = this.events.OrderBy(e => e.Offset.TotalSeconds).ToList();

            // Holds the most recent event seen for each object type while walking the sorted list.
            Dictionary<TalmevelObjectType, TimelineEventReference> eventsByType = new Dictionary<TalmevelObjectType, TimelineEventReference>();

            foreach (TimelineEventReference timelineEvent in this.events)
            {
                if (eventsByType.ContainsKey(timelineEvent.Reference.ObjectType))
                {
                    TimelineEventReference previousEventOfSameType = eventsByType[timelineEvent.Reference.ObjectType];
                    // Take a 60s element with two events of the same type at 10s and 25s: the
                    // first gets 15s, and the second keeps 60 − 25 = 35s.
                    previousEventOfSameType.TimelineDuration = timelineEvent.Offset - previousEventOfSameType.Offset;
                }

                // This duration runs to the segment end and is overwritten if a later event of the
                // same type follows.
                timelineEvent.TimelineDuration = Length - timelineEvent.Offset;
                eventsByType[timelineEvent.Reference.ObjectType] = timelineEvent;
            }

            // Drops events whose offset is at or past Length, and the earlier of two same-type
            // events that share an offset, since both get a zero or negative duration.
            this.events.RemoveAll(timelineEvent => timelineEvent.TimelineDuration <= TimeSpan.Zero);
        }

        public void Add(Stream stream, TimeSpan offset)
        {
            streams.Add(new TimelineStreamReference(stream, offset));
        }

        public void Apply(PlaybackProperty playbackProperty)
        {
            if (playbackProperty.Stream != null)
            {
                TimelineStreamReference streamReference = streams.FirstOrDefault(s => s.Stream.Id == playbackProperty.Stream.Id);

                if (streamReference != null && playbackProperty.Order != null)
                {
                    streams.Remove(streamReference);
                    // The stream is removed before the clamp, so Count leaves it out. With 4 other
                    // streams, Order −3 gives index 0 and Order 10 gives index 4, the end.
                    streams.Insert(Math.Min(Math.Max(0, playbackProperty.Order.Value), streams.Count), streamReference);
                }
            }
        }

        public void Clear()
        {
            streams.Clear();
        }

        public void Merge(TimelineElement timelineElement)
        {
            // Appends only the other element's stream references. Events and Length stay
            // unchanged.
            streams.AddRange(timelineElement.Streams);
        }

        public void Remove(Stream stream)
        {
            streams.RemoveAll(reference => reference.Stream.Id == stream.Id);
        }

        public TimelineElement Split(TimeSpan offset)
        {
            // If Length is 60s and offset is 20s, the new element gets 40s and this one keeps 20s.
            TimelineElement timelineElement = new TimelineElement(Length - offset);

            foreach (TimelineStreamReference stream in streams)
            {
                // Each stream reference is re-added with its offset increased by the split offset.
                timelineElement.Add(stream.Stream, stream.Offset + offset);
            }

            Length = offset;

            return timelineElement;
        }
    }
}
