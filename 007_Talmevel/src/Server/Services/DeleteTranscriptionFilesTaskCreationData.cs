/*
 * Creation data for a task that deletes the files tied to one transcription request. The int
 * session id and the affiliation id go to the session base class, while the request id and the
 * session's public Guid are stored here, so the session is named both ways.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class DeleteTranscriptionFilesTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Passes zero for every id and an empty Guid; the error flag on Obsolete makes any call to
        /// this constructor fail at compile time.
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", error: true)]
        public DeleteTranscriptionFilesTaskCreationData(bool taskTypeRemappingSupported) : this(sessionId: 0, sessionPublicId: default, affiliationId: 0, transcriptionRequestId: 0, taskTypeRemappingSupported: taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// sessionPublicId sits second in the parameter list but is not passed on; the base
        /// receives only the int session id.
        /// </summary>
        public DeleteTranscriptionFilesTaskCreationData(
            int sessionId,
            Guid sessionPublicId,
            int affiliationId,
            int transcriptionRequestId,
            bool taskTypeRemappingSupported
        ) : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
            this.TranscriptionRequestId = transcriptionRequestId;
            this.SessionPublicId = sessionPublicId;
        }

        /// <summary>
        /// Id of TranscriptionRequest to delete associated files for
        /// </summary>
        [DataMember]
        public int TranscriptionRequestId { get; set; }

        /// <summary>
        /// Public Id of Session associated with TranscriptionRequest
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }
    }
}
