using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Talmevel.Data.Server.Services.Broadcast.API
{
    /// <summary>
    /// Data contract class for broadcast and preview configuration parameters.
    /// </summary>
    [DataContract]
    public class BroadcastParameters
    {
        /// <summary>
        /// Gets or sets the number of seconds between creation of segments.
        /// </summary>
        /// <value>The number of segment seconds.</value>
        [DataMember]
        public int SegmentSeconds { get; set; }

        /// <summary>
        /// Gets or sets the number of streams to be created as given by the Streams property.
        /// </summary>
        /// <value>The number of streams.</value>
        [DataMember]
        public int NumberOfStreams { get; set; }

        /// <summary>
        /// Gets or sets the stream parameters for individual streams.
        /// </summary>
        /// <value>The streams.</value>
        [DataMember]
        public IEnumerable<Stream> Streams { get; set; }

        /// <summary>
        /// Data contract class for stream configuration parameters.
        /// </summary>
        [DataContract]
        public class Stream
        {
            /// <summary>
            /// Gets or sets the index of this stream.
            /// </summary>
            /// <value>The stream Id.</value>
            [DataMember]
            public int Id { get; set; }

            /// <summary>
            /// Gets or sets the audio bitrate in kbps.
            /// </summary>
            /// <value>The audio bitrate.</value>
            [DataMember]
            public int AudioBitrate { get; set; }

            /// <summary>
            /// Gets or sets the video bitrate in kbps.
            /// </summary>
            /// <value>The video bitrate.</value>
            [DataMember]
            public int VideoBitrate { get; set; }

            /// <summary>
            /// Gets or sets the output width of the video streams used in broadcasting/previewing.
            /// </summary>
            /// <value>The width toward broadcast.</value>
            [DataMember]
            public int VideoWidth { get; set; }

            /// <summary>
            /// Gets or sets the output height of the video streams used in broadcasting/previewing.
            /// </summary>
            /// <value>The height toward broadcast.</value>
            [DataMember]
            public int VideoHeight { get; set; }

            /// <summary>
            /// ffmpeg H.264 AVC Profile number times 10 (eg: 42 for baseline)
            /// </summary>
            [DataMember]
            public byte H264Profile { get; set; }

            /// <summary>
            /// ffmpeg H.264 AVC Level Number (eg: 30 or 31)
            /// </summary>
            [DataMember]
            public byte H264Level { get; set; }
        }
    }
}
