using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Copy Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CopyTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Written into Version on every new instance so that readers can tell which layout created
        /// the data.
        /// </summary>
        private const int CopyTaskTypeRemappingVersion = 1;

        /// <summary>
        /// Creates a default instance of the <see cref="CopyTaskCreationData"/> class
        /// </summary>
        public CopyTaskCreationData() : base(false)
        {
            // Deserialization does not run this constructor, so stored data keeps whatever Version
            // it was written with.
            Version = CopyTaskTypeRemappingVersion;
        }

        /// <summary>
        /// Gets or sets the Version of this type
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the Public ID of the source session.
        /// </summary>
        [DataMember]
        public Guid SourceSessionPublicID { get; set; }

        /// <summary>
        /// Gets or sets the Public ID of the target session.
        /// </summary>
        [DataMember]
        public Guid TargetSessionPublicID { get; set; }

        /// <summary>
        /// Gets or sets a collection of prefix mappings.
        /// (Old & New prefixes on Source & Target sessions, respecively.)
        /// </summary>
        [DataMember]
        public Collection<PrefixMapping> PrefixMappings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a session reprocess is required.
        /// </summary>
        [DataMember]
        public bool ReprocessRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session had podcast encode enabled.
        /// </summary>
        [DataMember]
        public bool PodcastEncodeWasEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the session had tablet encode enabled.
        /// </summary>
        [DataMember]
        public bool TabletEncodeWasEnabled { get; set; }
        /// <summary>
        /// Nullable sub-state; null means none recorded.
        /// </summary>
        [DataMember]
        public CopyServiceTaskSubState? CreateState { get; set; }
        /// <summary>
        /// Maps each old event target to its copy. It may be null until it is filled.
        /// </summary>
        [DataMember]
        public EventTargetData[] EventTargetData { get; set; }

        /// <summary>
        /// Serialized flag; defaults to false.
        /// </summary>
        [DataMember]
        public bool IsDeferredCopy { get; set; }
    }
}
