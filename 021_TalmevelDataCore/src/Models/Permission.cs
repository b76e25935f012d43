/*
 * Permission codes, grouped by area in comments. Each member has an explicit number, and that
 * number, not its name or position, is the value. Within a group the codes are neither contiguous
 * nor in order, so a new member needs a number not already used anywhere in the list.
 * SessionCreate holds zero, so default(Permission) and any unset field read as SessionCreate
 * rather than as no permission. Casting an unlisted number such as 290 still compiles and runs but
 * names no member, and Enum.IsDefined returns false for it.
 */
using System.Collections.Immutable;

namespace Talmevel.Data.Core.Models
{
    // N.B.: Deprecating a permission still means someone else out there may be using them.
    // Don't delete them, stop using them.  Deprecate by suffixing '_Obsolete'.
    public enum Permission
    {
        //Added for development of ACL system
        AccessControlRoleCreate = 217,
        AccessControlRoleDelete = 218,
        /// <summary>
        /// Listed between Delete and Enumerate yet numbered 229, above both; a member's place in
        /// this list never sets or implies its value.
        /// </summary>
        AccessControlRoleEdit = 229,
        AccessControlRoleEnumerate = 219,
        AccessControlRoleUpdate = 220,
        AccessControlSharingConnectionEdit = 143,
        AccessControlSharingConnectionEnumerate = 144,
        /// <summary>
        /// Distinct from FolderSharePublicRestrictedByCreatorDropboxSetting_Obsolete at 89 despite
        /// the shared wording; an equality test against one value never matches the other.
        /// </summary>
        SharePublicRestrictedByCreatorDropboxSetting = 145,

        //Gating Access Control policies
        SharePublic = 20,
        /// <summary>
        /// Numbered 21, one above SharePublic; they are separate values, so an equality test for
        /// one never matches the other.
        /// </summary>
        SharePublicRestrictedByStrictCreatorSetting = 21,
        AccessControlPolicyEnumerate = 32,
        //Dead.
        AccessControlPolicyCreate_Obsolete = 33,
        /// <summary>
        /// Like the member above, it keeps its number reserved; reusing 33 or 34 would make any
        /// such value already held elsewhere read as the new name.
        /// </summary>
        AccessControlPolicyDelete_Obsolete = 34,

        //Analytics permissions
        AnalyticsCreateReport = 38,
        AnalyticsDeleteReport = 39,
        AnalyticsEnumerateReportType = 40,
        /// <summary>
        /// Numbered 179, far from the other analytics codes 38 to 41 and 243, so a numeric range
        /// test cannot stand in for membership of this group.
        /// </summary>
        AnalyticsViewBreadcrumb = 179,
        AnalyticsViewReport = 41,
        AnalyticsShowUsernames = 243,

        //Contract permissions
        ContractEnumerate = 42,
        ContractPushUsageData = 43,
        ContractViewUsage = 44,
        ContractEditUsageAlerts = 283,

        //Department
        DepartmentCreate = 180,
        DepartmentDelete = 181,
        DepartmentEdit = 215,

        //Folder permissions
        FolderAccessControlPolicyEdit = 238,
        FolderArchiveSandbox = 146,
        FolderCreateSandbox = 147,
        FolderCreateDropbox = 236,
        FolderDelete = 45,
        FolderDeleteRestrictedBySetting_Obsolete = 148,
        FolderDeleteSandbox = 120,
        FolderOcrAsrReprocess = 46,
        FolderManageNetworkAccessRules = 149,
        FolderManageRetentionPolicy = 150,
        FolderMove = 151,
        FolderSharePublicRestrictedByCreatorDropboxSetting_Obsolete = 89,
        FolderSearchReindex = 47,
        FolderUpdateSessionOrdering = 48,
        FolderViewAnalytics = 49,
        FolderViewMetadata = 235,
        /// <summary>
        /// FolderEnumerate, FolderCreate, FolderCreateRestrictedBySetting, FolderEdit and
        /// FolderView carry low numbers, 4, 18, 19, 22 and 31, yet sit at the end of the folder
        /// group.
        /// </summary>
        FolderEnumerate = 4,
        FolderCreate = 18,
        FolderCreateRestrictedBySetting = 19,
        FolderEdit = 22,
        FolderView = 31,

        IdProviderEdit = 214,
        IdProviderEnumerate = 152,

