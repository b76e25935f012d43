/*
 * Defines TrackerId, a catalogue of named integer codes with one member per tracked operation,
 * page, handler or test step. Members are numbered from 0 upward in the order they are written.
 * Every member up to 1392 has its number written out. Every member after that has no number and
 * takes the previous member's value plus one, so the last member equals 1503. Casting a member to
 * int gives its number and ToString gives its name. Some members carry System.Obsolete, which
 * either warns or blocks compilation when the name is used, but their numbers stay taken.
 */
using System;

namespace Talmevel.LoggerLib
{
	/// <summary>
	/// These are documented values for a TransactionTracker. It is recommended that
	/// an API write a wiki doc detailing the purpose and special cases in each
	/// TrackerID
	/// The values are kept relatively stable to allow for them to be used in other
	/// places (for example URL parameters)
	/// NOTE: Be careful in editing this file... each additional trackerID MUST be
	///		 insert alphabetically or the results files from our log analyzers
	///      will not be consistent. We cannot simply go to the end for new additions
	///      Unfortunetely, we also can't renumber because this enum is used for hash
	///      key generation inside TalmevelCloud
	/// </summary>
	public enum TrackerId
	{
		/// <summary>
		/// GetCaptions holds 0, which is the default value of the enum type. A TrackerId field,
		/// array slot or uninitialised local read through default(TrackerId) is therefore
		/// GetCaptions, not an undefined value. From here the written numbers rise by one per
		/// member in source order: RequestViewerAccess is 1, GetTabletDeliveryInfo is 2, and
		/// SetIndexingProperty ends this first run at 25.
		/// </summary>
		GetCaptions = 0,
		RequestViewerAccess = 1,
		GetTabletDeliveryInfo = 2,
		GetSessionMetadata = 3,
		AddAnalyticsSpan = 4,
		/// <summary>
		/// SetIndexingProperty (25) and the later SetRebuildProperty (21) and SetIndexingProperty's
		/// neighbours share name shapes but not numbers. A lookup by integer never groups members
		/// by a shared word in their names, so any grouping has to be done on the text from
		/// ToString.
		/// </summary>
		ReapStreams = 5,
		StartRecordingEx = 6,
		StartRecordingWithClientInfo = 7,
		RecordingHeartbeat = 8,
		GetScheduleEx = 9,
		UpdateSchedule = 10,
		DeliveryBreakoutCsvExport = 11,
		DeliveryHeatMapCsvExport = 12,
		DeliveryViewsCsvExport = 13,
		FolderViewsCsvExport = 14,
		FolderBreakoutCsvExport = 15,
		SystemViewsCsvExport = 16,
		SystemBreakoutCsvExport = 17,
		TranscriptionCsvExport = 18,
		HeatMapXml = 19,
		CheckRebuildSignal = 20,
		SetRebuildProperty = 21,
		RebuildIndex = 22,
		GetNewChangesForIndex = 23,
		DeleteOldChanges = 24,
		SetIndexingProperty = 25,

		/// <summary>
		/// Blank lines and the comments between groups mean nothing to the compiler.
		/// HostedModule_LoadConfig is 26 only because 26 is written beside it. Moving a member into
		/// another group without its number changes what that integer means wherever it has been
		/// stored or sent.
		/// </summary>
		HostedModule_LoadConfig = 26,

		/// <summary>
		/// A member standing alone between blank lines still follows the one-step sequence.
		/// Analytics_AddStreamRequests takes 27, between HostedModule_LoadConfig at 26 and
		/// Data_GetCourses at 28, so no number in this stretch is skipped or used twice.
		/// </summary>
		Analytics_AddStreamRequests = 27,

		/// <summary>
		/// Data_GetCourses (28) and LMS_GetCourses (29) end in the same word but are unrelated
		/// members with unrelated numbers. The underscore is part of the identifier, so ToString
		/// returns the full text, for example "LMS_GetCourses" for 29, never just the part after
		/// the prefix.
		/// </summary>
		Data_GetCourses = 28,
		LMS_GetCourses = 29,
		LMS_GetDeliveries = 30,
		LMS_ProvisionCourse = 31,
		LMS_CreateCourse = 32,
		LMS_AddUsersToCourse = 33,
		LMS_RemoveUsersFromCourse = 34,
		LMS_GetCourse = 35,
		LMS_GetLiveSessions = 36,
		LMS_GetCompletedDeliveries = 37,
		LMS_ChangeUserRole = 38,
		LMS_ProvisionUsers = 39,

		/// <summary>
		/// GetSessions picks up at 40, directly after LMS_ProvisionUsers at 39. The type has no
		/// Flags attribute, so its numbers are plain codes, not bit masks. Combining two members
		/// with | does not name both: 40 | 41 evaluates to 41, which is simply GetFolderInfo.
		/// </summary>
		GetSessions = 40,
		GetFolderInfo = 41,
		GetFolders = 42,
		GetUsage = 43,
		GetRemoteRecorders = 44,
		SaveRemoteRecorders = 45,
		RequestAccess = 46,
		UpdateSetting = 47,
		GetUserRows = 48,
		GetGroupRows = 49,
		SaveUsersWithContentReassign = 50,
		GetLicenses = 51,
		SaveLicenses = 52,
		GetNavbarFolders = 53,
		RateDelivery = 54,
		UpdateDeliveryInheritViewerAccess = 55,
		/// <summary>
		/// Editor_-prefixed members hold 56 to 66 and are ordinary members. Editor_GetFolders (60)
		/// and GetFolders (42) are different codes, as are Editor_SaveDeliveryInternal (65) and
		/// Talmevel_Server_Services_Editor_SaveDeliveryInternal_Section_2 (568). Pick the exact
		/// member. Comparing by name stem would merge codes the enum keeps apart.
		/// </summary>
		Editor_GetSessionsForDelivery = 56,
		Editor_SaveDelivery = 57,
		Editor_Thumbnails = 58,
		Editor_GetHistogram = 59,
		/// <summary>
		/// Enum.Parse matches member names case-sensitively unless the overload with ignoreCase set
		/// to true is used. So "editor_getfolders" fails with ArgumentException by default, while
		/// "Editor_GetFolders" gives 60. Any text-based lookup of these codes has to be written
		/// with that in mind.
		/// </summary>
		Editor_GetFolders = 60,
		Editor_GetSessionsForFolder = 61,
		Editor_CreateDelivery = 62,
		Editor_CopyDelivery = 63,
		Editor_DeleteDelivery = 64,
		Editor_SaveDeliveryInternal = 65,
		Editor_UpdateAvailabilityWindow = 66,
		
		/// <summary>
		/// GetEncoderTask (67) and GetEncoderTasks (68) differ only by a final s, as do
		/// GetPackagerTask (85) and GetPackagerTasks (86). Enum.Parse matches the whole name. A
		/// string that gains or loses the s resolves to the neighbouring member without error, so a
		/// parsed value should be compared against the intended one.
		/// </summary>
		GetEncoderTask = 67,
		GetEncoderTasks = 68,
		UpdateEncoderTask = 69,		
		
		/// <summary>
		/// Enum.IsDefined(typeof(TrackerId), 71) is true and names ExportDelivery. That check
		/// matters for values read back as integers. Casting an int such as 2000 to TrackerId
		/// compiles and runs without complaint, and the resulting value prints through ToString as
		/// "2000" because no member holds it.
		/// </summary>
		ExportDeliveries = 70,
		ExportDelivery = 71,
		ExportScormManifest = 72,
		ExportDeliveryAnalyticsCsv = 73,
		ExportFolderAnalyticsCsv = 74,
		ExportSystemAnalyticsCsv = 75,
		SignedDeliveryList = 76,
		ExportFolders = 77,
		FrameRedirect = 78,

		/// <summary>
		/// Import_JobUploaded, Import_GetJob and Import_CancelJob take 79 to 81, but
		/// Import_SubmitJob is far later at 215. Ordering members by number does not keep a shared
		/// prefix together, and ordering by name does not keep numbers in sequence. A report that
		/// sorts these codes must pick one or the other.
		/// </summary>
		Import_JobUploaded = 79,
		Import_GetJob = 80,
		Import_CancelJob = 81,

		/// <summary>
		/// DeactivateMachine (82) and CheckWarningsAndSendEmails (83) sit alone between blank
		/// lines, yet they carry the ordinary next numbers. Spacing and grouping in the source
		/// never affect a value here; only the written number or, further down, the position does.
		/// </summary>
		DeactivateMachine = 82,
		CheckWarningsAndSendEmails = 83,

		//DEPRECATED! Please use log timestamps to do licenses-remaining calculations instead. 
		CheckLicenseExpirationOnAllAffiliations = 84,

		/// <summary>
		/// The member above keeps 84 even with the note beside it. Because this part of the list
		/// has written numbers, GetPackagerTask stays at 85 whatever happens to 84. Deleting the
		/// member would leave 84 unassigned, not shift anything. A stored 84 would then cast back
		/// to a value that ToString prints as "84".
		/// </summary>
		GetPackagerTask = 85,
		GetPackagerTasks = 86,
		SetPackagingStatus = 87,
		UpdateFolderIsPublic = 88,
		UpdateSessionIsPublic = 89,
		UpdateSessionInheritViewerAccess = 90,
		RevokeUsersAccessFromFolder = 91,
		RevokeUsersViewerAccessFromSession = 92,
		RevokeGroupAccessFromFolder = 93,
		RevokeGroupViewerAccessFromSession = 94,
		
		/// <summary>
		/// InitApiFolder holds 95 on its own. The matching InitApiSession and InitApiSessions come
		/// much later at 216 and 218, with ProvisionExternalCourse (217) between them. A range
		/// check on numbers cannot pick out the InitApi members as a set.
		/// </summary>
		InitApiFolder = 95,
		
		GetRemoteRecordersById = 96,
		GetRemoteRecordersByExternalId = 97,
		ListRecorders = 98,
		ScheduleRecording = 99,
		ScheduleRecurringRecording = 100,
		/// <summary>
		/// The trailing remarks on this and the following members are line comments and are not
		/// part of the compiled type. Nothing the enum exposes, such as an attribute or a value
		/// range, marks which members those remarks refer to. That distinction exists only in the
		/// source text.
		/// </summary>
		UpdateRecordingTime = 101, //Also used by LMS

		/// <summary>
		/// AddFolder (102) and AddSession (103) sit apart from Recorder_AddSession (171) and
		/// Recorder_AddSessionGroup (172). Each is its own code. Code that emits one of these must
		/// name the exact member, since similar names never share or imply a value.
		/// </summary>
		AddFolder = 102,
		AddSession = 103, //Also used by LMS
		GetFoldersById = 104, //Also used by LMS
		GetFoldersByExternalId = 105,
		GetAllFoldersByExternalId = 106,
		GetSessionsById = 107, //Also used by LMS
		GetSessionsByExternalId = 108,
		GetSessionsList = 109,
		GetFoldersList = 110,
		
		/// <summary>
		/// UpdateSessionName through UpdateFolderExternalIdWithProvider take 111 to 125 in one
		/// unbroken run. UpdateFolderExternalId (124) and UpdateFolderExternalIdWithProvider (125)
		/// differ only by a suffix, so Enum.Parse on the shorter text gives 124, never 125.
		/// </summary>
		UpdateSessionName = 111, //Also used by LMS
		UpdateSessionDescription = 112, //Also used by LMS
		UpdateSessionIsBroadcast = 113,
		UpdateSessionOwner = 114, //Also used by LMS
		MoveSessions = 115, //Also used by LMS
		UpdateSessionExternalId = 116,
		UpdateRemoteRecorderExternalId = 117,
		UpdateFolderName = 118,
		UpdateFolderDescription = 119, //Also used by LMS
		UpdateFolderEnablePodcast = 120, 
		UpdateFolderAllowPublicNotes = 121,
		UpdateFolderAllowSessionDownload = 122,
		UpdateFolderParent = 123, //Also used by LMS
		UpdateFolderExternalId = 124,
		UpdateFolderExternalIdWithProvider = 125,
		
		/// <summary>
		/// DeleteSessions (126), Recorder_DeleteSession (175) and DeleteSessionClick (359) are
		/// three unrelated codes. They compare unequal and have no arithmetic relation, so no
		/// offset or mapping inside the enum turns one into another.
		/// </summary>
		DeleteSessions = 126, //Also used by LMS
		GetDescendantFolders = 127, //Also used by LMS
		DeleteFolders = 128,
		
		SetExternalCourseAccess = 129, //Also used by LMS
		
		/// <summary>
		/// CreateNoteByRelativeTime and CreateNoteByAbsoluteTime (130, 131) and the caption pair
		/// (132, 133) each take adjacent numbers. The later Note_Create (385) and Note_Delete (386)
		/// are separate members again, apart from DeleteNote at 136.
		/// </summary>
		CreateNoteByRelativeTime = 130,
		CreateNoteByAbsoluteTime = 131,
		CreateCaptionByRelativeTime = 132,
		CreateCaptionByAbsoluteTime = 133,		
		UploadTranscript = 134,		
		EditNote = 135,
		DeleteNote = 136,		
		ListNotes = 137,
		AreUsersNotesPublic = 138,
		SetNotesPublic = 139,
		IsDropbox = 140,

		// Usage service method calls
		GetSystemSummaryUsage = 141,
		/// <summary>
		/// The comment above the usage group covers 141 to 145. GetSessionDetailedUsage, with the
		/// same name shape, is 398, and GetUsage is 43. Usage-related members therefore do not form
		/// one numeric range that a single bounds test could select.
		/// </summary>
		GetFolderSummaryUsage = 142,
		GetSessionSummaryUsage = 143,
		GetUserDetailedUsage = 144,
		GetSessionUserDetailedUsage = 145,

		/// <summary>
		/// CreateUser (146), CreateUsers (147), CreateUsers_Done (289), CreateUsersPage (290) and
		/// DataLibTest_ClientDataTest_CreateUser (628) are all distinct. A search by substring over
		/// the names from Enum.GetNames would match all five. A search by value matches exactly
		/// one.
		/// </summary>
		CreateUser = 146,
		CreateUsers = 147,
		GetUserByKey = 148,
		GetUsers = 149,
		ListUsers = 150,
		
		UpdateContactInfo = 151,
		UpdateUserBio = 152,
		UpdatePassword = 153,
		ResetPassword = 154,
		UnlockAccount = 155,		
		SetSystemRole = 156,
		DeleteUsers = 157,
		
		CreateInternalGroup = 158,
		GetGroupIsPublic = 159,
		SetGroupIsPublic = 160,
		CreateExternalGroup = 161,
		RemoveMembersFromInternalGroup = 162,
		SyncExternalUser = 163,
		DeleteGroup = 164,
		GetGroup = 165,
		ListGroups = 166,

		/// <summary>
		/// The login members LoginWithOAuth to LoginWithPasswordEx hold 167 to 170. LoginControl
		/// (240), LoginPage (241) and OnLoginClicked (243) are separate codes further down with no
		/// numeric link to these four.
		/// </summary>
		LoginWithOAuth = 167,
		LoginWithCookie = 168,
		LoginWithPassword = 169,
		LoginWithPasswordEx = 170,

		/// <summary>
		/// Recorder_-prefixed members run from 171 to 180 without a gap. Recorder_AddSessionGroupEx
		/// (173) follows Recorder_AddSessionGroup (172), and ToString keeps the Ex suffix, so the
		/// two names stay distinguishable in any text output.
		/// </summary>
		Recorder_AddSession = 171,
		Recorder_AddSessionGroup = 172,
		Recorder_AddSessionGroupEx = 173,
		Recorder_GetSessions = 174,
		Recorder_DeleteSession = 175,
		Recorder_DeleteSessionIfEmpty = 176,
		Recorder_GetSessionGroups = 177,
		Recorder_GetStreams = 178,
		Recorder_DeleteStreams = 179,
		Recorder_DeleteEventTargets = 180,
		
		/// <summary>
		/// CreateBroadcast (181) and CreateBroadcast2 (182) differ by a trailing digit that is part
		/// of the identifier, not an index. Parsing "CreateBroadcast2" gives 182. Stripping digits
		/// from names to group them would merge these two.
		/// </summary>
		CreateBroadcast = 181,
		CreateBroadcast2 = 182,
		BroadcastKeepAlive = 183,
		StopBroadcast = 184,
		/// <summary>
		/// StartRecording is 185, while StartRecordingEx (6), StartRecordingWithClientInfo (7) and
		/// StartRecordingNow (400) are elsewhere. The four share a stem but no number pattern, so
		/// each must be chosen by exact name.
		/// </summary>
		StartRecording = 185,
		StartStream = 186,
        UpdateStreamStartTime = 187,
		StopStream = 188,
		GetSessionEndpoints = 189,
		FinalizeRecording = 190,
		GetQuestionsForSession = 191,

