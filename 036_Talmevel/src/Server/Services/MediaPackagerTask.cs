/*
 * Extends the shared PackagerTask contract with the settings a media packaging job needs: the edit
 * stream type, viewer and edit quality levels, H.264 encoder settings for each encode, the media
 * streams, and switches for threading, timeline math, fragmented HLS and ffmpeg remuxing. Every
 * field and property is a DataMember, so all of them travel with the serialized task.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Common.Media;
using Talmevel.Media;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class MediaPackagerTask : PackagerTask
    {
        [DataMember]
        public MediaFileType EditStreamType;

        /// <summary>
        /// Marked obsolete with error set, so any code that references it fails to compile, yet it
        /// is still a DataMember that a serializer can read and write.
        /// </summary>
        [Obsolete("Member has been fully deprecated. Do not use.", error: true)]
        [DataMember]
        public MediaFileType EditStreamLegacyType;

        [DataMember]
        public MediaQualityLevels ViewerMediaQualityLevels;

        [DataMember]
        public H264EncoderConfigurationSettings VideoEncodeQualitySettings;

        [DataMember]
        public H264EncoderConfigurationSettings EditEncodeQualitySettings;

        [DataMember]
        public MediaQualityLevels EditMediaQualityLevels;

        [DataMember]
        public MediaStream[] MediaStreams;

        [DataMember]
        public int VSPVideoBitrate;

        [DataMember]
        public Guid[] EventTargetsToCopyPublicIDs;

        [DataMember]
        public bool SingleThreaded;

        [DataMember]
        public bool UseCompositionTimelineMathV2;

        [DataMember]
        public double ThumbnailImageQuality;

        [DataMember]
        public bool UseFragmentedHls { get; set; }

        [DataMember]
        public FfmpegConfig FfmpegConfig { get; set; }

        /// <summary>
        /// The initializer makes this true only for instances created with new;
        /// DataContractSerializer does not run field initializers, so a message without this member
        /// deserializes as false.
        /// </summary>
        [DataMember]
        public bool UseFfmpegForHlsRemux = true;
    }
}