        //Job manager
        JobEnumerate = 153,
        JobManage = 154,

        //License permissions
        LicenseEdit = 50,
        LicenseEnumerate = 51,
        LicenseSkipActiveUser = 155,
        LicenseSkipUpload = 156,
        /// <summary>
        /// Named verb-first unlike its neighbours; it belongs to the license group only by
        /// placement, since the enum type itself records no grouping.
        /// </summary>
        GetLicenseKeyCount = 52,

        //Network Access Rule permissions
        CopyNetworkAccessRules = 157,
        /// <summary>
        /// CopyNetworkAccessRules at 157 and its two restricted variants at 158 and 159 are three
        /// separate values.
        /// </summary>
        CopyNetworkAccessRulesRestrictedByAdminSetting = 158,
        CopyNetworkAccessRulesRestrictedByCreatorSetting = 159,
        NetworkAccessRuleEdit = 160,
        NetworkAccessRuleView = 161,

        //OAuth Client
        CreateOauthClient = 185,
        OauthEdit = 204,
        OauthEnumerate = 205,

        //Permissions gating Playlists
        PlaylistCreate = 90,
        PlaylistCreateDeliveryList = 206,
        PlaylistDelete = 91,
        PlaylistDeleteRestrictedBySetting_Obsolete = 92,
        PlaylistEditItems = 93,
        PlaylistEditMetadata = 94,
        PlaylistUpdateDeliveryList = 207,

        //Pro prompts
        ProRemoveContentOnSubscriptionCancel = 216,

        //Providers
        UserManageSharingConnections = 199,
        RetrieveProStats = 231,

        //Recorder Management
        MoveScheduledRecordings = 53,

        //Remote Recorder permissions
        RemoteRecorderCreateOauthLogin = 162,
        RemoteRecorderDelete = 54,
        RemoteRecorderEditMetadata = 163,
        /// <summary>
        /// Creator enumeration at 267 is separate from RemoteRecorderAdminEnumerate at 8, which is
        /// listed lower in this group.
        /// </summary>
        RemoteRecorderCreatorEnumerate = 267,
        RemoteRecorderGenerateRegistrationKey = 182,
        RemoteRecorderManageSettings = 55,
        RemoteRecorderViewConfiguration = 88,
        RemoteRecorderAdminEnumerate = 8,
        RemoteRecorderViewInfo = 9,
        RemoteRecorderPreview = 10,
        RemoteRecorderRecord = 11,
        RemoteRecorderEditConfiguration = 12,
        RemoteRecorderEditAccessEntries = 13,
        RemoteRecorderViewSchedule = 14,
        RemoteRecorderViewScheduleDetails = 15,
        RemoteRecorderEditSchedule = 16,
        RemoteRecorderReceiveNotifications = 17,
        LinkedRemoteRecordersModifySetMembership = 263,

