using System;
using System.Runtime.Serialization;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The embed transcript task
    /// </summary>
    [DataContract]
    public class EmbedTranscriptServiceTask : ServiceTask
    {
        /// <summary>
        /// PublicID of session with metadata to deliver.
        /// </summary>
        [DataMember]
        public Guid SessionPublicID { get; set; }

        /// <summary>
        /// PublicID of delivery to be encoded.
        /// </summary>
        [DataMember]
        public Guid DeliveryPublicID { get; set; }

        /// <summary>
        /// The video file ID of the video source file
        /// </summary>
        [DataMember]
        public Guid SourceVideoPodcastFileID { get; set; }

        /// <summary>
        /// Duration of the video source file
        /// </summary>
        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Optional type for download video podcast refresh
        /// </summary>
        [DataMember]
        public MediaFileType? VideoDownloadPodcastType { get; set; }

        /// <summary>
        /// Optional type for streaming podcast refresh
        /// </summary>
        [DataMember]
        public MediaFileType? VideoStreamingPodcastType { get; set; }
    }
    
}
