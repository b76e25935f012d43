/*
 * Carries the data needed to create a task for a finished upload. The session and affiliation ids
 * go to the session base class, and the upload record's public id is stored here; all are
 * serialized as data members. The obsolete Guid property stays in the contract, but the error flag
 * makes any code that reads or writes it fail to compile.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class CompleteUploadTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Chains to the full constructor with zero ids and an empty Guid, so only the remapping
        /// flag comes from the caller.
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", error: true)]
        public CompleteUploadTaskCreationData(bool taskTypeRemappingSupported) : this(sessionId: 0, affiliationId: 0, sessionUploadPublicId: default, taskTypeRemappingSupported: taskTypeRemappingSupported)
        {
        }

        public CompleteUploadTaskCreationData(
            int sessionId,
            int affiliationId,
            Guid sessionUploadPublicId,
            bool taskTypeRemappingSupported
        ) : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
            this.SessionUploadPublicId = sessionUploadPublicId;
        }

        /// <summary>
        /// PublicId of SessionUpload associated with upload
        /// </summary>
        [DataMember]
        public Guid SessionUploadPublicId { get; set; }

        /// <summary>
        /// PublicId of Session associated with upload
        /// </summary>
        [Obsolete("Use sessionId instead", error: true)]
        [DataMember]
        public Guid SessionPublicId { get; set; }
    }
}
