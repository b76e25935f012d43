/*
 * Places a TimelineStream at an offset within a TimelineElement and holds the playback property
 * that TimelineElement.Apply attaches later. Stream and Offset are fixed, while PlaybackProperty
 * is settable and serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    [DataContract(IsReference = true)]
    public class TimelineStreamReference
    {
        [DataMember]
        public TimeSpan Offset
        {
            get;
            private set;
        }

        [DataMember]
        public TimelineStream Stream
        {
            get;
            private set;
        }

        [DataMember]
        public TimelinePlaybackProperty PlaybackProperty
        {
            get;
            set;
        }

        public TimelineStreamReference(TimelineStream stream, TimeSpan offset)
        {
            Stream = stream;
            Offset = offset;
        }
    }
}
