namespace Talmevel.Recorder.RecorderService
{
    using System;
    using System.Xml.Serialization;

    // The data the recorder web service exchanges (document/literal, namespace http://tempuri.org/). Field names
    // are the service's.

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class MachineInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string IP { get; set; }

        public string Architecture { get; set; }

        public string OSVersion { get; set; }

        public string User { get; set; }

        public DateTime LoginDate { get; set; }
    }

    /// <summary>
    /// Whether the recorder's machine holds a licence to record. Unavailable is the default: a login answer that
    /// says nothing about the licence grants none.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum MachineLicenseStatus
    {
        Unavailable,
        Available,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class LoginResult
    {
        public bool LoginSuccess { get; set; }

        public bool NotAuthenticated { get; set; }

        public bool IsLockedOut { get; set; }

        public bool MissingWriteAccess { get; set; }

        public bool EulaAcceptanceRequired { get; set; }

        public bool RecorderIsSupported { get; set; }

        public string RecorderDownloadUrl { get; set; }

        public string CurrentRecorderVersion { get; set; }

        public bool AllowAdvertisementOfNewClientVersions { get; set; }

        public MachineLicenseStatus LicenseStatus { get; set; }

        public RuntimeConfig RuntimeConfig { get; set; }

        public bool BroadcastEnabled { get; set; }

        public bool UserIsRecorderAdmin { get; set; }

        public bool DesktopDuplicationAllowed { get; set; }

        public long StoredQuotaMax { get; set; }

        /// <summary>
        /// The user's extended login data (user id, server preset, default and sandbox folders) as XML.
        /// </summary>
        public string DataXML { get; set; }

        public int HLSBroadcastSegmentDurationSeconds { get; set; }

        /// <summary>
        /// The lowest Windows recorder version that finalizes recordings through the upload API.
        /// </summary>
        public string UploadApiWindowsRecorderMinVersion { get; set; }

        public string UploadApiRemoteRecorderMinVersion { get; set; }

        public uint UploaderChunkSize { get; set; }

        public string LegacyUploadSendChunkVersion { get; set; }

        public int? RecorderApiRequestTimeoutInSeconds { get; set; }

        public int? RecorderUploadRequestTimeoutInSeconds { get; set; }

        public int? RecorderApiConcurrentRequestCount { get; set; }

        public int? RecorderUploadConcurrentRequestCount { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class RuntimeConfig
    {
        /// <summary>
        /// The server's clock, in UTC seconds.
        /// </summary>
        public double ServerTime { get; set; }

        public bool CanCreateSessionGroups { get; set; }

        /// <summary>
        /// The chunked upload receiver's address.
        /// </summary>
        public string DataReceiverEndpoint { get; set; }

        /// <summary>
        /// The upload API's root address.
        /// </summary>
        public string UploadApiEndpoint { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SimpleDeliveryInfo
    {
        public Guid PublicID { get; set; }

        /// <summary>
        /// Where the delivery is watched, shared and edited on the server.
        /// </summary>
        public string Url { get; set; }

        public string ShareUrl { get; set; }

        public string EditUrl { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SimpleStream
    {
        public Guid PublicID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SimpleSession
    {
        public int ID;

        public Guid publicID;

        public string longName;

        public bool isPackaged;

        public Guid sessionGroupPublicID;

        public string sessionGroupName;

        public bool isBroadcast;

        public bool isStarted;

        public SimpleDeliveryInfo[] deliveries;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SimpleSessionGroup
    {
        public Guid publicID;

        public string shortName;

        public string longName;

        public bool isActive;

        public SimpleSession[] sessions;

        /// <summary>
        /// The folder's page of sessions on the server.
        /// </summary>
        public string listUrl;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class AddSessionGroupResult
    {
        public bool Success { get; set; }

        public string Error { get; set; }

        public Guid PublicId { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum MembershipProviderType
    {
        Talmevel,
        ActiveDirectory,
        GoogleAuth,
        External,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class CourseCastMembershipProvider
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public MembershipProviderType ProviderType { get; set; }

        public string LoginUrl { get; set; }

        /// <summary>
        /// The page an external (bounce) sign-in starts at; empty for providers signed in with a password.
        /// </summary>
        public string BouncePageURL { get; set; }

        public string Description { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum StreamType
    {
        Primary,
        Secondary,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum RecorderType
    {
        Talmevel,
        RemoteRecorder,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class StreamInfo
    {
        public StreamType StreamType { get; set; }

        public string Tag { get; set; }

        public Guid PublicID { get; set; }

        public bool IsBroadcast { get; set; }

        public Talmevel.Shared.MediaFileType MediaFileType { get; set; }

        public DateTime StartTime { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SessionRegInfo
    {
        public Guid sessionGroupID;

        public string sessionName;

        public bool isBroadcast;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class RecordingRegInfoEx
    {
        public SimpleSession session;

        /// <summary>
        /// The streams the server registered for the recording.
        /// </summary>
        public SimpleStream[] streams;

        /// <summary>
        /// Seconds the server clock is ahead of the recorder's.
        /// </summary>
        public double timeOffset;

        public int heartbeatIntervalSecs;
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class ClientInfo
    {
        public RecorderType RecorderType { get; set; }

        public string RecorderVersion { get; set; }

        public string OSVersion { get; set; }

        public string MachineName { get; set; }
    }

    /// <summary>
    /// Where a stream's live broadcast is sent: the server's tunnel endpoint and the key to present there.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class BroadcastChannel
    {
        public string Server { get; set; }

        public int Port { get; set; }

        public Guid AccessKey { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class SimpleTimestamp
    {
        /// <summary>
        /// UTC seconds.
        /// </summary>
        public double Time { get; set; }

        public string Data { get; set; }

        public string UserName { get; set; }

        public DateTime CreationDateTime { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class RecorderBroadcastData
    {
        public SimpleTimestamp[] Questions { get; set; }

        public int ViewerCount { get; set; }
    }
}
