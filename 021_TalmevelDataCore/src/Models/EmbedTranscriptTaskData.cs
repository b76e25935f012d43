/*
 * Carries the inputs for a transcript embedding task: the session and delivery public IDs, the ID
 * of the source video podcast file, its duration and the media file types for the download and
 * streaming podcast variants. Each value lives in a private field marked for serialization, and
 * the public properties only read and write those fields.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Shared;

    [DataContract]
    public class EmbedTranscriptTaskData
    {
        [DataMember]
        private Guid _SessionPublicID;

        [DataMember]
        private Guid _DeliveryPublicID;

        [DataMember]
        private Guid _SourceVideoPodcastFileID;

        /// <summary>
        /// No range check is made, so zero or negative durations are stored as given.
        /// </summary>
        [DataMember]
        private double _Duration;

        /// <summary>
        /// Nullable, so a task can leave either podcast variant without a file type; null here is
        /// distinct from the enum's default member.
        /// </summary>
        [DataMember]
        private MediaFileType? _VideoDownloadPodcastMediaFileType;

        [DataMember]
        private MediaFileType? _VideoStreamingPodcastMediaFileType;

        /// <summary>
        /// Serialized as an empty contract, since the nested class declares no members.
        /// </summary>
        [DataMember]
        private EmbedTranscriptTaskDataExtendedProperties extendedProperties = new EmbedTranscriptTaskDataExtendedProperties();

        public EmbedTranscriptTaskDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public Guid SessionPublicID
        {
            get { return _SessionPublicID; }
            set
            {
                _SessionPublicID = value;
            }
        }

        public Guid DeliveryPublicID
        {
            get { return _DeliveryPublicID; }
            set
            {
                _DeliveryPublicID = value;
            }
        }

        public Guid SourceVideoPodcastFileID
        {
            get { return _SourceVideoPodcastFileID; }
            set
            {
                _SourceVideoPodcastFileID = value;
            }
        }

        public double Duration
        {
            get { return _Duration; }
            set
            {
                _Duration = value;
            }
        }

        public MediaFileType? VideoDownloadPodcastMediaFileType
        {
            get { return _VideoDownloadPodcastMediaFileType; }
            set
            {
                _VideoDownloadPodcastMediaFileType = value;
            }
        }

        public MediaFileType? VideoStreamingPodcastMediaFileType
        {
            get { return _VideoStreamingPodcastMediaFileType; }
            set
            {
                _VideoStreamingPodcastMediaFileType = value;
            }
        }

        [DataContract]
        public class EmbedTranscriptTaskDataExtendedProperties
        {
        }
    }
}
