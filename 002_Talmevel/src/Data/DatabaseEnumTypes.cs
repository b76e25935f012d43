/*
 * Declares the integer-backed enumerations for support areas, roles, permissions, processing
 * states, captions, contracts, retention rules and transcription, plus a category and severity
 * pair in the LoggerLib namespace. No member has any behavior, so its integer value is its whole
 * identity. Explicit numbers pin most values, so reordering members is harmless but changing a
 * number changes what every existing numeric value means. A member without a number takes the
 * previous value plus one. Many settings enums attach display text through EnumDescription. Where
 * an enum's lowest member is not 0, its default value names no member, so Enum.IsDefined is needed
 * to tell an unset value from a real one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data {
    /// <summary>
    /// Values run 0 to 25 with no gaps, and None = 0 is what an unassigned field holds.
    /// </summary>
    public enum MinorSupportArea {
        None = 0,
        Branding = 1,
        ContractUsage = 2,
        CreateSite = 3,
        Licenses = 4,
        IdentityProviders = 5,
        RemoteRecorders = 6,
        Settings = 7,
        Status = 8,
        Transcription = 9,
        Usage = 10,
        Users = 11,
        Support = 12,
        Cookies = 13,
        BasicRecording = 14,
        RecorderConfig = 15,
        RecordingStatus = 16,
        PowerPointConnectionFailure = 17,
        Sharing = 18,
        Safari = 19,
        Bookmarks = 20,
        Comments = 21,
        Notes = 22,
        Questions = 23,
        SecureBrowsers = 24,
        Chrome = 25
    };

    /// <summary>
    /// Runs 0 to 10 without gaps, and None = 0 is the zero default, so an unset major area reads as
    /// None rather than as Admin.
    /// </summary>
    public enum MajorSupportArea {
        None = 0,
        Admin = 1,
        Editor = 2,
        Folders = 3,
        Groups = 4,
        Login = 5,
        Recorder = 6,
        Settings = 7,
        Upload = 8,
        Viewer = 9,
        Silverlight = 10
    }
}

namespace Talmevel.LoggerLib {
    /// <summary>
    /// Metric is 0, so a zero-initialized Category reads as Metric, not Default; Default has to be
    /// set explicitly.
    /// </summary>
    public enum Category {
        Metric = 0,
        Default = 1
    }

    /// <summary>
    /// Numeric order is not severity order: Verbose (3) is above Error (2), so a check such as
    /// severity &gt;= Severity.Warning also admits Verbose.
    /// </summary>
    public enum Severity {
        Info = 0,
        Warning = 1,
        Error = 2,
        Verbose = 3
    }
}


namespace Talmevel.Data {
    /// <summary>
    /// Starts at 1, so default(AclRoleType) is 0, which names no role; Enum.IsDefined returns false
    /// for it and ToString() yields the bare number.
    /// </summary>
    public enum AclRoleType {
        Viewer = 1,
        Creator = 2,
        Admin = 3,
        Videographer = 4,
        Service = 5,
        Publisher = 6,
        DirectViewerOnly = 7,
        DepartmentAdmin = 8
    }

    /// <summary>
    /// Skips 4 and has no 0 member; a cast such as (GroupType)4 still succeeds but matches no name,
    /// so a switch over this type needs a default branch.
    /// </summary>
    public enum GroupType {
        ActiveDirectory = 1,
        SsoGroup = 2,
        Internal = 3,
        AllUsersGroup = 5,
        PublicGroup = 6,
    }

    /// <summary>
    /// Each member carries display text through EnumDescription that can differ from its name, as
    /// with AdminsAndVideographers shown as Admins &amp; Videographers. Creators = 0 is the zero
    /// default.
    /// </summary>
    public enum QuestionListCreationPermissions {
        [Shared.DescriptiveEnum.EnumDescription("Creators")]
        Creators = 0,
        [Shared.DescriptiveEnum.EnumDescription("Admins & Videographers")]
        AdminsAndVideographers = 1,
        [Shared.DescriptiveEnum.EnumDescription("Admins")]
        Admins = 2,
        [Shared.DescriptiveEnum.EnumDescription("Nobody")]
        Nobody = 3
    }

    /// <summary>
    /// The zero default is the broadest group in the display text. Admins is 1 and SuperAdmins is
    /// 2, the reverse of ErasurePermissions, so values must not be cast between the two enums.
    /// </summary>
    public enum SessionReprocessingPermissions {
        [Shared.DescriptiveEnum.EnumDescription("Admins, creators & videographers")]
        CreatorsAdminsAndVideographer = 0,
        [Shared.DescriptiveEnum.EnumDescription("Admins only")]
        Admins = 1,
        [Shared.DescriptiveEnum.EnumDescription("Super admins (hosted) only")]
        SuperAdmins = 2
    }
    
    /// <summary>
    /// Has no explicit numbers, so None is 0 and Admin is 1; inserting a member above Admin would
    /// renumber it.
    /// </summary>
    public enum AllFoldersVisibleRole {
        [Shared.DescriptiveEnum.EnumDescription("Nobody")]
        None,
        [Shared.DescriptiveEnum.EnumDescription("Admin")]
        Admin
    }

    /// <summary>
    /// Only the first two members are numbered: Nobody follows AdminsOnly = 1 and becomes 2, and
    /// CreatorsNotDropboxUsers becomes 3. Inserting a member before them would shift both values.
    /// </summary>
    public enum BuiltInGroupSharePermissions {
        [Shared.DescriptiveEnum.EnumDescription("Admins, Creators, and Students with Assignment Folders")]
        Creators = 0,
        [Shared.DescriptiveEnum.EnumDescription("Admins only")]
        AdminsOnly = 1,
        [Shared.DescriptiveEnum.EnumDescription("Nobody")]
        Nobody,
        [Shared.DescriptiveEnum.EnumDescription("Admins & Creators")]
        CreatorsNotDropboxUsers
    }

    /// <summary>
    /// Nobody takes the implicit value 2, one past AdminsOnly.
    /// </summary>
    public enum GroupManagementPermissions {
        [Shared.DescriptiveEnum.EnumDescription("Admins & Creators")]
        Creators = 0,
        [Shared.DescriptiveEnum.EnumDescription("Admins only")]
        AdminsOnly = 1,
        [Shared.DescriptiveEnum.EnumDescription("Nobody")]
        Nobody
    }
    
    /// <summary>
    /// Admins = 0 is the zero default, and ACL = 2 is paired with the display text Remote Recorder
    /// Administrators.
    /// </summary>
    public enum RemoteRecorderNotificationRecpient {
        [Shared.DescriptiveEnum.EnumDescription("Site Administrators")]
        Admins = 0,
        [Shared.DescriptiveEnum.EnumDescription("Mailing List")]
        MailingList = 1,
        [Shared.DescriptiveEnum.EnumDescription("Remote Recorder Administrators")]
        ACL = 2
    }

    /// <summary>
    /// Disallow is 0, so an unset policy reads as disallowing offline viewing.
    /// </summary>
    public enum MobileOfflineViewingPolicy {
        [Shared.DescriptiveEnum.EnumDescription("Disallow")]
        Disallow = 0,
        [Shared.DescriptiveEnum.EnumDescription("Based on session or folder download settings")]
        FollowDeliveryDownloadSettings = 1,
        [Shared.DescriptiveEnum.EnumDescription("Allow for all sessions")]
        AllowAllSessions = 2
    }

    /// <summary>
    /// Null = 0 is the zero default. Questions = 14 is marked Obsolete without the error flag, so
    /// code that names it still builds with a warning, and the value 14 still casts and parses.
    /// OcrOutput continues at 15.
    /// </summary>
    public enum EventTargetType
    {
        Null = 0,
        PowerPoint = 1,
        ObjectVideo = 2,
        VirtualVideo = 3,
        Notes = 4,
        TagSet = 5,
        Transcript = 6,
        PDF = 7,
        MachineTranscript = 8,
        VideoThumbnail = 9,
        Primary = 10,
        UserCreatedTranscript = 11,
        Comments = 12,
        Bookmarks = 13,
        [Obsolete]
        Questions = 14,
        OcrOutput = 15
    }

    /// <summary>
    /// Unprocessed = 0 is what a zero-initialized value reads as. A check for equality with
    /// Processed does not match ProcessedWithFailure.
    /// </summary>
    public enum LogProcessResult
    {
        Unprocessed     = 0,
        Processed       = 1,
        ProcessedWithFailure = 2,
    }

    /// <summary>
    /// Type of server log
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Runs 0 to 4, so an unset log type reads as IISLog.
        /// </summary>
        IISLog = 0,
        AkamaiLog = 1,
        WMSLog = 2,
        CloudFrontRTMPLog = 3,
        CloudFrontHTTPLog = 4
    }

    /// <summary>
    /// NoAccessNoJob = 0 is the state a zero-initialized value starts in.
    /// </summary>
    public enum TabletEncodeState {
        NoAccessNoJob = 0,
        JobAwaitingQueueing = 1,
        JobQueued = 2,
        JobFailed = 3
    }

    /// <summary>
    /// Obsolete here has no error flag, so code naming members 0 to 5 still builds with a warning.
    /// SSFEncodePurged (6) and WMVEncodePurged (7) are the only unmarked members.
    /// </summary>
    public enum ViewerEncodeAttributes
    {
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        WaitingForData = 0,
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        Encoding = 1, 
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        Transferring = 2, 
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        EncodingFailure = 3, 
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        Complete = 4, 
        [Obsolete("Invalid. Only for use with parsing legacy values")]
        PermanentFailure = 5,
        SSFEncodePurged = 6,
        WMVEncodePurged = 7
    }

    /// <summary>
    /// Process State of a background task
    /// </summary>
    public enum TaskState
    {
        /// @brief The file as yet has no data available.
        WaitingForData = 1,
        /// @brief Superseded by WaitingForData in ver2.4
        Unprocessed = 0,
        /// @brief Still pulling video from the rec server.
        PullingDataFromServer = 8, 
        /// @brief The system is running the stages of processing.
        Processing = 2, 
        /// @brief Transferring rendered files to Microsoft Windows Media Services
        Transferring = 3, 
        /// @brief Temporary failure occured - task has been requeued.
        Failure = 4, 
        /// @brief Task has successfully processed the file.
        Complete = 5, 
        /// @brief The rec server has deleted the file - it's marked for cleanup.
        Delete = 6,
        /// @brief Permanent failure - no more encoding attempts will be made.
        PermanentFailure = 7,
        /// @brief Processing cancelled by admin
        Cancelled = 9
    }

    /// <summary>
    /// NoCaptions = 0 is what an unset state reads as.
    /// </summary>
    public enum DeliveryCaptionsState {
        NoCaptions = 0,
        StaleCaptions = 1,
        VideoPodcastEmbeddedCaptionsOnly = 2,
    }

    /// <summary>
    /// None = 0 is the zero default, and Full, Mini and Nav take 1 to 3.
    /// </summary>
    public enum EmbeddedView {
        None = 0,
        Full = 1,
        Mini = 2,
        Nav = 3
    }

    /// <summary>
    /// Numbers rise 0, 1, 2 from Creator to SuperAdmin. CrossNetworkAccessRuleCopyMoveRole has the
    /// same display texts but uses 10, 20 and 30, so a plain cast does not map one enum onto the
    /// other.
    /// </summary>
    public enum BulkOperationRole {
        [Shared.DescriptiveEnum.EnumDescription("Creators")]
        Creator = 0,
        [Shared.DescriptiveEnum.EnumDescription("Any admin")]
        Admin = 1,
        [Shared.DescriptiveEnum.EnumDescription("Built-in admin only")]
        SuperAdmin = 2
    }

    /// <summary>
    /// Nobody = 0 is shown as Disabled and is the zero default, so an unset value reads as
    /// Disabled. SuperAdmins is 1 and Admins is 2 here, unlike SessionReprocessingPermissions.
    /// </summary>
    public enum ErasurePermissions {
        [Shared.DescriptiveEnum.EnumDescription("Disabled")]
        Nobody = 0,
        [Shared.DescriptiveEnum.EnumDescription("Super admins (hosted) only")]
        SuperAdmins = 1,
        [Shared.DescriptiveEnum.EnumDescription("Admins only")]
        Admins = 2
    }

    /// <summary>
    /// LightOnDark = 0 is the zero default.
    /// </summary>
    public enum CaptionColors {
        LightOnDark = 0,
        DarkOnLight = 1,
        LightWithShadow = 2
    }

    public enum CaptionPlacement {
        Docked = 0,
        Overlay = 1
    }

    /// <summary>
    /// Members carry 24 and 36 instead of 0 and 1, so (int)CaptionSize.Large yields 36 directly.
    /// default(CaptionSize) is 0, which is neither member.
    /// </summary>
    public enum CaptionSize {
        Regular = 24,
        Large = 36
    }

    public enum ContractSalesOpsStatus {
        InProgress = 0,
        Completed = 1,
        Canceled = 2
    }

    /// <summary>
    /// CloudUnspecified = 0 is the zero default, so a location that was never set reads as cloud
    /// rather than CustomerDeployed (1).
    /// </summary>
    public enum ContractServerLocation {
        [Shared.DescriptiveEnum.EnumDescription("Cloud Unspecified")]
        CloudUnspecified = 0,
        [Shared.DescriptiveEnum.EnumDescription("Customer Deployed")]
        CustomerDeployed = 1,
        [Shared.DescriptiveEnum.EnumDescription("Cloud North America")]
        CloudNorthAmerica = 2,
        [Shared.DescriptiveEnum.EnumDescription("Cloud Europe")]
        CloudEurope = 3,
        [Shared.DescriptiveEnum.EnumDescription("Cloud Asia Pacific")]
        CloudAsiaPacific = 4,
        [Shared.DescriptiveEnum.EnumDescription("Cloud Canada")]
        CloudCanada = 5
    }

    public enum ContractType {
        Production = 0,
        Trial = 1
    }

    /// <summary>
    /// Unknown = 0 and Success = 1, so a zero-initialized result is not a success. Exception (9) is
    /// kept separate from the specific failure codes 2 to 8.
    /// </summary>
    public enum CreateAffiliationResult {
        Unknown = 0,
        Success = 1,
        InvalidName = 2,
        InvalidContractId = 3,
        AffiliationNameNotAvailable = 4,
        ContractUsedForDifferentAffiliation = 5,
        InvalidContractState = 6,
        AffiliationCreationFailed = 7,
        BuiltinUserCreationFailed = 8,
        Exception = 9
    }

    /// <summary>
    /// Steps of 10 leave room between members. The default 0 names no member, so Enum.IsDefined
    /// returns false on an unset value.
    /// </summary>
    public enum CrossNetworkAccessRuleCopyMoveRole {
        [Shared.DescriptiveEnum.EnumDescription("Creators")]
        Creator = 10,
        [Shared.DescriptiveEnum.EnumDescription("Any admin")]
        Admin = 20,
        [Shared.DescriptiveEnum.EnumDescription("Built-in admin only")]
        SuperAdmin = 30
    }

    /// <summary>
    /// Display text widens with each step of 10, from No one (10) to All users with access (50). 0
    /// names no member, so an unset value is not Nobody.
    /// </summary>
    public enum DownloadAuthorizationGroup {
        [Shared.DescriptiveEnum.EnumDescription("No one")]
        Nobody = 10,
        [Shared.DescriptiveEnum.EnumDescription("Admins only")]
        Admins = 20,
        [Shared.DescriptiveEnum.EnumDescription("Admins, videographers and creator only")]
        WriteAccess = 30,
        [Shared.DescriptiveEnum.EnumDescription("Authenticated users with access")]
        AuthenticatedWithAccess = 40,
        [Shared.DescriptiveEnum.EnumDescription("All users with access")]
        AllWithAccess = 50
    }

    /// <summary>
    /// None = 0 is the zero default, so an unset value means no oEmbed annotation.
    /// </summary>
    public enum EnableOEmbedTagsInViewer {
        [Shared.DescriptiveEnum.EnumDescription("Do not annotate viewer pages with oEmbed tags")]
        None = 0,
        [Shared.DescriptiveEnum.EnumDescription("Enable oEmbed metadata link for public sessions only")]
        PublicOnly = 1,
        [Shared.DescriptiveEnum.EnumDescription("Enable oEmbed metadata link for all sessions")]
        All = 2
    }

    public enum IndustryType {
        Unknown = 0,
        Education = 1,
        Corporate = 2,
        Healthcare = 3,
        NonProfit = 4,
        Government = 5
    }

    /// <summary>
    /// Home = 0 is the zero default landing page.
    /// </summary>
    public enum LandingPages {
        [Shared.DescriptiveEnum.EnumDescription("Home")]
        Home = 0,
        [Shared.DescriptiveEnum.EnumDescription("Everything")]
        Everything = 1,
        [Shared.DescriptiveEnum.EnumDescription("Shared with Me")]
        SharedWithMe = 2,
        [Shared.DescriptiveEnum.EnumDescription("My Folder")]
        MyFolder = 3
    }

    public enum MBRBitrate {
        Auto = 0,
        Medium = 1,
        High = 2
    }

    /// <summary>
    /// Has a single member, IPWhiteList = 0, which is also the zero default.
    /// </summary>
    public enum NetworkAccessRuleType {
        IPWhiteList = 0
    }

    public enum OptimizationProviders {
        Kollective = 0,
        Hive = 1
    }

    /// <summary>
    /// WaitingForData = 0 is the zero default. PackagingFailure (2) and PermanentFailure (4) are
    /// distinct values.
    /// </summary>
    public enum PackagerState {
        WaitingForData = 0,
        Packaging = 1,
        PackagingFailure = 2,
        Complete = 3,
        PermanentFailure = 4
    }

    /// <summary>
    /// Zero-based, so an unset error reads as OutOfOrderUploadChunk.
    /// </summary>
    public enum TalmevelHeaderError {
        OutOfOrderUploadChunk = 0,
        FileError = 1,
        MalformedChecksum = 2,
        NoFolderFound = 3,
        FailedToAddSession = 4,
        DeliveryNotAvailableAtThisTime = 5
    }

    /// <summary>
    /// Unknown = 0 is the zero default, so an unset modifier does not read as Base.
    /// </summary>
    public enum QuotaModifierType {
        Unknown = 0,
        Base = 1,
        Referral = 2,
        ReferralRollover = 3,
        Purchased = 4
    }

    /// <summary>
    /// Starts at 1, so 0 names neither quota type.
    /// </summary>
    public enum QuotaType {
        Delivered = 1,
        Stored = 2
    }

    /// <summary>
    /// Delete = 0 is the zero default, so an unset action reads as Delete rather than Hide or
    /// Erasure.
    /// </summary>
    public enum RetentionPolicyRuleActionType {
        Delete = 0,
        Hide = 1,
        Erasure = 2
    }

    /// <summary>
    /// Normal = 0 is the zero default, and the three Default members take 1 to 3.
    /// </summary>
    public enum RetentionPolicyRuleGroupType {
        Normal = 0,
        DefaultRetainIndefinitely = 1,
        DefaultDeleteOnCreation = 2,
        DefaultDeleteOnLastViewed = 3
    }

    /// <summary>
    /// LastViewedDate = 0 is the metric that an unset value reads as.
    /// </summary>
    public enum RetentionPolicyRuleMetricType {
        LastViewedDate = 0,
        CreationDate = 1,
        ModifiedDate = 2,
        HiddenDate = 3
    }

    /// <summary>
    /// Levels step by 10 from None = 0 to 30, so a value between steps, such as 15, casts but
    /// matches no name.
    /// </summary>
    public enum ServiceContractLevel {
        None = 0,
        Cypress = 10,
        Jade = 20,
        Emerald = 30
    }

    /// <summary>
    /// Contributors = 0 is the zero default scope.
    /// </summary>
    public enum SessionEmailScope {
        [Shared.DescriptiveEnum.EnumDescription("Contributors only")]
        Contributors = 0,
        [Shared.DescriptiveEnum.EnumDescription("Contributors, or creators if no contributors")]
        ContributorsOrCreators = 1,
        [Shared.DescriptiveEnum.EnumDescription("Both contributors and creators")]
        ContributorsAndCreators = 2
    }

    /// <summary>
    /// Numbers follow the display text from narrowest to widest reach: Creator = 0 limits access to
    /// the folder creator, and Public = 4 needs no sign-in. An unset value reads as Creator.
    /// </summary>
    public enum SessionGroupDefaultShareSetting {
        [Shared.DescriptiveEnum.EnumDescription("The folder creator can view or edit sessions in the folder.")]
        Creator = 0,
        [Shared.DescriptiveEnum.EnumDescription("Unlisted, anyone at your organization who has the link can access sessions within the folder.")]
        AnyoneInOrganizationWithLink = 1,
        [Shared.DescriptiveEnum.EnumDescription("Anyone at your organization can find and access sessions within the folder.")]
        AnyoneInOrganization = 2,
        [Shared.DescriptiveEnum.EnumDescription("Unlisted, anyone who has the link can access sessions within the folder. No sign-in required.")]
        AnyoneWithLink = 3,
        [Shared.DescriptiveEnum.EnumDescription("Anyone on the internet can find and access sessions within the folder. No sign-in required.")]
        Public = 4
    }

    public enum SharingConnectionType {
        Pending = 0,
        Active = 1
    }

    /// <summary>
    /// None = 0 is the zero default. NoAudio (4) sits after Error (3) as its own status.
    /// </summary>
    public enum SmartSearchStatus {
        None = 0,
        Requested = 1,
        Active = 2,
        Error = 3,
        NoAudio = 4
    }

    /// <summary>
    /// Null = 0 is the zero default, as in EventTargetType.
    /// </summary>
    public enum StreamType {
        Null = 0,
        Archival = 1,
        Streaming = 2,
        Virtual = 3,
        Image = 4
    }

    /// <summary>
    /// None is 4, not 0, so default(TranscriptionCredentialType) names no member, and an unset
    /// field does not read as None.
    /// </summary>
    public enum TranscriptionCredentialType {
        UsernamePassword = 1,
        PrivateKey = 2,
        UserKey = 3,
        None = 4
    }

    /// <summary>
    /// Runs 0 to 42 without gaps. Most names end in _RequestSent, _RequestNotSent or _Unknown,
    /// which records in the name whether a request had gone out when the error arose.
    /// </summary>
    public enum TranscriptionErrorType {
        SessionDeleted_RequestSent = 0,
        CannotGenerateAudioFile_RequestNotSent = 1,
        NoAccountInfo_RequestNotSent = 2,
        NoMediaUrl_RequestNotSent = 3,
        NoTranscriptUrl_RequestSent = 4,
        TranscriptParseError_RequestSent = 5,
        ImportError_RequestSent = 6,
        AutomaticSyncStatusUpdate_RequestSent = 7,
        Cielo24NoTaskFound_RequestSent = 8,
        Cielo24TaskFailed_RequestSent = 9,
        Cielo24ErrorReturned_Unknown = 10,
        NotEnoughMoney_RequestNotSent = 11,
        Cielo24JobMissingTasks_RequestSent = 12,
        ManualForcedFailure_RequestSent = 13,
        ManualForcedFailure_RequestNotSent = 14,
        MediaSpeechFactory_FailedToGetResults = 15,
        MediaSpeechFactory_MissingResults = 16,
        MediaSpeechFactory_FailedToGetStatus = 17,
        MediaSpeechFactory_UnexpectedJobCount = 18,
        MediaSpeechFactory_FailedToQueueJob = 19,
        MediaSpeechFactory_BadNewJobId = 20,
        MediaSpeechFactory_LoginFailed = 21,
        ThreePlayMediaTaskFailed_RequestSent = 22,
        ThreePlayMediaErrorReturned_Unknown = 23,
        ThreePlayMediaErrorInternal_InvalidFileID_RequestSent = 24,
        ThreePlayMediaErrorReturned_InvalidFileID_Unknown = 25,
        ThreePlayMediaErrorReturned_InvalidStatusInfo_RequestSent = 26,
        ImportProvider_UploadError = 27,
        AutomaticSync_ErrorFileFound = 28,
        AutomaticSync_TestProviderCalled = 29,
        RevErrorReturned_Unknown = 30,
        RevTaskFailed_RequestSent = 31,
        VerbitAiJobFailed_RequestSent = 32,
        VerbitAiErrorReturned_Unknown = 33,
        ProviderJobDeleted_RequestSent = 34,
        NoTimelineGenerated_RequestNotSent = 35,
        NoTranscriptionTimelineUrl_RequestSent = 36,
        CannotGenerateVideo_RequestNotSent = 37,
        FinishMediaError_RequestNotSent = 38,
        JobSystemFailed_TaskTooOld_Unknown = 39,
        AIMediaErrorReturned_Unknown = 40,
        AIMediaError_JobFailed = 41,
        ZoomTranscriptionImport_TimedOut_RequestSent = 42
    }

    /// <summary>
    /// Values are not contiguous: 2, 3, 4, 8 and 11 name no provider, so casting those numbers
    /// yields an unnamed value.
    /// </summary>
    public enum TranscriptionProviderType {
        DummyProvider = 0,
        Import = 1,
        Cielo24Test_Reg = 5,
        LegacyAutomaticSyncDeployed = 6,
        LegacyAutomaticSyncHosted = 7,
        Cielo24Test_Rush = 9,
        AutomaticSync_Rush = 10,
        ThreePlayMedia_SameDay = 12,
        ThreePlayMedia_Rush = 13,
        ThreePlayMedia_Expedited = 14,
        ThreePlayMedia_Standard = 15,
        ThreePlayMedia_Test = 16,
        ThreePlayMedia_Extended = 17,
        Cielo24_Reg_UserAccount = 18,
        Cielo24_Rush_UserAccount = 19,
        Cielo24Test_UserAccount = 20,
        Cielo24_Critical_UserAccount = 21,
        Cielo24_Backlog_UserAccount = 22,
        Automatic_Machine_Captioning = 23,
        Rev_Reg_UserAccount = 24,
        RevTest_UserAccount = 25,
        VerbitAi_Reg_UserAccount = 26,
        VerbitAiTest_Reg_UserAccount = 27,
        Talmevel_1day_Critical = 28,
        Talmevel_4day_Extended = 29,
        Talmevel_2day_Standard = 30,
        Talmevel_1day_Test_Critical = 31,
        Talmevel_4day_Test_Extended = 32,
        AIMedia_Reg_UserAccount = 33,
        AIMedia_Test_UserAccount = 34,
        Zoom_Transcription_Import = 35
    }

    /// <summary>
    /// The numbers are not a timeline: GeneratingMediaFiles (7) and MediaFilesReady (8) come after
    /// Error (5), so a check such as status &gt;= TranscriptReady also matches Error and those
    /// later states.
    /// </summary>
    public enum TranscriptionStatus {
        Unprocessed = 0,
        TranscriptRequested = 1,
        TranscriptReady = 2,
        TranscriptReceived = 3,
        TranscriptImported = 4,
        Error = 5,
        SessionHasNoAudio = 6,
        GeneratingMediaFiles = 7,
        MediaFilesReady = 8
    }
}
