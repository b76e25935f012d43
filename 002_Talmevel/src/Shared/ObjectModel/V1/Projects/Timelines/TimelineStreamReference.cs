/*
 * Ties a stream to a start offset on a timeline; the constructor sets the stream and offset, and
 * because the setters are private, data contract deserialization is the only other way these
 * members get filled.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Presentation;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Projects.PlaybackProperties;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// Lets the serializer accept a MediaStream or PresentationStream held in the Stream-typed
    /// member.
    /// </summary>
    [KnownType(typeof(MediaStream))]
    [KnownType(typeof(PresentationStream))]
    [DataContract]
    public class TimelineStreamReference
    {
        [DataMember]
        public TimeSpan Offset { get; private set; }

        [DataMember]
        public Stream Stream { get; private set; }

        [DataMember]
        public PlaybackProperty PlaybackProperty { get; private set; }

        public TimelineStreamReference(Stream stream, TimeSpan offset)
        {
            Stream = stream;
            Offset = offset;
        }
    }
}
