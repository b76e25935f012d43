/*
 * Enumerations for access control: the capabilities a role can grant, capability groups, built-in
 * group and role kinds, and the kinds of securable object. AccessControlCapability gives every
 * member an explicit number, so its values do not follow declaration order.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Values are explicit and out of order, so iterating by value differs from declaration order.
    /// The numbers 1, 134 and 137 are unassigned. A repeated number would make two names share one
    /// value.
    /// </summary>
    public enum AccessControlCapability
    {
        /// <summary>
        /// AccessControlPolicyEdit is 0, so default(AccessControlCapability) reads as this
        /// capability rather than as none.
        /// </summary>
        AccessControlPolicyEdit = 0,
        AnalyticsReportManage = 3,
        /// <summary>
        /// Numbered 118 though listed among the low analytics values; its position has no numeric
        /// meaning.
        /// </summary>
        AnalyticsShowUsernames = 118,
        AccessControlManage = 2,
        BrandManage = 4,
        ContractManage = 5,
        DepartmentManage = 6,
        HomePageManage = 7,
        IdProviderManage = 8,
        ImplicitGroupAccessControlPolicyEdit = 9,
        LicenseManage = 10,
        ManageFolders = 11,
        NetworkAccessRuleManage = 12,
        OauthManage = 13,
        PerformBulkOperations = 14,
        ProAccessControlPolicyEdit = 15,
        ProSharingConnectionEnumerate = 120,
        ProAdministrator = 111,
        RetentionEnumerate = 16,
        RetentionManage = 17,
        SiteSettingsManage = 18,
        SiteViewAnalytics = 19,

        SystemEdit = 20,

        TranscriptionProviderManage = 21,
        TranscriptionRequestManage = 22,
        TranscriptionStylingManage = 23,
        UnprovisionExternalCourse = 24,
        ViewAdminAlert = 25,
        ZoomManage = 26,
        WebexManage = 117,
        TeamsTenantManage = 127,

        DepartmentManageSettings = 27,

        FolderAnalytics = 109,
        FolderCreateSubfolder = 28,
        FolderCreateTopLevel = 29,
        FolderCreateSubfolderNoEdit = 114 ,
        FolderCreateTopLevelNoEdit =  115,
        FolderDelete = 30,
        FolderManage = 32,
        FolderMove = 33,
        FolderView = 34,
        SessionCopyDestination = 37,
        SessionCreateOnly = 113,
        SessionCreate = 39,
        SessionMoveDestination = 47,
        FolderEnumerateAndView = 31,
        SessionEnumerateViewableInFolderAndView = 45,
        FolderShare = 112,

        CopyNetworkAccessRules = 35,
        SessionAnalytics = 110,
        SessionCaption = 36,
        SessionOrderCaption = 126,
        SessionCopySource = 38,
        SessionDelete = 40,
        SessionDownload = 41,
        SessionEdit = 42,
        SessionErase = 43,
        SessionManage = 46,
        SessionCommentModerator = 128,
        SessionMoveSource = 48,
        SessionPublish = 49,
        SessionQuiz = 50,
        SessionShare = 116,
        SessionShareEnumerate = 119,
        SessionView = 51,
        SessionRestoreArchived = 133,
        SessionSearchArchivedViewableOnly = 135,
        SessionSearchArchivedViewableOnlyInFolderOnly = 136,
        SessionEnumerateViewableAndView = 44,
        SessionManageArchive = 131,

        PlaylistCreate = 52,
        PlaylistDelete = 53,
        PlaylistEdit = 54,

        UserCreate = 55,
        UserDelete = 56,
        UserManage = 57,

        UserGroupCreate = 58,
        UserGroupDelete = 59,
        UserGroupEdit = 60,
        UserGroupEnumerate = 61,
        UserGroupManage = 62,
        UserGroupView = 63,

        UserImpersonate = 64,
        UserQuotaView = 65,
        UserResetPassword = 66,

        ModifyRecorderPresets = 67,
        RemoteRecorderAdvancedManage = 68,
        RemoteRecorderDownload = 69,
        RemoteRecorderCreatorEnumerate = 130,
        RemoteRecorderAdminEnumerate = 70,
        RemoteRecorderEdit = 71,
        RemoteRecorderRecord = 72,
        RemoteRecorderViewConfiguration = 73,
        SiteRecorderWeb = 74,
        AdvancedRecorderDownload = 75,
        CanHaveSandbox = 76,
        CopyNetworkAccessRulesRestrictedByAdminSetting = 77,
        CopyNetworkAccessRulesRestrictedByCreatorSetting = 78,
        CreatorAnalytics = 79,
        FolderAdvancedManage = 80,
        JobManage = 82,
        LicenseSkipActiveUser = 83,
        LicenseSkipUpload = 84,
        NotificationChannelManage = 129,
        /// <summary>
        /// Each RestrictedBy member has its own number, separate from its unrestricted form. For
        /// example, PerformBulkOperations is 14, while these two are 85 and 86.
        /// </summary>
        PerformBulkOperationsRestrictedByAdminSetting = 85,
        PerformBulkOperationsRestrictedByCreatorSetting = 86,
        RemoteRecorderSiteAdministrator = 107,
        SessionAdvancedManage = 88,
        SessionCreateScheduledRecordingRestrictedBySetting = 89,
        SessionDownloadRestrictedBySetting = 91,
        /// <summary>
        /// At 140 this is the highest value. Its restricted form is 92.
        /// </summary>
        SessionEnumerateDeleted = 140,
        SessionEnumerateDeletedRestrictedBySetting = 92,
        SessionEraseRestrictedByAdminSetting = 93,
        SessionEraseRestrictedByDepartmentAdminSetting = 94,
        SessionPublishNotesRestrictedBySetting = 95,
        SessionManageQuizRestrictedByCreatorSetting = 96,
        SessionManageQuizRestrictedByVideographerSetting = 97,
        SharePublicRestrictedByStrictCreatorSetting = 98,
        SharePublicRestrictedByCreatorDropboxSetting = 99,
        SiteManageUserGroupsRestrictedByAdminSetting = 100,
        SiteManageUserGroupsRestrictedByCreatorSetting = 101,
        SiteRecorderWebAllCreators = 102,
        SubscriptionManage = 124,
        SubscriptionView = 125,
        TagCreate = 121,
        TagManage = 122,
        TagView = 123,
        TeamsRecordingImport = 138,
        TeamsContentView = 139,
        TranscriptionEnableAsrForAllFolders = 132,
        TranscriptionRequestEnumerateRestrictedByCreator = 103,
        UserGroupCreateRestrictedBySettting = 104,
        UserGroupEnumerateRestrictedBySetting = 105,
        UploadService = 106,
        UserManageSharingConnections = 108,
        /// <summary>
        /// These three still hold 81, 87 and 90, so converting one of those integers yields an
        /// _Obsolete name rather than an undefined value.
        /// </summary>
        FolderDeleteRestrictedBySetting_Obsolete = 81,
        PlaylistDeleteRestrictedBySetting_Obsolete = 87,
        SessionDeleteRestrictedBySetting_Obsolete = 90,
    }

    /// <summary>
    /// Values run 0 to 9. Unlike the capabilities, declaration order matches numeric order.
    /// </summary>
    public enum AccessControlCapabilityGroup
    {
        AccessControl = 0,
        Analytics = 1,
        Site = 2,
        Departments = 3,
        Folders = 4,
        Sessions = 5,
        Playlists = 6,
        UsersAndGroups = 7,
        Recorders = 8,
        Hidden = 9
    }

    /// <summary>
    /// None is 0, so default(BuiltInGroupType) is None.
    /// </summary>
    public enum BuiltInGroupType
    {
        None = 0,
        AllUsers = 1,
        Public = 2
    }

    /// <summary>
    /// None is 0 as with groups. The roles Viewer, Creator and Publisher are 1 to 3.
    /// </summary>
    public enum BuiltInRoleType
    {
        None = 0,
        Viewer = 1,
        Creator = 2,
        Publisher = 3
    }

    /// <summary>
    /// Members have no explicit values, so they take 0 to 5 in declaration order, and inserting one
    /// shifts the rest. EnumMember exposes each one by name in DataContract serialization.
    /// </summary>
    [DataContract]
    public enum SecurableType
    {
        [EnumMember]
        Site,
        [EnumMember]
        Folder,
        [EnumMember]
        Session,
        [EnumMember]
        RemoteRecorder,
        [EnumMember]
        Department,
        [EnumMember]
        Playlist
    }
}
