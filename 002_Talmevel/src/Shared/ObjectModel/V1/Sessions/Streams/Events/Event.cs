/*
 * Abstract base for events placed in a stream at a relative time. Initialize replaces two plain
 * values with computed ones. AbsoluteStart is the stream's start plus the event's own offset.
 * Duration is the gap to the next timed event in the same collection, or to the stream's end for
 * the last one. Each derived type names that collection through StreamCollectionPropertyName.
 */
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using Talmevel.Shared.ObjectModel.V1.TimedObjects;
using Talmevel.Shared.ObjectModel.V1.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Volatile;
using Talmevel.Shared.ObjectModel.V1.LazyLoaded;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    /// <summary>
    /// Represents a discrete occurrence in a stream at a particular time, such as a captions or an embedded image 
    /// </summary>
    [DataContract]
    public abstract class Event : RelativelyTimedObject
    {
        public static class PropertyNames
        {
            public const string AbsoluteStart = "Event_AbsoluteStart";
            public const string Image = "Event_Image";
            public const string Stream = "Event_Stream";
        }

        /// <summary>
        /// The original absolute start time of the event.
        /// </summary>
        /// <remarks>
        /// Because this property's calcuation depends on the stream containing the event, it is always unset
        /// for Events that exist oustide of Streams.
        /// </remarks>
        [Volatile(PropertyNames.AbsoluteStart)]
        public DateTime AbsoluteStart
        {
            get { return Get<DateTime>(PropertyNames.AbsoluteStart); }
        }

        /// <summary>
        /// An image to display when the event occurs.
        /// </summary>
        [Volatile(PropertyNames.Image)]
        public FileLocation Image
        {
            get { return this.Get<FileLocation>(PropertyNames.Image); }
            set { this.Set(PropertyNames.Image, value); }
        }

        /// <summary>
        /// The stream to which this event belongs.
        /// </summary>
        [Volatile(PropertyNames.Stream)]
        public Stream Stream
        {
            get { return this.Get<Stream>(PropertyNames.Stream); }
            set { this.Set(PropertyNames.Stream, value); }
        }

        /// <summary>
        /// Derived types return the key of the stream collection that holds events of their kind.
        /// The Duration computation reads that collection from Stream, except for a Caption, which
        /// uses its Transcript's Captions list instead.
        /// </summary>
        protected abstract string StreamCollectionPropertyName { get; }

        protected override void Initialize()
        {
            base.Initialize();

            // AbsoluteStart has no setter. Its value is Stream.AbsoluteStart + RelativeStart,
            // passed together with the names of the properties the formula reads. For example, a
            // stream starting at 10:00:00 and a RelativeStart of 00:05 give 10:00:05.
            Properties[PropertyNames.AbsoluteStart].SetValue(
                new ComputedProperty<DateTime>(this, () => Stream.AbsoluteStart + RelativeStart, 
                    PropertyNames.Stream, RelativelyTimedObject.PropertyNames.RelativeStart, AbsolutelyTimedObject.PropertyNames.AbsoluteStart), false);

            // One read walks the whole collection and fills in every computed Duration that is not
            // yet loaded. Only this event's own result is returned.
            Properties[TimedObject.PropertyNames.Duration].SetValue(new ComputedProperty<TimeSpan>(this, () =>
            {
                TimeSpan value = TimeSpan.Zero;
                // Without a RelativeStart the event has no place on the timeline, so its duration
                // stays zero.
                if (Properties[RelativelyTimedObject.PropertyNames.RelativeStart].Initialized)
                {
                    IList eventCollection = null;
                    if (this is Caption)
                    {
                        // Captions take their sibling events from their Transcript rather than
                        // from the stream collection.
                        eventCollection = (IList)((Caption)this).Transcript.Captions;
                    }
                    else
                    {
                        eventCollection = (IList)Stream.Properties[StreamCollectionPropertyName].Value;
                    }

                    for (int i = 0; i < eventCollection.Count; i++)
                    {
                        Event eventObject = (Event)eventCollection[i];
                        // Events with no RelativeStart are skipped, and they do not end the event
                        // before them.
                        if (eventObject.Properties[RelativelyTimedObject.PropertyNames.RelativeStart].Initialized)
                        {
                            object property = eventObject.Properties[TimedObject.PropertyNames.Duration].GetValue();
                            if (property is ComputedProperty<TimeSpan>)
                            {
                                ComputedProperty<TimeSpan> durationProperty = (ComputedProperty<TimeSpan>)property;
                                // Only computed durations that are not yet loaded get filled in.
                                if (!durationProperty.Loaded)
                                {
                                    Event nextEvent = null;
                                    for (int j = i + 1; j < eventCollection.Count; j++)
                                    {
                                        Event proposed = (Event)eventCollection[j];
                                        if (proposed.Properties[RelativelyTimedObject.PropertyNames.RelativeStart].Initialized)
                                        {
                                            nextEvent = proposed;
                                            // Setting i to j - 1 makes the outer i++ land on
                                            // nextEvent. Any untimed events in between are passed
                                            // over, and nextEvent is handled next.
                                            i = j - 1;
                                            break;
                                        }
                                    }
                                    TimeSpan duration = TimeSpan.Zero;
                                    if (nextEvent != null)
                                    {
                                        // This subtracts eventObject's RelativeStart. For example,
                                        // if the next event starts at 00:20 and eventObject at
                                        // 00:05, the duration is 15 s.
                                        duration = nextEvent.RelativeStart - eventObject.RelativeStart;
                                    }
                                    else
                                    {
                                        // The last timed event runs to the end of the stream. For
                                        // example, a 60 s stream and a RelativeStart of 00:45 give
                                        // 15 s.
                                        duration = Stream.Duration - eventObject.RelativeStart;
                                    }
                                    // Writing the value into the sibling's duration means it does
                                    // not need to be worked out again. Only the entry whose Id
                                    // matches this event becomes the return value.
                                    durationProperty.Value = duration;
                                    if (eventObject.Id == Id)
                                    {
                                        value = duration;
                                    }
                                }
                            }
                        }
                    }
                }
                // Zero is returned when RelativeStart is unset or when this event's entry was not
                // filled in during the walk.
                return value;
            }, PropertyNames.Stream, RelativelyTimedObject.PropertyNames.RelativeStart, StreamCollectionPropertyName), false);
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // Every event must belong to a stream, since both computed properties read Stream.
            validationHelper.IsNotNull(PropertyNames.Stream);
        }
    }
}
