using System.Runtime.Serialization;

using Talmevel.Server.Services;
using Talmevel.Tasks.Common;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Defines metadata being passed to the human transcription service
    /// </summary>
    public class HumanTranscriptionCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// The transcription request that is being requested
        /// </summary>
        [DataMember]
        public TranscriptionRequestInfo Request { get; set; }

        /// <value>Flag for whether the Transcription Service is currently accepting new requests</value>
        [DataMember]
        public bool IsTranscriptionEnabled { get; set; }

        /// <value>Length of the audio file (null if we don't have a valid extension to get media length from)</value>
        [DataMember]
        public double? AudioFileLength { get; set; }

        /// <value>The arguments to use to access the stream content</value>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments { get; set; }

        /// <value>THe download url for the media</value>
        [DataMember]
        public string MediaDownloadUrl { get; set; }
    }
}
