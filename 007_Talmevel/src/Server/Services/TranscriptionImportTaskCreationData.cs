using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data to import a transcript.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TranscriptionImportTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Remapping is always off. TranscriptionRequestId is left at 0 until assigned.
        /// </summary>
        public TranscriptionImportTaskCreationData(int sessionId, int affiliationId)
            : base(sessionId, affiliationId, false)
        {
        }

        /// <summary>
        /// Gets or sets the DB ID of the associated transcription request.
        /// </summary>
        [DataMember]
        public int TranscriptionRequestId { get; set; }
    }
}
