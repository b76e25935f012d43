using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data to transcribe an audio file by machine transcription and produce a transcript.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MachineTranscription2RequestTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Remapping is always off. StreamId and the options are set after construction.
        /// </summary>
        public MachineTranscription2RequestTaskCreationData(int sessionId, int affiliationId)
            : base(sessionId, affiliationId, false)
        {
        }

        /// <summary>
        /// Gets or sets the DB ID of the stream to transcribe.
        /// </summary>
        [DataMember]
        public int StreamId { get; set; }

        /// <summary>
        /// Serialized; defaults to false.
        /// </summary>
        [DataMember]
        public bool PromoteToCaptions { get; set; }

        /// <summary>
        /// Nullable, so "no associated request" is null rather than 0.
        /// </summary>
        [DataMember]
        public int? TranscriptionRequestId { get; set; }

        /// <summary>
        /// Nullable so that unset can be told apart from an explicit false.
        /// </summary>
        [DataMember]
        public bool? EnableConfidence { get; set; }
    }
}
