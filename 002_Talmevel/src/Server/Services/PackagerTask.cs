using System;
using System.Runtime.Serialization;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Class that represents a packager task.
    /// </summary>
    [DataContract]
    public class PackagerTask
    {
        /// <summary>
        /// The session's identifier.
        /// </summary>
        [DataMember]
        public int SessionID;

        /// <summary>
        /// The session's public identifier.
        /// </summary>
        [DataMember]
        public Guid SessionPublicID;

        /// <summary>
        /// Indicates whether the recording is packaged.
        /// </summary>
        [DataMember]
        public bool IsPackaged;

        /// <summary>
        /// The packager event targets.
        /// </summary>
        [DataMember]
        public PackagerEventTarget[] EventTargets;

        /// <summary>
        /// The nullable modification time.
        /// </summary>
        [DataMember]
        public DateTime? ModificationTime;

        /// <summary>
        /// Whether the task failed packaging once before.
        /// </summary>
        [DataMember]
        public bool FailedOnce;

        /// <summary>
        /// The content store arguments.
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArguments;

        /// <summary>
        /// Array of Keynote 6 format versions to ignore
        /// </summary>
        [DataMember]
        public string[] Keynote6IgnoreFileFormatVersions;

        /// <summary>
        /// Whether or not to ignore the Keynote 6 index
        /// </summary>
        [DataMember]
        public bool Keynote6IgnoreBadIndex;
    }
}
