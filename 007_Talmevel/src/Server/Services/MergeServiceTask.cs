using System;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Object defining a sessions merge task to be executed by a service.
    /// </summary>
    [ServiceTaskResourceMapping(typeof(MergeServiceTaskSubState), "Merge_SubState_", "f4622532-bc67-4e91-b98a-3a86abfcaee5", "96060A09-77B7-40A1-9551-ADFB00394086")]
    [DataContract]
    public class MergeServiceTask : ServiceTask
    {
        /// <summary>
        /// The PublicId of the source session for the merge operation.
        /// </summary>
        [DataMember]
        public Guid SourceSessionPublicId;
        /// <summary>
        /// The PublicId of the target session for the merge operation.
        /// </summary>
        [DataMember]
        public Guid TargetSessionPublicId;
        /// <summary>
        /// The string naming the original root tree directory of the package.
        /// </summary>
        [DataMember]
        public string OldPrefix;
        /// <summary>
        /// The string naming the destination root tree directory of the package.
        /// </summary>
        [DataMember]
        public string NewPrefix;
        /// <summary>
        /// Content store arguments for the source.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword SourceContentStoreArguments;
        /// <summary>
        /// Content store arguments for the target.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword TargetContentStoreArguments;
    }
}
