namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Type of URL (used when we need to provide support for different type of URLs
    /// we need a different parameter for then Management and Primary Preview
    /// </summary>
    public enum RemoteRecorderURLType : byte
    {
        /// <summary> Management URL </summary>
        Management = 0,
        /// <summary> Primary Preview URL</summary>
        PrimaryPreview = 1,
        /// <summary> Secondary Preview URL</summary>
        SecondaryPreview = 2,
        /// <summary> Support URL</summary>
        Support = 3,
        /// <summary> Secondary Preview URL</summary>
        SecondaryPreview2 = 4,
        /// <summary> Secondary Preview URL</summary>
        SecondaryPreview3 = 5,
        /// <summary> Secondary Preview URL</summary>
        SecondaryPreview4 = 6,
    }

    /// <summary> Types of errors reported by a remote recorder. </summary>
    public enum RemoteRecorderErrorType
    {
        /// <summary> An invalid error type.</summary>
        Invalid = 0,
        /// <summary> General errors. </summary>
        General = 1,
        /// <summary> Errors related to hardware devices. </summary>
        Device = 2,
        /// <summary> Networking related errors. </summary>
        Network = 3,
        /// <summary> Storage or disk errors. </summary>
        Storage = 4
    }

    /// <summary> Severities of errors reported by a remote recorder. </summary>
    public enum RemoteRecorderErrorSeverity
    {
        /// <summary> An invalid error severity.</summary>
        Invalid = 0,
        /// <summary> Critical errors that require user interaction.. </summary>
        Critical = 1,
        /// <summary> Normal error. </summary>
        Error = 2,
        /// <summary> Warning. </summary>
        Warning = 3,
    }
}