		ConnectWithVersion = 192,
		UpdateData = 193,
		ReleaseRecorder = 194,
		/// <summary>
		/// GetSchedule (195) and GetScheduleEx (9) are separate members. Members in this run from
		/// ConnectWithVersion at 192 to AddEvents at 204 rise by one each, so GetTask is 196 and
		/// GetTaskById is 197.
		/// </summary>
		GetSchedule = 195,
		GetTask = 196,
		GetTaskById = 197,
		GetTasks = 198,
		GetMatchingTasks = 199,
		UpdateTask = 200,
		CancelTask = 201,
		CreateServiceTask = 202,
		GetStreams = 203,
		AddEvents = 204,
		
		/// <summary>
		/// GetQueue2ParameterSet (205) has a digit inside its name. Enum.Parse needs that exact
		/// text. The members up to ImportUnisonSlides (210) continue the count by one each.
		/// </summary>
		GetQueue2ParameterSet = 205,
		CreateLogEntry = 206,
		UpdateLogEntry = 207,		
		FinishLogEntry = 208,
		ImportUnisonStream = 209,
		ImportUnisonSlides = 210,

		SendNewAccountEmail = 211,
		UpdateBroadcastServerSet = 212,
		ForceLoadSiteConfig = 213,
		UpdateUserGroupMembershipIfRequired = 214,
		
		Import_SubmitJob = 215,
		
		/// <summary>
		/// InitApiSession (216) and InitApiSessions (218) are separated by ProvisionExternalCourse
		/// (217). ProvisionExternalCourseWithRoles is a different member much later at 1295. Like
		/// all members here, these numbers can only be related by looking them up, never by
		/// computing one from another.
		/// </summary>
		InitApiSession = 216,
		ProvisionExternalCourse = 217,
		InitApiSessions = 218,
		ListSessions = 219,
		ListFolders = 220,
		
		Disconnect = 221,
		ClearCache = 222,
		DescribeObject = 223,
		UpdateFileState = 224,
		GetStreamDescriptor = 225,
		UpgradeSegments = 226,
		GetRootApplicationKey = 227,
		CompleteSession = 228,
		RequestTranscript = 229,

		/// <summary>
		/// ArbitrateConnection holds 230 and ArbitrateEarlyOutCheck holds 412. Shared words in
		/// names say nothing about values; each stays fixed at its written number.
		/// </summary>
		ArbitrateConnection = 230,

		UptimeHeartbeat = 231,
		LookForPackagerFailures = 232,
		LookForEncoderFailures = 233,
		NotifyScheduledRecordingAlert = 234,
		WorkerThreadStart = 235,
		ScrapeWMSLogs = 236,
		BatchProcessSessions = 237,
		BasicLTILanding = 238,
		/// <summary>
		/// The parameterless Obsolete attribute makes any source reference to FusionChart compile
		/// with a warning but still build. The member keeps 239, so LoginControl continues at 240.
		/// Casting 239 to TrackerId never names FusionChart in source, so it raises no warning, and
		/// ToString still returns the name.
		/// </summary>
		[System.Obsolete]
		FusionChart = 239,

		//SiteMaster related tracker id
		LoginControl = 240,
		LoginPage = 241,
		ForgotPasswordPage = 242,
		/// <summary>
		/// The site-page members from LoginControl (240) to OnChangePassword (250) form one
		/// consecutive run. OnResetPassword (247), ResetPassword (154) and ResetPasswordWizard
		/// (298) all share a word but are three different codes.
		/// </summary>
		OnLoginClicked = 243,
		OnForgotPassword = 244,
		OnForgotPasswordCancel = 245,
		OnForgotPasswordContinue = 246,
		OnResetPassword = 247,
		OnSetPasswordAskMeLater = 248,
		ToggleSecurityQuestionEntry = 249,
		OnChangePassword = 250,

		//Scheduled Recordings related tracker ID
		ScheduledRecordingEditor = 251,
        ValidatePrimaryRecorder = 252,
        ValidateSecondaryRecorder = 253,
		/// <summary>
		/// DeleteScheduledRecording (254) and ScheduledRecordingsListView_ItemDeleting (279) both
		/// concern scheduled recordings but are distinct. The second name, with its extra
		/// underscores, is still a single identifier.
		/// </summary>
		DeleteScheduledRecording = 254,
		UpdateScheduledRecording = 255,
		UpdateDisplay = 256,

		//SessionChooser tracker Ids
		SessionChooser = 257,
		SessionGroupSelected = 258,
		SessionGroupChooser = 259,

		//ServerConfiguration Status Page
		StatusPage = 260,
		/// <summary>
		/// RebuildIndex_Click (261) and RebuildIndex (22) are different members. The _Click suffix
		/// is part of the name. Parsing "RebuildIndex" gives 22, never 261.
		/// </summary>
		RebuildIndex_Click = 261,

		//Licenses Page
		LicensesPage = 262,
		SubmitNewLicenseKey = 263,
		
		//ExternalIdProviders
		ProvidersPage = 264,
		/// <summary>
		/// ExternalProvidersListView_ItemDeleting, _ItemUpdating and _ItemInserting take 265 to
		/// 267. ExternalProviders_SessionGroupChooser (268) is unrelated to SessionGroupChooser
		/// (259). A name whose last segment repeats another member's name is still a separate code.
		/// </summary>
		ExternalProvidersListView_ItemDeleting = 265,
		ExternalProvidersListView_ItemUpdating = 266,
		ExternalProvidersListView_ItemInserting = 267,
		ExternalProviders_SessionGroupChooser = 268,

		//RemoteRecorder Preview and configuration related tracker IDs
		RemoteRecorderPreviewPage = 269,
		/// <summary>
		/// AudioCheckedChanged through ConfigCheckedChanged take 270 to 273, one number each,
		/// inside the run that starts at RemoteRecorderPreviewPage (269) and ends at
		/// ScheduledRecordingsListView_OnItemCommand (280).
		/// </summary>
		AudioCheckedChanged = 270,
		VideoCheckedChanged = 271,
		EnabledCheckedChanged = 272,
		ConfigCheckedChanged = 273,
		RemoteRecorderList = 274,
		RemoteRecorderPreview = 275,
		RemoteRecorderAccess = 276,
		RemoteRecorderSchedule = 277,
		AddScheduledRecording = 278,
		ScheduledRecordingsListView_ItemDeleting = 279,
		ScheduledRecordingsListView_OnItemCommand = 280,

		//Footer Tracker IDs
		GetUserDisplayName = 281,
		
		//General Settings Control tracker IDs
		Settings = 282,
		/// <summary>
		/// SettingsListView_ItemCommand_Update (283) and _Reset (284) use two underscores, but the
		/// enum has no nesting. "SettingsListView_ItemCommand" on its own names no member, and
		/// Enum.Parse on it throws ArgumentException.
		/// </summary>
		SettingsListView_ItemCommand_Update = 283,
		SettingsListView_ItemCommand_Reset = 284,
		Branding = 285,
		Usage = 286,

		//CreateUsers tracker IDs
		BatchCreate = 287,
		/// <summary>
		/// BatchCreate (287) is separate from WebUI_Pages_Admin_Users_BatchCreate_CreateUsers (932)
		/// and WebUI_Pages_Admin_Users_BatchCreate_UpdatePersonalFolderCheckbox (933). The run here
		/// continues one by one to DeleteUserClick at 295.
		/// </summary>
		AddAclUsers = 288,
		CreateUsers_Done = 289,
		CreateUsersPage = 290,
		FolderName_Validate = 291,
		CreateFolderForUserClick = 292,
		UserInfoPage = 293,
		UserGroupPage = 294,
		DeleteUserClick = 295,
		
		//UserList tracker IDs
		UsersList = 296,

		//Reset Password Tracker IDs
		Password = 297,
		ResetPasswordWizard = 298,

		//PresetControl tracker IDs
		Preset = 299,
		/// <summary>
		/// PopulateFromPreset (300) through SetPreset_Click (302) follow Preset at 299. The roles
		/// run that follows holds Roles at 303 to RemoveCourseRole at 307, leaving no gap between
		/// the two groups.
		/// </summary>
		PopulateFromPreset = 300,
		CreatePreset_Click = 301,
		SetPreset_Click = 302,

		//RolesControl tracker IDs
		Roles = 303,
		PopulateRoles = 304,
		ChangeRoles = 305,
		AddCourseRole = 306,
		RemoveCourseRole = 307,

		//Login Control SEC suuport:
		[System.Obsolete]
		OnFederatedSignedIn = 308,

		//NewDelivery tracker IDs
		NewDelivery = 309,
		/// <summary>
		/// OnFederatedSignedIn, just above this group, is marked obsolete but still holds 308. That
		/// is why NewDelivery is 309 and IdentifierUnique_Check is 310. Removing it would not
		/// change these values because they are written out.
		/// </summary>
		IdentifierUnique_Check = 310,
		Add_Delivery = 311,
		SelectSession = 312,
		SessionCreatePageLoad = 313,
		SessionCreatePageReLoad = 314,
		PlaylistCreatePageLoad = 315,
		FolderSelectorPageLoad = 316,
		/// <summary>
		/// Name_Check (317) and CheckNameUniqueness (323) look alike but are distinct codes.
		/// Add_Delivery (311) is likewise separate from Editor_CreateDelivery (62).
		/// </summary>
		Name_Check = 317,

		//SessionGroupSettingsPage tracker IDs
		CreateSessionGroup = 318,

		//SessionInfoPage tracker IDs
		CreateSessionClick = 319,
		/// <summary>
		/// CreateSessionClick holds 319 and SessionInfoPage 320. The members through
		/// DeleteCourseClick (326) continue by one each. OnAbstractSave (321) and
		/// OnSessionAbstractSave (349) are not the same member.
		/// </summary>
		SessionInfoPage = 320,
		OnAbstractSave = 321,
		OnNameSave = 322,
		CheckNameUniqueness = 323,
		ToggleParentFolderEdit = 324,
		SaveParentFolderClick = 325,
		DeleteCourseClick = 326,

		//FolderInfoPage tracker IDs
		CreateDropbox = 327,
		/// <summary>
		/// Only DeleteDropbox carries the warning attribute. CreateDropbox above compiles without
		/// one. The two still sit side by side at 327 and 328.
		/// WebUI_Pages_Folders_Info_CloseDropbox is a separate member at 1227.
		/// </summary>
		[System.Obsolete]
		DeleteDropbox = 328,
		FolderSettingsPage = 329,
		TogglePodcastEnabled = 330,
		ToggleDownloadEnabledDefault = 331,
		ToggleDownloadEnabled = 332,
		AllowPublishViewerNotesChanged = 333,
		/// <summary>
		/// TranscriptProviderChanged (334) sits among the folder-settings members from
		/// FolderSettingsPage (329) to ExportChanged (336). No member in this run shares a number
		/// with the transcription members starting at 414.
		/// </summary>
		TranscriptProviderChanged = 334,
		StatusChangeButtonClick = 335,
		ExportChanged = 336,

		//SenChangeCategory tracker Id
		SetCategory = 337,

		//Legacy SP.UI.ModalDialog tracker Id
		ModalContent = 338,

		//NavBar Control Tracker Ids
		NavBar = 339,

		//External Login Page Tracker Ids
		ExternalLogin = 340,

		/// <summary>
		/// Contents holds 341. DeleteEventTarget (342) and DeleteStream (343) follow.
		/// Recorder_DeleteEventTargets (180) and Recorder_DeleteStreams (179) are plural, earlier
		/// and separate.
		/// </summary>
		Contents = 341, //Session Contents Page Id
		
		DeleteEventTarget = 342,
		DeleteStream = 343,
		/// <summary>
		/// RequestTranscriptClick (344) and RequestTranscript (229) are different codes, as are
		/// UploadTranscript_Click (346) and UploadTranscript (134). Click-suffixed names are never
		/// derived from their stem's value.
		/// </summary>
		RequestTranscriptClick = 344,
		UploadPDF_Click = 345,
		UploadTranscript_Click = 346,

		//CreateFoldersPage tracker IDs
		CreateFoldersPage = 347,

		//Session Primary Information
		OnSessionDescriptionSave = 348,
		OnSessionAbstractSave = 349,

		//Playlist Primary Information
		SaveSessionGroupClick = 350,
		SaveDefaultFolderClick = 351,
        ToggleCreatorEdit = 352,
        SaveCreatorClick = 353,

		//Session list tracker IDs
		SessionListPage = 354,

		//Session Change Log tracker IDs
		LogPage = 355,
		Refresh_Click = 356,

		//Session Management
		Session_Manage = 357,
		Folder_Manage = 358,
		/// <summary>
		/// From Session_Manage (357) to ReindexFolderClick (376), members come in
		/// session-then-folder pairs on adjacent numbers, for example ReprocessSessionClick 365 and
		/// ReprocessFolderClick 366. The tablet re-encode pair sits outside this run at 443 and
		/// 444, with folder first. Do not infer a member by adding 1 to its partner.
		/// </summary>
		DeleteSessionClick = 359,
		DeleteFolderClick = 360,
		CopySession = 361,
		CopyFolder = 362,
		MergeToSession = 363,
		IsEndedClick = 364,
		ReprocessSessionClick = 365,
		ReprocessFolderClick = 366,
		RepackageSessionClick = 367,
		RepackageFolderClick = 368,
		ReencodeSessionClick = 369,
		ReencodeFolderClick = 370,
		ReencodeSessionPodcastClick = 371,
		ReencodeFolderPodcastClick = 372,
		ReportSessionClick = 373,
		ReportFolderClick = 374,
		ReindexSessionClick = 375,
		ReindexFolderClick = 376,

		/// <summary>
		/// Outputs (377), ChangePodcast_Click (378) and DownloadOutput (379) follow straight on
		/// from ReindexFolderClick at 376. SiteMaster at 380 and Viewer at 381 continue the count.
		/// </summary>
		Outputs = 377,
		ChangePodcast_Click = 378,
		DownloadOutput = 379,

		//SiteMaster Page
		SiteMaster = 380,

		//Viewer
		Viewer = 381,
		DeliveryInfo = 382,
		EmbeddedList = 383,
		Image = 384,
		/// <summary>
		/// Note_Create (385), Note_Delete (386) and Note_Update (387) differ from
		/// CreateNoteByRelativeTime (130), DeleteNote (136) and EditNote (135). Choosing the member
		/// by meaning, not by the first match in Enum.GetNames, keeps the codes apart.
		/// </summary>
		Note_Create = 385,
		Note_Delete = 386,
		Note_Update = 387,
		Notes = 388,
		TogglePublic = 389,

		//Search
		Viewer_Search_Results = 390,
		ClassSelection_Changed = 391,

		//Editor
		Editor = 392,
		/// <summary>
		/// Embed (393) and RenameDelivery (394) follow Editor at 392. RenameDelivery is separate
		/// from Editor_SaveDelivery at 57, though both concern a delivery.
		/// </summary>
		Embed = 393,
		RenameDelivery = 394,

		/// <summary>
		/// GetSessionData (395) is a different code from
		/// Talmevel_Server_Services_Editor_GetSessionDataForDelivery (567). Parsing
		/// "GetSessionData" matches only the short name and gives 395.
		/// </summary>
		GetSessionData = 395,

		/// <summary>
		/// AddMembersToInternalGroup (396) and RemoveMembersFromInternalGroup (162) are a matching
		/// pair of names but have unrelated numbers. Nothing in the type links the two.
		/// </summary>
		AddMembersToInternalGroup = 396,
		GetNote = 397,

		GetSessionDetailedUsage = 398,

		FolderInfoPage = 399,

		//Scheduling
		StartRecordingNow = 400,
		/// <summary>
		/// The scheduling members from StartRecordingNow (400) to CancelButtonClick (409) take
		/// consecutive numbers. ScheduledRecordingConflictValidator_ServerValidate follows at 410
		/// without a gap.
		/// </summary>
		EditButtonClick = 401,
		ConfirmExtendRecording = 402,
		CancelExtendRecording = 403,
		StartButtonClick = 404,
		StopButtonClick = 405,
		ExtendButtonClick = 406,
		ConfirmRecordNow = 407,
		CancelRecordNow = 408,
		CancelButtonClick = 409,

		ScheduledRecordingConflictValidator_ServerValidate = 410,

		//EULA
		AcceptEula = 411,

		//ArbitrateQueue Early Dropoffs
		ArbitrateEarlyOutCheck = 412,

		GetGroupsByName = 413,