        //Session permissions
        SessionAccessControlPolicyEdit = 239,
        SessionShareAccessControlPolicyEnumerate = 244,
        SessionCopyDestination = 225,
        SessionChangeOwnership = 233,
        SessionAssumeOwnership = 232,
        SessionCreateScheduledRecording = 118,
        SessionCreateScheduledRecordingRestrictedBySetting = 119,
        SessionCreateExternalLink = 96,
        SessionCreateInviteLink = 121,
        SessionDelete = 56,
        SessionDeleteAnyNote = 183,
        SessionDeleteRestrictedBySetting_Obsolete = 97,
        SessionDownload = 98,
        SessionDownloadRestrictedBySetting = 99,
        SessionEditAvailabilityWindow = 100,
        SessionEditCaptions = 137,
        SessionOrderCaptions = 256,
        SessionDeleteCaptions = 234,
        SessionViewTasks = 289,
        SessionEditMetadata = 101,
        SessionEditOthersNotes = 102,
        SessionEditOwnNotes = 103,
        SessionEditQualitySettings = 226,
        SessionEnumerateDeleted = 57,
        SessionEnumerateDeletedRestrictedBySetting = 228,
        SessionErase = 104,
        SessionEraseRestrictedByAdminSetting = 122,
        SessionEraseRestrictedByDepartmentAdminSetting = 140,
        SessionEraseRestrictedToOwner = 141,
        SessionExportScormManifest = 58,
        SessionManageMiscellaneous = 164,
        SessionManageOutputs = 105,
        SessionManageRetentionPolicy = 165,
        SessionManageSearch = 106,
        SessionManageQuiz = 107,
        SessionManageQuizRestrictedByCreatorSetting = 108,
        SessionManageQuizRestrictedByVideographerSetting = 109,
        SessionCommentModerator = 264,
        SessionMoveDestination = 224,
        SessionOcrAsrProcess = 59,
        SessionOcrAsrReprocess = 60,
        SessionPublishNotes = 111,
        SessionPublishNotesRestrictedBySetting = 112,
        SessionReferenceBreak = 284,
        SessionReferenceSource = 285,
        SessionReferenceEnumerate = 286,
        SessionRepackage = 166,
        SessionReprocess = 167,
        SessionReprocessRestrictedByAdminSetting = 168,
        SessionReprocessRestrictedByCreatorSetting = 169,
        SessionRequestApproval = 113,
        SessionRestore = 142,
        SessionReOpen = 170,
        SessionSearchReindex = 61,
        SessionSetWebcastVersion = 262,
        SessionSmartChapterProcess = 245,
        SessionUpdateOwner = 171,
        SessionTogglePause = 203,
        SessionUpdateOwnerViaPublicAPI_Obsolete = 138,
        SessionViewAnalytics = 62,
        SessionViewApprovalState = 114,
        SessionViewMetadata = 237,
        SessionViewLogs = 123,
        SessionViewJobs = 124,
        /// <summary>
        /// The archived-session codes here take 269 to 275, all but 273, which is
        /// TranscriptionEnableAsrForAllFolders; ViewArchive at 276 sits in the site group.
        /// </summary>
        SessionEnumerateArchived = 269,
        SessionArchive = 270,
        SessionRestoreArchived = 271,
        SessionPermanentlyDeleteArchived = 272,
        SessionSearchArchivedViewableOnly = 274,
        SessionSearchArchivedViewableOnlyInFolderOnly = 275,
        SessionAccessWebRtcStreaming = 287,
        /// <summary>
        /// Starts a tail of early session codes, 0, 1, 2, 3, 5 and 7, then 37, 95 and 110; 4 and 6
        /// belong to FolderEnumerate and SessionViewSettings.
        /// </summary>
        SessionCreate = 0,
        SessionEnumerateViewableOnly = 1,
        SessionEditContent = 2,
        SessionView = 3,
        SessionEnumerateAnyState = 5,
        SessionEnumerateViewableOnlyInFolderOnly = 7,
        SessionManageApprovalState = 37,
        SessionCopySource = 95,
        SessionMoveSource = 110,

        //Site permissions
        AdvancedRecorderDownload = 184,
        CanHaveSandbox = 115,
        EditHomePage = 186,
        ManageFolders = 125,
        ModifyRecorderPresets = 172,
        PerformBulkOperations = 126,
        PerformBulkOperationsRestrictedByAdminSetting = 127,
        PerformBulkOperationsRestrictedByCreatorSetting = 128,
        ProviderManageSettings = 63,
        RetentionManageSettings = 64,
        SiteManageContracts = 187,
        SiteManageLicenses = 188,
        SiteManageNetworkAccessRules = 189,
        SiteManageOauthClients = 190,
        SiteCreatorManageRemoteRecorders = 268,
        SiteManageRoles = 230,
        SiteManageSettings = 65,
        SiteManageUserGroupsRestrictedByCreatorSetting = 201,
        SiteManageUserGroupsRestrictedByAdminSetting = 202,
        SiteManageUsers = 193,
        SiteRecorderDownload = 208,
        SiteRecorderWebAdminOnly = 221,
        SiteRecorderWebAllCreators = 222,
        SiteRemoteRecorderDownload = 209,
        SiteViewAnalytics = 66,
        SiteViewOnlineDocumentation = 223,
        //Unison gating
        SiteViewProcessing = 194,
        SiteViewRecycleBin = 195,
        UnprovisionExternalCourse = 129,
        ViewAdminAlert = 130,
        ViewJobs = 131,
        ViewProcessing = 196,
        ViewRecycleBin_Obsolete = 197,
        ViewRetentionSessions = 116,
        ViewArchive = 276,
        ViewSystemStatus = 67,
        UserManageBilling_Obsolete = 198,
        /// <summary>
        /// ZoomManageSettings at 87 and WebexManageSettings at 240 sit in the site group, apart
        /// from the Zoom and Webex triples further down.
        /// </summary>
        ZoomManageSettings = 87,
        WebexManageSettings = 240,

