using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Merge Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class MergeTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Only the base is set here. Source, target, prefixes and state are all assigned after
        /// construction.
        /// </summary>
        public MergeTaskCreationData(bool taskTypeRemappingSupported)
            : base(taskTypeRemappingSupported)
        {
        }

        /// <summary>
        /// Gets or sets the Public ID of the source session.
        /// </summary>
        [DataMember]
        public Guid SourceSessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the stream prefix (old) on the source session.
        /// </summary>
        [DataMember]
        public string SourceStreamPrefix { get; set; }

        /// <summary>
        /// Gets or sets the Public ID of the target session.
        /// </summary>
        [DataMember]
        public Guid TargetSessionPublicId { get; set; }

        /// <summary>
        /// Gets or sets the stream prefix (new) on the target session.
        /// </summary>
        [DataMember]
        public string TargetStreamPrefix { get; set; }
        /// <summary>
        /// Nullable sub-state; null means none has been recorded.
        /// </summary>
        [DataMember]
        public MergeServiceTaskSubState? CreateState { get; set; }
    }
}
