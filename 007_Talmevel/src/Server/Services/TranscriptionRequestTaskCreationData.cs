using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data to transcribe a transcript.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TranscriptionRequestTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// The session public ID is stored next to the database ID so a handler can use either.
        /// </summary>
        public TranscriptionRequestTaskCreationData(int sessionId, Guid sessionPublicId, int affiliationId, int transcriptionRequestId, bool taskTypeRemappingSupported)
            : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
            // The serialized request ID is set only here, so it is always supplied at creation.
            TranscriptionRequestId = transcriptionRequestId;
            // Not passed to the base; this type holds it itself.
            this.SessionPublicId = sessionPublicId;
        }

        /// <summary>
        /// Gets or sets the DB ID of the associated transcription request.
        /// </summary>
        [DataMember]
        public int TranscriptionRequestId { get; set; }

        /// <summary>
        /// Serialized name is SessionPublicId.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }
    }
}
