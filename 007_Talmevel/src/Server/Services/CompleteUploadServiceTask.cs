using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task where the UploadID argument refers to the ID of a completed SessionUploadT.
    /// Not all members will be populated when passed into the public API (the properties accessed by the CompleteUploadAction) because UploadUser
    /// and UploadSession may not have been committed yet.  The task will be recreated with all fields populated in CompleteViaJob (called by the active task consumer
    /// after committing).
    /// </summary>
    [DataContract]
    public class CompleteUploadServiceTask : ServiceTask
    {
        /// <summary>
        /// public ID of the user the upload is associated with
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// The UploadPublicId of the upload.
        /// </summary>
        [DataMember]
        public Guid UploadPublicId { get; set; }

        /// <summary>
        /// The SessionPublicId of the session created on upload completion.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }
    }
}
