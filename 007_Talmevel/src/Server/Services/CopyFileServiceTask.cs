using System;
using Talmevel.Storage.ContentStore.Common;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Object defining a file copy task to be executed by a service.
    /// </summary>
    [DataContract]
    public class CopyFileServiceTask : ServiceTask
    {
        /// <summary>
        /// The path to a file to copy from the source.
        /// </summary>
        [DataMember]
        public String SourceFilePath;

        /// <summary>
        /// True if <see cref="SourceFilePath"/> references the source site's config data instead of media.
        /// </summary>
        [DataMember]
        public Boolean SourceIsData;

        /// <summary>
        /// The path to a target file (copy of source).
        /// </summary>
        [DataMember]
        public String TargetFilePath;

        /// <summary>
        /// True if <see cref="TargetFilePath"/> references the target site's config data instead of media.
        /// </summary>
        [DataMember]
        public Boolean TargetIsData;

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