		/// <summary>
		/// The transcription run from GetTranscriptionRequest (414) to GetTranscriptionRequests
		/// (433) is unbroken. GetTranscriptionRequest (414) and GetTranscriptionRequests (433)
		/// differ only by a final s yet lie nineteen numbers apart.
		/// </summary>
		GetTranscriptionRequest = 414,
		GetTranscriptionRequestInfo = 415,
		UpdateTranscriptionRequest = 416,
		GetTaskIdFromTranscriptionRequest = 417,
		CreateTranscriptionEventTarget = 418,
		AddCaptionEvents = 419,
		GetDownloadUrl = 420,
		GetMediaDownloadUrl = 421,
		CheckoutTranscriptionJob = 422,
		GetTranscriptionProvider = 423,
		GetAllTranscriptionProviders = 424,
		/// <summary>
		/// Transcription_EnableProvider (425), Transcription_DisableProvider (426) and
		/// Transcription_SetCreatorsCanRequest (427) use a prefix that
		/// Transcription_SetSendFolderName, at 1233, shares without being numerically near.
		/// </summary>
		Transcription_EnableProvider = 425,
		Transcription_DisableProvider = 426,
		Transcription_SetCreatorsCanRequest = 427,
		GetSiteConfigForTranscriptionRequest = 428,
		UpdateDisableTranscription = 429,
		GetProviderPrice = 430,
		GetAudioFileLength = 431,
		TranscriptionRequests = 432,
		GetTranscriptionRequests = 433,

		SessionTranscript = 434,

		UpdateContracts = 435,

		//ScorecardService related tracker ids
		UpdateAffiliationEmailAddresses = 436,
		/// <summary>
		/// UpdateDeployedAccountEmailAddresses (437) and the members after it run to 440.
		/// DeleteOldUsageDataPushEntries (439) has a same-named counterpart with a long prefix at
		/// 802, and the two are separate codes.
		/// </summary>
		UpdateDeployedAccountEmailAddresses = 437,
		PushUsageDataToSalesForce = 438,
		DeleteOldUsageDataPushEntries = 439,
		PushUsageDataToOldContracts = 440,

		//TranscriptionUsageService tracker ids
		UpdateContractById = 441,
		HasActiveTranscriptionContract = 442,

		//LogonControl
		ReencodeFolderTabletVideoClick = 443,
		ReencodeSessionTabletVideoClick = 444,

		DeleteBookmark = 445,

		AccessPageLoad = 446,
		AccessRequest = 447,
		AccessGrant = 448,

		/// <summary>
		/// RenameAndRegisterIISLogFiles through ParseIISLogFiles hold 449 to 451. The run continues
		/// straight into the obsolete members below at 452.
		/// </summary>
		RenameAndRegisterIISLogFiles = 449,
		MoveIISLogFilesToContentStore = 450,
		ParseIISLogFiles = 451,
		/// <summary>
		/// Four consecutive members, 452 to 455, each carry the warning-only attribute, and the
		/// members from 456 onward carry none. Because the values are written out, deleting these
		/// four would leave 452 to 455 unassigned without moving the member at 456. A stored 453
		/// would then print as "453".
		/// </summary>
		[System.Obsolete]
		ScrapeAkamaiLog = 452,
		[System.Obsolete]
		EnumerateAndRegisterAkamaiLogFiles = 453,
		[System.Obsolete]
		ParseAkamaiLogFiles = 454,
		[System.Obsolete]
		ArchiveOldAkamaiLogFiles = 455,
		ScrapeCloudFrontRTMPLog = 456,
		ScrapeCloudFrontHTTPLog = 457,
		EnumerateAndRegisterCloudFrontRTMPLogFiles = 458,
		ParseCloudFrontRTMPLogFiles = 459,
		ParseCloudFrontHTTPLogFiles = 460,

		//Token related tracker ids
		CreateInvocation = 461,
		
		//Forgot Password page (unprotected mode)
		ForgotPassword = 462,
		
		//Here for legacy viewer reasons for now
		AnalyticsReportDownload = 463,
		/// <summary>
		/// AnalyticsReportDownload (463) and ToggleDiscussionEnabled (464) share a comment but are
		/// ordinary members. ToggleDiscussionEnabled is separate from the later
		/// Folders_Settings_ChangeSocialFeaturesDisabled at 1319.
		/// </summary>
		ToggleDiscussionEnabled = 464,

		//Mobile Remote Recorder APIs.
		RemoteRecorderMobile = 465,

		CreateDesire2LearnDeliveryLink = 466,

		GetEmbedBroadcastStream = 467,

		CustomThumbnail = 468,

		/// <summary>
		/// With true as its second argument, System.Obsolete turns any reference to
		/// OBSOLETE_AbdicateQueueMaster into a compile error with the given message. The member
		/// still belongs to the type: (TrackerId)469 compiles, Enum.IsDefined reports it as
		/// defined, and ToString returns its name. Old stored 469s therefore still print a name.
		/// </summary>
		[System.Obsolete("Value is obsolete, do not use", true)]
		OBSOLETE_AbdicateQueueMaster = 469,

		[System.Obsolete("Value is obsolete, do not use", true)]
		OBSOLETE_BecomeQueueMaster = 470,

		[System.Obsolete("Value is obsolete, do not use", true)]
		OBSOLETE_GetMSMQServer = 471,

		[System.Obsolete("Value is obsolete, do not use", true)]
		OBSOLETE_PingQueueMaster = 472,

		/// <summary>
		/// Five members, 469 to 473, are locked this way and keep their numbers, so
		/// ExportCreatorAnalyticsCsv continues at 474. Enum.GetValues and Enum.GetNames still list
		/// all five. Code that walks every member sees them unless it filters on the attribute.
		/// </summary>
		[System.Obsolete("Value is obsolete, do not use", true)]
		OBSOLETE_ResetQueueMaster = 473,

		/// <summary>
		/// ExportCreatorAnalyticsCsv through ExportTranscriptionAnalyticsCsv take 474 to 477.
		/// ExportDeliveryAnalyticsCsv (73), ExportFolderAnalyticsCsv (74) and
		/// ExportSystemAnalyticsCsv (75) are an earlier, separate trio.
		/// </summary>
		ExportCreatorAnalyticsCsv = 474,
		ExportViewerAnalyticsCsv = 475,
		ExportAnalyticsCsvComputeUserId = 476,
		ExportTranscriptionAnalyticsCsv = 477,

		GetBroadcastData = 478,

		ContractUsage = 479,
		TranscriptionProviders = 480,
		SetDoNotBill = 481,

		/// <summary>
		/// CreateHostedAffiliation through ConvertAllContractsToNewFields take 482 to 487.
		/// CreateSite_Page_Load (483) is a different member from CreateSite_FinishAdminClick at
		/// 1316.
		/// </summary>
		CreateHostedAffiliation = 482,
		CreateSite_Page_Load = 483,
		CreateAdminUser = 484,
		FinishSiteCreation = 485,
		SetSiteConfig = 486,
		ConvertAllContractsToNewFields = 487,

        /// <summary>
        /// BulkProvision holds 488. The external-provider members that queue and refresh bulk
        /// provisioning come at 492 and 493, after the three external-context members at 489 to
        /// 491.
        /// </summary>
        BulkProvision = 488,

    	// External Context
		AssociateExternalContextWithFolder = 489,
		AssociateExternalContextWithDelivery = 490,
		ProcessExternalContextsForUserTask = 491,

		// External Provider 
		ExternalProviders_QueueBulkProvisionJob = 492,
		ExternalProviders_RefreshBulkProvisionJob = 493,

		// The GetAvailableTasks function (#495 - GetReadyToFlightTasks) has been split into 2 steps to allow for transactioning of the select and update queries.
		GetAvailableTasks = 494,
		GetReadyToFlightTasks = 495,
		MarkTasksAsInFlight = 496,

		// Remote recorder tracker ids

		SetDBScheduledRecordingConfiguration = 497,
		SetDBRemoteRecordersConfiguration = 498,
		GetNumSessionsWithCustomSettingsForRemoteRecorder = 499,
		GetRemoteRecorderConfiguration = 500,
		RemoveAffiliationsChildSettings = 501,
		RemoveRecorderChildSettings = 502,
		GetScheduledRecordingConfiguration = 503,
		SetDBAffiliationConfiguration = 504,
		GetAffiliationConfiguration = 505,

		//Podcast service usage
		AddExternalUsersToGroup = 506,
		PodcastInvocationValidate = 507,
		PodcastInvocationCreate = 508,
		PodcastInvocationDownload = 509,

		ActivityLogHelper = 510,

		DeleteEncodingsWorker = 511,
		
		/// <summary>
		/// The six members from 512 to 517 form one run. The later
		/// Talmevel_FrontendWorkers_PhoneHomeService members at 797 to 799 have a different prefix
		/// and are separate codes.
		/// </summary>
		PhoneHomeReceiverPushUsageData = 512,
		PhoneHomeReceiverPushSiteData = 513,
		PhoneHomeReceiverPushSiteConfig = 514,
		PhoneHomeReceiverPushFindMyTalmevelData = 515,
		PhoneHomeReceiverPullContracts = 516,
		PhoneHomeReceiverPullThirdPartyLicenses = 517,

		//remote recorder API 
		RemoteRecorderAdminSettings = 518,
		RemoteRecorderConfiguration = 519,

		/// <summary>
		/// ServiceTasksService_CheckOutTask through ServiceTasksService_ShouldDeleteFileForDelivery
		/// take 520 to 523. Members with the Talmevel_Server_Services_ServiceTasks_ prefix appear
		/// at 573 and from 948 to 953, unrelated to this block.
		/// </summary>
		ServiceTasksService_CheckOutTask = 520,
		ServiceTasksService_UpdateProgress = 521,
		ServiceTasksService_FailTask = 522,
		ServiceTasksService_ShouldDeleteFileForDelivery = 523,

		/// <summary>
		/// Data_GetMatchingTaskStatusSessions (524), GetMatchingTasks (199) and
		/// Talmevel_Server_Services_ServiceTasks_GetMatchingTaskStatus (950) are three codes. Only
		/// the exact name gives the intended number.
		/// </summary>
		Data_GetMatchingTaskStatusSessions = 524,

		PerformDelete = 525,
		CommonSetup = 526,
		GenerateHistoricalReport = 527,
		DumpEncodingLogs = 528,

		// External Context
		GetFoldersWithExternalContextList = 529,
		/// <summary>
		/// The external-context folder lookups take 529 to 533. GetFoldersById (104) and
		/// GetFoldersByExternalId (105) are the earlier, separately numbered lookups without
		/// external context.
		/// </summary>
		GetCreatorFoldersWithExternalContextList = 530,
		GetFoldersWithExternalContextByExternalId = 531,
		GetAllFoldersWithExternalContextByExternalId = 532,
		GetFoldersWithExternalContextById = 533,

		#region AvailabilityWindows

		// Availability Window Setters

		//Session
		UpdateSessionsAvailabilityStartSettings = 534,
		UpdateSessionsAvailabilityEndSettings = 535,

		// Folder
		UpdateFoldersAvailabilityEndSettings = 536,
		UpdateFoldersAvailabilityStartSettings = 537,


		// Availabiltily Window Getters

		// Folder
		GetFoldersAvailabilitySettings = 538,

		// Session
		GetSessionsAvailabilitySettings = 539,

		#endregion

		// Video upload
		MultipartUploadCloseTotal = 540,
		/// <summary>
		/// The multipart upload members run from 540 to 548, and the storage combine-parts members
		/// at 549 to 551 follow directly. The blank line between 546 and 547 has no effect on the
		/// count.
		/// </summary>
		MultipartUploadCopyPartToFull = 541,
		MultipartUploadRetrievePart = 542,
		MultipartUploadFullFileUpload = 543,
		MultipartUploadDeleteScratch = 544,
		MultipartUploadGetContentStore = 545,
		MultipartUploadWriteResponse = 546,

		MultipartUploadComputeLocalMd5 = 547,
		MultipartUploadCombineParts = 548,

		S3ContentStoreCombinePartsStartUpload = 549,
		S3ContentStoreCombinePartsCopyPart = 550,
		S3ContentStoreCombinePartsCompleteUpload = 551,

		SiteMembershipProvider_CreateFoldersParentName = 552,
		ProvidersPage_ReloadIdProviders = 553,

