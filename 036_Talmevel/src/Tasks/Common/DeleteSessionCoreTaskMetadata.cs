using Talmevel.Common;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Metadata for deleting a session. It has no constructor, so both members are filled by object
    /// initializer or by deserialization.
    /// </summary>
    [Serializable]
    public class DeleteSessionCoreTaskMetadata : BackendTaskMetadata
    {
        /// <summary>
        /// Gets or sets the session id to delete.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// Content store arguments that locate the session's stored files.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArgs { get; set; }
    }
}
