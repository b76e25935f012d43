namespace Talmevel.Shared
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Representation of a media quality level: the attainable bitrates, resolutions and framerates
    /// of the primary stream, the secondary stream and the podcast video.
    /// </summary>
    [DataContract]
    public class MediaQualityLevels
    {
        /// <summary>
        /// Primary Stream Audio minimum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int AudioMinBPS { get; set; }

        /// <summary>
        /// Primary Stream Audio maximum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int AudioMaxBPS { get; set; }

        /// <summary>
        /// Primary Stream Primary Video minimum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int PrimaryVideoMinBPS { get; set; }

        /// <summary>
        /// Primary Stream Primary Video maximum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int PrimaryVideoMaxBPS { get; set; }

        /// <summary>
        /// Primary Stream Primary Video typical minimum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int PrimaryVideoMinPixels { get; set; }

        /// <summary>
        /// Primary Stream Primary Video typical maximum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int PrimaryVideoMaxPixels { get; set; }

        /// <summary>
        /// Primary Stream Primary Video minimum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double PrimaryVideoMinFramerate { get; set; }

        /// <summary>
        /// Primary Stream Primary Video maximum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double PrimaryVideoMaxFramerate { get; set; }

        /// <summary>
        /// The Primary Stream Primary Video maximum number of discrete MBR streams.
        /// </summary>
        [DataMember]
        public int PrimaryVideoMBRStreamCount { get; set; }

        /// <summary>
        /// Primary Stream Primary Video resolution multiplier to apply to discrete MBR streams, needed because some 
        /// profiles support MBR streams of decreasing resolution in addition to decreasing bitrates. Represents constant 
        /// width/height scaling factor, e.g. 0.5 for half-size video.
        /// </summary>
        [DataMember]
        public double PrimaryVideoMBResolutionFactor { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video minimum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int SecondaryVideoMinBPS { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video maximum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int SecondaryVideoMaxBPS { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video typical minimum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int SecondaryVideoMinPixels { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video typical maximum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int SecondaryVideoMaxPixels { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video minimum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double SecondaryVideoMinFramerate { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video maximum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double SecondaryVideoMaxFramerate { get; set; }

        /// <summary>
        /// The Secondary Stream Primary Video maximum number of discrete MBR streams.
        /// </summary>
        [DataMember]
        public int SecondaryVideoMBRStreamCount { get; set; }

        /// <summary>
        /// Secondary Stream Primary Video resolution multiplier to apply to discrete MBR streams, needed because some 
        /// profiles support MBR streams of decreasing resolution in addition to decreasing bitrates. Represents constant 
        /// width/height scaling factor, e.g. 0.5 for half-size video.
        /// </summary>
        [DataMember]
        public double SecondaryVideoMBResolutionFactor { get; set; }

        /// <summary>
        /// Podcast Primary Video minimum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int PodcastVideoMinBPS { get; set; }

        /// <summary>
        /// Podcast Primary Video maximum attainable bitrate (in bps).
        /// </summary>
        [DataMember]
        public int PodcastVideoMaxBPS { get; set; }

        /// <summary>
        /// Podcast Primary Video typical minimum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int PodcastVideoMinPixels { get; set; }

        /// <summary>
        /// Podcast Primary Video typical maximum attainable resolution, expressed as the product of width and
        /// height dimensions, i.e. total number of pixels.
        /// </summary>
        [DataMember]
        public int PodcastVideoMaxPixels { get; set; }

        /// <summary>
        /// Podcast Primary Video minimum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double PodcastVideoMinFramerate { get; set; }

        /// <summary>
        /// Podcast Primary Video maximum attainable framerate in frames per second.
        /// </summary>
        [DataMember]
        public double PodcastVideoMaxFramerate { get; set; }

        /// <summary>
        /// The Podcast Primary Video maximum number of discrete MBR streams.
        /// </summary>
        [DataMember]
        public int PodcastVideoMBRStreamCount { get; set; }

        /// <summary>
        /// Podcast Primary Video resolution multiplier to apply to discrete MBR streams, needed because some 
        /// profiles support MBR streams of decreasing resolution in addition to decreasing bitrates. Represents constant 
        /// width/height scaling factor, e.g. 0.5 for half-size video.
        /// </summary>
        [DataMember]
        public double PodcastVideoMBResolutionFactor { get; set; }
    }
}
