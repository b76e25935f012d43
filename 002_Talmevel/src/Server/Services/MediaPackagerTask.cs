using System;
using System.Runtime.Serialization;
using Talmevel.Media;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Provides information for a media packager task.
    /// </summary>
    [DataContract]
    public class MediaPackagerTask : PackagerTask
    {
        /// <summary>
        /// Type of the EditStream to create.
        /// </summary>
        [DataMember]
        public MediaFileType EditStreamType;

        /// <summary>
        /// Type of the Legacy EditStream to create.
        /// </summary>
        [DataMember]
        public MediaFileType EditStreamLegacyType;

        /// <summary>
        /// The viewer media quality levels.
        /// </summary>
        [DataMember]
        public MediaQualityLevels ViewerMediaQualityLevels;

        /// <summary>
        /// The H264 encoder settings.
        /// </summary>
        [DataMember]
        public H264EncoderConfigurationSettings VideoEncodeQualitySettings;

        /// <summary>
        /// The H264 encoding quality settings for edit video.
        /// </summary>
        [DataMember]
        public H264EncoderConfigurationSettings EditEncodeQualitySettings;

        /// <summary>
        /// Media Quality Levels used for edit streams.
        /// </summary>
        [DataMember]
        public MediaQualityLevels EditMediaQualityLevels;

        /// <summary>
        /// For importing sessions, existing media streams.
        /// </summary>
        [DataMember]
        public MediaStream[] MediaStreams;

        /// <summary>
        /// Record the video bitrate of VSP trimmed media streams.
        /// </summary>
        [DataMember]
        public int VSPVideoBitrate;

        /// <summary>
        /// Event targets to copy public IDs
        /// </summary>
        [DataMember]
        public Guid[] EventTargetsToCopyPublicIDs;

        /// <summary>
        /// Should packaging processes be single-threaded?
        /// </summary>
        [DataMember]
        public bool SingleThreaded;
    }
}
