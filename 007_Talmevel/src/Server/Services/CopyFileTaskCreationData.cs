using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Copy File Tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CopyFileTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// The path of the source file.
        /// </summary>
        [DataMember]
        public string SourceFilePath;

        /// <summary>
        /// Whether the source file is data.
        /// </summary>
        [DataMember]
        public bool SourceIsData;

        /// <summary>
        /// The content store of the source file (DB ID).
        /// </summary>
        [DataMember]
        public int SourceContentStoreId;

        /// <summary>
        /// The session of the source file (DB ID).
        /// </summary>
        [DataMember]
        public int SourceSessionId;

        /// <summary>
        /// The path of the target file.
        /// </summary>
        [DataMember]
        public string TargetFilePath;

        /// <summary>
        /// Whether the target file is data.
        /// </summary>
        [DataMember]
        public bool TargetIsData;

        /// <summary>
        /// The content store of the target file (DB ID).
        /// </summary>
        [DataMember]
        public int TargetContentStoreId;

        /// <summary>
        /// Creates a default instance of the <see cref="CopyFileTaskCreationData"/> class
        /// </summary>
        public CopyFileTaskCreationData() : base(false)
        {
        }
    }
}
