namespace Talmevel.UCSWatchFolder
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Describes upload state for a given directory
    /// </summary>
    [DataContract]
    public enum UCSUploadStatus
    {
        /// <summary>
        /// Initial state for a directory where dropping of files may still be in progress
        /// </summary>
        [EnumMember]
        NotReady = 0,

        /// <summary>
        /// Initial state for a directory where dropping files is complete
        /// </summary>
         [EnumMember]
        NotStarted = 1,

        /// <summary>
        /// Attempted an upload and it did not complete
        /// </summary>
        [EnumMember]
        Failed,

        /// <summary>
        /// Repeatedly attempted an upload and exceeded the MaxAttempts threshold
        /// </summary>
        [EnumMember]
        PermaFailed,

        /// <summary>
        /// Upload in progress
        /// </summary>
        [EnumMember]
        InProgress,

        /// <summary>
        /// Upload is complete
        /// </summary>
        [EnumMember]
        Completed,
    }
}
