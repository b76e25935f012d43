using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Delete Files in Broadcast Directory Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DeleteBroadcastFilesTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Chains with zero IDs, an empty Guid and a null stream list; callers must fill these in
        /// before use.
        /// </summary>
        public DeleteBroadcastFilesTaskCreationData(bool taskTypeRemappingSupported)
            : this(0, 0, default, null, taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// The list is stored as given, not copied, so later changes by the caller show up here.
        /// </summary>
        public DeleteBroadcastFilesTaskCreationData(int sessionId, int affiliationId, Guid sessionPublicId, List<Guid> streamPublicIds, bool taskTypeRemappingSupported) : base(sessionId, affiliationId, taskTypeRemappingSupported)
        {
            // Public ID kept alongside the database session ID passed to the base.
            SessionPublicId = sessionPublicId;
            // May be null, for example when the short constructor is used.
            StreamPublicIds = streamPublicIds;
        }

        /// <summary>
        /// Gets or sets the public ID of the session.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the public IDs of the streams whose broadcast files are deleted.
        /// </summary>
        [DataMember]
        public List<Guid> StreamPublicIds { get; set; }
    }
}
