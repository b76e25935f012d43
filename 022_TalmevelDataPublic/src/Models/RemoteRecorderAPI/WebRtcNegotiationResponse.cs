namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    public enum WebRtcConnectOperationType
    {
        /// <summary> Used for older ASP.NET only versions </summary>
        Unknown = 0,

        /// <summary>
        /// Zero stays Unknown, so a default or unset value never reads as Initialize.
        /// </summary>
        Initialize = 1
    }

    public enum WebRtcDisconnectOperationType
    {
        /// <summary> Used for older ASP.NET only versions </summary>
        Unknown = 0,

        /// <summary>
        /// Likewise, an unset value stays Unknown and never means Destroy.
        /// </summary>
        Destroy = 1
    }

    public enum WebRtcEventType
    {
        /// <summary> Used for older ASP.NET only versions </summary>
        Unknown = 0,

        IceCandidate = 1,

        SdpAnswer = 2,

        TemporaryFailure = 3,

        PermanentFailure = 4
    }
}
