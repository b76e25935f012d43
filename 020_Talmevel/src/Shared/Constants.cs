using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Talmevel.Shared
{
    /// <summary>
    /// Constants shared between Talmevel Server and Talmevel Client
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Holds MIME type strings, so callers compare against one shared value and don't retype
        /// the literal.
        /// </summary>
        public class MediaTypes
        {
            public const string Json = "application/json";
        }

        // Minimum Silverlight version required to upload and record Talmevel content.
        public const string SLMinVersion = "4.0.50401.0";
        // Need firefox 5.1.10411 or higher to support Mac FMLE
        public const string SLMinVersionMacFirefox = "5.1.10411.0";

        // Oldest Recorder version that can be upgraded. Keep in sync with installer inno patch section.
        public const string OldestUpgradableVersion = "4.9.0";
        /// <summary>
        /// Named mutexes that allow one running instance per app. An old build and a new build only
        /// block each other while both use the same name, so changing a value lets two copies run
        /// side by side.
        /// </summary>
        public const string RecorderAppMutexName = "TalmevelAppMutex_recorder";
        public const string RecorderPlusAppMutexName = "TalmevelAppMutex_recorderplus";
        public const string RecorderServicesMutexName = "TalmevelRecorder";
        public const string RemoteRecorderMutexName = "TalmevelRemoteRecorder";

        public static readonly string TalmevelSupportEmailAddress = "support@vendor.example";

        public static readonly string BrandingDirectory = "_branding";

        public static readonly double MinimumVideoFramerate = 5;

        /// <summary>
        /// KiB is 1024, MiB is 1024 * 1024 and GiB is 1024 * 1024 * 1024. They are long, so a
        /// product such as 4 * GiB stays in range, where int arithmetic would overflow.
        /// </summary>
        public const long KiB = 1024;
        public const long MiB = 1048576;
        public const long GiB = 1073741824;

        public const int SecondsPerMinute = 60;
        public const int SecondsPerHour = 3600;

        public const int MaxFolderNameLength = 45;
		/// <summary>
		/// Smaller than MaxFolderNameLength, so a name can be shortened for display while the full
		/// name stays within the stored limit.
		/// </summary>
		public const int ElideFolderAfter = 20;
        public const int MaxSessionGroupLongNameLength = 255;
        public const int MaxSessionNameLength = 255;
        public const int MaxUserFilenameLength = 255;

        public const string DefaultDeliveryName = "default";
        public const string NonInstalledRecordingDir = "LocalRecordings";
        public const string DefaultServerFilename = "defaultServer.talmevel";

        public const int ThumbnailWidth = 480;
        public const int ThumbnailHeight = 360;
        /// <summary>
        /// 307200 is 640 * 480. It is not ThumbnailWidth * ThumbnailHeight, which is 480 * 360 =
        /// 172800.
        /// </summary>
        public const int ThumbnailPixelCountTarget = 307200;

        // The same proportion is used for Thumbnail generation. For every FrameWidthDivison source pixels,
        // only one are used for thumbnail generation
        public const int FrameWidthDivison = 8; // needs to multiply of 8
        // For every FrameHeightDivison source pixels, only one are used for thumbnail generation
        public const int FrameHeightDivison = 2;

        #region Embed constants
        public const int EmbedDefaultHeight = 405;
        public const int EmbedDefaultWidth = 720;

        public const int EmbedAudioDefaultHeight = 100;
        public const int EmbedAudioDefaultWidth = 720;

        public const int EmbedVersion = 1;

        public const int FolderSpecificEmbedHeight = 900;
        public const int FolderSpecificEmbedWidth = 800;

        public const int PreviewFolderEmbedHeight = 450;
        public const String PreviewFolderEmbedWidth = "100%";
        #endregion

        /// <summary>
        /// 65536 is 2^16. Multiplying by it shifts a value 16 bits left, so a second part below
        /// 65536 added to the result does not collide with it.
        /// </summary>
        public const int SequenceNumberMultiplier = 65536;

        public const string SwapMediaTag = "swapmedia";
        public const string SwapAudioTag = "swapaudio";
        public const string SwapVideoTag = "swapvideo";

        public static readonly Guid MEDIATYPE_VIDEO = new Guid("73646976-0000-0010-8000-00aa00389b71"); // FOURCC 'vids'
        public static readonly Guid MEDIATYPE_AUDIO = new Guid("73647561-0000-0010-8000-00aa00389b71"); // FOURCC 'auds'
        // DirectShow format and subtype GUIDs that 005's media detector compares stream types with
        public static readonly Guid FORMAT_VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
        public static readonly Guid FORMAT_VideoInfo2 = new Guid("f72a76a0-eb0a-11d0-ace4-0000c0cc16ba");
        public static readonly Guid MEDIASUBTYPE_MPEG1Audio = new Guid("00000050-0000-0010-8000-00aa00389b71");
        public static readonly Guid MEDIASUBTYPE_WMVA = new Guid("41564d57-0000-0010-8000-00aa00389b71"); // FOURCC 'WMVA'
        public static readonly Guid MEDIASUBTYPE_WVC1 = new Guid("31435657-0000-0010-8000-00aa00389b71"); // FOURCC 'WVC1'
        public static readonly Guid MEDIASUBTYPE_WMA9 = new Guid("00000161-0000-0010-8000-00aa00389b71"); // WAVE_FORMAT_WMAUDIO2 (WMA 7/8/9)

        public const string MP4BoxExecutable = "MP4Box.exe";
        public const string MP4BoxLinuxExecutable = "/usr/bin/MP4Box";

        public const string GPACInstallDirRegKey = "InstallDir";
        public const string GPACRegistryRoot = @"SOFTWARE\GPAC\";
        public const string TalmevelRegistryRoot = @"SOFTWARE\Talmevel\";

        /// <summary>
        /// Stored without a leading dot, so callers add the dot when they build a file name.
        /// </summary>
        public const string TranscrptionFileExtension = @"m4a";
        /// <summary>
        /// This is the audio bitrate the Talmevel Audio Encoder will use to encode a transcription audio.
        /// </summary>
        public const uint TranscriptionAudioBitrate = 192000;


        // Padding factor for multi-bitrate proxy creation. We agreed to add this
        // in response to GSOD-605, in which some files don't sport enough bits to make the specified bitrate.
        // Use this when converting profile settings bitrates to delivery properties bitrates, to buffer
        // a little more.
        public const double BitratePaddingFactor = 1.25;

        // level 3.1 is what we're trying to aim for iOS; for whatever reason, we get better compatibility 
        // if we force a minimum level to 3.1 rather than letting MP4Box or VS make the decision.
        // This will hopefully become Apple's guideline and will get baked in to the encoding profile, 
        // but till then this override will have to do.
        // Note: Level is 10 times as a uint encoded: 0x1F = 0d31 = 3.1, etc.
        public const byte H264LevelOverrideForiOSDevices = 0x1F;

        /// <summary>
        /// Relative paths that use Windows backslash separators.
        /// </summary>
        public const string WMSLogsPreStagingPath = @"wms\prestaging";
        public const string WMSLogsStagingPath = @"wms\staging";
        public const string WMSLogsProcessedPath = @"wms\processed";

        /// <summary>
        /// Log directory for HTTP sources
        /// </summary>
        public const string IISLogsPath = @"iis";

        /// <summary>
        /// Log directory for Rtmp logs from a Cloudfront distribution
        /// </summary>
        public const string CloudFrontRTMPLogIncomingPath = @"cloudfront\rtmp\staging";

        /// <summary>
        /// Archived directory for Rtmp logs from a Cloudfront distribution
        /// </summary>
        public const string CloudFrontRTMPLogArchivePath = @"cloudfront\rtmp\archive";

        /// <summary>
        /// Log directory for HTTP logs from a Cloudfront distribution
        /// </summary>
        public const string CloudFrontHTTPLogIncomingPath = @"cloudfront\http\staging";

        /// <summary>
        /// Archived directory for HTTP logs from a Cloudfront distribution
        /// </summary>
        public const string CloudFrontHTTPLogArchivePath = @"cloudfront\http\archive";

        public const int MaxChunksInFlight = 3;

        public const string PowerPointLockName = "TalmevelAppMutex_Powerpoint";

        public const string ScratchFolder = "_scratch";
        public const string TranscriptionSourceFolder = @"source\streams";
        public const string TranscriptionGeneratedFolder = @"generated\streams";
        public const string HLSBroadcastFolder = "_hlsbc";
        public const string RTMPBroadcastFolder = "_rtmp";
        public const string TranscodeCacheFolder = "transcodecache";
        public const string ArchiveFolder = "_archive";
        public const string LogsFolder = "Logs";
        public const string DownloadsFolder = @"downloads";
        public const string ArchiveFilename = "SessionArchive.xml";
        public const string LicensesFolder = "licenses";
        public const string OmnipageLicenseSubFolder = "Omnipage";
        public const string OmnipageLicenseFilePrepend = "omnipagelicense";
        /// <summary>
        /// Formatted with a DateTime, this gives the prefix, then a four-digit year, month and day
        /// joined by hyphens, then ".lcxz". The prefix is a separate constant, so existing license
        /// files can be found by matching the start of their names.
        /// </summary>
        public const string OmnipageLicenseFileFormat = OmnipageLicenseFilePrepend + "{0:yyyy-MM-dd}.lcxz";

        public const string VecsysLicenseSubFolder = "vecsys";
        public const string VecsysLicenseFilename = "vtk.lic";
        public const string TranscriptionRequestSourceFolder = @"source\transcription";

        /// <summary>
        /// Template for the formatting of SmoothStreaming Fragment URIs.
        /// </summary>
        public const string SmoothStreamingFragmentVideoUriTemplate = "qualitylevels({bitrate})/fragments(video={start time}).mp4";
        /// <summary>
        /// Template for the formatting of SmoothStreaming Fragment URIs.
        /// </summary>
        public const string SmoothStreamingFragmentAudioUriTemplate = "qualitylevels({bitrate})/fragments(audio={start time}).mp4";
        /// <summary>
        /// Template for the formatting of SmoothStreaming Fragment URIs being addressed in WCF.
        /// </summary>
        public const string SmoothStreamingFragmentWCFUriTemplate = "qualitylevels({bitrate})/fragments({streamtype}={starttime}).mp4";

        /// <summary>
        /// Format for access the fragment in wcf that is not escaped.
        /// format(qualitylevels({0})/fragments({1}={2}).mp4)
        /// </summary>
        public const string BackendFragmentKeyFormat = "qualitylevels({0})/fragments({1}={2}).mp4";


        public const string InternetExplorerExeName = "iexplore.exe";
        public const string ExplorerExeName = "explorer.exe";
        public const string TalmevelForWindowsExeName = "recorder.exe";

        /// <summary>
        /// Read by TalmevelClientUserAgent and the SmoothStreaming headers below, so changing it
        /// changes what those strings report.
        /// </summary>
        public const string ServerVersion = "12.0.4.00087";

        public static readonly string MacApplicationsVersion = "10.2.0";
        
        public static readonly string ClientAppsVersion = "12.0.4";

        /// <summary>
        /// How the Windows recorder names itself to the partner API (with ClientAppsVersion beside it).
        /// </summary>
        public static readonly string RecorderStringVersionForPartnerApi = "Talmevel Windows Recorder";

        public static readonly string iOSAppsVersion = "4.4.0";

        /// <summary>
        /// Built once, when the type is first initialized. The process name, OS version and bitness
        /// are read at that point and never refreshed. It is a static field that is not readonly,
        /// so other code can reassign it.
        /// </summary>
        public static string TalmevelClientUserAgent = String.Format("Talmevel/{0} ({1}/{2}, {3}, {4})",
                                                                    Constants.ServerVersion,
                                                                    System.Diagnostics.Process.GetCurrentProcess().ProcessName,
                                                                    Constants.ClientAppsVersion,
                                                                    Environment.OSVersion,
                                                                    Environment.Is64BitProcess ? "x64" : "x86");

        /// <summary>
        /// Primary video gets a thumbnail every 30 seconds; object video only every 180 seconds.
        /// </summary>
        public static readonly TimeSpan ThumbnailPrimaryVideoInterval = new TimeSpan(0, 0, 30);

        public static readonly TimeSpan ThumbnailObjectVideoInterval = new TimeSpan(0, 0, 180);

        /// <summary>
        /// Matches any string without '&lt;' or '&gt;', including the empty string.
        /// </summary>
        public const string RegexValidatorXML = @"^[^<>]*$";

        public static readonly Guid ZoomNullChatUserGuid = new Guid("4734a77d-c223-49b0-9e13-15d462bd1c04");
        /// <summary>
        /// These are static fields that are not readonly, so any code can change them at run time
        /// for every caller.
        /// </summary>
        public static uint SideBySideScaleFactorX = 3;
        public static uint SideBySideScaleFactorY = 3;

        // These names come from TalmevelDBAdminMembershipProvider.cs
        public const string AdminProviderName = "TalmevelDBAdminMembershipProvider";

        // OAuth
        public const string OAuthConsumerKeyKey = "oauth_consumer_key";
        public const string OAuthCallbackKey = "oauth_callback";
        public const string OAuthVersionKey = "oauth_version";
        public const string OAuthSignatureMethodKey = "oauth_signature_method";
        public const string OAuthSignatureKey = "oauth_signature";
        public const string OAuthTimestampKey = "oauth_timestamp";
        public const string OAuthNonceKey = "oauth_nonce";
        public const string OAuthTokenKey = "oauth_token";
        public const string OAuthTokenSecretKey = "oauth_token_secret";
        public const string OAuthSignatureMethodSHA1 = "HMAC-SHA1";
        public const string OAuthSignatureMethodSHA256 = "HMAC-SHA256";
        
        // Form contents for launching Talmevel Recorder for LTI
        public const string LTIContextDelivery = "context_delivery";                            // parameter that MUST be POSTed for a launch presentation
        /// <summary>
        /// The custom_ prefixed names carry values copied from the matching LTI context parameters.
        /// </summary>
        public const string LTICustomContextDelivery = "custom_context_delivery";               // parameter where we put the context_delivery
        public const string LTICustomParentFolderId = "custom_parent_folder_id";                // tells Recorder to restrict user and move to this folder
        public const string LTIContextPlaylist = "context_playlist";                            // parameter that MUST be POSTed for a launch presentation to launch a playlist
        public const string LTICustomContextPlaylist = "custom_context_playlist";               // parameter where we put the context_playlist
        public const string LTIContentItemSelectionRequest = "ContentItemSelectionRequest";     // message type for LTI content item request
        public const string LTIMessageType = "lti_message_type";                                // message type parameter name for lti messages

        // Constants for the "Ensemble" system
        public const string EnsembleIdentityProviderName_Prefix = "ensemble-";
        public const string AssignmentFolderContext_Suffix = "-Assignments";
        public const int MaxSiteNameLength = 50;

        // Shared URL parameters - I have created some self-documenting names to not use the slightly-cryptic names here.
        public const string AppDeliveryIdParameter = "d";
        /// <summary>
        /// These short names appear in URLs. Changing a value breaks links that were already built
        /// with the old name.
        /// </summary>
        public const string AppStartSecondsParameter = "st";
        public const string AppFolderIdParameter = "f";
        public const string AppSessionIdParameter = "s";
        public const string AppInviteTokenParameter = "tid";
        public const string AppAuthRequiredParameter = "ar";
        public const string AppActionTypeParameter = "a";
        public const string AppRecordAction = "record";
        public const string AppBrowseAction = "browse";
        public const string AppPlayAction = "play";
        public const string ViewerDeliveryIdParameter = "id";
        public const string ViewerStartTimeParameter = "start";
        /// <summary>
        /// Deliberately the same value as AppInviteTokenParameter, so the app and the viewer read
        /// the same query key.
        /// </summary>
        public const string ViewerInviteTokenParameter = AppInviteTokenParameter;
        public const string FolderIdParameter = "folderID";
        /// <summary>
        /// Differs from FolderIdParameter only in letter case. Matching is case sensitive wherever
        /// a plain string comparison is used.
        /// </summary>
        public const string FolderId2Parameter = "folderId"; // id commonly used, eg by API
        public const string ItemNameParameter = "title";
        public const string MobileLaunchChoice = "launchChoice";
        public const string MobileLaunchApp = "chooseMobileApp";
        public const string MobileLaunchWeb = "chooseMobileWeb";
        public const string MobileLaunchIgnoreCookie = "ignoreMobileChoiceCookie";
        public const string MobileAppParameterName = "mobileapp";
        public const string QueryParameterName = "query";
        public const string LanguageQueryParameterName = "language";
        public const string PageSizeQueryParameterName = "count";
        public const string StartingPageQueryParameterName = "startPage";
        public const string ProviderTypeParameterName = "provType";
        public const string ShowFoldersWithReadAccess = "showFoldersWithReadAccess";
        public const string NoPublicFoldersWithCreator = "noPublicFoldersWithCreator";
        public const string DestinationOverrideFolder = "destinationOverrideFolder";
        public const string PlaylistsEnabledParam = "playlistsEnabled";
        public const string OnlyPlaylistsParam = "onlyPlaylists";
        public const string ExcludeDeliveriesWithDeliveryReferencesParam = "excludeDeliveriesWithDeliveryReferences";
        public const string ExcludedDeliveryIdParam = "excludedDeliveryId";
        public const string SessionStatusParam = "status";
        public const string singleEmbedOnlyParam = "singleEmbedOnly";

        public const string EmbedLoginBounceUrlParam = "bounceUrl";
        public const string EmbedLoginPassthroughParam = "embedLoginParams";

        public const string ShowEmbedOptions	= "showembedoptions";
		public const string ShowEmbedSizeOptions = "showsize";

        public const string ContextQueryParameterName = "context";

        public const string CsrfTokenCookieName = "csrfToken";
        public const string CsrfTokenHeaderName = "X-Csrf-Token";
        public const string CsrfInputFieldName = "talmevelProtectionToken";
        public const string CsrfQueryParamName = "TalmevelProtectionToken"; // Currently only used for Embed OAuth

        public const string RecorderUserKey = "userkey";
        /// <summary>
        /// Same value as RecorderUserKey. Changing one without the other makes the two lookups use
        /// different keys.
        /// </summary>
        public const string SearchUserKey = "userkey";

        // Remote recorder setting keys
        public const string rrPingIntervalKey = "rrPingIntervalSeconds";
        public const string rrServerTimeKey = "rrServerTime";
        public const string rrUseWmvPreviewKey = "rrUseWmvPreview";
        public const string rrScheduleVersionKey = "rrScheduleVersion";
        public const string rrSettingsVersionKey = "rrSettingsVersion";
        public const string rrSwitchNextTemplateMinutes = "rrSwitchNextTemplateMinutes";
        public const string rrPauseLiveSession = "rrPauseLiveSession";
        public const string rrResumeLiveSession = "rrResumeLiveSession";
        public const string rrSessionIsPaused = "rrSessionIsPaused";
        public const string srMediaSettings = "srMediaSettings";

        // Used extensively in remote recorder interactions. Should be aligned in our navigation strategy.
        // Only valid in conjunction with srMediaSettings or as navigation parameters.
        public const string srPublicId = "srPublicId";

        // NOT valid as an API designation value anymore, use srPublidId directly. That will route to the current delivery.
        // A legacy value.
        public const string srDeliveryId = "srDeliveryId";

        public const int scheduledRecordingStartBufferMultiplier = 2;

        // These names are from the .*config files
        public const string TalmevelDefaultInternalMembershipProviderName = "Talmevel";
        public const string TalmevelMembershipProviderName = "talmevelinternal";
        public const string TalmevelSupportProviderName = "talmevelsupport";

        // Query string parameters
        public const string LoginPageRedirectParamKey = "ReturnUrl";
        public const string ProviderParamKey = "instance";
        public const string RedirectErrorMessageKey = "ErrorKey";
        public const string ExternalContextParamKey = "externalID";

        public const string IsMobileUploaderParamKey = "mobileUploader";
        public const string IsHomePageEditParamKey = "homePageEdit";

        public const string ShowTabsParamKey = "showTabs";
        public const string ShowTabsChooseOnlyValue = "chooseOnly";

        public const string AutoShareWithAllParamKey = "autoShareWithAll";

        public const string ContinueParamKey = "continue";

        public const string AllowBounceParamKey = "AllowBounce";

        /// <summary>
        /// Parameter key for whether permissions have been synced
        /// </summary>
        public const string PermissionsSyncedParamKey = "permissionsSynced";

        // Referenced in TouchNavigators.findSafePage in routing.js.
        public const string FolderSelectorPage = "/Pages/Folders/Selector.aspx";
        public const string SessionListPage = "/Pages/Sessions/List.aspx";

        /// <summary>
        /// Exists for using in code paths that need to retrieve a browser cookie
        /// </summary>
        public const string CookieCheckPage = "/Pages/Auth/CookieCheck.aspx";

        // Default Saml skew tolerance in seconds
        public const int DefaultSamlSkewToleranceInSeconds = 60;

        // By default the duration of the authentication token is set to approximately 2 hours
        public const int DefaultAuthTokenDurationInMinutes = 120;

        // Authentication and embed token duration for Talmevel-issued OAuth2 token
        // In minutes
        public const int TalmevelTokenOAuth2ExpirationInMinutes = 2;

        // Cookies
        public const string DismissMobileAppPromptCookieName = "DismissMobileAppPrompt";
        public const string MobileAppPromptChoiceCookieName = "MobileAppPromptChoice";

        // Min chunk size for multipart upload from the backend
        public const int MinS3ChunkSize = 5 * 1024 * 1024;   // 5242880

        // Password rules

        public const int MinimumPasswordLength = 8;
        public const int MaximumPasswordLength = 100;

        public const int MaxGroupSearchResults = 400;

        /// <summary>
        /// The lookahead requires a length of 8 to 100 characters. '.' does not match a newline, so
        /// any input containing a line break fails. For example, "abcdefgh" passes and "abcdefg"
        /// fails.
        /// </summary>
        public static readonly string RegularPasswordValidationRegEx = "^(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + "}$).*$";

        // Check special char, lower case char, upper case char, and numbers
        public static readonly string StrongPasswordValidationRegEx = "^" +
                                                            "(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + "}$)" +
                                                            "(?=.*\\d)" +
                                                            "(?=.*[^a-zA-Z\\d]+)" +
                                                            "(?=.*[a-z])" +
                                                            "(?=.*[A-Z])" +
                                                            "(?!^.*\\n).*$";

        // We need to adjust the regex for use in some javascript modules, this escapes all backslashes.
        public static readonly string JSStrongPasswordValidationRegEx = "^" +
                                                            "(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + "}$)" +
                                                            "(?=.*\\\\d)" +
                                                            "(?=.*[^a-zA-Z\\\\d]+)" +
                                                            "(?=.*[a-z])" +
                                                            "(?=.*[A-Z])" +
                                                            "(?!^.*\\\\n).*$";

        /// <summary>
        /// There is no ^ or $, so a match can be found inside a longer string. The character
        /// classes list only lower case and rely on IgnoreCase in EmailValidator to accept upper
        /// case.
        /// </summary>
        public const string EmailString = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*" +
                                          @"@" +
                                          @"(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";

        /// <summary>
        /// Anchored, and '+' needs at least one character, so an empty string fails. The validator
        /// adds IgnoreCase, so [a-z] accepts upper case too.
        /// </summary>
        public const string AlphaNumericString = @"^([a-z0-9]+)$";
        public const string AlphaNumericEitherCaseHyphenString = @"^([a-zA-Z0-9\-]+)$";
        public const string AlphaNumericHyphenDotString = @"^([a-z0-9\-\.]+)$";
        /// <summary>
        /// \p{L} and \p{N} accept letters and digits from any script, not only ASCII. Spaces are
        /// allowed, but tabs are not.
        /// </summary>
        public const string AlphaNumericSpaceString = @"^([\p{L}\p{N}\ ]+)$";

        public static readonly Regex EmailValidator = new Regex(EmailString,
                                                           RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public static readonly Regex AlphaNumericValidator = new Regex(AlphaNumericString,
                                                                  RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public static readonly Regex AlphaNumericEitherCaseHyphenValidator = new Regex(AlphaNumericEitherCaseHyphenString,
                                                                        RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public static readonly Regex AlphaNumericHyphenDotValidator = new Regex(AlphaNumericHyphenDotString,
                                                                            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        
        public static readonly Regex AlphaNumericSpaceValidator = new Regex(AlphaNumericSpaceString,
                                                                            RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// Needs three format arguments, for the machine name, the date and the IP, in that order.
        /// </summary>
        public const string MacRecorderLicenseWaiver = "MacRecorderLicenseWaived (Machine Name, Date, IP);{0};{1};{2}";

        // The percentage of the video that must be on in order for us to consider it as fully watched
        public const int CompletelyWatchedThreshold = 30;
        
        // Max amount of files a user can upload at thme the same time
        // Timeouts and connection timedout will show up with a number higher than this number
        // Multiple batches a user can perform
        public const int MaxFilesPerUpload = 100;

        // The maximum amount of files that can be uploaded at a time
        public const int MaxSimultaneousUploads = 4;

        // Histogram colors
        public const string RemoteRecorderHistogramColor = "#d6d6d6";

        /// <summary>
        /// A multi-character marker, so a single separator character inside an element does not
        /// split it.
        /// </summary>
        public const string StringArraySeparator = "[SEP]";

        // Controls how many seconds the rewind will actually go back for.
        public const int QuickRewindSeconds = 10;

        // Unable to get the code itself, cant reference Talmevel.ClientBindings.Shared.Constants
        public const string TalmevelHeaderErrorCode = "X-PANErrorCode";

        // Used for embedded scenarios and knowing when to exclude certain elements on pages
        public const string EmbeddedListQueryParam = "embedded";

        // Used for video feed generation and permalink generation for iframes. Also used for mobile scenarios.
        public const string EmbedUrlQueryParam = "embedUrl";

        public const string TeamsAppQueryParam = "isFromTeams";

        // Used to determine if user has navigated from the login popover
        public const string IsFromLoginPopoverQueryParam = "isFromLoginPopover";

        // Used to determine if user has disabled SSO auto login
        public const string PreventAutoBounceLogin = "preventAutoBounceLogin";

        // Used to add a custom class to the the html element of the html doc
        public const string CustomRootClass = "customRootClass";

        // Defines the time components (in months) that can expire before the cookie ceases to be handled with "Remember Me" handling
        public const int CookieTimeoutRememberMeThreshold = 6;

        /// <summary>
        /// Page sizes are capped by use: general folder listing allows up to 20001, the public API
        /// and the editor up to 1000 each.
        /// </summary>
        public const int MaximumFolderPaginationSize = 20001;
        public const int PublicAPIMaximumFolderPaginationSize = 1000;
        public const int EditorFolderPaginationSize = 1000;

        /// <summary>
        /// Maximum size of the parameter in sql queries.
        /// </summary>
        public const int MaximumSqlQueryParameterSize = 2100;

        /// <summary>
        /// The largest of the sizes sql uses to store varchars in-row. SQL Varchar and Nvarchar when the data size is 8,000 bytes or less.
        /// Index key columns must fit into our primary key size limit of 21,845 bytes.
        /// See https://docs.microsoft.com/en-us/sql/sql-server/maximum-capacity-specifications-for-sql-server for more information.
        /// </summary>
        public const int SemiSafeSqlContainsMax = 2000;

        /// <summary>
        /// The maximum number of bytes that sql server can buffer in a scalar variable (including varbinary). 
        /// Going over this value will result in the value being pushed off page and into a position with random access, severely impacting performance.
        /// See https://docs.microsoft.com/en-us/sql/t-sql/data-types/int-bigint-smallint-and-tinyint-transact-sql for more information.
        /// </summary>
        public const int SqlVarbinaryMax = 8000;
        
        /// <summary>
        /// Timelines are stored at ticks (divisible by Consts.TimelineChunkMultiplier), chunked into Consts.TimelineChunkMultiplier second segments. This makes them imminenetly palatable in cassandra.
        /// </summary>
        public const long TimelineChunkMultiplier = 10_000_000L;

        /// <summary>
        /// 100 is the maximum number of items that cassandra comparisons can handle. The percent sign in sql cannot appear more than 1099 times in a given statement.
        /// </summary>
        public const int GetRemoteRecordersByIdPartitionSize = 100;

        /// <summary>
        /// 291600 is 540 * 540, and also 720 * 405, the default embed size.
        /// </summary>
        public const int MaxThumbnailPixelCount = 291_600;
        /// <summary>
        /// A 404 x 227 image is 91708 pixels and close to 16:9.
        /// </summary>
        public const int MinThumbnailImageWidth = 404;
        public const int MinThumbnailImageHeight = 227;

        public const string X86ExternalTranscoderDebugFolderName = "x86-external-transcoder-app";
        public const string X86ExternalTranscoderExecutableFile = "x86ExternalTranscoder.exe";

        // zoom-lti proxy node app field names that can be directly referenced by proxy
        // We use this naming convention to signify that these field names must match
        // field names used by the zoom-lti proxy node app and cannot be arbitrarily changed.
        public const string ZoomLtiProFolderContextFieldName = "talmevel_folder_context";
        public const string ZoomLtiProServerName = "talmevel_lms_server_name";
        public const string ZoomLtiProIdentityProviderPublicIdTag = "talmevel_identity_provider_id";

        public const string WebServerFQDNSettingName = "WebServerFQDN";

        // HLS broadcast constants
        /// <summary>
        /// The duration that camera proxy simulcast segments will be.
        /// </summary>
        public static readonly TimeSpan HLSDefaultSegmentDuration = new TimeSpan(0, 0, 9);
        /// <summary>
        /// How many segments behind the HLS broadcast head at which to start a new viewing session.
        /// </summary>
        public static int HLSBroadcastDefaultAndMinimumBackoffSegments = 3;
        /// <summary>
        /// The maximum number of segments we permit a viewer to back off.
        /// </summary>
        public static int HLSBroadcastMaximumBackoffSegments = 100;

        public static int LegacyHLSSegmentSize = 9;
        public static int LowLatencyHLSSegmentSize = 3;
        public static int RTMPHLSSegmentSize = 3;
        
        public static TimeSpan HlsMediaPlaylistCacheMaxAge = TimeSpan.FromSeconds(2);

        // Legacy RTMP System config
        public static string RTMPIngestBaseURL = "panlive/";
        public static TimeSpan RTMPMaximumAutoCloseLimit = TimeSpan.FromHours(24);

        // Offline Viewing
        public static readonly int DefaultOfflineContentExpirationMinutes = 20160; //set to 14 days

        public static readonly string TalmevelHomePage = "https://www.vendor.example";
        public static readonly string TalmevelSupportPage = "https://support.vendor.example";

        public static readonly string TalmevelSalesContactPage = @"https://www.vendor.example/about/contact-us/";

        public static readonly TimeSpan ForgotPasswordExpirationLimit = TimeSpan.FromHours(2);

        // Threshold for uploader stream throttles
        public static readonly TimeSpan FileUploaderThrottle = TimeSpan.FromSeconds(1);
        public static readonly TimeSpan SenderThrottle = TimeSpan.FromSeconds(1);

        // Conversion Status Ping Rate
        public static readonly TimeSpan ImportPingRate = TimeSpan.FromMilliseconds(500);
        public static readonly TimeSpan CompletedImportPingRate = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Like the user agent, this is built once from ServerVersion when the type is first
        /// initialized.
        /// </summary>
        public static string SmoothStreamingPragmaHeader = string.Format(@"IISMS/4.0, Talmevel/{0}", Constants.ServerVersion);

        public static string SmoothStreamingServerHeader = string.Format(@"Microsoft-IIS/7.5 IISMS/4.0 Talmevel/{0}", Constants.ServerVersion);

        // These are generically used to S3 getRequests that can take a long time to even create the network connection.
        public static readonly TimeSpan S3NoTimeout = TimeSpan.FromDays(365);

        /// <summary>
        /// The inline (?i) makes the rest of the pattern case-insensitive, so "/api/v1" and
        /// "/API/V1.2" both match. The pattern is not anchored at the end, so it also matches the
        /// start of "/api/v1-beta" and of "/api/v10". When the two kinds of path must be told
        /// apart, test InternalAPIUrlSegmentRegex first.
        /// </summary>
        public static readonly System.Text.RegularExpressions.Regex APIUrlSegmentRegex = new System.Text.RegularExpressions.Regex(@"/(?i)api/[vV]\d(\.\d)?");

        public static readonly System.Text.RegularExpressions.Regex InternalAPIUrlSegmentRegex = new System.Text.RegularExpressions.Regex(@"/(?i)api/[vV]\d(\.\d)?-beta");

        public static readonly System.Text.RegularExpressions.Regex OAuth2URLSegmentRegex = new System.Text.RegularExpressions.Regex(@"/(?i)oauth2/connect/");

        /// <summary>
        /// Names of request headers that are accepted. "X-Csrf-Token" has the same value as
        /// CsrfTokenHeaderName.
        /// </summary>
        public static readonly String[] AcceptedHeaders = { "Content-Type", "Accept", "X-Csrf-Token" };

        public class Middleware
        {
            /// <summary>
            /// Thirty seconds, given in milliseconds.
            /// </summary>
            public const long LongRunningExternalAPITimerMs = 30_000L;
        }

        public static class DownloadablePackages
        {
            public const string WindowsRecorderInstaller = "TalmevelRecorder.exe";
            public const string WindowsRecorderZip = "TalmevelRecorderNoInstallation.zip";
            public const string WindowsRemoteRecorderInstaller = "TalmevelRemoteRecorder.exe";
            /// <summary>
            /// The space in the file name is already URL-encoded as %20, so this value is meant to
            /// go straight into a URL.
            /// </summary>
            public const string MacRecorderInstaller = "Talmevel%20Recorder.pkg";

            /// <summary>
            /// Uses named {placeholders}, which string.Format cannot fill, so callers replace each
            /// placeholder by name. RedirectModuleBinaryDownloadUriArgsTemplate below uses
            /// positional {0}..{2} instead.
            /// </summary>
            public const string CustomBinaryDownloadUriArgsTemplate = "?binary={binary}&Version={version}&server={serverName}&scheme={scheme}&arch={architecture}";
            public const string NakedBinaryDownloadUriArgsTemplate = "?binary={binary}&Version={version}&scheme={scheme}&arch={architecture}";
            public const string RedirectModuleBinaryDownloadUriArgsTemplate = "~/Software/{0}?arch={1}&useCustomBinary={2}";
        }
    }
}
