using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Destroy Session Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DeleteSessionTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Parameterless ctor.  Provided only to allow checked-in golden run for Labs tests
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", true)]
        public DeleteSessionTaskCreationData(bool taskTypeRemappingSupported)
            : base(0, 0, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Constructor for a DeleteSessionTaskCreationData.
        /// </summary>
        /// <param name="sessionPublicId">Public ID of the session to delete.</param>
        /// <param name="affiliationId">Associated university (DB ID).</param>
        /// <param name="contentStoreId">Content store where the session lives (DB ID).</param>
        /// <param name="requestingUserKey">User key of the person issuing the deletion request.</param>
        /// <param name="isErasure">True if this delete request is part of an Erase, false if it's a Delete. Erasures are for GDPR compliance, and just DELETE video, viewer, and stream data wheras Deletes completely delete the session and products.</param>
        /// <param name="taskTypeRemappingSupported">Whether task type remapping is supported.</param>
        public DeleteSessionTaskCreationData(Guid sessionPublicId, int affiliationId, int contentStoreId, string requestingUserKey, bool isErasure, bool taskTypeRemappingSupported)
            : base(-1, affiliationId, taskTypeRemappingSupported)
        {
            // The base receives session ID -1, so the session to delete is identified only by this
            // public ID.
            DeletedSessionPublicId = sessionPublicId;
            // Content store of the deleted session, so it can be found without a session row.
            DeletedSessionContentStoreId = contentStoreId;
            // Stored as a string user key, not a user ID.
            RequestingUserKey = requestingUserKey;
            // Erasure removes video, viewer and stream data only. Delete removes the session and
            // its products.
            IsErasure = isErasure;
        }

        /// <summary>
        /// Gets or sets the public ID of the session to delete.
        /// </summary>
        [DataMember]
        public Guid DeletedSessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the content store where the session lives (DB ID).
        /// </summary>
        [DataMember]
        public int DeletedSessionContentStoreId { get; set; }

        /// <summary>
        /// Gets or sets the user key of the person issuing the deletion request.
        /// </summary>
        [DataMember]
        public string RequestingUserKey { get; set; }

        /// <summary>
        /// Gets or sets if this delete is part of an Erase. Erasures are for GDPR compliance, and just DELETE video, viewer, and stream data wheras Deletes completely delete the session and products.
        /// </summary>
        [DataMember]
        public bool IsErasure { get; set; }
    }
}
