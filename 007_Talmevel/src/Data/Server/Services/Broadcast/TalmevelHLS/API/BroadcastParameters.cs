/*
 * Describes a broadcast's segment length and its list of stream settings as a data contract. The
 * nested Stream type holds each stream's id, bitrates, frame size and H.264 profile and level.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Talmevel.Data.Server.Services.Broadcast.TalmevelHLS.API
{
    /// <summary>
    /// The nested Stream type is public, so the design warning about visible nested types is
    /// suppressed here.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Nested classes are only to be used in conjunction with this class.")]
    public class BroadcastParameters
    {
        [DataMember]
        public int SegmentSeconds { get; set; }

        /// <summary>
        /// Nothing here keeps this count equal to the number of items in Streams.
        /// </summary>
        [DataMember]
        public int NumberOfStreams { get; set; }

        [DataMember]
        public IEnumerable<Stream> Streams { get; set; }

        [DataContract]
        public class Stream
        {
            [DataMember]
            public int Id { get; set; }

            [DataMember]
            public int AudioBitrate { get; set; }

            [DataMember]
            public int VideoBitrate { get; set; }

            [DataMember]
            public int VideoWidth { get; set; }

            [DataMember]
            public int VideoHeight { get; set; }

            [DataMember]
            public byte H264Profile { get; set; }

            [DataMember]
            public byte H264Level { get; set; }
        }
    }
}
