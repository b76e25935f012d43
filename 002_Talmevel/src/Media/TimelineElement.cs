using System;
using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.Types;

namespace Talmevel.Media
{
    /// <summary>
    /// One element of an encoder task's timeline: the primary stream's audio and video files for a stretch of the
    /// output, its segments, and the secondary streams shown beside it. (Not the project timeline's element of the
    /// object model.)
    /// </summary>
    [DataContract]
    public class TimelineElement
    {
        /// <summary>
        /// The primary stream, and the session it belongs to.
        /// </summary>
        [DataMember]
        public Guid StreamPublicID;

        [DataMember]
        public Guid SessionPublicID;

        /// <summary>
        /// The primary audio's volume is normalized (from its audio histogram) in the encode.
        /// </summary>
        [DataMember]
        public bool NormalizeVolume;

        /// <summary>
        /// The type of the element's media files, and whether the primary stream's lower bitrates were purged.
        /// </summary>
        [DataMember]
        public MediaFileType Type;

        [DataMember]
        public bool PrimaryLowerBitratePurged;

        /// <summary>
        /// Audio and video file names as the task names them; MakeLocal rewrites them to local paths.
        /// </summary>
        [DataMember]
        public string FilenameAudio;

        [DataMember]
        public string FilenameVideo;

        /// <summary>
        /// File name prefix of the primary stream's files (the stream id), used when no file is named.
        /// </summary>
        [DataMember]
        public string FilePrefix;

        /// <summary>
        /// The stretches of the primary stream that make up this element.
        /// </summary>
        [DataMember]
        public DeprecatedSegment[] Segments;

        [DataMember]
        public SecondaryVideoStream[] SecondaryStreams;

        /// <summary>
        /// The local audio and video files, set by MakeLocal; not sent with the task.
        /// </summary>
        public MediaFile FileAudio;

        public MediaFile FileVideo;
    }
}