		//Missing from earlier:
		Talmevel_Data_DB_Delivery_GetTimeline = 554,
		Talmevel_Data_Search_DocumentProvider_Get_1 = 555,
		Talmevel_Data_Search_DocumentProvider_Get_2 = 556,
		Talmevel_Data_Search_SearchHttpHandler_ProcessRequest = 557,
		Talmevel_Data_Server_Services_FastPathEncodeTaskHandler_OnCreateJob = 558,
		Talmevel_Data_Sql_Repositories_CutRepository_BatchReplaceCutsOnSession = 559,
		Talmevel_Data_Sql_Repositories_EventRepository_BatchCreate = 560,
		Talmevel_Data_Sql_Repositories_EventRepository_CreateObjectInDb = 561,
		Talmevel_Data_Sql_Repositories_EventRepository_DeleteObjectFromDb = 562,
		Talmevel_Data_Sql_Repositories_EventRepository_UpdateObjectInDb = 563,
		Talmevel_Data_Sql_Repositories_StreamRepository_UpdateObjectInDb = 564,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_CommitChanges = 565,
		Talmevel_FrontendWorkers_DeferredTabletQueuer_QueueDeferredTabletJobs = 566,
		Talmevel_Server_Services_Editor_GetSessionDataForDelivery = 567,
		Talmevel_Server_Services_Editor_SaveDeliveryInternal_Section_2 = 568,
		Talmevel_Server_Services_EmbedTranscriptTaskHandler_OnCreateJob = 569,
		Talmevel_Server_Services_MachineTranscription3ServiceTaskHandler_OnCompleteJob = 570,
		Talmevel_Server_Services_MediaPackagingServiceTaskHandler_OnCompleteJob = 571,
		Talmevel_Server_Services_PodcastEncodeServiceTaskHandler_OnCompleteJob = 572,
		Talmevel_Server_Services_ServiceTasks_DetectTimedOutJobs = 573,
		Talmevel_Server_Services_SlidePackagingServiceTaskHandler_OnCompleteJob = 574,
		Talmevel_Server_Services_TranscriptionServiceTaskHandler_OnCompleteJob = 575,
		Talmevel_Server_Services_UnisonEncodeServiceTaskHandler_OnCompleteJob = 576,
		Talmevel_Server_Services_UnisonPackagingServiceTaskHandler_OnCompleteJob = 577,
		Talmevel_Server_Services_ViewerEncodeServiceTaskHandler_OnCreateJob = 578,
		WebUI_Handlers_GenerateSRT_ProcessRequest = 579,
		WebUI_Handlers_GetCaptionVTT_ProcessRequest = 580,
		WebUI_Handlers_QuizResultsDownload_ProcessRequest = 581,
		WebUI_Pages_Sessions_Transcript_DeleteCaptionsClick = 582,
		WebUI_Pages_Session_QuizResults_PageLoad = 583,
		WebUI_Pages_Session_QuizResults_QuizResultsLoad = 584,
		AnalyticsTest_AnalyticsExportTest_MeasureAnalyticsExportPerformance = 585,
		BackendTool_AclInheritReportRow_GenerateAclInheritCsv = 586,
		BackendTool_CanvasCopyCourses_CanvasCopyCoursesAccess_GrantFolderAccess_0 = 587,
		BackendTool_CanvasCopyCourses_CanvasCopyCoursesAccess_GrantFolderAccess_1 = 588,
		BackendTool_UnifiedUsersMigration_MigrateToUnifiedUsers_MigrateDBEntries = 589,
		BackendTool_UnifiedUsersMigration_MigrateToUnifiedUsers_PrepareData = 590,
		BackendTool_UnifiedUsersMigration_MigrateToUnifiedUsers_ctor = 591,
		/// <summary>
		/// Names with test-class segments, such as DataLibTest_, start here at 592. They are
		/// ordinary members: Enum.GetValues returns them, and a switch that must cover every member
		/// has to handle them as well.
		/// </summary>
		DataLibTest_AccessManagementTests_Cleanup = 592,
		DataLibTest_AccessManagementTests_CreateGroup = 593,
		DataLibTest_AccessManagementTests_CreateGroupMember = 594,
		DataLibTest_AccessManagementTests_GrantUsersAccessToSandboxFolder = 595,
		DataLibTest_AccessManagementTests_Init = 596,
		/// <summary>
		/// AddAndRemoveUserFromCourseMultipleRoles runs _0 to _4 at 597 to 601, giving five numbers
		/// for one stem. Any grouping by stem has to strip the suffix from the ToString text,
		/// because the integers carry no stem information.
		/// </summary>
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseMultipleRoles_0 = 597,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseMultipleRoles_1 = 598,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseMultipleRoles_2 = 599,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseMultipleRoles_3 = 600,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseMultipleRoles_4 = 601,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseNoArrays_0 = 602,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseNoArrays_1 = 603,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseNoArrays_2 = 604,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseNoArrays_3 = 605,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourseNoArrays_4 = 606,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourse_0 = 607,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourse_1 = 608,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourse_2 = 609,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourse_3 = 610,
		DataLibTest_ClientDataTest_AddAndRemoveUserFromCourse_4 = 611,
		DataLibTest_ClientDataTest_AddUsersToAndRemoveUsersFromNonExistentCourse_0 = 612,
		DataLibTest_ClientDataTest_AddUsersToAndRemoveUsersFromNonExistentCourse_1 = 613,
		DataLibTest_ClientDataTest_AddUsersToAndRemoveUsersFromNonExistentCourse_2 = 614,
		DataLibTest_ClientDataTest_ChangeUsersRoleFromMultiple_0 = 615,
		DataLibTest_ClientDataTest_ChangeUsersRoleFromMultiple_1 = 616,
		DataLibTest_ClientDataTest_ChangeUsersRoleFromMultiple_2 = 617,
		DataLibTest_ClientDataTest_ChangeUsersRoleFromMultiple_3 = 618,
		DataLibTest_ClientDataTest_ChangeUsersRoleFromMultiple_4 = 619,
		DataLibTest_ClientDataTest_ChangeUsersRoleNonExistentCourse_0 = 620,
		DataLibTest_ClientDataTest_ChangeUsersRoleNonExistentCourse_1 = 621,
		DataLibTest_ClientDataTest_ChangeUsersRoleNonExistentCourse_2 = 622,
		DataLibTest_ClientDataTest_ChangeUsersRole_0 = 623,
		DataLibTest_ClientDataTest_ChangeUsersRole_1 = 624,
		DataLibTest_ClientDataTest_ChangeUsersRole_2 = 625,
		DataLibTest_ClientDataTest_ChangeUsersRole_3 = 626,
		DataLibTest_ClientDataTest_ChangeUsersRole_4 = 627,
		DataLibTest_ClientDataTest_CreateUser = 628,
		DataLibTest_ClientDataTest_GetCompletedDeliveriesNonExistentCourse_0 = 629,
		DataLibTest_ClientDataTest_GetCompletedDeliveriesNonExistentCourse_1 = 630,
		DataLibTest_ClientDataTest_PopulateUsersFull = 631,
		DataLibTest_ClientDataTest_ProvisionCourseWithAllRoleTypes_0 = 632,
		DataLibTest_ClientDataTest_ProvisionCourseWithAllRoleTypes_1 = 633,
		DataLibTest_ClientDataTest_ProvisionCourseWithAllRoleTypes_2 = 634,
		DataLibTest_ClientDataTest_ProvisionCourseWithCourseOptions_0 = 635,
		DataLibTest_ClientDataTest_ProvisionCourseWithCourseOptions_1 = 636,
		DataLibTest_ClientDataTest_ProvisionCourseWithCourseOptions_2 = 637,
		DataLibTest_ClientDataTest_ProvisionCourseWithCourseOptions_3 = 638,
		DataLibTest_ClientDataTest_ProvisionCourseWithCourseOptions_4 = 639,
		DataLibTest_ClientDataTest_ProvisionCourseWithNoRole_0 = 640,
		DataLibTest_ClientDataTest_ProvisionCourseWithNoRole_1 = 641,
		DataLibTest_ClientDataTest_ProvisionCourseWithOnlyStudents_0 = 642,
		DataLibTest_ClientDataTest_ProvisionCourseWithOnlyStudents_1 = 643,
		DataLibTest_ClientDataTest_ProvisionCourseWithOnlyStudents_2 = 644,
		DataLibTest_ClientDataTest_ProvisionCourseWithStudentAndTeacher_0 = 645,
		DataLibTest_ClientDataTest_ProvisionCourseWithStudentAndTeacher_1 = 646,
		DataLibTest_ClientDataTest_ProvisionCourseWithStudentAndTeacher_2 = 647,
		DataLibTest_ClientDataTest_ProvisionCourseWithUserOptions_0 = 648,
		DataLibTest_ClientDataTest_ProvisionCourseWithUserOptions_1 = 649,
		DataLibTest_ClientDataTest_ProvisionCourseWithUserOptions_2 = 650,
		DataLibTest_ClientDataTest_ProvisionCourseWithUserOptions_3 = 651,
		DataLibTest_ClientDataTest_ProvisionUsers_0 = 652,
		DataLibTest_ClientDataTest_ProvisionUsers_1 = 653,
		DataLibTest_ClientDataTest_ProvisionUsers_2 = 654,
		DataLibTest_ClientDataTest_ProvisionUsers_3 = 655,
		DataLibTest_ClientDataTest_TestCleanup = 656,
		DataLibTest_ClientDataTest_TryChangeRoleNotFound_0 = 657,
		DataLibTest_ClientDataTest_TryChangeRoleNotFound_1 = 658,
		DataLibTest_ClientDataTest_TryChangeRoleNotFound_2 = 659,
		DataLibTest_ClientDataTest_TryChangeRoleNotFound_3 = 660,
		DataLibTest_ClientDataTest_VerifyAccessToLiveAndCompleteSessions_0 = 661,
		DataLibTest_ClientDataTest_VerifyAccessToLiveAndCompleteSessions_1 = 662,
		DataLibTest_ClientDataTest_VerifyAccessToLiveAndCompleteSessions_2 = 663,
		DataLibTest_ClientDataTest_VerifyAccessToLiveAndCompleteSessions_3 = 664,
		DataLibTest_DedupOCREventsOnEventTargetTests_DedupOCREventsOnEventTargetTest = 665,
		DataLibTest_DedupOCREventsOnEventTargetTests_TestInitialize = 666,
		DataLibTest_Functional_AvailabilityWindowTests_Cleanup = 667,
		DataLibTest_Functional_AvailabilityWindowTests_ClearDeliveryAvailabilityWindows = 668,
		DataLibTest_Functional_AvailabilityWindowTests_ClearFolderAvailabilityWindows = 669,
		DataLibTest_Functional_AvailabilityWindowTests_Init = 670,
		DataLibTest_Functional_AvailabilityWindowTests_SetAllAvailabilityWindows = 671,
		DataLibTest_Functional_AvailabilityWindowTests_SetAvailabilityWindowTimes = 672,
		DataLibTest_Functional_AvailabilityWindowTests_TestCleanup = 673,
		DataLibTest_Functional_AvailabilityWindowTests_TestInit = 674,
		DataLibTest_Functional_AvailabilityWindowTests_Verify = 675,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_0 = 676,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_1 = 677,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_2 = 678,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_3 = 679,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_4 = 680,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_5 = 681,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_6 = 682,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_7 = 683,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyApprovals_8 = 684,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyPublicWithAllWindows = 685,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyWithAllWindowsWithFeatureDisabled_0 = 686,
		DataLibTest_Functional_AvailabilityWindowTests_VerifyWithAllWindowsWithFeatureDisabled_1 = 687,
		DataLibTest_Installer_DatabaseHelpersTests_LegacyScrapeSettingsFromDatabaseTest = 688,
		DataLibTest_Installer_DatabaseHelpersTests_ScrapeSettingsFromDatabaseTest = 689,
		DataLibTest_Integrations_ExternalContextTests_AddExternalContextViewerGroupMembershipsTest = 690,
		DataLibTest_Integrations_ExternalContextTests_Cleanup = 691,
		DataLibTest_Integrations_ExternalContextTests_CleanupContextMembershipsTests = 692,
		DataLibTest_Integrations_ExternalContextTests_CleanupDeliveries = 693,
		DataLibTest_Integrations_ExternalContextTests_CleanupFolders = 694,
		DataLibTest_Integrations_ExternalContextTests_CleanupSessions = 695,
		DataLibTest_Integrations_ExternalContextTests_CleanupTestIdProvider = 696,
		DataLibTest_Integrations_ExternalContextTests_GetAllContextsToRevokeComboTest = 697,
		DataLibTest_Integrations_ExternalContextTests_GetAllContextsToRevokeECDTest = 698,
		DataLibTest_Integrations_ExternalContextTests_GetAllContextsToRevokeECMTest = 699,
		DataLibTest_Integrations_ExternalContextTests_GetGroupWhenExternalIDAndNameAreDifferent = 700,
		DataLibTest_Integrations_ExternalContextTests_Initialize = 701,
		DataLibTest_Integrations_ExternalContextTests_RevokeExternalContextViewerGroupMembershipsTest = 702,
		DataLibTest_Integrations_ExternalContextTests_TestReAssociatingFoldersAndGroups_0 = 703,
		DataLibTest_Integrations_ExternalContextTests_TestReAssociatingFoldersAndGroups_1 = 704,
		DataLibTest_Integrations_ExternalContextTests_TestSourceFolderAssociateWithGroups_0 = 705,
		DataLibTest_Integrations_ExternalContextTests_TestSourceFolderAssociateWithGroups_1 = 706,
		DataLibTest_LinqWrappers_AccessEntryTest_Init = 707,
		DataLibTest_LinqWrappers_AccessEntryTest_UserBuiltinAccessTest = 708,
		DataLibTest_LinqWrappers_AccessEntryTest_UserHasAccessTest = 709,
		DataLibTest_LinqWrappers_AccessEntryTest_UserHasAccessToTypeTest = 710,
		DataLibTest_LinqWrappers_AccessEntryTest_UserHasBuiltinAccessTest = 711,
		DataLibTest_LinqWrappers_AccessEntryTest_UserHasGenericAccessTest = 712,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_Cleanup = 713,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_CreateDelivery = 714,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_GetAndRetrieveCutsAndReferencesLongSecondariesAndSplices = 715,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_GetAndRetrieveCutsAndReferencesLongSecondariesAndSplices2 = 716,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_GetAndRetrieveCutsAndReferencesSimpleTwoSpliceTest = 717,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_GetSegmentsWithPrimaryStreamSwitchingTest_0 = 718,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_GetSegmentsWithPrimaryStreamSwitchingTest_1 = 719,
		DataLibTest_ObjectModel_EditorSegmentConverterTest_Initialize = 720,
		DataLibTest_Repositories_AccessItemRepositoryTestBase_TestAvailableShareOptions_0 = 721,
		DataLibTest_Repositories_AccessItemRepositoryTestBase_TestAvailableShareOptions_1 = 722,
		DataLibTest_Repositories_AccessItemRepositoryTestBase_TestAvailableShareOptions_2 = 723,
		DataLibTest_Repositories_AccessItemRepositoryTestBase_TestBuiltInGroup = 724,
		DataLibTest_Search_ChangeLogTest_DeliveryTest_0 = 725,
		DataLibTest_Search_ChangeLogTest_DeliveryTest_1 = 726,
		DataLibTest_Search_ChangeLogTest_GetChangeLogEntry = 727,
		DataLibTest_Server_Services_ActivityLogResourcesTests_AllMessages = 728,
		DataServerServiceTests_CompleteUploadWorkerTests_Initialize = 729,
		DeferredTabletQueuerTests_DeferredTabletQueuerTests_ClassInitialize = 730,
		DeferredTabletQueuerTests_DeferredTabletQueuerTests_DeferredTabletQueuer_QueueEncodeForDelivery = 731,
		DeferredTabletQueuerTests_DeferredTabletQueuerTests_DeferredTabletQueuer_QueueEncodeForDelivery_1 = 732,
		IndexerManagerTests_IndexerManagerTests_ClassInitialize = 733,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueBackgroundRebuildJobs_0 = 734,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueBackgroundRebuildJobs_1 = 735,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueChangelogJobs = 736,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueCleanOldBuildsJob_0 = 737,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueCleanOldBuildsJob_1 = 738,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_QueueCleanOldBuildsJob_2 = 739,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_TestIndexStatusInitialization_0 = 740,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_TestIndexStatusInitialization_1 = 741,
		IndexerManagerTests_IndexerManagerTests_IndexerManager_TestIndexStatusInitialization_2 = 742,
		IndexerManagerTests_IndexerManagerTests_TestInitialize = 743,
		IntegrationsLibTest_SAML_SAMLMetadataTests_Initialize = 744,
		LimelightLogConsumer_Program_Main = 745,
		MediaCoreConverter_Conversion_Convert = 746,
		NoNamespace_Viewer_Thumb_Page_Load = 747,
		Talmevel_Data_Analytics_AnalyticsExport_CreateLastLoginTimeCsvExport = 748,
		Talmevel_Data_Analytics_AnalyticsExport_CreateSessionUsageCsvExport = 749,
		Talmevel_Data_Analytics_AnalyticsExport_CreateSessionsViewsByUsersCsvExport = 750,
		Talmevel_Data_Analytics_AnalyticsExport_CreateUserCreationUsageCsvExport = 751,
		Talmevel_Data_Analytics_AnalyticsExport_CreateUserViewingUsageCsvExport = 752,
		Talmevel_Data_BounceBackAuthentication_HandleResponse = 753,
		Talmevel_Data_DB_Affiliation_IsAffiliationNameValidForContract = 754,
		Talmevel_Data_DB_Affiliation_RenameSite = 755,
		Talmevel_Data_DB_TalmevelDBDataContext_FinishSessionRow = 756,
		Talmevel_Data_DB_TalmevelDBDataContext_GetEntriesByAclID = 757,
		Talmevel_Data_TalmevelPage_RestrictAccess = 758,
		Talmevel_Data_Search_AspNetIndexingService_CheckForSearcherUpdates = 759,
		Talmevel_Data_Search_DocumentProvider_GetIds = 760,
		Talmevel_Data_Search_DocumentProvider_MaxId = 761,
		Talmevel_Data_Search_IndexingServiceHeartBeater_IndexingServiceHeartBeater = 762,
		/// <summary>
		/// BackgroundRebuild_0 (763) and _1 (764) follow the same suffix rule. Suffixes here start
		/// at 0, while the EventRepository Read members at 991 and 992 use _1 and _2. The suffix
		/// has to be read exactly as written.
		/// </summary>
		Talmevel_Data_Search_IndexingService_BackgroundRebuild_0 = 763,
		Talmevel_Data_Search_IndexingService_BackgroundRebuild_1 = 764,
		Talmevel_Data_Search_IndexingService_CleanOldBuilds = 765,
		Talmevel_Data_Search_IndexingService_DoIndexerPass = 766,
		Talmevel_Data_Search_IndexingService_EndJob = 767,
		Talmevel_Data_Search_IndexingService_SetCachedIndexStatusForIndexing = 768,
		Talmevel_Data_Search_OpenSearchDescriptionHttpHandlerTest_TestSuiteInitialize = 769,
		Talmevel_Data_Search_OpenSearchDescriptionHttpHandler_GenerateDescription = 770,
		Talmevel_Data_Server_Services_Broadcast_TalmevelHLS_BroadcastUploadReceiver_PutSegment = 771,
		Talmevel_Data_Server_Services_Broadcast_TalmevelHLS_BroadcastUploadReceiver_Start = 772,
		Talmevel_Data_Server_Services_Broadcast_TalmevelHLS_BroadcastUploadReceiver_Stop = 773,
		Talmevel_Data_Server_Services_Broadcast_TalmevelHLS_BroadcastUploadReceiver_UpdateStreamIndexes = 774,
		Talmevel_Data_Server_Services_OperationRecord_OperationRecordServer_CreateEntry = 775,
		Talmevel_Data_Sql_Repositories_DBEmailService_SendShareEmail = 776,
		Talmevel_Data_Sql_Tests_Repositories_EventRepositoryTests_BatchCreateAndAssertResult = 777,
		Talmevel_Data_Sql_Tests_Repositories_EventRepositoryTests_CreateTest_DeliveryEvents = 778,
		Talmevel_Data_Sql_Tests_Repositories_EventRepositoryTests_CreateTest_StreamEvents = 779,
		Talmevel_Data_Sql_Tests_Repositories_EventRepositoryTests_CreateTest_TranscriptionEvents = 780,
		Talmevel_Data_Sql_Tests_RepositoryProcessingTests_StreamReprocessingTests_0 = 781,
		Talmevel_Data_Sql_Tests_RepositoryProcessingTests_StreamReprocessingTests_1 = 782,
		Talmevel_Data_Sql_Tests_RepositoryProcessingTests_StreamReprocessingTests_2 = 783,
		Talmevel_Data_Sql_Tests_RepositoryProcessingTests_StreamReprocessingTests_3 = 784,
		Talmevel_Data_Syndication_PodcastHttpHandler_ProcessRequest = 785,
		Talmevel_Data_Workers_BulkCopyFolderToSiteWorker_ProcessBulkCopyTask_0 = 786,
		Talmevel_Data_Workers_BulkCopyFolderToSiteWorker_ProcessBulkCopyTask_1 = 787,
		Talmevel_FrontendWorkers_DatabaseRecordArchiver_ArchiveOldRecords = 788,
		Talmevel_FrontendWorkers_HlsBroadcastReaper_ReapBroadcasts = 789,
		Talmevel_FrontendWorkers_IndexerManager_EnsureIndexIsInitialized = 790,
		Talmevel_FrontendWorkers_IndexerManager_ManageIndexerBatchJobs = 791,
		Talmevel_FrontendWorkers_IndexerManager_QueueJobs = 792,
		Talmevel_FrontendWorkers_IndexerManager_ReleaseDeadJobs = 793,
		Talmevel_FrontendWorkers_IndexerManager_UpdateIndexStatus = 794,
		Talmevel_FrontendWorkers_PeriodicDataCollector_DoPeriodicWork = 795,
		Talmevel_FrontendWorkers_PeriodicDataCollector_IsConfiguredToRun_RuntimeCheck = 796,
		Talmevel_FrontendWorkers_PhoneHomeService_ExecuteGetContracts = 797,
		Talmevel_FrontendWorkers_PhoneHomeService_ExecutePhoneHome = 798,
		Talmevel_FrontendWorkers_PhoneHomeService_GetPhoneHomeNextWaitPeriod = 799,
		Talmevel_FrontendWorkers_Test_PeriodicDataCollectorTests_TestInitialize = 800,
		Talmevel_Hosted_Monitoring_Sources_AWS_RemoteRecorderPreviewFilesSource_GetBucketAndSessionFolderNameForEnvironment = 801,
		Talmevel_Hosted_SalesForce_SalesForce_DeleteOldUsageDataPushEntries = 802,
		Talmevel_Hosted_SalesForce_SalesForce_UpdateDeployedAccountInfos = 803,
		Talmevel_Hosted_SalesForce_SalesForce_UpdateSiteStates = 804,
		Talmevel_Hosted_Services_CustomBinariesBase_GenerateCustomBinary = 805,
		Talmevel_Integrations_Authentication_AssignExternalContextDeliveryPermissions = 806,
		Talmevel_Integrations_Authentication_DoFederatedLogout = 807,
		Talmevel_Integrations_Authentication_EnsureExternalContextViewerGroupMembers = 808,
		Talmevel_Integrations_Authentication_EnsureExternalContextsForUser = 809,
		/// <summary>
		/// HandleLoginResponse_0 to _2 hold 810 to 812. Enum.Parse on the stem without a suffix
		/// throws ArgumentException, because only the suffixed names exist.
		/// </summary>
		Talmevel_Integrations_Authentication_HandleLoginResponse_0 = 810,
		Talmevel_Integrations_Authentication_HandleLoginResponse_1 = 811,
		Talmevel_Integrations_Authentication_HandleLoginResponse_2 = 812,
		Talmevel_Integrations_Authentication_ScheduleExternalSyncForUser = 813,
		Talmevel_Integrations_BLTI_BLTIProcess_BasicLTILogin = 814,
		Talmevel_Integrations_BLTI_BLTIProcess_AssignmentSubmission = 815,
		Talmevel_Integrations_BLTI_BLTIProcess_ProvisionFull = 816,
		Talmevel_Integrations_BLTI_BLTIProcess_ProvisionSingleFolder = 817,
		Talmevel_Integrations_BLTI_BLTIProcess_ProcessContextForDelivery = 818,
		Talmevel_Integrations_Canvas_CanvasHelpers_UpdateTalmevelMembershipsForUserInCoursesAndEnrollments_0 = 819,
		Talmevel_Integrations_Canvas_CanvasHelpers_UpdateTalmevelMembershipsForUserInCoursesAndEnrollments_1 = 820,
		Talmevel_Integrations_Canvas_CanvasHelpers_UpdateTalmevelMembershipsForUserInEnrollments_0 = 821,
		Talmevel_Integrations_Canvas_CanvasHelpers_UpdateTalmevelMembershipsForUserInEnrollments_1 = 822,
		Talmevel_Integrations_Desire2Learn_Desire2LearnHelpers_GetInScopeMemberships = 823,
		Talmevel_Migration_DBExporter_Export = 824,
		Talmevel_Migration_Test_ExportTest_UseMasterAffiliation = 825,
		Talmevel_Network_Test_ReceiverTest_ClassInitialize = 826,
		Talmevel_Network_Test_ReceiverTest_SetUpForVerifyFile = 827,
		Talmevel_Network_Test_StreamTestData_TestMacUpload = 828,
		/// <summary>
		/// The warning attribute on the two SendAdminEmailWithCC members, 829 and 830, is applied
		/// to each one separately. C# has no way to attach one attribute to a run of enum members,
		/// so every affected member carries its own.
		/// </summary>
		[System.Obsolete]
		Talmevel_Server_Services_AdministrationService_SendAdminEmailWithCC_0 = 829,
		[System.Obsolete]
		Talmevel_Server_Services_AdministrationService_SendAdminEmailWithCC_1 = 830,
		/// <summary>
		/// Talmevel_Server_Services_DatabaseRecordArchiver_ArchiveOldRecords (831) and
		/// Talmevel_FrontendWorkers_DatabaseRecordArchiver_ArchiveOldRecords (788) end alike but
		/// are distinct codes. The encode-helper names at 832 and 833 also differ, by Helper versus
		/// Helpers.
		/// </summary>
		Talmevel_Server_Services_DatabaseRecordArchiver_ArchiveOldRecords = 831,
		Talmevel_Server_Services_EncodeTaskHandlerHelper_GetMediaFilesForDelivery = 832,
		Talmevel_Server_Services_EncodeTaskHandlerHelpers_GetMediaStreamsForSession = 833,
		Talmevel_Server_Services_PublicAPI_Auth_TryLogOn = 834,
		Talmevel_Server_Services_PublicAPI_Rest_JobService_Read = 835,
		/// <summary>
		/// The V40 access-management members take 836 to 850 in one unbroken run. The V41, V42 and
		/// V46 segments in later names are part of each identifier. No member's value depends on
		/// the digits in its name.
		/// </summary>
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GetFolderAccessDetails = 836,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GetGroupAccessDetails = 837,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GetSelfUserAccessDetails = 838,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GetSessionAccessDetails = 839,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GetUserAccessDetails = 840,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantAllAuthenticatedUsersGroupAccessToFolder = 841,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantAllAuthenticatedUsersGroupAccessToSession = 842,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantGroupAccessToFolder = 843,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantGroupViewerAccessToSession = 844,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantPublicGroupAccessToFolder = 845,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantPublicGroupAccessToSession = 846,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantUsersAccessToFolder = 847,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_GrantUsersViewerAccessToSession = 848,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_RevokeAllImplicitGroupAccessToFolder = 849,
		Talmevel_Server_Services_PublicAPI_V40_AccessManagement_RevokeAllImplicitGroupAccessToSession = 850,
		Talmevel_Server_Services_PublicAPI_V41_Rest_Services_GetUserAccess = 851,
		Talmevel_Server_Services_PublicAPI_V46_Soap_SessionManagement_GetPersonalFolderForUser = 852,
		Talmevel_Server_Services_PublicAPI_V46_Soap_SessionManagement_SetCopiedExternalCourseAccess = 853,
		Talmevel_Test_CustomBinariesTest_CleanDownloadsContentStore = 854,
		Talmevel_Test_CustomBinariesTest_GenerateInAppUpgradeMRCustomBinary = 855,
		Talmevel_Test_CustomBinariesTest_GenerateNakedMacBinary = 856,
		Talmevel_Test_CustomBinariesTest_GenerateNakedWindowsBinary = 857,
		Talmevel_Test_CustomBinariesTest_GenerateNakedZipBinary = 858,
		Talmevel_Test_Disposal_DeliveryListDisposerFactory_Disposer_CleanupDisposableObjects = 859,
		Talmevel_Test_Integrations_AuthenticationTests_CleanupExternalContexts = 860,
		Talmevel_Test_Integrations_AuthenticationTests_Initialize = 861,
		Talmevel_Test_Integrations_BLTI_BLTITests_ClassCleanup = 862,
		Talmevel_Test_Integrations_BLTI_BLTITests_InitializeClass = 863,
		Talmevel_Test_Integrations_BLTI_BLTITests_TestCanvasProvisionFolderAndLogin = 864,
		Talmevel_Test_Integrations_Canvas_CanvasApiTests_ClassInitialize = 865,
		Talmevel_Test_Integrations_Desire2Learn_Desire2LearnApiTests_ClassInitialize = 866,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateDeliveryAndStream = 867,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSession = 868,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSessionAndDelivery = 869,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSessionAndTranscriptionRequest = 870,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSessionDeliveryAndStream = 871,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSessionDeliveryStreamAndMediaFiles = 872,
		Talmevel_Test_TestResourceTracker_ResourceFactory_EnsureAudioOnlyStreamCount = 873,
		Talmevel_Test_TestResourceTracker_ResourceFactory_EnsureVideoStreamCount = 874,
		PublicAPIWebServiceTest_RemoteRecorderManagementWsCallTests_TestInitialize = 875,
		PublicAPI_REST_V46_JobTests_CreateTestObjects = 876,
		PublicAPI_REST_V46_JobTests_TestInitialize = 877,
		RecorderTests_CurrentRecordingTests_AssemblyInitialize = 878,
		RecorderTests_CurrentRecordingTests_CreateSessionGroup = 879,
		RecorderTests_CurrentRecordingTests_DeleteSessionGroup = 880,
		RemoteRecorderTests_RecorderServiceTests_AddBroadcastViewers = 881,
		RemoteRecorderTests_RecorderServiceTests_CreateQuestionEventTargets = 882,
		RemoteRecorderTests_RecorderServiceTests_CreateTestFolder = 883,
		RemoteRecorderTests_RecorderServiceTests_GetDataStoreFolderRootSession = 884,
		RemoteRecorderTests_RecorderServiceTests_TestCleanup = 885,
		RemoteRecorderTests_RecorderServiceTests_ValidateDeliveryTable = 886,
		RemoteRecorderTests_RecorderServiceTests_ValidatePostFinalizeTables = 887,
		RemoteRecorderTests_RecorderServiceTests_ValidateReapedStream = 888,
		RemoteRecorderTests_RecorderServiceTests_ValidateRecorderStreamTable = 889,
		RemoteRecorderTests_RecorderServiceTests_ValidateSessionEnded = 890,
		RemoteRecorderTests_RecorderServiceTests_ValidateSessionTable = 891,
		RemoteRecorderTests_RecorderServiceTests_ValidateStreamTable = 892,
		RemoteRecorderTests_RecorderServiceTests_ValidateStreamsReaped = 893,
		RemoteRecorderTests_RecorderServiceTests_VerifyNoRecorderStreams = 894,
		SAMLConverter_Program_Main = 895,
		SAMLConverter_Program_VerifyAffiliation = 896,
		SalesForceLibTests_SalesForceTests_FilterDeployedContracts = 897,
		SalesForceLibTests_SalesForceTests_FilterEuropeContracts = 898,
		SalesForceLibTests_SalesForceTests_FilterNorthAmericaContracts = 899,
		SalesForceLibTests_SalesForceTests_FilterNorthAmericaHostedContracts = 900,
		SalesForceLibTests_SalesForceTests_FilterUKHostedContracts = 901,
		SalesForceLibTests_SalesForceTests_FilterUnspecifiedContracts = 902,
		SalesForceLibTests_SalesForceTests_TestCleanup = 903,
		SharedLibTest_EncoderHelper_ctor = 904,
		StagingMigrator_Program_CreateNewSessionGroupAndAddAdminsToAcl = 905,
		StagingMigrator_Program_EnableSite = 906,
		StagingMigrator_Program_SyncContracts = 907,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_ClassCleanup = 908,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_ClassInitialize = 909,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_CreateTranscriptionRequestAndJob_0 = 910,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_CreateTranscriptionRequestAndJob_1 = 911,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_CreateUploadTranscriptionRequestAndJob_0 = 912,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_CreateUploadTranscriptionRequestAndJob_1 = 913,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_DeleteTranscript_0 = 914,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_DeleteTranscript_1 = 915,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_TestCleanup = 916,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_VerifyRequestCompleted = 917,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveJobsNoSubstateResources_0 = 918,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveJobsNoSubstateResources_1 = 919,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveOldActivityLogs_0 = 920,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveOldActivityLogs_1 = 921,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveOldJobs_0 = 922,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestArchiveOldJobs_1 = 923,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestCleanup = 924,
		WebServerServiceTest_DatabaseRecordArchiverTest_TestInitialize = 925,
		WebUI_BasicLTI_BasicLTILanding_Page_Load_0 = 926,
		WebUI_BasicLTI_BasicLTILanding_Page_Load_1 = 927,
		WebUI_BasicLTI_BasicLTILanding_SetProfileProperties = 928,
		WebUI_Controls_CaptionOptions_Page_Load = 929,
		WebUI_Pages_Admin_CaptionSettings_Page_Load = 930,
		WebUI_Pages_Admin_RemoteRecorders_Configuration_OnRRNameSave = 931,
		WebUI_Pages_Admin_Users_BatchCreate_CreateUsers = 932,
		WebUI_Pages_Admin_Users_BatchCreate_UpdatePersonalFolderCheckbox = 933,
		WebUI_Pages_Administration_CrossSiteSessionCopy_CopySessions_Onclick = 934,
		WebUI_Pages_Administration_CrossSiteSessionCopy_Page_Load = 935,
		WebUI_Pages_Administration_CrossSiteSessionCopy_PreviewSession_Onclick = 936,
		WebUI_Pages_Auth_Login_Page_Load = 937,
		WebUI_Pages_CreateSite_CopyCannedContentToNewSite = 938,
		WebUI_Pages_Folders_Info_ToggleParentFolder = 939,
		WebUI_Pages_TalmevelPage_EulaCheck = 940,
		WebUI_Pages_Recorder_AuthRedirect_Page_Load = 941,
		WebUI_Pages_Sessions_Contents_FormatEventTargetUser = 942,
		WebUI_Pages_Viewer_Notes_Note_Delete_Page_Load = 943,
		WebUI_Upload_Multipart_CheckUploadTarget = 944,
		WebUI_Upload_Multipart_GetUploadContentStore = 945,
		Talmevel_Server_Services_SlidePackagingServiceTaskHandler_OnPreCompleteJob = 946,
		Talmevel_Server_Services_MediaPackagingServiceTaskHandler_OnPreCompleteJob = 947,
		Talmevel_Server_Services_ServiceTasks_GetTaskIds = 948,
		Talmevel_Server_Services_ServiceTasks_GetInProcessingTasks = 949,
		Talmevel_Server_Services_ServiceTasks_GetMatchingTaskStatus = 950,
		Talmevel_Server_Services_ServiceTasks_CompleteTask = 951,
		Talmevel_Server_Services_ServiceTasks_ReleaseTask = 952,
		Talmevel_Server_Services_ServiceTasks_GetSimpleCaptions = 953,
		Talmevel_Data_DB_LifeCycleStateJanitor_ProcessLifeCycleStateRecords = 954,
		Services_Data_SubmitViewerClientLog = 955,
		Talmevel_FrontendWorkers_RemoteRecorderDownNotifier_NotifyScheduledRecordingAtRiskAlert = 956,
		Talmevel_FrontendWorkers_RemoteRecorderDownNotifier_NotifyOfDownPrimaryResources = 957,
		/// <summary>
		/// The stream repository members at 960 and 963 end in DeleteObjectInDb, where
		/// EventRepository at 562 ends in DeleteObjectFromDb. A name built from a pattern has to
		/// match the spelling written here, or Enum.Parse throws.
		/// </summary>
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_CreateObjectInDb = 958,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_UpdateObjectInDb = 959,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_DeleteObjectInDb = 960,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_CreateObjectInDb = 961,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_UpdateObjectInDb = 962,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_DeleteObjectInDb = 963,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_GetNextAvailableChunkId = 964,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_RegisterNextChunkAvailable = 965,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_GetAllChunkDurations = 966,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_GenerateNewFollowupStream = 967,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_FillInSegmentPathFormatStringAndContentStore = 968,
		REST_Services_AddPauseToLiveSession = 969,
		REST_Services_UpdatePauseDuration = 970,
		REST_Services_GetRemoteRecorderPreviewData = 971,
		/// <summary>
		/// The member above takes 972 with the warning attribute, while StartRTMPStream (973) and
		/// CloseRTMPStream (974), with the same prefix, have none. References to those two compile
		/// without warning.
		/// </summary>
		[System.Obsolete]
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_GetStreamContentStoreArguments = 972,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_StartRTMPStream = 973,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_CloseRTMPStream = 974,
		WebUI_Pages_Sessions_Manage_ToggleBroadcastType = 975,
		/// <summary>
		/// ConvertToOnDemandTaskHandler_OnCreateJob (976) and _OnCompleteJob (977) differ from the
		/// ConvertToOnDemandCoreTaskHandler members, which take 1419 and 1420 by counting in the
		/// unnumbered part of the list.
		/// </summary>
		Talmevel_Server_Services_ConvertToOnDemandTaskHandler_OnCreateJob = 976,
		Talmevel_Server_Services_ConvertToOnDemandTaskHandler_OnCompleteJob = 977,
		Talmevel_Server_Services_DeleteBroadcastFilesTaskHandler_OnCreateJob = 978,
		Talmevel_FrontendWorkers_RTMPBroadcastReaper_DoWork = 979,
		Talmevel_FrontendWorkers_RTMPBroadcastReaper_DoWork_RTMPStream = 980,
		Talmevel_FrontendWorkers_RTMPBroadcastReaper_DoWork_Stream = 981,
		Talmevel_FrontendWorkers_RTMPBroadcastReaper_GetAllStreamsFromRTMPStreams = 982,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetAllAssociatedStreams = 983,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_EnsureStreamAffiliationSiteConfigIsDefault = 984,
		Talmevel_Server_Services_PublicAPI_SessionManagement_UpdateSessionSetTalmevelBroadcast = 985,
		Talmevel_Server_Services_PublicAPI_SessionManagement_UpdateSessionSetRTMPBroadcast = 986,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetAffiliationDescriptor = 987,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_PostSegmentsAllBitrates = 988,
		Talmevel_Data_Sql_Repositories_EventRepository_BatchUpdate = 989,
		Talmevel_Data_Sql_Repositories_EventRepository_BatchDelete = 990,
		/// <summary>
		/// EventRepository_Read_1 and _Read_2 hold 991 and 992. Together with BatchUpdate (989) and
		/// BatchDelete (990), they sit apart from BatchCreate at 560. Event repository codes are
		/// therefore spread over several ranges.
		/// </summary>
		Talmevel_Data_Sql_Repositories_EventRepository_Read_1 = 991,
		Talmevel_Data_Sql_Repositories_EventRepository_Read_2 = 992,
		Talmevel_Data_Sql_Repositories_EventRepository_Create = 993,
		Talmevel_Data_Sql_Repositories_EventRepository_Update = 994,
		Talmevel_Data_Sql_Repositories_EventRepository_Delete = 995,
		Talmevel_Data_Sql_Repositories_EventRepository_ReadObject = 996,
		Talmevel_Data_Sql_Repositories_EventRepository_PopulateEventForUpdateOrCreate = 997,
		Talmevel_Data_Sql_Repositories_EventRepository_PopulateEventAfterUpdateOrCreate = 998,
		Talmevel_Data_Sql_RepositoryProcessing_ProcessIfNeeded = 999,
		Talmevel_Data_Server_BroadcastHttpCachingModule_OnPreSendRequestHeaders = 1000,
		Talmevel_Data_Server_Services_Broadcast_RTMP_RTMPServiceReceiver_RecordMediaError = 1001,
		WebUI_Pages_Playlists_Info = 1002,
		WebUI_Pages_User_Info_MergeAndDeleteUser = 1003,
		BackendTool_Program_FileDeletionTool = 1004,
		Talmevel_Server_Services_PublicAPI_V41_Rest_Services_GetRemoteRecorderState = 1005,
		Talmevel_Server_Services_MachineTranscription3ServiceTaskHandler_OnPreCompleteJob = 1006,
		Talmevel_Server_Services_OCRServiceTaskHandler_OnPreCompleteJob = 1007,
		Talmevel_Server_Services_PodcastEncodeServiceTaskHandler_OnCreateJob = 1008,
		Talmevel_Server_Services_TabletEncodeServiceTaskHandler_OnCreateJob = 1009,
		Talmevel_Data_Analytics_AnalyticsExport_CreateSystemBreakoutCsvExport = 1010,
		/// <summary>
		/// The generic Repository members take 1011 to 1020 in the order written: Create, Delete,
		/// FilteredRead, GetItemById, three Permit members, PermitUpdateSkipValidation, Update,
		/// then Read. Neither alphabetical order nor a create/read/update/delete order predicts a
		/// value.
		/// </summary>
		Talmevel_Data_Sql_Repositories_Repository_Create = 1011,
		Talmevel_Data_Sql_Repositories_Repository_Delete = 1012,
		Talmevel_Data_Sql_Repositories_Repository_FilteredRead = 1013,
		Talmevel_Data_Sql_Repositories_Repository_GetItemById = 1014,
		Talmevel_Data_Sql_Repositories_Repository_PermitCreate = 1015,
		Talmevel_Data_Sql_Repositories_Repository_PermitUpdate = 1016,
		Talmevel_Data_Sql_Repositories_Repository_PermitDelete = 1017,
		Talmevel_Data_Sql_Repositories_Repository_PermitUpdateSkipValidation = 1018,
		Talmevel_Data_Sql_Repositories_Repository_Update = 1019,
		Talmevel_Data_Sql_Repositories_Repository_Read = 1020,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_ApplyAccessFilter = 1021,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_ConvertToExternal = 1022,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_CreateObjectInDb = 1023,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_DeleteObjectFromDb = 1024,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_GetAlternateAccessCheck = 1025,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_GetEmptySet = 1026,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_UpdateObjectInDb = 1027,
		Talmevel_Data_Sql_Repositories_AccessEntryRepository_ValidateItemWrite = 1028,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_ApplyAccessFilter = 1029,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_ConvertToExternal = 1030,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_CreateObjectInDb = 1031,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_ValidateItemWrite = 1032,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_DeleteObjectFromDb = 1033,
		Talmevel_Data_Sql_Repositories_AclEntryRepository_UpdateObjectInDb = 1034,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_ApplyAccessFilter = 1035,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_ConvertToExternal = 1036,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_CreateObjectInDb = 1037,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_DeleteObjectFromDb = 1038,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_GetAlternateAccessCheck = 1039,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_UpdateObjectInDb = 1040,
		Talmevel_Data_Sql_Repositories_AclGroupEntryRepository_ValidateItemWrite = 1041,
		Talmevel_Data_Sql_Repositories_AclInviteEntryRepository_ConvertToExternal = 1042,
		Talmevel_Data_Sql_Repositories_AclInviteEntryRepository_CreateObjectInDb = 1043,
		Talmevel_Data_Sql_Repositories_AclInviteEntryRepository_DeleteObjectFromDb = 1044,
		Talmevel_Data_Sql_Repositories_CutRepository_ConvertToExternal = 1045,
		Talmevel_Data_Sql_Repositories_CutRepository_CreateObjectInDb = 1046,
		Talmevel_Data_Sql_Repositories_CutRepository_DeleteObjectFromDb = 1047,
		Talmevel_Data_Sql_Repositories_CutRepository_FilterUserReadIsAuthorized = 1048,
		Talmevel_Data_Sql_Repositories_CutRepository_ValidateItemWrite = 1049,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_AuthorizeDataWrite = 1050,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_ConvertToExternal = 1051,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_ConvertToExternalWithAccess = 1052,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_ConvertToExternalWithSessionRow = 1053,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_CreateObjectInDb = 1054,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_CreateRowQuery = 1055,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_DeleteObjectFromDb = 1056,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_FilteredRead = 1057,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_FilterUserReadIsAuthorized = 1058,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_UpdateObjectInDb = 1059,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_ValidateParentFolderWrite = 1060,
		Talmevel_Data_Sql_Repositories_EventRepository_ApplyEventFilter = 1061,
		Talmevel_Data_Sql_Repositories_EventRepository_AuthorizeDataWrite = 1062,
		Talmevel_Data_Sql_Repositories_EventRepository_GetSession = 1063,
		Talmevel_Data_Sql_Repositories_EventRepository_GetEventTargetCache = 1064,
		Talmevel_Data_Sql_Repositories_EventRepository_GetTimelineTime = 1065,
		Talmevel_Data_Sql_Repositories_EventRepository_GetUserId = 1066,
		Talmevel_Data_Sql_Repositories_EventRepository_PopulateIncludes_1 = 1067,
		Talmevel_Data_Sql_Repositories_EventRepository_PopulateIncludes_2 = 1068,
		Talmevel_Data_Sql_Repositories_EventRepository_SetDefaultThumbnailEvent = 1069,
		Talmevel_Data_Sql_Repositories_EventRepository_UpdateUserSessionBookmarks = 1070,
		Talmevel_Data_Sql_Repositories_EventRepository_ValidateItemWrite = 1071,
		Talmevel_Data_Sql_Repositories_EventTargetRepository_ConvertToExternal = 1072,
		Talmevel_Data_Sql_Repositories_EventTargetRepository_CreateObjectInDb = 1073,
		Talmevel_Data_Sql_Repositories_EventTargetRepository_FilterUserReadIsAuthorized = 1074,
		Talmevel_Data_Sql_Repositories_EventTargetRepository_GetOrCreateEventTarget = 1075,
		Talmevel_Data_Sql_Repositories_EventTargetRepository_UpdateObjectInDb = 1076,
		Talmevel_Data_Sql_Repositories_GroupRepository_AddMember = 1077,
		Talmevel_Data_Sql_Repositories_GroupRepository_AuthorizeDataWrite = 1078,
		Talmevel_Data_Sql_Repositories_GroupRepository_AuthorizeEditMembership = 1079,
		Talmevel_Data_Sql_Repositories_GroupRepository_ConvertToExternal = 1080,
		Talmevel_Data_Sql_Repositories_GroupRepository_CreateObjectInDb = 1081,
		Talmevel_Data_Sql_Repositories_GroupRepository_DeleteMember = 1082,
		Talmevel_Data_Sql_Repositories_GroupRepository_DeleteObjectFromDb = 1083,
		Talmevel_Data_Sql_Repositories_GroupRepository_FilterUserReadIsAuthorized = 1084,
		Talmevel_Data_Sql_Repositories_GroupRepository_GetGroupSuggestions = 1085,
		Talmevel_Data_Sql_Repositories_GroupRepository_GetRootAffiliationGroups = 1086,
		Talmevel_Data_Sql_Repositories_GroupRepository_Read = 1087,
		Talmevel_Data_Sql_Repositories_GroupRepository_UpdateObjectInDb = 1088,
		Talmevel_Data_Sql_Repositories_GroupRepository_ValidateItemWrite = 1089,
		Talmevel_Data_Sql_Repositories_IdProviderRepository_GetIdProvidersOrdered = 1090,
		Talmevel_Data_Sql_Repositories_DBIntegrationRepository_CheckPrivilegeAndGetDBIdProvider = 1091,
		Talmevel_Data_Sql_Repositories_DBIntegrationRepository_Create = 1092,
		Talmevel_Data_Sql_Repositories_DBIntegrationRepository_Delete = 1093,
		Talmevel_Data_Sql_Repositories_DBIntegrationRepository_Read = 1094,
		Talmevel_Data_Sql_Repositories_DBIntegrationRepository_Update = 1095,
		/// <summary>
		/// Each of the six members from 1096 to 1101 carries the warning attribute.
		/// RemoteRecorderRepository_ConvertToExternal at 1102 carries none and continues the count.
		/// </summary>
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobScheduleRepository_ConvertToExternal = 1096,
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobScheduleRepository_CreateObjectInDb = 1097,
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobScheduleRepository_EnsureConfigured = 1098,
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobScheduleRepository_ValidateItemWrite = 1099,
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobSLARepository_ApplyJobSLAFilter = 1100,
		[System.Obsolete]
		Talmevel_Data_Sql_Repositories_DBJobSLARepository_ConvertToExternal = 1101,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_ConvertToExternal = 1102,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_UpdateLastAccessed = 1103,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_UpdateObjectInDb = 1104,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_AuthorizeDataWrite = 1105,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_ConvertToExternal = 1106,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_FilterUserReadIsAuthorized = 1107,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_FindBitrateById = 1108,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_RegisterNextSegmentAvailable = 1109,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_AuthorizeDataWrite = 1110,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_ConvertToExternal = 1111,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_FilterUserReadIsAuthorized = 1112,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_AuthorizeDataWrite = 1113,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_ConvertToExternal = 1114,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_Create = 1115,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_CreateObjectInDb = 1116,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_FilterUserReadIsAuthorized = 1117,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_GetConflictingSessions = 1118,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_GetRemoteRecorder = 1119,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_GetSessionAnyState = 1120,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_ResolveConflicts = 1121,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_Update = 1122,
		Talmevel_Data_Sql_Repositories_ScheduledRecordingRepository_UpdateObjectInDb = 1123,
		Talmevel_Data_Sql_Repositories_SessionGroupAccessItemRepository_AuthorizeDataWrite = 1124,
		Talmevel_Data_Sql_Repositories_SessionGroupAccessItemRepository_ConvertToExternal = 1125,
		Talmevel_Data_Sql_Repositories_SessionGroupAccessItemRepository_FilterUserReadIsAuthorized = 1126,
		Talmevel_Data_Sql_Repositories_SessionGroupAccessItemRepository_UpdateIsInheritingAccess = 1127,
		Talmevel_Data_Sql_Repositories_SessionGroupAccessItemRepository_UpdateObjectInDb = 1128,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ApplyFolderFilter = 1129,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ApplyFolderSetFilter = 1130,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ApplySessionGroupFilter = 1131,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ArchivePersonalFolder = 1132,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ConvertFolderRowsToExternal = 1133,
		/// <summary>
		/// This member and
		/// Talmevel_Data_Services_Zoom_ZoomTaskHelper_GetUserIdByEmailInAllowedImportGroup further
		/// down end in the same method name but are different members with different numbers. Log
		/// entries for them do not group together.
		/// </summary>
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_ConvertToExternal = 1134,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_CreatePersonalFolder = 1135,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_FilterUserReadIsAuthorized = 1136,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_GetMyFolder = 1137,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_GetRecentFolders = 1138,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_HierarchyRead = 1139,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_Read = 1140,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_Search = 1141,
		/// <summary>
		/// SessionGroupRepository CreateObjectInDb (1142) and DeleteObjectFromDb (1143) are
		/// distinct from the SessionGroupItemRepository members around them, though the names share
		/// most of their text.
		/// </summary>
		Talmevel_Data_Sql_Repositories_SessionGroupRepository_CreateObjectInDb = 1142,
		Talmevel_Data_Sql_Repositories_SessionGroupRepository_DeleteObjectFromDb = 1143,
		Talmevel_Data_Sql_Repositories_StreamRepository_ApplyStreamFilter = 1144,
		Talmevel_Data_Sql_Repositories_StreamRepository_ConvertToExternal = 1145,
		Talmevel_Data_Sql_Repositories_StreamRepository_FilterUserReadIsAuthorized = 1146,
		Talmevel_Data_Sql_Repositories_StreamRepository_ReadAudioHistogram = 1147,
		Talmevel_Data_Sql_Repositories_UserRepository_ApplyUserFilter = 1148,
		Talmevel_Data_Sql_Repositories_UserRepository_ChangePasswordForAnswer = 1149,
		Talmevel_Data_Sql_Repositories_UserRepository_ConvertToExternal = 1150,
		Talmevel_Data_Sql_Repositories_UserRepository_CreateObjectInDb = 1151,
		Talmevel_Data_Sql_Repositories_UserRepository_DeleteObjectFromDb = 1152,
		Talmevel_Data_Sql_Repositories_UserRepository_FilterUserReadIsAuthorized = 1153,
		Talmevel_Data_Sql_Repositories_UserRepository_GetUserSuggestions = 1154,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_ApplyDeliveryListFilter = 1155,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_CopyTo = 1156,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_CreateObjectInDb = 1157,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_DeleteItem = 1158,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_DeleteObjectFromDb = 1159,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_FilterUserReadIsAuthorized = 1160,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_FixItemsWithAccessIssues = 1161,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_GetItemsWithAccessIssues = 1162,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_InsertItem = 1163,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_MoveItem = 1164,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_UpdateObjectInDb = 1165,
		Talmevel_Data_Sql_Repositories_DeliveryListRepository_ValidateItemWrite = 1166,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_ApplyQuestionListAnswerFilter = 1167,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_AuthorizeDataWrite = 1168,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_BatchReplace = 1169,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_ConvertToExternal = 1170,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_CreateObjectInDb = 1171,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_DeleteObjectFromDb = 1172,
		Talmevel_Data_Sql_Repositories_QuestionListAnswerRepository_FilterUserReadIsAuthorized = 1173,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_ApplyQuestionListFilter = 1174,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_ConvertToExternal = 1175,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_CreateObjectInDb = 1176,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_DeleteObjectFromDb = 1177,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_FilterUserReadIsAuthorized = 1178,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_PopulateSessionProperties = 1179,
		Talmevel_Data_Sql_Repositories_QuestionListRepository_UpdateObjectInDb = 1180,
		/// <summary>
		/// SessionChangeSetRepository_CommitInTransaction (1182) and
		/// SessionChangeSetRepository_CommitChanges (565) are separate codes. The members from 1181
		/// to 1190 run consecutively.
		/// </summary>
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_ApplySessionChangeSetFilter = 1181,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_CommitInTransaction = 1182,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_CommitQuestionListRevisions = 1183,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_ConvertToExternal = 1184,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_CreateObjectInDb = 1185,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_DeleteObjectFromDb = 1186,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_FillInEventRelativeTimes = 1187,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_FilterUserReadIsAuthorized = 1188,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_UpdateObjectInDb = 1189,
		Talmevel_Data_Sql_Repositories_SessionChangeSetRepository_UpdateOwner = 1190,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_ApplySlideDeckFilter = 1191,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_ConvertToExternal = 1192,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_CreateObjectInDb = 1193,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_DeleteObjectFromDb = 1194,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_FilterUserReadIsAuthorized = 1195,
		Talmevel_Data_Sql_Repositories_SlideDeckRepository_UpdateObjectInDb = 1196,
		Talmevel_Data_Sql_Repositories_SlideRepository_ApplySlideFilter = 1197,
		Talmevel_Data_Sql_Repositories_SlideRepository_ConvertToExternal = 1198,
		Talmevel_Data_Sql_Repositories_SlideRepository_CreateObjectInDb = 1199,
		Talmevel_Data_Sql_Repositories_SlideRepository_DeleteObjectFromDb = 1200,
		Talmevel_Data_Sql_Repositories_SlideRepository_FilterUserReadIsAuthorized = 1201,
		Talmevel_Data_Sql_Repositories_ASRCaptionRepository_Read = 1202,
		Talmevel_Data_Sql_Repositories_ASRCaptionRepository_BatchReplace = 1203,
		Talmevel_Data_Sql_Repositories_OCROutputRepository_Read = 1204,
		Talmevel_Data_Sql_Repositories_OCROutputRepository_BatchReplace = 1205,
		/// <summary>
		/// WebUI_Pages_Admin_Providers_SyncItemSubmitChanges (1206) sits between the OCR output
		/// members (1204, 1205) and the Brand repository members (1207 to 1211). Neighbouring
		/// numbers do not imply related names.
		/// </summary>
		WebUI_Pages_Admin_Providers_SyncItemSubmitChanges = 1206,
		Talmevel_Data_Sql_Repositories_BrandRepository_CreateObjectInDb = 1207,
		Talmevel_Data_Sql_Repositories_BrandRepository_UpdateObjectInDb = 1208,
		Talmevel_Data_Sql_Repositories_BrandRepository_DeleteObjectFromDb = 1209,
		Talmevel_Data_Sql_Repositories_BrandRepository_ConvertToExternal = 1210,
		Talmevel_Data_Sql_Repositories_BrandRepository_ApplyBrandFilter = 1211,
		Talmevel_Test_Disposal_BrandDisposerFactory_Disposer_CleanupDisposableObjects = 1212,
		Talmevel_Data_Sql_Repositories_DepartmentRepository_CreateObjectInDb = 1213,
		Talmevel_Data_Sql_Repositories_DepartmentRepository_UpdateObjectInDb = 1214,
		Talmevel_Data_Sql_Repositories_DepartmentRepository_DeleteObjectFromDb = 1215,
		Talmevel_Data_Sql_Repositories_DepartmentRepository_ConvertToExternal = 1216,
		Talmevel_Data_Sql_Repositories_DepartmentRepository_ApplyDepartmentFilter = 1217,
		Talmevel_Server_Services_UploadTaskHelpers_CreateTranscriptFromUpload = 1218,
		Talmevel_Server_Services_UploadTaskHelpers_CreateCustomThumbnailFromUpload = 1219,
		Talmevel_Data_Caching_BrandCache_GetBrand = 1220,
		WebUI_Pages_Admin_Departments_Page_Load = 1221,
		Talmevel_Data_Sql_Repositories_SlideEventRepository_Read = 1222,
		Talmevel_Data_Sql_Repositories_SlideEventRepository_BatchCreate = 1223,
		Talmevel_Data_Sql_Repositories_SlideEventRepository_BatchUpdate = 1224,
		Talmevel_Data_Sql_Repositories_SlideEventRepository_BatchDelete = 1225,
		Talmevel_Data_Sql_Repositories_SlideEventRepository_ConvertToExternal = 1226,
		WebUI_Pages_Folders_Info_CloseDropbox = 1227,
		Talmevel_Data_DB_TranscriptionProviderInstance_UpdateTranscriptionProviderInstance = 1228,
		Talmevel_Server_Services_PublicAPI_V40_UserManagement_SetUserHasLoggedIn = 1229,
		/// <summary>
		/// TranscriptionServiceTests members appear here at 1230 to 1232 and at 1282, apart from
		/// their earlier run at 908 to 917. Members sharing a prefix are spread over several
		/// ranges.
		/// </summary>
		TranscriptionServiceTests_HumanTranscriptionServiceTests_ThreePlaySendFolderName = 1230,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_InvalidProviderSendFolderName = 1231,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_ThreePlayNoFolderName = 1232,
		Transcription_SetSendFolderName = 1233,
		Talmevel_Server_Services_PublicAPI_V42_Soap_RemoteRecorderManagement_GetDefaultFolderForRecorder = 1234,
		BackendTool_UnifiedUsersMigration_RevertFromUnifiedUsers_RevertDBEntries = 1235,
		Talmevel_Server_Services_PublicAPI_V42_Soap_RemoteRecorderManagement_GetMachineSidForRecorder = 1236,
		WebUI_Pages_Admin_Transcription_Page_Load = 1237,
		Talmevel_Data_Sql_Repositories_TranscriptionProviderRepository_ApplyTranscriptionProviderFilter = 1238,
		Talmevel_Data_Sql_Repositories_TranscriptionProviderInstanceRepository_ApplyTranscriptionProviderInstanceFilter = 1239,
		Talmevel_Data_Sql_Repositories_TranscriptionProviderInstanceRepository_UpdateObjectInDb = 1240,
		Talmevel_Server_Services_PublicAPI_RemoteRecorderManagement_UpdateRecordingSettings = 1241,
		BackendTool_S3InventoryDeleteTool_JoinDeliveriesToInventory = 1242,
		Talmevel_Server_Services_PublicAPI_V41_Rest_Services_GetSessionAvailability = 1243,
		Talmevel_Data_Server_HostedModule_GetIsSingleSite = 1244,
		Talmevel_Data_Sql_Repositories_SigningCertificateRepository_FilterSigningCertificates = 1245,
		WebUI_Oauth2_config_IdentitySigningCertificate_LoadPrimaryCertificate = 1246,
		WebUI_Oauth2_Config_UserStore_AuthenticateLocalAsync = 1247,
		WebUI_Oauth2_Config_UserStore_GetProfileDataAsync = 1248,
		WebUI_API_AuthorizeWebApi_OnAuthorization = 1249,
		/// <summary>
		/// The CaptionRepository members take 1250 to 1253. ASRCaptionRepository (1202, 1203) is a
		/// different member family despite the shared word.
		/// </summary>
		Talmevel_Data_Sql_Repositories_CaptionRepository_BatchCreate = 1250,
		Talmevel_Data_Sql_Repositories_CaptionRepository_BatchUpdate = 1251,
		Talmevel_Data_Sql_Repositories_CaptionRepository_BatchDelete = 1252,
		Talmevel_Data_Sql_Repositories_CaptionRepository_Read = 1253,
		Talmevel_Data_Sql_Repositories_OauthClientRepository_ApplyOauthClientFilter = 1254,
		Talmevel_Data_Sql_Repositories_OauthClientRepository_ReadClientConfiguration = 1255,
		Talmevel_Data_Sql_Repositories_OauthClientRepository_UpdateObjectInDb = 1256,
		Talmevel_Data_Sql_Repositories_OauthScopeRepository_Read = 1257,
		Talmevel_Data_Sql_Repositories_OauthTokenRepository_CreateObjectInDb = 1258,
		Talmevel_Data_Sql_Repositories_OauthTokenRepository_DeleteTokens = 1259,
		Talmevel_Data_Sql_Repositories_OauthTokenRepository_Read = 1260,
		Talmevel_Data_Sql_Repositories_OauthClientScopeRepository_CreateObjectInDb = 1261,
		Talmevel_Data_Sql_Repositories_OauthClientScopeRepository_DeleteObjectFromDb = 1262,
		Talmevel_Data_Sql_Repositories_OauthClientUriRepository_CreateObjectInDb = 1263,
		Talmevel_Data_Sql_Repositories_OauthClientUriRepository_DeleteObjectFromDb = 1264,
		Talmevel_Data_DB_TalmevelToken_CreateSigninToken = 1265,
		Talmevel_Server_Services_PublicAPI_SessionManagement_UpdateSessionCreateRTMPStreams = 1266,
		Talmevel_Server_Services_PublicAPI_SessionManagement_UpdateSessionUpdateRTMPStreamTypes = 1267,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetStreamsEligibleForReaping = 1268,
		Talmevel_Server_Services_TranscriptionRequests_ImportTranscript = 1269,
		Talmevel_Integrations_Folder_Hierarchy_HierarchyProvisioner_CreateDropboxFolders = 1270,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_BatchErase = 1271,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_RetrieveByMachineSID = 1272,
		Talmevel_BackendTool_ShowcaseVideoFolder_ListShowcaseFolders = 1273,
		Talmevel_BackendTool_ShowcaseVideoFolder_AddShowcaseFolder = 1274,
		Talmevel_BackendTool_ShowcaseVideoFolder_RemoveShowcaseFolder = 1275,
		Talmevel_Hosted_SalesForce_SalesForce_CreateBulkCopyTasks = 1276,
		Talmevel_Hosted_SalesForce_SalesForce_UpdateAndRetrieveAccountIndustry = 1277,
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_AssumeUploadServiceRole = 1278,
		Talmevel_Server_Services_PublicAPI_SessionManagement_UpdateSessionUpdateRTMPStreamSetShouldConvertToOnDemand = 1279,
		Talmevel_Data_Analytics_AnalyticsExport_CreateRemoteRecorderUsageCsvExport = 1280,
		Talmevel_Data_DB_TranscriptionRequest_ForceTranscriptionError = 1281,
		TranscriptionServiceTests_HumanTranscriptionServiceTests_ForceTranscriptionRequestError = 1282,
		Talmevel_Server_Services_PublicAPI_RemoteRecorderManagement_GetRemoteRecorderDeviceConfiguration = 1283,
		Talmevel_Server_Services_PublicAPI_RemoteRecorderManagement_SetRemoteRecorderDeviceConfiguration = 1284,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetStreamsEligibleForPurging = 1285,
		Talmevel_FrontendWorkers_RTMPBroadcastReaper_PurgeStreams = 1286,
		Talmevel_Server_Services_RemoteRecorderService_GetDefaultMediaSettings = 1287,
		Talmevel_Server_Services_UploadTaskHelpers_CreatePDFEventTargetFromUpload = 1288,
		Talmevel_Data_DB_TranscriptionRequest_GetSerializedTimeline = 1289,
		Talmevel_Data_DB_TranscriptionRequest_GetTranscriptTimelineDownloadUrl = 1290,
		Talmevel_Server_Services_TranscriptionPodcastEncodeServiceHandler_OnCompleteJob = 1291,
		Talmevel_Server_Services_TranscriptionPodcastEncodeServiceHandler_OnCreateJob = 1292,
		Talmevel_Server_Services_TranscriptionPodcastEncodeServiceHandler_OnFailJob = 1293,
		Talmevel_Data_DB_TranscriptionRequest_CreateVideoFileTask = 1294,
		/// <summary>
		/// ProvisionExternalCourseWithRoles (1295) and EnsureExternalHierarchyBranch (1296) have
		/// short names among long ones. They are ordinary members with numbers written out, and
		/// ProvisionExternalCourse remains at 217.
		/// </summary>
		ProvisionExternalCourseWithRoles = 1295,
		EnsureExternalHierarchyBranch = 1296,
		Talmevel_Server_Services_Data_ForceTranscriptionRequestsToError = 1297,
		WebUI_Pages_Admin_RemoteRecorders_Page_Load = 1298,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_RetrieveRemoteRecorderDescriptionsForRegistrationKeys = 1299,
		Talmevel_Data_Analytics_AnalyticsExport_CreateSystemViewsCsvExport = 1300,
		Talmevel_Server_Services_PublicAPI_V46_Soap_SessionManagement_GetVideoDownloadURL = 1301,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_RegisterRemoteRecorder = 1302,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_Connect = 1303,
		WebUI_API_RateLimitingMiddleware = 1304,
		WebUI_API_ApiRateLimitPolicyRepository_FirstOrDefault = 1305,
		Talmevel_Server_Services_PublicAPI_Auth_TryLogOn_Oauth = 1306,
		BackendTool_Program_GetSessionsToExcludeForDataExport = 1307,
		WebUI_Pages_Admin_GenerateProviderToolDefinition_ProcessRequest = 1308,
		Talmevel_Data_Sql_Repositories_RTMPStreamBitrateRepository_GetRTMPBitratesForRTMPStream = 1309,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_UserAuthorizedForCreate = 1310,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_Read = 1311,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetRTMPStreamsForDelivery = 1312,
		Talmevel_Data_Sql_Repositories_RTMPStreamRepository_GetFinalizedRTMPStreamsByLastUpdatedLaterThan = 1313,
		Talmevel_ArchiveSessionFileUploadWorker_RemoveOrphanedUploadingFiles = 1314,
		Talmevel_ArchiveSessionFileUploadWorker_RemoveObsoleteSessionFileUploads = 1315,
		/// <summary>
		/// The Folders_, Playlists_ and Sessions_ members from 1316 to 1328 run consecutively.
		/// Playlists_Info_SaveSessionGroupClick (1323) differs from SaveSessionGroupClick at 350.
		/// </summary>
		CreateSite_FinishAdminClick = 1316,
		Folders_Manage_SetNetworkAccessRuleGroup = 1317,
		Folders_Settings_AllowMailViewerNotifications = 1318,
		Folders_Settings_ChangeSocialFeaturesDisabled = 1319,
		Folders_Settings_ChangeShowCopyrightNotice = 1320,
		MultisiteAdmin_RenameSite_Page_Load = 1321,
		Playlists_Create_CreatePlaylist = 1322,
		Playlists_Info_SaveSessionGroupClick = 1323,
		Playlists_Info_ToggleSessionGroupEdit = 1324,
		Sessions_Info_ToggleSessionGroupEdit = 1325,
		Sessions_Info_ChangeShowCopyrightNotice = 1326,
		RecycleBin_Page_Load = 1327,
		Unprovision_External_Course = 1328,
		WebUI_Controls_CheckForMaevex6020V1RecordingDurationIssues = 1329,
		WebUI_API_CsrfProtection_OnActionExecuting = 1330,
		WebUI_Pages_WebRecorder_Page_Load = 1331,
		WebUI_Handlers_NotesDownload = 1332,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_GetDefaultFolder = 1333,
		WebUI_Handlers_DiscussionDownload = 1334,
		Talmevel_Integrations_Zoom_ServiceTaskHelper_CreateZoomSessionUploadTask = 1335,
		Talmevel_Integrations_Zoom_ZoomProviderLookup_GetProviderInfoFromZoomAccountId = 1336,
		Talmevel_Data_Sql_Repositories_SessionGroupItemRepository_UpdateObjectInDb = 1337,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_BatchApproveRetentionAction = 1338,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_BatchRetain = 1339,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_BatchSetDeliveryRetentionPolicies = 1340,
		Talmevel_Integrations_Zoom_ZoomRecordingLookup_HasRecordingBeenProcessedAlready = 1341,
		BackendTool_PurgeSupportIDPAdminTool = 1342,
		WebUI_Controls_ConfigureWebcastOptionsControls = 1343,
		WebUI_Pages_Auth_EmbedLogin = 1344,
		WebUI_Session_Info_ToggleAllowAnonymousPreview = 1345,
		Folders_Settings_ChangeDisallowAnonymousPreview = 1346,
		Talmevel_Server_Services_TranscriptionRequests_GetZoomTranscriptionRequestFiles = 1347,
		Talmevel_FrontendWorkers_RemoteRecorderDownNotifier_NotifyOfDownRemoteRecorders = 1348,
		Talmevel_Data_ZoomTranscriptionRequestHelper_CreateZoomTranscriptionRequestFromEventIfNeeded = 1349,
		Talmevel_Data_DB_TranscriptionRequest_GetTranscriptSpeakerDownloadUrl = 1350,
		Talmevel_Server_Services_TranscriptionRequests_MapEmailAddressesToUserNames = 1351,
		WebUI_Admin_Users_Info_SaveZoomImportFolderClick = 1352,
		WebUI_Admin_Users_Info_RenderZoomIntegrationPanels = 1353,
		Talmevel_Integrations_Zoom_ZoomDeauthorizationManager_DeauthorizeZoom = 1354,
		Talmevel_Data_TelemetryClientConfigUpdateHelper_UpdateConfig = 1355,
		Talmevel_Data_Server_Services_Zoom_ZoomTaskHelper_CreateZoomImportStream = 1356,
		WebUI_Handlers_SlideDeckDownload = 1357,
		WebUI_Session_Contents_UpdatePPTDownloadAllowed = 1358,
		Data_GetEditorUsableProgress = 1359,
		Talmevel_Data_Sql_Repositories_DeliveryRepository_BatchRestore = 1360,
		Talmevel_Server_Services_PublicAPI_V40_UserManagement_GetUserMeetingsRecordingFolderIdForUser = 1361,
		Talmevel_Server_Services_PublicAPI_V40_UserManagement_SetUserMeetingsRecordingFolderIdForUser = 1362,
		Talmevel_Data_MeetingImport_MeetingFolderMigrator_Migrate = 1363,
		/// <summary>
		/// An Obsolete message without the true flag makes references warn with this text but still
		/// compile. The member keeps 1364, and the member after it follows at 1365.
		/// </summary>
		[System.Obsolete("This enum should be avoided in favor of distinct enums for each scenario")]
		Talmevel_DehydrationWorker_DehydrationWorker = 1364,
		Talmevel_ZoomWorkersDatabaseShim_GetAllActiveExternalProviderZooms = 1365,
		/// <summary>
		/// The two members whose names begin with Panpoto_, at 1366 and 1389, start with a
		/// different leading segment from their neighbours. Enum.Parse matches the full name
		/// exactly, so text assembled with the Talmevel_ leading segment would not find them.
		/// </summary>
		Panpoto_Integrations_Zoom_ZoomUserLookup_CanHostImportMeeting = 1366,
		Talmevel_ZoomPollingWorker_GetMissingRecordingsFromDatabase = 1367,
		Talmevel_ZoomPollingWorker_QueueImportJobsForMissingRecordingsAsync = 1368,
		Talmevel_ZoomPollingWorker_SavePollingRunTimeToDatabase = 1369,
		/// <summary>
		/// SiteMaster_Init (1370) and SiteMaster (380) are different members. The explicit run
		/// continues to 1392.
		/// </summary>
		SiteMaster_Init = 1370,
		Talmevel_Data_Server_Services_Zoom_ZoomTaskHelper_GetUserIdByEmailInAllowedImportGroup = 1371,
		Talmevel_Data_Server_Services_Zoom_ZoomTaskHelper_SaveMeetingParticipantsForSession = 1372,
		Talmevel_ZoomWorkersDatabaseShim_CheckIfWeCanDeleteSession = 1373,
		Talmevel_ZoomWorkersDatabaseShim_UpdateZoomTasksWithDeletionTimes = 1374,
		Talmevel_ZoomPollingWorker_GetRecordingsForProviderAsync = 1375,
		Talmevel_ZoomWorkersDatabaseShim_GetZoomTasksThatCanBeDeleted = 1376,
		Talmevel_ZoomWorkersDatabaseShim_DoesExternalProviderWantImmediateDeletion = 1377,
		Talmevel_Data_Server_Services_ServiceTasks2_CollectMetadata = 1378,
		Talmevel_Data_Server_Services_ServiceTasks2_PublishResults = 1379,
		Talmevel_Server_Services_PodcastEncodeCoreServiceTaskHandler_OnCreateJob = 1380,
		Talmevel_Hosted_Monitoring_Sources_SQL_SqlTranscriptionRequestsSLASource_GatherDataPoints = 1381,
		Talmevel_Integrations_ViewerUrlHandler_ViewerUrlHandler = 1382,
		Talmevel_Server_Services_PodcastEncodeCoreServiceTaskHandler_OnCollectMetadata = 1383,
		Talmevel_Integrations_LTI_OutcomeResponse_OutcomeGradeCalculation = 1384,
		WebUI_Pages_Admin_OauthClients_List_PageLoad = 1385,
		WebUI_Admin_Users_Info_AddNewImportFoldersMappingClick = 1386,
		WebUI_Admin_Users_Info_ImportFolderMappingsListView_DeleteMappingEntry = 1387,
		WebUI_Admin_Users_Info_ImportFolderMappingsListView_PopulateData = 1388,
		Panpoto_Integrations_Zoom_ZoomImportEligibilityLookup_CanRecordingBeImported = 1389,
		Talmevel_Integrations_FolderHierarchy_DoMappedFoldersExist = 1390,
		Talmevel_FrontendWorkers_ChangelogJanitorWorker_DeleteOldSearchIndexStatuses = 1391,
		/// <summary>
		/// This is the last member with a written number. Every member below takes the previous
		/// value plus one, so the next line is 1393 and the final member is 1503. C# allows two
		/// members to hold the same number. If a value were written that matches one already used,
		/// ToString would return only one of the names.
		/// </summary>
		Talmevel_Server_Services_ViewerEncodeCoreHandler_OnCreateJob = 1392,
		/// <summary>
		/// From here the values are implicit, so inserting a line anywhere below shifts every later
		/// member up by one. A new line placed before the next member would take 1394, push that
		/// member to 1395 and move the last member to 1504. Appending after the last member gives
		/// the new one 1504 and moves nothing.
		/// </summary>
		Talmevel_Server_Services_ViewerEncodeCoreHandler_OnCollectMetadata,
		Talmevel_Server_Services_TranscriptionImportTaskHandler_OnCompleteJob,
		Talmevel_Server_Services_OcrCoreTaskHandler_OnPublishResults,
		Talmevel_Server_Services_MediaImportServiceTaskHandler_OnCompleteJob,
		Talmevel_Server_Services_MediaImportServiceTaskHandler_OnPublishResults,
		Talmevel_Integrations_ExternalOAuth_ExternalOAuthManager_GetExternalProviderZoomOAuthToken,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_FindImportEligibilityOrProvisionFolder,
		/// <summary>
		/// The member below takes 1400 by counting; the warning attribute has no bearing on its
		/// value. Deleting the member outright would lower each of the 103 members after it by one.
		/// For example, Talmevel_Data_ExternalProviderActivityLogger_LogActivityLog would go from
		/// 1401 to 1400.
		/// </summary>
		[System.Obsolete]
		BackendTool_ZoomSessionImport_ZoomSessionImportHelper,
		Talmevel_Data_ExternalProviderActivityLogger_LogActivityLog,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_CreateSessionFromSessionGroupIdAndUserId,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_BatchAddDiscussionsToSession,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_GetUserIdsByEmail,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_GetUserIdByEmailInAllowedImportGroup,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_ProvisionExternalContextForSessionByExternalProvider,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_ProvisionExternalContextForUserFolderByExternalProvider,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_CreateZoomImportEdits,
		Talmevel_Data_Services_Zoom_ZoomTaskHelper_GetRealTimeZoomEventsForMeeting,
		Talmevel_Server_Services_UnisonEncodeTaskHandler_OnPreCompleteJob,
		Talmevel_Server_Services_MediaPackagingCoreServiceTaskHandler_OnPublishResults,
		Talmevel_FrontendWorkers_CourseCopyV2Worker_ProcessJob,
		Talmevel_CourseCopyV2_ProcessingRepository_RetrieveJobData,
		/// <summary>
		/// WebUI_Pages_SharePlus_Page_Load and WebUI_Pages_ShareProPlus_Page_Load take 1414 and
		/// 1415 by their places in the sequence. Reordering these two lines would swap the numbers
		/// behind the names.
		/// </summary>
		WebUI_Pages_SharePlus_Page_Load,
		WebUI_Pages_ShareProPlus_Page_Load,
		Talmevel_Data_Server_Services_ServiceTasks_TranscriptionPodcastEncodeTaskHandler_OnCollectMetadata,
		Talmevel_Data_Server_Services_ServiceTasks_TranscriptionPodcastEncodeTaskHandler_OnPublishResults,
		Talmevel_Data_Server_Services_ServiceTasks_TranscriptionPodcastEncodeTaskHandler_OnFailJob,
		Talmevel_Data_Server_Services_ServiceTasks_ConvertToOnDemandCoreTaskHandler_OnCreateJob,
		Talmevel_Data_Server_Services_ServiceTasks_ConvertToOnDemandCoreTaskHandler_OnPublishResults,
		/// <summary>
		/// Counting on from 1393, the TranscriptionPodcastEncode members here are 1416 to 1418 and
		/// the ConvertToOnDemandCore members 1419 and 1420. The member at this position is 1421.
		/// </summary>
		Talmevel_TaskProcessors_FrontendProcessor_MeetingImportWorkers_Shared_WebexDatabaseShim_GetAllActiveExternalProviderWebex,
		Talmevel_Integrations_ExternalOAuth_ExternalOAuthManager_GetExternalProviderWebexOAuthToken,
		Talmevel_WebexPollingWorker_QueueRecordingForImport,
		Talmevel_WebexPollingWorker_GetMissingRecordingIdsFromWebexTasks,
		Talmevel_WebexPollingWorker_BuildXmlApiClient,
		Talmevel_WebexPollingWorker_SaveNextPollStartDates,
		Talmevel_WebexPollingWorker_IsRecordingEligible,
		WebUI_Users_SendEmailVerification,
		Talmevel_Server_Services_DeleteUnisonCacheTaskHandler_OnCompleteJob,
		WebUI_Pages_Folders_Info_ExecuteCourseCopyClick,
		WebUI_Pages_Folders_Info_CourseCopyFolderDropdownChanged,
		/// <summary>
		/// The polling-worker member on this line is 1432. The other members of the same worker, at
		/// 1423 to 1427, are five numbers earlier. The entries between them take 1428 to 1431.
		/// </summary>
		Talmevel_WebexPollingWorker_PollRecordings,
		WebUI_Pages_Admin_ZoomSettings_Page_Load,
		WebUI_Pages_Admin_WebexSettings_Page_Load,
		BackendTool_ZoomBulkImport_ZoomBulkImportHelper,
		BackendTool_FolderHierarchy_ReparentFoldersIntoHierarchy,
		BackendTool_FolderHierarchy_ProvisionFoldersForProvider,
		Talmevel_Integrations_PostLogin_ProvisionEnsureAndReparentExternalContextsForUser,
		Talmevel_Integrations_LTI_CreateFolderForContextInHierarchy,
		Talmevel_Integrations_LTI_CreateFolderForContext,
		Talmevel_Server_Services_RemoteRecorderService_PauseRecording,
		Talmevel_Server_Services_RemoteRecorderService_ResumeRecording,
		Talmevel_Test_TestResourceTracker_ResourceFactory_CreateSessionAndDeliveryWithTag,
		WebUI_Pages_Sessions_Log_TimeZoneDropDown_Updated,
		Talmevel_Data_DB_Affiliation_UpdateClientAllowedUris,
		BackendTool_WebexImportToolManager_ImportAsync,
		BackendTool_ZoomImportToolManager_ImportAsync,
		Talmevel_Data_Sql_Repositories_DeliveryReferenceRepository_Read,
		WebUI_Admin_Users_Info_UpdateAutomaticImportSettingsClick,
		WebUI_Admin_Users_Info_CancelAutomaticImportSettingsClick,
		Talmevel_Data_Services_MeetingImport_ZoomTaskHelper_SetMeetingIntegrationStatus,
		/// <summary>
		/// These four hold 1452 to 1455. Their OBSOLETE_ text is part of each identifier. Unlike
		/// the OBSOLETE_ members at 469 to 473, they carry no Obsolete attribute, so references to
		/// them compile without a warning. The DehydratorBase members below take 1456 to 1460.
		/// </summary>
		OBSOLETE_Talmevel_Storage_Dehydration_ViewerEditor_RegisterBeginDehydrate,
		OBSOLETE_Talmevel_Storage_Dehydration_ViewerEditor_RegisterEndDehydrate,
		OBSOLETE_Talmevel_Storage_Dehydration_ViewerEditor_GetDehydrationSettings,
		OBSOLETE_Talmevel_Storage_Dehydration_ViewerEditor_GetDehydrationEntities,
		Talmevel_Storage_Dehydration_DehydratorBase_RegisterBeginDehydrate,
		Talmevel_Storage_Dehydration_DehydratorBase_RegisterEndDehydrate,
		Talmevel_Storage_Dehydration_DehydratorBase_GetDehydrationSettings,
		Talmevel_Storage_Dehydration_DehydratorBase_GetDehydrationEntities,
		Talmevel_Storage_Dehydration_DehydratorBase_GetContentStore,
		/// <summary>
		/// The integration members from here take 1461 to 1467 by counting.
		/// WebUI_Pages_Admin_TeamsIntegration_Page_Load is 1461 and the polling worker's tenant
		/// member on the last of these lines is 1467.
		/// </summary>
		WebUI_Pages_Admin_TeamsIntegration_Page_Load,
		Talmevel_Integrations_Teams_TeamsTenantIntegrationManager_AuthAndSetup,
		WebUI_Pages_Integration_Teams_Page_Load,
		IntegrationsLib_Integrations_Teams_TeamsEntityIntegrationManager_AuthAndSetup,
		Talmevel_TaskProcessors_FrontendProcessor_MeetingImportWorkers_Shared_TeamsTenantDatabaseShim_GetAllActiveTeamsTenants,
		Talmevel_TaskProcessors_FrontendProcessor_MeetingImportWorkers_Shared_MeetingIntegrationEntityDatabaseShim_GetAllActiveMeetingIntegrationEntities,
		Talmevel_TaskProcessors_FrontendProcessor_MeetingImportWorkers_TeamsPollingWorker_ProcessTeamsTenant,
		Talmevel_Server_Services_ExportHttpHandler_ExportPlaylistAnalyticsCsv,
		Talmevel_Integrations_IntegrationsHelpers_SendUnauthorizedEmail,
		Talmevel_Data_MeetingIntegrationEntityActivityLogger_LogActivityLog,
		/// <summary>
		/// SetExternalCourseAccessForRoles counts to 1471, far from SetExternalCourseAccess at 129.
		/// The two user-sync members that follow are 1472 and 1473.
		/// </summary>
		SetExternalCourseAccessForRoles,
		BackendTool_UserSync_SyncAllUsersForProvider,
		BackendTool_UserSync_SyncSingleUser,
		/// <summary>
		/// Folders_Settings_ChangeDefaultCommentVisibility (1474) and
		/// Sessions_Info_ChangeDefaultCommentVisibility (1475) follow the same folder-then-session
		/// order as several earlier pairs. Both values come only from position.
		/// </summary>
		Folders_Settings_ChangeDefaultCommentVisibility,
		Sessions_Info_ChangeDefaultCommentVisibility,
		Talmevel_Data_MeetingImport_ZoomDiagnosticsLogger_LogEvent,
		Talmevel_Server_Services_TranscriptionServiceTaskHandler_OnPreCompleteJob,
		Talmevel_Server_Services_TranscriptionImportTaskHandler_OnPreCompleteJob,
		Talmevel_Server_Services_PublicAPI_SessionManagement_ListSessionRTMPStreamKeys,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_UpdateRemoteRecorderURLs,
		/// <summary>
		/// Archive_Page_Load counts to 1481 and the job queuer's QueueJobsForShard to 1482.
		/// MarkNotQueueableJobs, for the same worker, is 1499 further down.
		/// </summary>
		Archive_Page_Load,
		Talmevel_FrontendWorkers_AvailableJobQueuer_QueueJobsForShard,
		Talmevel_Data_SiteUser_GetUserOAuth2AccessTokenWithCode,
		Talmevel_Data_SiteUser_GetAccessTokensAndCreateUserTokenSession,
		Talmevel_Integrations_EmbeddedUpload_Process_AssignmentStaging,
		/// <summary>
		/// StartLiveMonintoring and StopLiveMonintoring count to 1486 and 1487. Enum.Parse needs
		/// the exact spelling written here, so text typed from memory with a different spelling
		/// throws ArgumentException.
		/// </summary>
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_StartLiveMonintoring,
		Talmevel_Data_Sql_Repositories_RemoteRecorderRepository_StopLiveMonintoring,
		WebUI_Handlers_GetAudioDescriptionVTT_ProcessRequest,
		WebUI_Pages_Sessions_AudioDescriptions,
		WebUI_Pages_Sessions_AudioDescriptions_UploadAudioDescriptions_Click,
		/// <summary>
		/// The RemoteRecorderAPIController members take 1491 to 1495. The earlier
		/// AssumeUploadServiceRole member of the same controller holds 1278. Counting from 1393
		/// gives WebRtcConnect 1492 and WebRtcSdpOffer 1495.
		/// </summary>
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_GetAndUpdateLiveMonitoringState,
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_WebRtcConnect,
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_WebRtcGetEvents,
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_WebRtcIceCandidates,
		WebUI_API_Controllers_RemoteRecorderAPI_RemoteRecorderAPIController_WebRtcSdpOffer,
		WebUI_Pages_Integration_TeamsApp_ConfigureTab_Page_Load,
		/// <summary>
		/// WebRtcStreamingRepository_ProcessRequest counts to 1497 and
		/// WebRtcStreamingRepository_Delete to 1498. They follow the tab-configuration page member
		/// at 1496.
		/// </summary>
		Talmevel_Data_Sql_Repositories_WebRtcStreamingRepository_ProcessRequest,
		Talmevel_Data_Sql_Repositories_WebRtcStreamingRepository_Delete,
		Talmevel_FrontendWorkers_AvailableJobQueuer_MarkNotQueueableJobs,
		Talmevel_Data_DB_TranscriptionRequest_RemoveTranscriptionEvents,
		Talmevel_Data_DB_Session_GetReferencingDeliveries,
		/// <summary>
		/// GetOrCreateEmailDomainUser counts to 1502. It stands without a prefix among long names,
		/// and Enum.Parse on that exact short text gives 1502.
		/// </summary>
		GetOrCreateEmailDomainUser,
		/// <summary>
		/// The last member holds 1503 and ends with a comma, which C# accepts. A member appended
		/// below it needs no change to this line. Written without a number, the new member would
		/// take 1504.
		/// </summary>
		WebUI_Pages_Auth_Login_LoginUserFromEmailToken,
	}
}
