/*
 * Carries one transcription request between the task service and the provider code as a data
 * contract, so only the public fields marked DataMember are serialized. The factory reads
 * TranscriptionProvider to choose a client and ProviderUserKey for several of them. The extension
 * methods change the status, error and timestamp fields. UpdateTranscriptionRequest then posts the
 * whole object as a JSON body, so every field travels on each update.
 */
using System;
using System.Runtime.Serialization;

using Talmevel.Data;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Describes a transcription request exchanged with the task service.
    /// </summary>
    [DataContract]
    public class TranscriptionRequestInfo
    {
        [DataMember]
        public Guid PublicId;

        [DataMember]
        public int? AffiliationId;

        [DataMember]
        public string AffiliationName;

        [DataMember]
        public Guid? RequesterId;

        [DataMember]
        public string RequesterUserName;

        [DataMember]
        public Guid StreamId;

        [DataMember]
        public string StreamName;

        /// <summary>
        /// UpdateTranscriptionRequest sets TimeSpanSerializer on the request before it adds this
        /// object as the JSON body, so this TimeSpan goes through that serializer.
        /// </summary>
        [DataMember]
        public TimeSpan Length;

        /// <summary>
        /// The factory switches on this value, and a value that no case lists makes it throw
        /// NotSupportedException.
        /// </summary>
        [DataMember]
        public TranscriptionProviderType TranscriptionProvider;

        /// <summary>
        /// When a request is marked Requested, this field and LastProviderUpdateTime come from one
        /// UtcNow reading, so the two match exactly. The Ready and Received helpers stamp
        /// TranscriptReadyTime and TranscriptReceivedTime the same way.
        /// </summary>
        [DataMember]
        public DateTime? RequestSentTime;

        [DataMember]
        public DateTime? TranscriptReadyTime;

        [DataMember]
        public DateTime? TranscriptReceivedTime;

        [DataMember]
        public string TranscriptFilename;

        [DataMember]
        public DateTime? LastProviderUpdateTime;

        /// <summary>
        /// The failure helper changes this field together with StatusInfo and ErrorType. The
        /// NoAudio helper sets ErrorType to NoAudioOrVideo.
        /// </summary>
        [DataMember]
        public TranscriptionStatus Status;

        [DataMember]
        public string StatusInfo;

        [DataMember]
        public TranscriptionErrorType? ErrorType;

        [DataMember]
        public double? PercentComplete;

        [DataMember]
        public bool IsBilled;

        [DataMember]
        public ContentLanguage? Language;

        [DataMember]
        public string ProviderData;

        [DataMember]
        public int? TranscriptionProviderInstanceId;

        [DataMember]
        public string RemoteFolderName;

        [DataMember]
        public bool IsEditedMedia;

        [DataMember]
        public Guid? TranscriptionSessionId;

        [DataMember]
        public bool UseVideo;

        [DataMember]
        public string TranscriptionVideoFileName;

        [DataMember]
        public bool? DeleteExisting;

        [DataMember]
        public Guid SessionId;

        [DataMember]
        public string SessionName;

        [DataMember]
        public string ProviderUsername;

        [DataMember]
        public string ProviderPassword;

        [DataMember]
        public string ProviderUrl;

        /// <summary>
        /// The factory passes this as the user key to every production job profile and to the ASR
        /// test profile.
        /// </summary>
        [DataMember]
        public string ProviderUserKey;

        [DataMember]
        public string ProviderPrivateKey;

        [DataMember]
        public bool ProviderIsWhiteLabel;

        [DataMember]
        public TranscriptionCredentialType ProviderCredentialType;

        [DataMember]
        public bool ProviderCallbacksEnabled;

        [DataMember]
        public string CallbackBaseUrl;

        [DataMember]
        public string SessionOwner;

        [DataMember]
        public string SessionStartTime;

        [DataMember]
        public string SessionViewerLink;

        [DataMember]
        public Guid? UpdatingJobId;
    }
}
