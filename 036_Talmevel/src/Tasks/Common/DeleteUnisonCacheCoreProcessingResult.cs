using System;
using System.Runtime.Serialization;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Processing result for the Delete Unison Cache Backend Task.
    /// </summary>
    [Serializable]
    public class DeleteUnisonCacheCoreProcessingResult : BackendTaskProcessingResult
    {
        /// <summary>
        /// Gets or sets the number of bytes deleted.
        /// </summary>
        [DataMember]
        public long BytesDeleted { get; set; }

        /// <summary>
        /// Gets or sets the number of files deleted.
        /// </summary>
        public int FilesDeleted { get; set; }
    }
}
