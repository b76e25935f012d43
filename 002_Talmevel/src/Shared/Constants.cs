/*
 * Holds values shared across the program: versions, named-mutex names, byte and time units, length
 * and pagination limits, media, streaming and thumbnail settings, folder names, query, cookie and
 * header names, and validation patterns, some precompiled as Regex objects. Const members are
 * copied into each caller at compile time, so a change reaches only assemblies rebuilt against it.
 * Static fields are set once, in declaration order, when the type is first used, and some are
 * composed from others. Fields lacking readonly can be reassigned at run time, which changes them
 * for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Windows;

namespace Talmevel.Shared
{
    public static class Constants
    {
        #region Versions

        /// <summary>
        /// Minimum versions are stored as four-part text, so comparing them needs parsing (for
        /// example with Version.Parse) rather than string comparison, where "10.0" would sort
        /// before "4.0".
        /// </summary>
        public const string SLMinVersion = "4.0.50401.0";
        public const string SLMinVersionMacFirefox = "5.1.10411.0";
        /// <summary>
        /// Three-part, unlike the two minimums above; a Version parsed from it has Revision -1, so
        /// it compares as less than 4.9.0.0.
        /// </summary>
        public const string OldestUpgradableVersion = "4.9.0";
        
        #endregion Versions

        #region Mutexes
        /// <summary>
        /// Named mutexes are shared by every process that opens the same name, so these strings
        /// must stay identical across all builds that need to exclude one another; the two app
        /// names differ only in their suffix.
        /// </summary>
        public const string RecorderAppMutexName = "TalmevelAppMutex_recorder";
        public const string RecorderPlusAppMutexName = "TalmevelAppMutex_recorderplus";
        public const string RecorderServicesMutexName = "TalmevelRecorder";
        public const string RemoteRecorderMutexName = "TalmevelRemoteRecorder";
        #endregion Mutexes

        #region Units
        /// <summary>
        /// Binary multiples: 1024, then 1024 × 1024 = 1,048,576, then 1024³ = 1,073,741,824, typed
        /// long so products such as 4 × GiB are computed in long arithmetic.
        /// </summary>
        public const long KiB = 1024;
        public const long MiB = 1048576;
        public const long GiB = 1073741824;
        public const int SecondsPerMinute = 60;
        /// <summary>
        /// Reuses 60 for both factors, giving 60 × 60 = 3600 seconds.
        /// </summary>
        public const int SecondsPerHour = SecondsPerMinute * SecondsPerMinute;
        #endregion Units

        #region Folders
        /// <summary>
        /// The longest folder name - characters to be displayed
        /// </summary>
        public const int MaxFolderNameLength = 45;
        /// <summary>
        /// Subfolder names after this length will be elided
        /// </summary>
        public const int ElideFolderAfter = 20;

        #endregion Folders

        #region ContentItems
        /// <summary>
        /// Upper bounds in characters; 255 applies alike to session-group long names, session names
        /// and user file names.
        /// </summary>
        public const int MaxSessionGroupLongNameLength = 255;
        public const int MaxSessionNameLength = 255;

        public const int MaxUserFilenameLength = 255;

        public const string DefaultDeliveryName = "default";

        public const string NonInstalledRecordingDir = "LocalRecordings";

        public const string DefaultServerFilename = "defaultServer.talmevel";
        
        // Default thumbnail values (4:3)
        public const int ThumbnailWidth = 480;
        /// <summary>
        /// With the width above this gives 480 × 360 = 172,800 pixels.
        /// </summary>
        public const int ThumbnailHeight = 360;

        //Thumbnail pixel count must be less than 1 megapixel, otherwise AVFoundation (MacOS) will silently produce no thumbnail.
        public const int ThumbnailPixelCountTarget = 307200;

        //We get 'frames' that consist of both left and right streams, so these numbers account for that - a 720x200 stream becomes (720/8)x(200/2)
        public const int FrameWidthDivison = 8;
        /// <summary>
        /// Paired with the width divisor: a 720 × 200 stream gives 720 / 8 = 90 by 200 / 2 = 100.
        /// </summary>
        public const int FrameHeightDivison = 2;

        // Default values for the embed player
        public const int EmbedDefaultHeight = 405;
        /// <summary>
        /// 720 × 405 is 16:9, since both sides are 45 times 16 and 9.
        /// </summary>
        public const int EmbedDefaultWidth = 720;
        public const int EmbedAudioDefaultHeight = 100;
        public const int EmbedAudioDefaultWidth = 720;

        public const int EmbedVersion = 1;

        public const int FolderSpecificEmbedHeight = 900;
        public const int FolderSpecificEmbedWidth = 800;

        public const int PreviewFolderEmbedHeight = 450;
        /// <summary>
        /// A string, not an int like the height, because it carries a percent unit instead of a
        /// pixel count.
        /// </summary>
        public const string PreviewFolderEmbedWidth = "100%";

        public static readonly Guid MEDIATYPE_VIDEO = new Guid("73646976-0000-0010-8000-00aa00389b71");
        public static readonly Guid MEDIATYPE_AUDIO = new Guid("73647561-0000-0010-8000-00aa00389b71");

        public static readonly Guid ZoomNullChatUserGuid = new Guid("4734a77d-c223-49b0-9e13-15d462bd1c04");

        // How many of the stream index will go into the highest bits of the sequence number
        public const int SequenceNumberMultiplier = 65536;

        public const string SwapMediaTag = "swapmedia";
        public const string SwapAudioTag = "swapaudio";
        public const string SwapVideoTag = "swapvideo";

        #endregion ContentItems

        #region Applications

        public static readonly string MacApplicationsVersion = "6.0.0";
        /// <summary>
        /// The client user agent below formats this field into its text; static fields initialize
        /// in declaration order, so it must stay above that field or the agent would show an empty
        /// version there.
        /// </summary>
        public static readonly string ClientAppsVersion = "7.1.0";
        public static readonly string iOSAppsVersion = "4.4.0";

        /// <summary>
        /// This is built once, when the type is first used. It shows the name of whichever process
        /// loaded it. Example: "Talmevel/7.1.0.61401 (recorder/7.1.0, &lt;OS version&gt;, x64)".
        /// </summary>
        public static string TalmevelClientUserAgent = string.Format("Talmevel/{0} ({1}/{2}, {3}, {4})", ServerVersion, Process.GetCurrentProcess().ProcessName, ClientAppsVersion, Environment.OSVersion, Environment.Is64BitProcess ? "x64" : "x86");

        #endregion Applications

        #region Installation

        public const string MP4BoxExecutable = "MP4Box.exe";
        public const string GPACInstallDirRegKey = "InstallDir";
        /// <summary>
        /// Ends in a backslash so a subkey name appended by concatenation forms a valid path; the
        /// Talmevel root below follows the same form.
        /// </summary>
        public const string GPACRegistryRoot = @"SOFTWARE\GPAC\";

        public const string FFMpegExecutable = "FFMpeg.exe";

        public const string FFProbeExecutable = "FFProbe.exe";

        public const string TalmevelRegistryRoot = @"SOFTWARE\Talmevel\";

        #endregion Installation

        #region FileSystemLocations
        public static readonly string BrandingDirectory = "_branding";

        public static readonly double MinimumVideoFramerate = 5;

        public const string TranscrptionFileExtension = "m4a";
        public const uint TranscriptionAudioBitrate = 192000;
        #endregion FileSystemLocations

        #region StoreUploadDownload
        /// <summary>
        /// As multipliers, 1.25 turns a 2,000,000 bit/s rate into 2,500,000, and 1.1 turns 30
        /// frames per second into 33.
        /// </summary>
        public const double BitratePaddingFactor = 1.25;
        public const double FrameratePaddingFactor = 1.1;
        /// <summary>
        /// An H.264 level_idc value, which is ten times the level, so 31 means level 3.1.
        /// </summary>
        public const byte H264LevelOverrideForiOSDevices = 31;
        #endregion StoreUploadDownload

        #region HelpMenu
        public static readonly string TalmevelHomePage = "http://www.vendor.example";
        public static readonly string TalmevelSupportPage = "http://support.vendor.example";
        public static readonly string TalmevelSupportEmailAddress = "support@vendor.example";
        public static readonly string TalmevelSalesContactPage = "http://www.vendor.example/about/contact-us/";
        #endregion HelpMenu

        #region TranscodeShare
        /// <summary>
        /// Both heights are multiples of the 16-pixel H.264 macroblock: 1088 = 68 × 16 and 2304 =
        /// 144 × 16, so 1088 rather than 1080 covers a full 1080-line frame.
        /// </summary>
        public static readonly Size WindowsMaxLegacyH264Resolution = new Size(1920, 1088);
        public static readonly Size WindowsMaxH264Resolution = new Size(4096, 2304);

        #endregion

        #region Thumbnails
        /// <summary>
        /// Thirty seconds for the primary video and 180 seconds (three minutes) for object video,
        /// six times longer.
        /// </summary>
        public static readonly TimeSpan ThumbnailPrimaryVideoInterval = new TimeSpan(0, 0, 30);
        public static readonly TimeSpan ThumbnailObjectVideoInterval = new TimeSpan(0, 0, 180);
        #endregion Thumbnails


        #region HttpHTMLStuff

        public const string TalmevelHeaderErrorCode = "X-PANErrorCode";

        #endregion

        #region QueryParametersStuff

        public const string EmbeddedListQueryParam = "embedded";

        #endregion

        #region SQLUtilParameterLimits

        public const int MaximumFolderPaginationSize = 20001;

        public const int PublicAPIMaximumFolderPaginationSize = 1000;

        public const int EditorFolderPaginationSize = 1000;

        /// <summary>
        /// Matches the SQL Server limit of 2100 parameters in one request; a query needing more
        /// fails there.
        /// </summary>
        public const int MaximumSqlQueryParameterSize = 2100;

        /// <summary>
        /// Leaves 2100 − 2000 = 100 parameters free for the rest of a query that also carries this
        /// many values.
        /// </summary>
        public const int SemiSafeSqlContainsMax = 2000; // Must be less than MaximumSqlQueryParameterSize

        public const int SqlVarbinaryMax = 8000; // Defined in the schema

        /// <summary>
        /// Numerically equal to TimeSpan.TicksPerSecond (one tick is 100 ns), so seconds times this
        /// gives ticks: 3 s becomes 30,000,000.
        /// </summary>
        public const long TimelineChunkMultiplier = 10000000;

        #endregion

        #region HLSStuff

        public const int SkipFailuresForLinearHLS = 15;
        /// <summary>
        /// Nine seconds, matching LegacyHLSSegmentSize below; the backoff comments assume 10-second
        /// segments, so at 9 s the counts 3 and 100 span 27 s and 900 s.
        /// </summary>
        public static readonly TimeSpan HLSDefaultSegmentDuration = new TimeSpan(0, 0, 9);
        /// <summary>
        /// These HLS and RTMP fields are not readonly, so an assignment anywhere changes them for
        /// the whole process.
        /// </summary>
        public static int HLSBroadcastDefaultAndMinimumBackoffSegments = 3; // 30 seconds if using 10-second segments
        public static int HLSBroadcastMaximumBackoffSegments = 100; // ~16m40s if using 10 second segments
        public static int LegacyHLSSegmentSize = 9;
        public static int RTMPHLSSegmentSize = 3; // used for RTMP->HLS segmentation
        public static string RTMPIngestBaseURL = "panlive/";
        public static TimeSpan RTMPMaximumAutoCloseLimit = TimeSpan.FromHours(24);

        #endregion HLSStuff

        #region LicensesStuff

        public static readonly TimeSpan FileUploaderThrottle = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Half a second while an import runs, stretched to five seconds, ten times longer, once it
        /// has completed.
        /// </summary>
        public static readonly TimeSpan ImportPingRate = TimeSpan.FromMilliseconds(500);
        public static readonly TimeSpan CompletedImportPingRate = TimeSpan.FromSeconds(5);

        #endregion LicensesStuff

        #region WebcastingStuff

        public const int MaxChunksInFlight = 3;

        /// <summary>
        /// 20,160 minutes is 14 days (20,160 / 1,440 minutes per day).
        /// </summary>
        public static readonly int DefaultOfflineContentExpirationMinutes = 20160;

        #endregion WebcastingStuff

        #region MimeAndMediaUtilStuff

        public static readonly TimeSpan ForgotPasswordExpirationLimit = TimeSpan.FromHours(2);
        #endregion MimeAndMediaUtilStuff

        #region Branding

        public static readonly System.Drawing.Imaging.ImageFormat ThumbnailImageFormat = ImageFormat.Png;
        /// <summary>
        /// Reads ThumbnailImageFormat during type initialization, so it must stay declared after
        /// it; the doubled braces escape to a literal {0}, leaving a format string of "{0}."
        /// followed by the format's ToString text.
        /// </summary>
        public static readonly string ThumbnailFilenameFormat = $"{{0}}.{ThumbnailImageFormat.ToString()}";

        #endregion Branding

        #region Uploads

        /// <summary>
        /// Same prefix as the recorder app mutex names, so it must likewise stay identical wherever
        /// this lock is taken.
        /// </summary>
        public const string PowerPointLockName = "TalmevelAppMutex_Powerpoint";

        public const int MaxFilesPerUpload = 100;

        public const int MaxSimultaneousUploads = 4;
        #endregion

        #region RemoteRecorder

        public const string RemoteRecorderHistogramColor = "#d1d1d1";
        #endregion RemoteRecorder

        /// <summary>
        /// A multi-character token; an element that itself contains "[SEP]" would be split apart
        /// when the joined text is split back.
        /// </summary>
        public const string StringArraySeparator = "[SEP]";

        public static class DownloadablePackages
        {
            public const string WindowsRecorderInstaller = "TalmevelRecorder.exe";
            public const string WindowsRecorderZip = "TalmevelRecorderNoInstallation.zip";
            public const string WindowsRemoteRecorderInstaller = "TalmevelRemoteRecorder.exe";
            /// <summary>
            /// Already percent-encoded: %20 stands for the space in the file name, so encoding it
            /// again would turn it into %2520.
            /// </summary>
            public const string MacRecorderInstaller = "Talmevel%20Recorder.pkg";

            /// <summary>
            /// Placeholders are names, not numbers, so string.Format would throw a FormatException
            /// on these; they need name-based substitution. The naked form omits only the server
            /// argument.
            /// </summary>
            public const string CustomBinaryDownloadUriArgsTemplate = "?binary={binary}&Version={version}&server={serverName}&scheme={scheme}&arch={architecture}";
            public const string NakedBinaryDownloadUriArgsTemplate = "?binary={binary}&Version={version}&scheme={scheme}&arch={architecture}";
            /// <summary>
            /// Uses numeric {0}–{2} slots for string.Format, and the leading ~/ marks an
            /// application-relative path in ASP.NET.
            /// </summary>
            public const string RedirectModuleBinaryDownloadUriArgsTemplate = "~/Software/{0}?arch={1}&useCustomBinary={2}";
        }

        public static class MediaFileTags
        {
            public const string AudioStreamTag = "AUDIO";
            public const string DVStreamTag = "DV";
            public const string ObjectStreamTag = "OBJECT";
            public const string ScreenStreamTag = "SCREEN";
            public const string SlidesStreamTag = "SLIDES";
            public const string EditStreamTag = "EDIT";
            public const string VSPStreamTag = "VSP";
        }

        public class MediaTypes
        {
            public const string Json = "application/json";
        }

        #region SmoothStreaming

        /// <summary>
        /// Built at type initialization from the ServerVersion constant, giving "IISMS/4.0,
        /// Talmevel/7.1.0.61401"; both header fields can be reassigned.
        /// </summary>
        public static string SmoothStreamingPragmaHeader = string.Format("IISMS/4.0, Talmevel/{0}", Constants.ServerVersion);
        public static string SmoothStreamingServerHeader = string.Format("Microsoft-IIS/7.5 IISMS/4.0 Talmevel/{0}", Constants.ServerVersion);
        public static readonly TimeSpan S3NoTimeout = TimeSpan.FromDays(365);

        /// <summary>
        /// The variable {start time} contains a space, while the WCF template below spells it
        /// {starttime} and takes the stream type as a variable instead of fixing video or audio.
        /// </summary>
        public const string SmoothStreamingFragmentVideoUriTemplate = "qualitylevels({bitrate})/fragments(video={start time}).mp4";
        public const string SmoothStreamingFragmentAudioUriTemplate = "qualitylevels({bitrate})/fragments(audio={start time}).mp4";

        public const string SmoothStreamingFragmentWCFUriTemplate = "qualitylevels({bitrate})/fragments({streamtype}={starttime}).mp4";
        public static System.UInt32 SideBySideScaleFactorX = (uint)3;
        public static System.UInt32 SideBySideScaleFactorY = (uint)3;

        /// <summary>
        /// Positional counterpart of the templates above: string.Format(BackendFragmentKeyFormat,
        /// 500000, "video", 0) yields "qualitylevels(500000)/fragments(video=0).mp4".
        /// </summary>
        public const string BackendFragmentKeyFormat = "qualitylevels({0})/fragments({1}={2}).mp4";
        #endregion SmoothStreaming

        #region URLPathsAndNames
        public const string InternetExplorerExeName = "iexplore.exe";
        public const string ExplorerExeName = "explorer.exe";
        public const string TalmevelForWindowsExeName = "recorder.exe";

        public const string RelativeViewerUrl = "Pages/Viewer.aspx";
        public const string RelativeEmbedUrl = "Pages/Embed.aspx";
        #endregion

        #region Folder Identifiers
        /// <summary>
        /// Verbatim strings, so each backslash is a literal Windows path separator; the import and
        /// upload folders are the scratch folder name plus one more segment.
        /// </summary>
        public const string ScratchFolder = @"_scratch";
        public const string ImportFolder = @"_scratch\import";
        public const string UploadFolder = @"_scratch\upload";
        public const string TranscriptionSourceFolder = @"source\streams";
        public const string TranscriptionGeneratedFolder = @"generated\streams";
        public const string HLSBroadcastFolder = @"_hlsbc";
        public const string RTMPBroadcastFolder = @"_rtmp";
        public const string UnisonCacheFolder = "unisoncache";
        public const string TranscodeCacheFolder = "transcodecache";
        public const string ThumbnailFolder = @"thumbs";
        public const string UploadedImagesFolder = "uploadedimages";
        public const string ServiceTasksFolder = "encodertasks";
        public const string SlideImagesFolder = "images";
        public const string EventTargetFolderTag = "_ET";
        public const string ArchiveFolder = "_archive";
        public const string LogsFolder = "Logs";
        public const string DownloadsFolder = @"downloads";
        public const string ArchiveFilename = @"SessionArchive.xml";
        public const string StatsReportFolder = "_statsReports";
        public const string LicensesFolder = "licenses";
        public const string OmnipageLicenseSubFolder = @"Omnipage";
        public const string OmnipageLicenseFilePrepend = "omnipagelicense";
        /// <summary>
        /// Composite format: a DateTime passed as argument 0 is written as four-digit year,
        /// two-digit month and two-digit day joined by hyphens, between the prefix and the .lcxz
        /// extension.
        /// </summary>
        public const string OmnipageLicenseFileFormat = OmnipageLicenseFilePrepend + @"{0:yyyy-MM-dd}.lcxz";
        public const string VecsysLicenseSubFolder = "vecsys";
        public const string VecsysLicenseFilename = "vtk.lic";
        public const string TranscriptionRequestSourceFolder = @"source\transcription";

        public const string WMSLogsPreStagingPath = @"wms\prestaging";
        public const string WMSLogsStagingPath = @"wms\staging";
        public const string WMSLogsProcessedPath = @"wms\processed";
        public const string IISLogsPath = @"iis";
        public const string AkamaiLogPath = @"akamai\http\staging";
        public const string CloudFrontRTMPLogIncomingPath = @"cloudfront\rtmp\staging";
        public const string CloudFrontRTMPLogArchivePath = @"cloudfront\rtmp\archive";
        public const string CloudFrontHTTPLogIncomingPath = @"cloudfront\http\staging";
        public const string CloudFrontHTTPLogArchivePath = @"cloudfront\http\archive";
        #endregion

        #region Auth
        /// <summary>
        /// With lengths 8 and 100 this builds ^(?=^.{8,100}$).*$: only length is checked, and since
        /// . excludes \n, a password containing a newline fails. The lengths are const, so reading
        /// them before their declaration is fine; as static readonly fields they would still be 0
        /// here.
        /// </summary>
        public static readonly string RegularPasswordValidationRegEx =
            @"^(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + "}$).*$";
        /// <summary>
        /// Adds lookaheads for a digit, a character outside letters and digits, a lower-case and an
        /// upper-case letter, and rejects a newline: "Passw0rd!" passes, "password1!" fails for
        /// lack of an upper-case letter.
        /// </summary>
        public static readonly string StrongPasswordValidationRegEx =
            @"^(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + @"}$)(?=.*\d)(?=.*[^a-zA-Z\d]+)(?=.*[a-z])(?=.*[A-Z])(?!^.*\n).*$";
        /// <summary>
        /// Same rule with each backslash doubled in the text, so when written inside a JavaScript
        /// string literal, the literal's unescaping restores \d and \n.
        /// </summary>
        public static readonly string JSStrongPasswordValidationRegEx =
            @"^(?=^.{" + MinimumPasswordLength + "," + MaximumPasswordLength + @"}$)(?=.*\\d)(?=.*[^a-zA-Z\\d]+)(?=.*[a-z])(?=.*[A-Z])(?!^.*\\n).*$";

        public const string AdminProviderName = "TalmevelDBAdminMembershipProvider";

        #region OAuthStrings
        /// <summary>
        /// Parameter names from the OAuth 1.0 protocol, which must match it exactly, including case
        /// and underscores.
        /// </summary>
        public const string OAuthConsumerKeyKey = "oauth_consumer_key";
        public const string OAuthCallbackKey = "oauth_callback";
        public const string OAuthVersionKey = "oauth_version";
        public const string OAuthSignatureMethodKey = "oauth_signature_method";
        public const string OAuthSignatureKey = "oauth_signature";
        public const string OAuthTimestampKey = "oauth_timestamp";
        public const string OAuthNonceKey = "oauth_nonce";
        public const string OAuthTokenKey = "oauth_token";
        public const string OAuthTokenSecretKey = "oauth_token_secret";
        #endregion ///OAuthStrings
        #endregion Auth

        #region LTILaxnchPostParameterValues

        public const string LTIContextDelivery = "context_delivery";
        public const string LTICustomContextDelivery = "custom_context_delivery";
        public const string LTICustomParentFolderId = "custom_parent_folder_id";
        public const string LTIContextPlaylist = "context_playlist";
        public const string LTICustomContextPlaylist = "custom_context_playlist";

        public const string AssignmentFolderContext_Suffix = "-Assignments";

        #endregion

        #region AppParameters
        /// <summary>
        /// The app's invite-token key, tid, is the same string as the viewer's below, while
        /// delivery ids use d here and id there.
        /// </summary>
        public const string AppDeliveryIdParameter = "d";
        public const string AppStartSecondsParameter = "st";
        public const string AppFolderIdParameter = "f";
        public const string AppSessionIdParameter = "s";
        public const string AppInviteTokenParameter = "tid";

        public const string AppActionTypeParameter = "a";
        public const string AppRecordAction = "record";
        public const string AppBrowseAction = "browse";
        public const string AppPlayAction = "play";
        #endregion AppParameters

        #region ViewerParameters
        public const string ViewerDeliveryIdParameter = "id";
        public const string ViewerStartTimeParameter = "start";
        public const string ViewerInviteTokenParameter = "tid";

        #endregion AppParameters

        #region LaunchContextParameters 

        public const string FolderIdParameter = "folderID";
        public const string ItemNameParameter = "title";

        #endregion LaunchContextParameters

        #region MobileLaunchParameters
        public const string MobileLaunchChoice = "launchChoice";
        public const string MobileLaunchApp = "chooseMobileApp";
        public const string MobileLaunchWeb = "chooseMobileWeb";
        public const string MobileLaunchIgnoreCookie = "ignoreMobileChoiceCookie";

        public const string MobileAppParameterName = "mobileapp";
        #endregion

        #region Search
        public const string QueryParameterName = "query";
        public const string LanguageQueryParameterName = "language";
        public const string PageSizeQueryParameterName = "count";
        public const string StartingPageQueryParameterName = "startPage";
        public const string ProviderTypeParameterName = "provType";
        public const string ShowFoldersWithReadAccess = "showFoldersWithReadAccess";
        public const string PlaylistsEnabledParam = "playlistsEnabled";
        public const string OnlyPlaylistsParam = "onlyPlaylists";
        public const string ExcludeDeliveriesWithDeliveryReferencesParam = "excludeDeliveriesWithDeliveryReferences";
        public const string ExcludedDeliveryIdParam = "excludedDeliveryId";
        public const string SessionStatusParam = "status";
        public const string singleEmbedOnlyParam = "singleEmbedOnly";
        public const string EmbedLoginBounceUrlParam = "bounceUrl";
        public const string EmbedLoginPassthroughParam = "embedLoginParams";
        #endregion

        #region Context
        public const string ContextQueryParameterName = "context";
        #endregion

        #region CookieNames
        #region CSRGStuff
        public const string CsrfTokenCookieName = "csrfToken"; //The client can read this, and then copy the value into the request header.
        /// <summary>
        /// AcceptedHeaders lists this header name as a separate literal, so renaming it here needs
        /// the same change there.
        /// </summary>
        public const string CsrfTokenHeaderName = "X-Csrf-Token";
        public const string CsrfInputFieldName = "talmevelProtectionToken";
        #endregion

        public const string DismissMobileAppPromptCookieName = "DismissMobileAppPrompt";
        public const string MobileAppPromptChoiceCookieName = "MobileAppPromptChoice";
        public const string BypassUnsupportedBrowserPromptCookieName = "BypassUnsupportedBrowserPrompt";
        #endregion CookieNames

        #region Recording

        /// <summary>
        /// Same string as SearchUserKey; the two are separate constants, so either can change
        /// without affecting the other.
        /// </summary>
        public const string RecorderUserKey = "userkey";

        #endregion Recording

        #region Search

        public const string SearchUserKey = "userkey";

        #endregion Search

        #region BasicRecordingLoop

        public const string rrPingIntervalKey = "rrPingIntervalSeconds";
        public const string rrServerTimeKey = "rrServerTime";
        public const string rrUseWmvPreviewKey = "rrUseWmvPreview";
        public const string rrScheduleVersionKey = "rrScheduleVersion";
        public const string rrSettingsVersionKey = "rrSettingsVersion";
        public const string rrPauseLiveSession = "rrPauseLiveSession";
        public const string rrResumeLiveSession = "rrResumeLiveSession";
        public const string rrSessionIsPaused = "rrSessionIsPaused";
        public const string rrSwitchNextTemplateMinutes = "rrSwitchNextTemplateMinutes";
        #endregion BasicRecordingLoop

        #region StartNextWidgetLoop

        public const string srMediaSettings = "srMediaSettings";
        public const string srPublicId = "srPublicId";
        public const string srDeliveryId = "srDeliveryId";
        public const int scheduledRecordingStartBufferMultiplier = 2;

        #endregion StartNextWidgetLoop

        #region Security

        public const string TalmevelMembershipProviderName = "talmevelinternal";

        public const string TalmevelSupportProviderName = "talmevelsupport";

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

        public const string FolderSelectorPage = "/Pages/Folders/Selector.aspx";

        public const string SessionListPage = "/Pages/Sessions/List.aspx";

        public const string CookieCheckPage = "/Pages/Auth/CookieCheck.aspx";

        public const int DefaultSamlSkewToleranceInSeconds = 60;

        public const string X86ExternalTranscoderDebugFolderName = @"x86-external-transcoder-app";

        public const string X86ExternalTranscoderExecutableFile = "x86ExternalTranscoder.exe";
        #endregion Security

        #region IdentifierStrings
        /// <summary>
        /// Accepts any text, including the empty string, that contains neither &lt; nor &gt;.
        /// </summary>
        public const string RegexValidatorXML = @"^[^<>]*$";

        public const string HideEnumValue = "HideEnumValue";

        /// <summary>
        /// Extensions include their leading dot, so they append directly to a base name: "a" +
        /// AudioHistFileExt gives "a.HIST.dat".
        /// </summary>
        public const string AudioHistFileExt = ".HIST.dat";
        public const string ZipFileExt = ".zip";
        public const string CsvFileExt = ".csv";

        /// <summary>
        /// The minimum must not exceed the maximum, or the {min,max} quantifier in the password
        /// patterns becomes invalid and building a Regex from them throws.
        /// </summary>
        public const int MinimumPasswordLength = 8;
        public const int MaximumPasswordLength = 100;
        public const int MaxSiteNameLength = 50;

        public const int MaxGroupSearchResults = 400;

        /// <summary>
        /// The local part allows letters, digits and the listed symbols in dot-separated runs; the
        /// domain needs at least one dot-ended label, and labels cannot start or end with a hyphen.
        /// With no ^ or $, IsMatch also succeeds when an address appears inside longer text.
        /// </summary>
        public const string EmailString = @"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?";
        /// <summary>
        /// IgnoreCase lets the lower-case classes match upper-case letters too; CultureInvariant
        /// keeps that case mapping the same under every culture.
        /// </summary>
        public static readonly Regex EmailValidator = new Regex(EmailString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// alphanumeric
        /// </summary>
        public const string AlphaNumericString = @"^([a-z0-9]+)$";
        /// <summary>
        /// Anchored and requiring one or more characters, so an empty string fails; with
        /// IgnoreCase, "Ab9" passes though the class lists only lower case.
        /// </summary>
        public static readonly Regex AlphaNumericValidator = new Regex(AlphaNumericString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public const string AlphaNumericEitherCaseHyphenString = @"^([a-zA-Z0-9\-]+)$";
        /// <summary>
        /// Lists both cases explicitly and adds the hyphen, so IgnoreCase changes nothing here;
        /// "a-B-1" passes, "a_b" fails.
        /// </summary>
        public static readonly Regex AlphaNumericEitherCaseHyphenValidator = new Regex(AlphaNumericEitherCaseHyphenString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public const string AlphaNumericHyphenDotString = @"^([a-z0-9\-\.]+)$";
        public static readonly Regex AlphaNumericHyphenDotValidator = new Regex(AlphaNumericHyphenDotString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Allows alphanumeric, spaces, and other unicode characters.
        /// </summary>
        public const string AlphaNumericSpaceString = @"^([\p{L}\p{N}\ ]+)$";
        /// <summary>
        /// \p{L} and \p{N} match letters and numbers in any script, so "Café 42" passes, while
        /// tabs, punctuation and the empty string fail.
        /// </summary>
        public static readonly Regex AlphaNumericSpaceValidator = new Regex(AlphaNumericSpaceString, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public const string MacRecorderLicenseWaiver = "MacRecorderLicenseWaived (Machine Name, Date, IP);{0};{1};{2}";

        public const int CompletelyWatchedThreshold = 30; // if they watch all but 30 seconds of a video we count it as completly watched

        public static readonly TimeSpan EditLockDuration = TimeSpan.FromMinutes(5);

        #endregion IdentifierStrings

        /// <summary>
        /// The current server build version. Eg. "4.1.49912.0" 
        /// </summary>
        public const string ServerVersion = "7.1.0.61401";

        #region Headers
        /// <summary>
        /// Accepted headers for the current server build. Add headers here to allow then to pass unhindered by firewalls.
        /// </summary>
        public static readonly string[] AcceptedHeaders = new string[] { "Content-Type", "Accept", "X-Csrf-Token" };
        #endregion Headers

        public const int QuickRewindSeconds = 10;

        /// <summary>
        /// (?i) turns on case-insensitive matching from that point, so "/API/V2.1" matches; being
        /// unanchored, it also matches inside a beta path such as /api/v1-beta, which only
        /// InternalAPIUrlSegmentRegex tells apart by requiring -beta.
        /// </summary>
        public static readonly Regex APIUrlSegmentRegex = new Regex(@"/(?i)api/[vV]\d(\.\d)?");
        public static readonly Regex InternalAPIUrlSegmentRegex = new Regex(@"/(?i)api/[vV]\d(\.\d)?-beta");
        public static readonly Regex OAuth2URLSegmentRegex = new Regex(@"/(?i)oauth2/connect/");

        public const int CookieTimeoutRememberMeThreshold = 6; //6 hours
        /// <summary>
        /// Partition size 100: 250 ids would split into groups of 100, 100 and 50.
        /// </summary>
        public const int GetRemoteRecordersByIdPartitionSize = 100;
        
        /// <summary>
        /// 291,600 = 720 × 405, the default embed size, while the pixel-count target above is
        /// 307,200 = 640 × 480; the 480 × 360 default thumbnail stays below both.
        /// </summary>
        public const int MaxThumbnailPixelCount = 291600;
        /// <summary>
        /// 404 / 227 ≈ 1.78, close to the 16:9 ratio of the embed default.
        /// </summary>
        public const int MinThumbnailImageWidth = 404;
        public const int MinThumbnailImageHeight = 227;
    }
}
