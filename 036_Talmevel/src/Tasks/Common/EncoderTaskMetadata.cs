using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Talmevel.Server.Services;
using Talmevel.Common.Media;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for the Media Encoder backend task.
    /// </summary>
    [Serializable]
    public class EncoderTaskMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the serialized encoder task.
        /// </summary>
        [DataMember]
        public string EncoderTask { get; set; }

        /// <summary>
        /// Turns the stored text back into an EncoderTask with DataContractSerializer. The result
        /// is null if the stored object is not an EncoderTask, and a null EncoderTask string throws
        /// at GetBytes.
        /// </summary>
        public EncoderTask Convert()
        {
            var serializer = new DataContractSerializer(typeof(EncoderTask));
            // The text must be UTF-8, matching what the static Convert writes.
            using var ms = new MemoryStream(Encoding.UTF8.GetBytes(this.EncoderTask));
            return serializer.ReadObject(ms) as EncoderTask;
        }

        /// <summary>
        /// Writes the task as DataContract XML text. The variable name json does not change the
        /// format.
        /// </summary>
        public static EncoderTaskMetadata Convert(EncoderTask encoderTask)
        {
            using var ms = new MemoryStream();
            var serializer = new DataContractSerializer(typeof(EncoderTask));
            serializer.WriteObject(ms, encoderTask);

            // The stream must be rewound after writing, or the reader would start at the end and
            // return an empty string.
            ms.Position = 0;
            using var sr = new StreamReader(ms, Encoding.UTF8);
            var json = sr.ReadToEnd();
            // Only EncoderTask is set here. The other members keep their initializer defaults, so
            // callers must set FfmpegConfig and the encoder settings themselves.
            return new EncoderTaskMetadata() { EncoderTask = json };
        }        

        /// <summary>
        /// Gets or sets the FFMPEG config to use in encoding and remuxing MP4 source video.
        /// </summary>
        [DataMember]
        public FfmpegConfig FfmpegConfig { get; set; }
        /// <summary>
        /// Gets or sets the H264 encoder settings (CABAC, x264, Hybrid Content/Basic, etc) to use based on the course-level setting in Talmevel Settings
        /// </summary>
        [DataMember]
        public H264EncoderSettings H264EncoderSettings { get; set; }

        /// <summary>
        /// Defaults to 1, which leaves the bitrate unchanged; for example 1.2 would give 20% more.
        /// </summary>
        [DataMember]
        public double BitrateScalarForCabacWithBframes { get; set; } = 1;

        /// <summary>
        /// Defaults to true when the value is not supplied at construction.
        /// </summary>
        [DataMember]
        public bool EnforceColorimetryOnGesTimeline { get; set; } = true;

        /// <summary>
        /// Defaults to true, matching the same default in MediaImportCoreMetadata.
        /// </summary>
        [DataMember]
        public bool UseFfmpegForHlsRemux { get; set; } = true;

        [DataMember]
        public bool UseFragmentedHls { get; set; }
    }
}