        /// <summary>
        /// SessionViewSettings and the four members after it sit outside any headed group; the
        /// compiler gives that placement no meaning.
        /// </summary>
        SessionViewSettings = 6,
        ViewStatistics = 30,

        DepartmentManageSettings = 35,

        ManageBrandSettings = 36,

        /// <summary>
        /// Admin remote recorder management at 191 is separate from
        /// SiteCreatorManageRemoteRecorders at 268 in the site group.
        /// </summary>
        SiteAdminManageRemoteRecorders = 191,

        //Teams
        TeamsTenantManageSettings = 258,

        //Subscriptions
        SubscriptionCreate = 253,
        SubscriptionDelete = 254,
        SubscriptionView = 255,

        //TagManagement
        TagCreate = 246,
        /// <summary>
        /// Tag codes run from 246 to 252 with 250 skipped, since that number is WebexRemove.
        /// </summary>
        TagDelete = 247,
        TagMerge = 248,
        TagUpdate = 249,
        TagEnumerate = 251,
        TagView = 252,

        //Transcription permissions
        TranscriptionEnableAsrForAllFolders = 273,
        TranscriptionProviderCreate = 210,
        TranscriptionProviderManageSettings = 68,
        TranscriptionRequestEnumerate = 69,
        /// <summary>
        /// A separate value at 173 from TranscriptionRequestEnumerate at 69.
        /// </summary>
        TranscriptionRequestEnumerateRestrictedByCreator = 173,
        TranscriptionRequestForceToError = 70,
        TranscriptionRequestManageSettings = 71,
        TranscriptionStylingManageSettings = 72,
        TranscriptionViewAnalytics = 73,

        //User management
        UserChangePassword = 132,
        UserCreate = 74,
        UserDelete = 75,
        UserEdit = 133,
        UserEnumerate = 76,
        UserEnumerateGroupMembership = 77,
        UserImpersonate = 174,
        UserManagePolicies = 78,
        UserManagePresets = 79,
        UserQuotaView = 175,
        UserResetPassword = 176,
        UserRoleEdit = 227,
        UserUnlock = 136,
        UserView = 139,
        UserViewAnalytics = 80,

        //User Groups
        UserGroupAddMembers = 134,
        UserGroupCreate = 81,
        UserGroupCreateRestrictedBySettting = 211,
        UserGroupDelete = 177,
        UserGroupDeleteMembers = 135,
        UserGroupEdit = 178,
        UserGroupEnumerate = 82,
        UserGroupEnumerateRestrictedBySetting = 84,
        UserGroupEnumerateMembers = 83,
        UserGroupManageExternalId = 200,
        UserGroupManagePolicies = 85,
        UserGroupView = 86,

        /// <summary>
        /// Zoom, Webex and Teams tenant codes each come as remove, edit and view triples: 257, 212
        /// and 213 here, 250, 241 and 242 for Webex, and 259, 260 and 261 for Teams.
        /// </summary>
        ZoomRemove = 257,
        ZoomEdit = 212,
        ZoomView = 213,

        WebexRemove = 250,
        WebexEdit = 241,
        WebexView = 242,

        // Notification Channel Permissions
        NotificationChannelDelete = 265,

        // Notification Preferences Permissions
        NotificationPreferenceEdit = 266,

        //Temporary import permissions
        TeamsEntityManageImport = 282,

        // Microsoft TEAMS Permissions
        // ACS
        TeamsUserAuth = 288,

        TeamsTenantRemove = 259,
        TeamsTenantEdit = 260,
        TeamsTenantView = 261,

        //Dead.
        AdminPlaceholder_Obsolete = 23,
        /// <summary>
        /// With AdminPlaceholder_Obsolete above, these seven fill 23 through 29 in a row; none of
        /// them should be renumbered or given to a new member.
        /// </summary>
        VideographerPlaceholder_Obsolete = 24,
        CreatorPlaceholder_Obsolete = 25,
        ViewerPlaceholder_Obsolete = 26,
        PublisherPlaceholder_Obsolete = 27,
        DirectViewerOnlyPlaceholder_Obsolete = 28,
        ServicePlaceholder_Obsolete = 29,

    }
}
