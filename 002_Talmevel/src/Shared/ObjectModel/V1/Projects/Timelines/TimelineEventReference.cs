using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.Extensions;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// Represents an event as it appears in the timeline, that is, taking into account volatile relationships and the TimelineTimeRelativeToPrimaries concept.
    /// </summary>
    [DataContract()]
    public class TimelineEventReference
    {
        /// <summary>
        /// How far into the timeline the event begins playing.
        /// </summary>
        [DataMember()]
        public TimeSpan Offset
        {
            // Set only through the constructor, so an offset is fixed once the reference is built.
            get;
            private set;
        }

        /// <summary>
        /// TimelineTimeRelativeToPrimaries indicates that this event is in the timeline
        /// relative to when it's played in time, instead of relative to position in timelines.
        ///
        /// For example, if a cut has this value set to 0, caption events will display at all times while
        /// the cut is playing, and no caption events will display while the cut is cut out.
        /// </summary>
        public TimeSpan? TimelineTimeRelativeToPrimaries
        {
            // This member has no DataMember, so it is not serialized and stays null after
            // deserialization.
            get;
            set;
        }

        /// <summary>
        /// The underlying event.
        /// </summary>
        [DataMember()]
        public Event Reference
        {
            get;
            private set;
        }

        /// <summary>
        /// Duration relative to the timeline.
        /// </summary>
        [DataMember()]
        public TimeSpan? TimelineDuration
        {
            get;
            set;
        }

        /// <summary>
        /// Offset is the position in the timeline where the event starts, which can differ from the
        /// event's own RelativeStart.
        /// </summary>
        public TimelineEventReference(Event reference, TimeSpan offset)
        {
            Offset = offset;
            Reference = reference;
        }
    }
}
