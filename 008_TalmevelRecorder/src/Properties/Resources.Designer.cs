namespace Talmevel.Recorder.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Talmevel.Recorder.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AddSessionGroupDialog_AddFailedError_Message {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_AddFailedError_Message", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_AddFailedError_Title {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_AddFailedError_Title", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_Button_Add {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_Button_Add", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_Button_Cancel {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_Button_Cancel", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_CheckBox1 {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_CheckBox1", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_LabelContent1 {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_LabelContent1", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_NotLoggedInError {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_NotLoggedInError", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_OK {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_OK", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_SessionGroupNameLabel {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_SessionGroupNameLabel", resourceCulture);
            }
        }
        
        public static string AddSessionGroupDialog_Title {
            get {
                return ResourceManager.GetString("AddSessionGroupDialog_Title", resourceCulture);
            }
        }
        
        public static string AdminPresets_Locked_Description {
            get {
                return ResourceManager.GetString("AdminPresets_Locked_Description", resourceCulture);
            }
        }
        
        public static string AdminPresets_Locked_Title {
            get {
                return ResourceManager.GetString("AdminPresets_Locked_Title", resourceCulture);
            }
        }
        
        public static string AdminPresets_Locked_ToolTip {
            get {
                return ResourceManager.GetString("AdminPresets_Locked_ToolTip", resourceCulture);
            }
        }
        
        public static string AdminPresets_NotSet_Description {
            get {
                return ResourceManager.GetString("AdminPresets_NotSet_Description", resourceCulture);
            }
        }
        
        public static string AdminPresets_NotSet_Title {
            get {
                return ResourceManager.GetString("AdminPresets_NotSet_Title", resourceCulture);
            }
        }
        
        public static string AdminPresets_NotSet_ToolTip {
            get {
                return ResourceManager.GetString("AdminPresets_NotSet_ToolTip", resourceCulture);
            }
        }
        
        public static string AdminPresets_Preferred_Description {
            get {
                return ResourceManager.GetString("AdminPresets_Preferred_Description", resourceCulture);
            }
        }
        
        public static string AdminPresets_Preferred_Title {
            get {
                return ResourceManager.GetString("AdminPresets_Preferred_Title", resourceCulture);
            }
        }
        
        public static string AdminPresets_Preferred_ToolTip {
            get {
                return ResourceManager.GetString("AdminPresets_Preferred_ToolTip", resourceCulture);
            }
        }
        
        public static string AdvancedTour_BitrateContent {
            get {
                return ResourceManager.GetString("AdvancedTour_BitrateContent", resourceCulture);
            }
        }
        
        public static string AdvancedTour_BitrateTitle {
            get {
                return ResourceManager.GetString("AdvancedTour_BitrateTitle", resourceCulture);
            }
        }
        
        public static string AdvancedTour_FramerateContent {
            get {
                return ResourceManager.GetString("AdvancedTour_FramerateContent", resourceCulture);
            }
        }
        
        public static string AdvancedTour_FramerateTitle {
            get {
                return ResourceManager.GetString("AdvancedTour_FramerateTitle", resourceCulture);
            }
        }
        
        public static string AdvancedTour_RecordingResolutionContent {
            get {
                return ResourceManager.GetString("AdvancedTour_RecordingResolutionContent", resourceCulture);
            }
        }
        
        public static string AdvancedTour_RecordingResolutionTitle {
            get {
                return ResourceManager.GetString("AdvancedTour_RecordingResolutionTitle", resourceCulture);
            }
        }
        
        public static string AdvancedTour_SecondaryQualitySettingsHighlightContent {
            get {
                return ResourceManager.GetString("AdvancedTour_SecondaryQualitySettingsHighlightContent", resourceCulture);
            }
        }
        
        public static string AdvancedTour_SecondaryQualitySettingsHighlightTitle {
            get {
                return ResourceManager.GetString("AdvancedTour_SecondaryQualitySettingsHighlightTitle", resourceCulture);
            }
        }
        
        public static string BroadcastViewerCountFormat {
            get {
                return ResourceManager.GetString("BroadcastViewerCountFormat", resourceCulture);
            }
        }
        
        public static string BrowserLogin_AddASite {
            get {
                return ResourceManager.GetString("BrowserLogin_AddASite", resourceCulture);
            }
        }
        
        public static string BrowserLogin_AddASiteItem {
            get {
                return ResourceManager.GetString("BrowserLogin_AddASiteItem", resourceCulture);
            }
        }
        
        public static string BrowserLogin_AddSite {
            get {
                return ResourceManager.GetString("BrowserLogin_AddSite", resourceCulture);
            }
        }
        
        public static string BrowserLogin_ContinueInBrowser {
            get {
                return ResourceManager.GetString("BrowserLogin_ContinueInBrowser", resourceCulture);
            }
        }
        
        public static string BrowserLogin_ContinueOffline {
            get {
                return ResourceManager.GetString("BrowserLogin_ContinueOffline", resourceCulture);
            }
        }
        
        public static string BrowserLogin_EnterSite {
            get {
                return ResourceManager.GetString("BrowserLogin_EnterSite", resourceCulture);
            }
        }
        
        public static string BrowserLogin_InvalidServer_Description {
            get {
                return ResourceManager.GetString("BrowserLogin_InvalidServer_Description", resourceCulture);
            }
        }
        
        public static string BrowserLogin_InvalidServer_Title {
            get {
                return ResourceManager.GetString("BrowserLogin_InvalidServer_Title", resourceCulture);
            }
        }
        
        public static string BrowserLogin_LearnMore {
            get {
                return ResourceManager.GetString("BrowserLogin_LearnMore", resourceCulture);
            }
        }
        
        public static string BrowserLogin_LegacyLogin {
            get {
                return ResourceManager.GetString("BrowserLogin_LegacyLogin", resourceCulture);
            }
        }
        
        public static string BrowserLogin_RememberMe {
            get {
                return ResourceManager.GetString("BrowserLogin_RememberMe", resourceCulture);
            }
        }
        
        public static string BrowserLogin_SaveServerFailed_Description {
            get {
                return ResourceManager.GetString("BrowserLogin_SaveServerFailed_Description", resourceCulture);
            }
        }
        
        public static string BrowserLogin_SaveServerFailed_Title {
            get {
                return ResourceManager.GetString("BrowserLogin_SaveServerFailed_Title", resourceCulture);
            }
        }
        
        public static string BrowserLogin_SignIn {
            get {
                return ResourceManager.GetString("BrowserLogin_SignIn", resourceCulture);
            }
        }
        
        public static string BrowserLogin_SignInInstruction {
            get {
                return ResourceManager.GetString("BrowserLogin_SignInInstruction", resourceCulture);
            }
        }
        
        public static string BrowserLogin_WelcomeToTalmevel {
            get {
                return ResourceManager.GetString("BrowserLogin_WelcomeToTalmevel", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CheckPrerequisitions_OldAMDDisplayDriverFound_DownloadUrl {
            get {
                return ResourceManager.GetString("CheckPrerequisitions_OldAMDDisplayDriverFound_DownloadUrl", resourceCulture);
            }
        }
        
        public static string CheckPrerequisitions_OldAMDDisplayDriverFound_Message {
            get {
                return ResourceManager.GetString("CheckPrerequisitions_OldAMDDisplayDriverFound_Message", resourceCulture);
            }
        }
        
        public static string CheckPrerequisitions_OldAMDDisplayDriverFound_Title {
            get {
                return ResourceManager.GetString("CheckPrerequisitions_OldAMDDisplayDriverFound_Title", resourceCulture);
            }
        }
        
        public static string Configuration_AdvancedSettings {
            get {
                return ResourceManager.GetString("Configuration_AdvancedSettings", resourceCulture);
            }
        }
        
        public static string Configuration_AllowHighCPUAlerts {
            get {
                return ResourceManager.GetString("Configuration_AllowHighCPUAlerts", resourceCulture);
            }
        }
        
        public static string Configuration_AllowLowVolumeAlerts {
            get {
                return ResourceManager.GetString("Configuration_AllowLowVolumeAlerts", resourceCulture);
            }
        }
        
        public static string Configuration_AllowSecondaryOnlyRecordings {
            get {
                return ResourceManager.GetString("Configuration_AllowSecondaryOnlyRecordings", resourceCulture);
            }
        }
        
        public static string Configuration_AllowToastNotifications {
            get {
                return ResourceManager.GetString("Configuration_AllowToastNotifications", resourceCulture);
            }
        }
        
        public static string Configuration_BasicSettings {
            get {
                return ResourceManager.GetString("Configuration_BasicSettings", resourceCulture);
            }
        }
        
        public static string Configuration_Button_Apply {
            get {
                return ResourceManager.GetString("Configuration_Button_Apply", resourceCulture);
            }
        }
        
        public static string Configuration_Button_Browse {
            get {
                return ResourceManager.GetString("Configuration_Button_Browse", resourceCulture);
            }
        }
        
        public static string Configuration_Button_Cancel {
            get {
                return ResourceManager.GetString("Configuration_Button_Cancel", resourceCulture);
            }
        }
        
        public static string Configuration_Button_DeleteOnUpload {
            get {
                return ResourceManager.GetString("Configuration_Button_DeleteOnUpload", resourceCulture);
            }
        }
        
        public static string Configuration_Button_Save {
            get {
                return ResourceManager.GetString("Configuration_Button_Save", resourceCulture);
            }
        }
        
        public static string Configuration_Button_Upload {
            get {
                return ResourceManager.GetString("Configuration_Button_Upload", resourceCulture);
            }
        }
        
        public static string Configuration_EnableGoToMeetingService {
            get {
                return ResourceManager.GetString("Configuration_EnableGoToMeetingService", resourceCulture);
            }
        }
        
        public static string Configuration_EnableSkypeService {
            get {
                return ResourceManager.GetString("Configuration_EnableSkypeService", resourceCulture);
            }
        }
        
        public static string Configuration_EnableUCSWatchService {
            get {
                return ResourceManager.GetString("Configuration_EnableUCSWatchService", resourceCulture);
            }
        }
        
        public static string Configuration_FailToSetSystemSettings {
            get {
                return ResourceManager.GetString("Configuration_FailToSetSystemSettings", resourceCulture);
            }
        }
        
        public static string Configuration_InvalidRecordingDirectory {
            get {
                return ResourceManager.GetString("Configuration_InvalidRecordingDirectory", resourceCulture);
            }
        }
        
        public static string Configuration_Label_AdvancedCaptureSettings {
            get {
                return ResourceManager.GetString("Configuration_Label_AdvancedCaptureSettings", resourceCulture);
            }
        }
        
        public static string Configuration_Label_ApplicationSettings {
            get {
                return ResourceManager.GetString("Configuration_Label_ApplicationSettings", resourceCulture);
            }
        }
        
        public static string Configuration_Label_DisableHotKeys {
            get {
                return ResourceManager.GetString("Configuration_Label_DisableHotKeys", resourceCulture);
            }
        }
        
        public static string Configuration_Label_EnableDefaultProxy {
            get {
                return ResourceManager.GetString("Configuration_Label_EnableDefaultProxy", resourceCulture);
            }
        }
        
        public static string Configuration_Label_HighlightCursor {
            get {
                return ResourceManager.GetString("Configuration_Label_HighlightCursor", resourceCulture);
            }
        }
        
        public static string Configuration_Label_MeetingUploadSettings {
            get {
                return ResourceManager.GetString("Configuration_Label_MeetingUploadSettings", resourceCulture);
            }
        }
        
        public static string Configuration_Label_Minimize {
            get {
                return ResourceManager.GetString("Configuration_Label_Minimize", resourceCulture);
            }
        }
        
        public static string Configuration_Label_Notify {
            get {
                return ResourceManager.GetString("Configuration_Label_Notify", resourceCulture);
            }
        }
        
        public static string Configuration_Label_Prefer {
            get {
                return ResourceManager.GetString("Configuration_Label_Prefer", resourceCulture);
            }
        }
        
        public static string Configuration_Label_RecordingDirectory {
            get {
                return ResourceManager.GetString("Configuration_Label_RecordingDirectory", resourceCulture);
            }
        }
        
        public static string Configuration_Label_ShowHelp {
            get {
                return ResourceManager.GetString("Configuration_Label_ShowHelp", resourceCulture);
            }
        }
        
        public static string Configuration_Label_UploadFolder {
            get {
                return ResourceManager.GetString("Configuration_Label_UploadFolder", resourceCulture);
            }
        }
        
        public static string Configuration_Label_UploadRecordings {
            get {
                return ResourceManager.GetString("Configuration_Label_UploadRecordings", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_1080i {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_1080i", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_720p {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_720p", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_Auto {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_Auto", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_NTSC {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_NTSC", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_OverrideAuto {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_OverrideAuto", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_OverrideOff {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_OverrideOff", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_OverrideOn {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_OverrideOn", resourceCulture);
            }
        }
        
        public static string Configuration_RadioButton_PAL {
            get {
                return ResourceManager.GetString("Configuration_RadioButton_PAL", resourceCulture);
            }
        }
        
        public static string Configuration_RunRecorderAsAdmin {
            get {
                return ResourceManager.GetString("Configuration_RunRecorderAsAdmin", resourceCulture);
            }
        }
        
        public static string Configuration_TestScreenMode {
            get {
                return ResourceManager.GetString("Configuration_TestScreenMode", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_AllowStoredLogin {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_AllowStoredLogin", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_Capture {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_Capture", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_CapturePPTBuilds {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_CapturePPTBuilds", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_CustomQuality {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_CustomQuality", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_EnableVideo {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_EnableVideo", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_FixCam {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_FixCam", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_LocalView {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_LocalView", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_SmartVideo {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_SmartVideo", resourceCulture);
            }
        }
        
        public static string Configuration_TextBlock_SystemSettings {
            get {
                return ResourceManager.GetString("Configuration_TextBlock_SystemSettings", resourceCulture);
            }
        }
        
        public static string Configuration_UploadEventLogs {
            get {
                return ResourceManager.GetString("Configuration_UploadEventLogs", resourceCulture);
            }
        }
        
        public static string ContextualHelpBar_Button_OnlineHelp {
            get {
                return ResourceManager.GetString("ContextualHelpBar_Button_OnlineHelp", resourceCulture);
            }
        }
        
        public static string ContextualHelpBar_Button_X {
            get {
                return ResourceManager.GetString("ContextualHelpBar_Button_X", resourceCulture);
            }
        }
        
        public static string ContextualHelpBar_HideHelp {
            get {
                return ResourceManager.GetString("ContextualHelpBar_HideHelp", resourceCulture);
            }
        }
        
        public static string ContextualHelpBar_HideHelpAndDisplay {
            get {
                return ResourceManager.GetString("ContextualHelpBar_HideHelpAndDisplay", resourceCulture);
            }
        }
        
        public static string CreateRecording_AddSessionGroupButton {
            get {
                return ResourceManager.GetString("CreateRecording_AddSessionGroupButton", resourceCulture);
            }
        }
        
        public static string CreateRecording_Button_OfflineRecording {
            get {
                return ResourceManager.GetString("CreateRecording_Button_OfflineRecording", resourceCulture);
            }
        }
        
        public static string CreateRecording_Label_InProgress {
            get {
                return ResourceManager.GetString("CreateRecording_Label_InProgress", resourceCulture);
            }
        }
        
        public static string CreateRecording_Label_OnlineRecordHeader {
            get {
                return ResourceManager.GetString("CreateRecording_Label_OnlineRecordHeader", resourceCulture);
            }
        }
        
        public static string CreateRecording_OnlineRecordInstructions {
            get {
                return ResourceManager.GetString("CreateRecording_OnlineRecordInstructions", resourceCulture);
            }
        }
        
        public static string CreateRecording_TextBlock_SelectOffline {
            get {
                return ResourceManager.GetString("CreateRecording_TextBlock_SelectOffline", resourceCulture);
            }
        }
        
        public static string CurrentRecording_AudioPrimary {
            get {
                return ResourceManager.GetString("CurrentRecording_AudioPrimary", resourceCulture);
            }
        }
        
        public static string CurrentRecording_CannotRecord {
            get {
                return ResourceManager.GetString("CurrentRecording_CannotRecord", resourceCulture);
            }
        }
        
        public static string CurrentRecording_ChooseDiffFolder {
            get {
                return ResourceManager.GetString("CurrentRecording_ChooseDiffFolder", resourceCulture);
            }
        }
        
        public static string CurrentRecording_DeviceLost {
            get {
                return ResourceManager.GetString("CurrentRecording_DeviceLost", resourceCulture);
            }
        }
        
        public static string CurrentRecording_DevicesFailedToStart {
            get {
                return ResourceManager.GetString("CurrentRecording_DevicesFailedToStart", resourceCulture);
            }
        }
        
        public static string CurrentRecording_Error {
            get {
                return ResourceManager.GetString("CurrentRecording_Error", resourceCulture);
            }
        }
        
        public static string CurrentRecording_InsufficientMemorySpaceToStart {
            get {
                return ResourceManager.GetString("CurrentRecording_InsufficientMemorySpaceToStart", resourceCulture);
            }
        }
        
        public static string CurrentRecording_MaxQuotaExceeded {
            get {
                return ResourceManager.GetString("CurrentRecording_MaxQuotaExceeded", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoAudio {
            get {
                return ResourceManager.GetString("CurrentRecording_NoAudio", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoAudioInstalled {
            get {
                return ResourceManager.GetString("CurrentRecording_NoAudioInstalled", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoAudioInstalledMessage {
            get {
                return ResourceManager.GetString("CurrentRecording_NoAudioInstalledMessage", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoDeviceSelected {
            get {
                return ResourceManager.GetString("CurrentRecording_NoDeviceSelected", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoPrimary {
            get {
                return ResourceManager.GetString("CurrentRecording_NoPrimary", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoPrimaryStream {
            get {
                return ResourceManager.GetString("CurrentRecording_NoPrimaryStream", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoSpace {
            get {
                return ResourceManager.GetString("CurrentRecording_NoSpace", resourceCulture);
            }
        }
        
        public static string CurrentRecording_NoSpaceMessage {
            get {
                return ResourceManager.GetString("CurrentRecording_NoSpaceMessage", resourceCulture);
            }
        }
        
        public static string CurrentRecording_ProvideSessionName {
            get {
                return ResourceManager.GetString("CurrentRecording_ProvideSessionName", resourceCulture);
            }
        }
        
        public static string CurrentRecording_RecordingTooLong {
            get {
                return ResourceManager.GetString("CurrentRecording_RecordingTooLong", resourceCulture);
            }
        }
        
        public static string CurrentRecording_StartRecordingException {
            get {
                return ResourceManager.GetString("CurrentRecording_StartRecordingException", resourceCulture);
            }
        }
        
        public static string CurrentRecording_UnableToCreatePrimary {
            get {
                return ResourceManager.GetString("CurrentRecording_UnableToCreatePrimary", resourceCulture);
            }
        }
        
        public static string CurrentRecording_UnableToCreateSession {
            get {
                return ResourceManager.GetString("CurrentRecording_UnableToCreateSession", resourceCulture);
            }
        }
        
        public static string CurrentRecording_UnableToStartSession {
            get {
                return ResourceManager.GetString("CurrentRecording_UnableToStartSession", resourceCulture);
            }
        }
        
        public static string CurrentRecording_UnspecifiedError {
            get {
                return ResourceManager.GetString("CurrentRecording_UnspecifiedError", resourceCulture);
            }
        }
        
        public static string CurrentRecording_VideoPrimary {
            get {
                return ResourceManager.GetString("CurrentRecording_VideoPrimary", resourceCulture);
            }
        }
        
        public static string CurrentRecording_Warning {
            get {
                return ResourceManager.GetString("CurrentRecording_Warning", resourceCulture);
            }
        }
        
        public static string FolderPicker_PlaceholderText {
            get {
                return ResourceManager.GetString("FolderPicker_PlaceholderText", resourceCulture);
            }
        }
        
        public static string FolderPicker_RefreshList {
            get {
                return ResourceManager.GetString("FolderPicker_RefreshList", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_AllFolders {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_AllFolders", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_ChildInParent {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_ChildInParent", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_ErrorGettingFolders {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_ErrorGettingFolders", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_ErrorSearching {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_ErrorSearching", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_NoMatches {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_NoMatches", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_PrivateFolderWithName {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_PrivateFolderWithName", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_PrivateFolderWithoutName {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_PrivateFolderWithoutName", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_RecentFolders {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_RecentFolders", resourceCulture);
            }
        }
        
        public static string FolderTreeViewControl_Searching {
            get {
                return ResourceManager.GetString("FolderTreeViewControl_Searching", resourceCulture);
            }
        }
        
        public static string Header_UpgradeClientButton {
            get {
                return ResourceManager.GetString("Header_UpgradeClientButton", resourceCulture);
            }
        }
        
        public static string Help_ManageRecordingsMessage {
            get {
                return ResourceManager.GetString("Help_ManageRecordingsMessage", resourceCulture);
            }
        }
        
        public static string Help_RecordingMessage {
            get {
                return ResourceManager.GetString("Help_RecordingMessage", resourceCulture);
            }
        }
        
        public static string Help_RecordingSetupMessage {
            get {
                return ResourceManager.GetString("Help_RecordingSetupMessage", resourceCulture);
            }
        }
        
        public static string Help_SessionChooserMessage {
            get {
                return ResourceManager.GetString("Help_SessionChooserMessage", resourceCulture);
            }
        }
        
        public static string Help_SettingsMessage {
            get {
                return ResourceManager.GetString("Help_SettingsMessage", resourceCulture);
            }
        }
        
        public static string Login_BLTILoginInfo {
            get {
                return ResourceManager.GetString("Login_BLTILoginInfo", resourceCulture);
            }
        }
        
        public static string Login_BLTILoginTitle {
            get {
                return ResourceManager.GetString("Login_BLTILoginTitle", resourceCulture);
            }
        }
        
        public static string Login_BrowserCompatibility_Button {
            get {
                return ResourceManager.GetString("Login_BrowserCompatibility_Button", resourceCulture);
            }
        }
        
        public static string Login_BrowserCompatibility_Message {
            get {
                return ResourceManager.GetString("Login_BrowserCompatibility_Message", resourceCulture);
            }
        }
        
        public static string Login_BrowserLogin {
            get {
                return ResourceManager.GetString("Login_BrowserLogin", resourceCulture);
            }
        }
        
        public static string Login_Button_LogIn {
            get {
                return ResourceManager.GetString("Login_Button_LogIn", resourceCulture);
            }
        }
        
        public static string Login_Button_Reset {
            get {
                return ResourceManager.GetString("Login_Button_Reset", resourceCulture);
            }
        }
        
        public static string Login_CheckNetworkConnection {
            get {
                return ResourceManager.GetString("Login_CheckNetworkConnection", resourceCulture);
            }
        }
        
        public static string Login_CouldNotChangeServer {
            get {
                return ResourceManager.GetString("Login_CouldNotChangeServer", resourceCulture);
            }
        }
        
        public static string Login_CurrentlyLoggedIn {
            get {
                return ResourceManager.GetString("Login_CurrentlyLoggedIn", resourceCulture);
            }
        }
        
        public static string Login_Error {
            get {
                return ResourceManager.GetString("Login_Error", resourceCulture);
            }
        }
        
        public static string Login_ErrorStarting {
            get {
                return ResourceManager.GetString("Login_ErrorStarting", resourceCulture);
            }
        }
        
        public static string Login_Label_UseExternal {
            get {
                return ResourceManager.GetString("Login_Label_UseExternal", resourceCulture);
            }
        }
        
        public static string Login_Loading {
            get {
                return ResourceManager.GetString("Login_Loading", resourceCulture);
            }
        }
        
        public static string Login_Loggedin {
            get {
                return ResourceManager.GetString("Login_Loggedin", resourceCulture);
            }
        }
        
        public static string Login_Login {
            get {
                return ResourceManager.GetString("Login_Login", resourceCulture);
            }
        }
        
        public static string Login_LoginFailed {
            get {
                return ResourceManager.GetString("Login_LoginFailed", resourceCulture);
            }
        }
        
        public static string Login_LoginWith {
            get {
                return ResourceManager.GetString("Login_LoginWith", resourceCulture);
            }
        }
        
        public static string Login_MoreOptions {
            get {
                return ResourceManager.GetString("Login_MoreOptions", resourceCulture);
            }
        }
        
        public static string Login_Or {
            get {
                return ResourceManager.GetString("Login_Or", resourceCulture);
            }
        }
        
        public static string Login_Password {
            get {
                return ResourceManager.GetString("Login_Password", resourceCulture);
            }
        }
        
        public static string Login_ProxyWarningBody {
            get {
                return ResourceManager.GetString("Login_ProxyWarningBody", resourceCulture);
            }
        }
        
        public static string Login_ProxyWarningTitle {
            get {
                return ResourceManager.GetString("Login_ProxyWarningTitle", resourceCulture);
            }
        }
        
        public static string Login_RememberMe {
            get {
                return ResourceManager.GetString("Login_RememberMe", resourceCulture);
            }
        }
        
        public static string Login_ServerAddr {
            get {
                return ResourceManager.GetString("Login_ServerAddr", resourceCulture);
            }
        }
        
        public static string Login_SkipLogin {
            get {
                return ResourceManager.GetString("Login_SkipLogin", resourceCulture);
            }
        }
        
        public static string Login_SkipLogin_Description {
            get {
                return ResourceManager.GetString("Login_SkipLogin_Description", resourceCulture);
            }
        }
        
        public static string Login_SkipLogin_Title {
            get {
                return ResourceManager.GetString("Login_SkipLogin_Title", resourceCulture);
            }
        }
        
        public static string Login_TextBlock_Apply {
            get {
                return ResourceManager.GetString("Login_TextBlock_Apply", resourceCulture);
            }
        }
        
        public static string Login_TextBlock_Save {
            get {
                return ResourceManager.GetString("Login_TextBlock_Save", resourceCulture);
            }
        }
        
        public static string LoginManager_Cancel {
            get {
                return ResourceManager.GetString("LoginManager_Cancel", resourceCulture);
            }
        }
        
        public static string LoginManager_ContactSupport {
            get {
                return ResourceManager.GetString("LoginManager_ContactSupport", resourceCulture);
            }
        }
        
        public static string LoginManager_DownLoad {
            get {
                return ResourceManager.GetString("LoginManager_DownLoad", resourceCulture);
            }
        }
        
        public static string LoginManager_EulaAcceptanceRequired {
            get {
                return ResourceManager.GetString("LoginManager_EulaAcceptanceRequired", resourceCulture);
            }
        }
        
        public static string LoginManager_InvalidCert {
            get {
                return ResourceManager.GetString("LoginManager_InvalidCert", resourceCulture);
            }
        }
        
        public static string LoginManager_InvalidCertDescription {
            get {
                return ResourceManager.GetString("LoginManager_InvalidCertDescription", resourceCulture);
            }
        }
        
        public static string LoginManager_InvalidPassword {
            get {
                return ResourceManager.GetString("LoginManager_InvalidPassword", resourceCulture);
            }
        }
        
        public static string LoginManager_Loggedin {
            get {
                return ResourceManager.GetString("LoginManager_Loggedin", resourceCulture);
            }
        }
        
        public static string LoginManager_Loggingin {
            get {
                return ResourceManager.GetString("LoginManager_Loggingin", resourceCulture);
            }
        }
        
        public static string LoginManager_LoginFailed {
            get {
                return ResourceManager.GetString("LoginManager_LoginFailed", resourceCulture);
            }
        }
        
        public static string LoginManager_LoginFailed_WriteAccess {
            get {
                return ResourceManager.GetString("LoginManager_LoginFailed_WriteAccess", resourceCulture);
            }
        }
        
        public static string LoginManager_Notloggedin {
            get {
                return ResourceManager.GetString("LoginManager_Notloggedin", resourceCulture);
            }
        }
        
        public static string LoginManager_RecorderUpdate {
            get {
                return ResourceManager.GetString("LoginManager_RecorderUpdate", resourceCulture);
            }
        }
        
        public static string LoginManager_RecorderVersion {
            get {
                return ResourceManager.GetString("LoginManager_RecorderVersion", resourceCulture);
            }
        }
        
        public static string LoginManager_RecordToFolder_Failed {
            get {
                return ResourceManager.GetString("LoginManager_RecordToFolder_Failed", resourceCulture);
            }
        }
        
        public static string LoginManager_RecordToFolder_NoFolder {
            get {
                return ResourceManager.GetString("LoginManager_RecordToFolder_NoFolder", resourceCulture);
            }
        }
        
        public static string LoginManager_RequiresLicense {
            get {
                return ResourceManager.GetString("LoginManager_RequiresLicense", resourceCulture);
            }
        }
        
        public static string LoginManager_ResumeSession_Failed {
            get {
                return ResourceManager.GetString("LoginManager_ResumeSession_Failed", resourceCulture);
            }
        }
        
        public static string LoginManager_ResumeSession_NoSession {
            get {
                return ResourceManager.GetString("LoginManager_ResumeSession_NoSession", resourceCulture);
            }
        }
        
        public static string MainWindow_Button_Logout {
            get {
                return ResourceManager.GetString("MainWindow_Button_Logout", resourceCulture);
            }
        }
        
        public static string MainWindow_Dialog_OK {
            get {
                return ResourceManager.GetString("MainWindow_Dialog_OK", resourceCulture);
            }
        }
        
        public static string MainWindow_Error {
            get {
                return ResourceManager.GetString("MainWindow_Error", resourceCulture);
            }
        }
        
        public static string MainWindow_Share {
            get {
                return ResourceManager.GetString("MainWindow_Share", resourceCulture);
            }
        }
        
        public static string MainWindow_SignIn {
            get {
                return ResourceManager.GetString("MainWindow_SignIn", resourceCulture);
            }
        }
        
        public static string MainWindow_TabItem_CreateNewRecording {
            get {
                return ResourceManager.GetString("MainWindow_TabItem_CreateNewRecording", resourceCulture);
            }
        }
        
        public static string MainWindow_TabItem_RecordingStatus {
            get {
                return ResourceManager.GetString("MainWindow_TabItem_RecordingStatus", resourceCulture);
            }
        }
        
        public static string MainWindow_TabItem_Settings {
            get {
                return ResourceManager.GetString("MainWindow_TabItem_Settings", resourceCulture);
            }
        }
        
        public static string MainWindow_Title_TalmevelFocus {
            get {
                return ResourceManager.GetString("MainWindow_Title_TalmevelFocus", resourceCulture);
            }
        }
        
        public static string MainWindow_WarningErrorReceived {
            get {
                return ResourceManager.GetString("MainWindow_WarningErrorReceived", resourceCulture);
            }
        }
        
        public static string ManageRecordings_AdjustTime {
            get {
                return ResourceManager.GetString("ManageRecordings_AdjustTime", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Delete {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Delete", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_DeleteLocal {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_DeleteLocal", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Edit {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Edit", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Manager {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Manager", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_OpenFolder {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_OpenFolder", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Pause {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Pause", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Resume {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Resume", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_RetryUpload {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_RetryUpload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_SetOffline {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_SetOffline", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_Upload {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_Upload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Button_View {
            get {
                return ResourceManager.GetString("ManageRecordings_Button_View", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Cancel {
            get {
                return ResourceManager.GetString("ManageRecordings_Cancel", resourceCulture);
            }
        }
        
        public static string ManageRecordings_CancelUpload {
            get {
                return ResourceManager.GetString("ManageRecordings_CancelUpload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_CancelUploadMessage {
            get {
                return ResourceManager.GetString("ManageRecordings_CancelUploadMessage", resourceCulture);
            }
        }
        
        public static string ManageRecordings_ConfirmCancel {
            get {
                return ResourceManager.GetString("ManageRecordings_ConfirmCancel", resourceCulture);
            }
        }
        
        public static string ManageRecordings_ConfirmDelete {
            get {
                return ResourceManager.GetString("ManageRecordings_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string ManageRecordings_ContinueUpload {
            get {
                return ResourceManager.GetString("ManageRecordings_ContinueUpload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Delete {
            get {
                return ResourceManager.GetString("ManageRecordings_Delete", resourceCulture);
            }
        }
        
        public static string ManageRecordings_DeleteFailed {
            get {
                return ResourceManager.GetString("ManageRecordings_DeleteFailed", resourceCulture);
            }
        }
        
        public static string ManageRecordings_DialogMessage {
            get {
                return ResourceManager.GetString("ManageRecordings_DialogMessage", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Error {
            get {
                return ResourceManager.GetString("ManageRecordings_Error", resourceCulture);
            }
        }
        
        public static string ManageRecordings_GridView_Header_Actions {
            get {
                return ResourceManager.GetString("ManageRecordings_GridView_Header_Actions", resourceCulture);
            }
        }
        
        public static string ManageRecordings_GridView_Header_Message {
            get {
                return ResourceManager.GetString("ManageRecordings_GridView_Header_Message", resourceCulture);
            }
        }
        
        public static string ManageRecordings_GridView_Header_Status {
            get {
                return ResourceManager.GetString("ManageRecordings_GridView_Header_Status", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_Actions {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_Actions", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_Duration {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_Duration", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_Session {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_Session", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_SessionGroup {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_SessionGroup", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_StartTime {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_StartTime", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_Streams {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_Streams", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Header_UploadProgress {
            get {
                return ResourceManager.GetString("ManageRecordings_Header_UploadProgress", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Label_FaultedRecordings {
            get {
                return ResourceManager.GetString("ManageRecordings_Label_FaultedRecordings", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Label_OfflineRecordings {
            get {
                return ResourceManager.GetString("ManageRecordings_Label_OfflineRecordings", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Label_RecordingsStored {
            get {
                return ResourceManager.GetString("ManageRecordings_Label_RecordingsStored", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Label_UploadedRecordings {
            get {
                return ResourceManager.GetString("ManageRecordings_Label_UploadedRecordings", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Label_UploadingRecordings {
            get {
                return ResourceManager.GetString("ManageRecordings_Label_UploadingRecordings", resourceCulture);
            }
        }
        
        public static string ManageRecordings_OfflineMessage {
            get {
                return ResourceManager.GetString("ManageRecordings_OfflineMessage", resourceCulture);
            }
        }
        
        public static string ManageRecordings_RecordingNotUploaded {
            get {
                return ResourceManager.GetString("ManageRecordings_RecordingNotUploaded", resourceCulture);
            }
        }
        
        public static string ManageRecordings_RetryError {
            get {
                return ResourceManager.GetString("ManageRecordings_RetryError", resourceCulture);
            }
        }
        
        public static string ManageRecordings_RetryErrorOffline {
            get {
                return ResourceManager.GetString("ManageRecordings_RetryErrorOffline", resourceCulture);
            }
        }
        
        public static string ManageRecordings_SessionGroup {
            get {
                return ResourceManager.GetString("ManageRecordings_SessionGroup", resourceCulture);
            }
        }
        
        public static string ManageRecordings_SetOffline {
            get {
                return ResourceManager.GetString("ManageRecordings_SetOffline", resourceCulture);
            }
        }
        
        public static string ManageRecordings_SetSessionOffline {
            get {
                return ResourceManager.GetString("ManageRecordings_SetSessionOffline", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Setter_Upload {
            get {
                return ResourceManager.GetString("ManageRecordings_Setter_Upload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_Streams {
            get {
                return ResourceManager.GetString("ManageRecordings_Streams", resourceCulture);
            }
        }
        
        public static string ManageRecordings_TextBlock_NoRecordings {
            get {
                return ResourceManager.GetString("ManageRecordings_TextBlock_NoRecordings", resourceCulture);
            }
        }
        
        public static string ManageRecordings_TextBlock_Paused {
            get {
                return ResourceManager.GetString("ManageRecordings_TextBlock_Paused", resourceCulture);
            }
        }
        
        public static string ManageRecordings_TextBlock_UnableToUpload {
            get {
                return ResourceManager.GetString("ManageRecordings_TextBlock_UnableToUpload", resourceCulture);
            }
        }
        
        public static string ManageRecordings_TryingToFinalize {
            get {
                return ResourceManager.GetString("ManageRecordings_TryingToFinalize", resourceCulture);
            }
        }
        
        public static string ManageRecordings_UnableToSetOffline {
            get {
                return ResourceManager.GetString("ManageRecordings_UnableToSetOffline", resourceCulture);
            }
        }
        
        public static string ManageRecordings_UploadFailed {
            get {
                return ResourceManager.GetString("ManageRecordings_UploadFailed", resourceCulture);
            }
        }
        
        public static string ManagerRecordings_Streams {
            get {
                return ResourceManager.GetString("ManagerRecordings_Streams", resourceCulture);
            }
        }
        
        public static string Notification_LowDiskSpaceDetected {
            get {
                return ResourceManager.GetString("Notification_LowDiskSpaceDetected", resourceCulture);
            }
        }
        
        public static string Notification_LowDiskSpaceDetectedTitle {
            get {
                return ResourceManager.GetString("Notification_LowDiskSpaceDetectedTitle", resourceCulture);
            }
        }
        
        public static string Notification_NewRecorderVersionAvailable {
            get {
                return ResourceManager.GetString("Notification_NewRecorderVersionAvailable", resourceCulture);
            }
        }
        
        public static string Notification_NewRecorderVersionAvailableURLTitle {
            get {
                return ResourceManager.GetString("Notification_NewRecorderVersionAvailableURLTitle", resourceCulture);
            }
        }
        
        public static string Notification_RecordingPaused {
            get {
                return ResourceManager.GetString("Notification_RecordingPaused", resourceCulture);
            }
        }
        
        public static string Notification_SilentAudioDetected {
            get {
                return ResourceManager.GetString("Notification_SilentAudioDetected", resourceCulture);
            }
        }
        
        public static string Notification_SilentAudioDetectedTitle {
            get {
                return ResourceManager.GetString("Notification_SilentAudioDetectedTitle", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_AutomaticUpload {
            get {
                return ResourceManager.GetString("PostRecordingDialog_AutomaticUpload", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_DeleteButton {
            get {
                return ResourceManager.GetString("PostRecordingDialog_DeleteButton", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_DescriptionName {
            get {
                return ResourceManager.GetString("PostRecordingDialog_DescriptionName", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_DoneButton {
            get {
                return ResourceManager.GetString("PostRecordingDialog_DoneButton", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_FolderName {
            get {
                return ResourceManager.GetString("PostRecordingDialog_FolderName", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_OfflineInterrupted {
            get {
                return ResourceManager.GetString("PostRecordingDialog_OfflineInterrupted", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_OfflineMessage {
            get {
                return ResourceManager.GetString("PostRecordingDialog_OfflineMessage", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_OfflineSuccessful {
            get {
                return ResourceManager.GetString("PostRecordingDialog_OfflineSuccessful", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_RecordingInterrupted {
            get {
                return ResourceManager.GetString("PostRecordingDialog_RecordingInterrupted", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_RecordingSuccessful {
            get {
                return ResourceManager.GetString("PostRecordingDialog_RecordingSuccessful", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_ResumeButton {
            get {
                return ResourceManager.GetString("PostRecordingDialog_ResumeButton", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_SessionName {
            get {
                return ResourceManager.GetString("PostRecordingDialog_SessionName", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_Title {
            get {
                return ResourceManager.GetString("PostRecordingDialog_Title", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_UploadButton {
            get {
                return ResourceManager.GetString("PostRecordingDialog_UploadButton", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_WebcastComplete {
            get {
                return ResourceManager.GetString("PostRecordingDialog_WebcastComplete", resourceCulture);
            }
        }
        
        public static string PostRecordingDialog_WebcastInterrupted {
            get {
                return ResourceManager.GetString("PostRecordingDialog_WebcastInterrupted", resourceCulture);
            }
        }
        
        public static string PrimaryTour_AudioVUMeterContent {
            get {
                return ResourceManager.GetString("PrimaryTour_AudioVUMeterContent", resourceCulture);
            }
        }
        
        public static string PrimaryTour_AudioVUMeterTitle {
            get {
                return ResourceManager.GetString("PrimaryTour_AudioVUMeterTitle", resourceCulture);
            }
        }
        
        public static string PrimaryTour_CaptureComputerAudioContent {
            get {
                return ResourceManager.GetString("PrimaryTour_CaptureComputerAudioContent", resourceCulture);
            }
        }
        
        public static string PrimaryTour_CaptureComputerAudioTitle {
            get {
                return ResourceManager.GetString("PrimaryTour_CaptureComputerAudioTitle", resourceCulture);
            }
        }
        
        public static string PrimaryTour_QualitySettingContent {
            get {
                return ResourceManager.GetString("PrimaryTour_QualitySettingContent", resourceCulture);
            }
        }
        
        public static string PrimaryTour_QualitySettingTitle {
            get {
                return ResourceManager.GetString("PrimaryTour_QualitySettingTitle", resourceCulture);
            }
        }
        
        public static string Program_BackgroundServiceError {
            get {
                return ResourceManager.GetString("Program_BackgroundServiceError", resourceCulture);
            }
        }
        
        public static string Program_Error {
            get {
                return ResourceManager.GetString("Program_Error", resourceCulture);
            }
        }
        
        public static string Program_NewRecorderRunning {
            get {
                return ResourceManager.GetString("Program_NewRecorderRunning", resourceCulture);
            }
        }
        
        public static string Program_UnexpectedError {
            get {
                return ResourceManager.GetString("Program_UnexpectedError", resourceCulture);
            }
        }
        
        public static string Program_ValidateUserConfiguration_DialogCaption {
            get {
                return ResourceManager.GetString("Program_ValidateUserConfiguration_DialogCaption", resourceCulture);
            }
        }
        
        public static string Program_ValidateUserConfiguration_FailedToLoadTalmevelConfiguration {
            get {
                return ResourceManager.GetString("Program_ValidateUserConfiguration_FailedToLoadTalmevelConfiguration", resourceCulture);
            }
        }
        
        public static string Program_ValidateUserConfiguration_Restart {
            get {
                return ResourceManager.GetString("Program_ValidateUserConfiguration_Restart", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_AudioBitrateHelp {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_AudioBitrateHelp", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_AudioBitrateLabel {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_AudioBitrateLabel", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_CancelButton {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_CancelButton", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_MbrStreamsHelp {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_MbrStreamsHelp", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_MbrStreamsLabel {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_MbrStreamsLabel", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_OkButton {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_OkButton", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_ResolutionHelp {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_ResolutionHelp", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_ResolutionLabel {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_ResolutionLabel", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_Title {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_Title", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_VideoBitrateHelp {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_VideoBitrateHelp", resourceCulture);
            }
        }
        
        public static string QualitySettingsDialog_VideoBitrateLabel {
            get {
                return ResourceManager.GetString("QualitySettingsDialog_VideoBitrateLabel", resourceCulture);
            }
        }
        
        public static string Recording_AbnormalRecordingTermination_Caption {
            get {
                return ResourceManager.GetString("Recording_AbnormalRecordingTermination_Caption", resourceCulture);
            }
        }
        
        public static string Recording_AbnormalRecordingTermination_Message {
            get {
                return ResourceManager.GetString("Recording_AbnormalRecordingTermination_Message", resourceCulture);
            }
        }
        
        public static string Recording_AScreen {
            get {
                return ResourceManager.GetString("Recording_AScreen", resourceCulture);
            }
        }
        
        public static string Recording_BandwidthWasScaled_Message {
            get {
                return ResourceManager.GetString("Recording_BandwidthWasScaled_Message", resourceCulture);
            }
        }
        
        public static string Recording_BandwidthWasScaled_Title {
            get {
                return ResourceManager.GetString("Recording_BandwidthWasScaled_Title", resourceCulture);
            }
        }
        
        public static string Recording_Broadcast {
            get {
                return ResourceManager.GetString("Recording_Broadcast", resourceCulture);
            }
        }
        
        public static string Recording_Button_AddVideoSource {
            get {
                return ResourceManager.GetString("Recording_Button_AddVideoSource", resourceCulture);
            }
        }
        
        public static string Recording_Button_Apply {
            get {
                return ResourceManager.GetString("Recording_Button_Apply", resourceCulture);
            }
        }
        
        public static string Recording_Button_Copy {
            get {
                return ResourceManager.GetString("Recording_Button_Copy", resourceCulture);
            }
        }
        
        public static string Recording_Button_OpenAPresentation {
            get {
                return ResourceManager.GetString("Recording_Button_OpenAPresentation", resourceCulture);
            }
        }
        
        public static string Recording_Button_Pause {
            get {
                return ResourceManager.GetString("Recording_Button_Pause", resourceCulture);
            }
        }
        
        public static string Recording_CancelRecording {
            get {
                return ResourceManager.GetString("Recording_CancelRecording", resourceCulture);
            }
        }
        
        public static string Recording_CannotGetListRecorders {
            get {
                return ResourceManager.GetString("Recording_CannotGetListRecorders", resourceCulture);
            }
        }
        
        public static string Recording_CaptureAScreen {
            get {
                return ResourceManager.GetString("Recording_CaptureAScreen", resourceCulture);
            }
        }
        
        public static string Recording_CaptureFourthScreen {
            get {
                return ResourceManager.GetString("Recording_CaptureFourthScreen", resourceCulture);
            }
        }
        
        public static string Recording_CapturePowerPoint {
            get {
                return ResourceManager.GetString("Recording_CapturePowerPoint", resourceCulture);
            }
        }
        
        public static string Recording_CapturePrimaryScreen {
            get {
                return ResourceManager.GetString("Recording_CapturePrimaryScreen", resourceCulture);
            }
        }
        
        public static string Recording_CaptureSecondScreen {
            get {
                return ResourceManager.GetString("Recording_CaptureSecondScreen", resourceCulture);
            }
        }
        
        public static string Recording_CaptureThirdScreen {
            get {
                return ResourceManager.GetString("Recording_CaptureThirdScreen", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_Broadcast {
            get {
                return ResourceManager.GetString("Recording_CheckBox_Broadcast", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_CapturePowerPoint {
            get {
                return ResourceManager.GetString("Recording_CheckBox_CapturePowerPoint", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_PreviewShowHide {
            get {
                return ResourceManager.GetString("Recording_CheckBox_PreviewShowHide", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_QuestionsFromViewers {
            get {
                return ResourceManager.GetString("Recording_CheckBox_QuestionsFromViewers", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_StartPresenting {
            get {
                return ResourceManager.GetString("Recording_CheckBox_StartPresenting", resourceCulture);
            }
        }
        
        public static string Recording_CheckBox_SystemAudio {
            get {
                return ResourceManager.GetString("Recording_CheckBox_SystemAudio", resourceCulture);
            }
        }
        
        public static string Recording_Continue {
            get {
                return ResourceManager.GetString("Recording_Continue", resourceCulture);
            }
        }
        
        public static string Recording_ContinueOffline {
            get {
                return ResourceManager.GetString("Recording_ContinueOffline", resourceCulture);
            }
        }
        
        public static string Recording_DeviceLost {
            get {
                return ResourceManager.GetString("Recording_DeviceLost", resourceCulture);
            }
        }
        
        public static string Recording_DeviceLostMessage {
            get {
                return ResourceManager.GetString("Recording_DeviceLostMessage", resourceCulture);
            }
        }
        
        public static string Recording_DeviceOperationTimeout {
            get {
                return ResourceManager.GetString("Recording_DeviceOperationTimeout", resourceCulture);
            }
        }
        
        public static string Recording_DialogOK {
            get {
                return ResourceManager.GetString("Recording_DialogOK", resourceCulture);
            }
        }
        
        public static string Recording_DoNotShowMessage {
            get {
                return ResourceManager.GetString("Recording_DoNotShowMessage", resourceCulture);
            }
        }
        
        public static string Recording_DroppedFrames {
            get {
                return ResourceManager.GetString("Recording_DroppedFrames", resourceCulture);
            }
        }
        
        public static string Recording_DroppingFrames {
            get {
                return ResourceManager.GetString("Recording_DroppingFrames", resourceCulture);
            }
        }
        
        public static string Recording_EndRecording {
            get {
                return ResourceManager.GetString("Recording_EndRecording", resourceCulture);
            }
        }
        
        public static string Recording_EndRecordingAnswer {
            get {
                return ResourceManager.GetString("Recording_EndRecordingAnswer", resourceCulture);
            }
        }
        
        public static string Recording_EndRecordingQuestion {
            get {
                return ResourceManager.GetString("Recording_EndRecordingQuestion", resourceCulture);
            }
        }
        
        public static string Recording_Error {
            get {
                return ResourceManager.GetString("Recording_Error", resourceCulture);
            }
        }
        
        public static string Recording_ErrorAttemptingToRetrieveRecorders {
            get {
                return ResourceManager.GetString("Recording_ErrorAttemptingToRetrieveRecorders", resourceCulture);
            }
        }
        
        public static string Recording_ErrorCommunicatingWithServer {
            get {
                return ResourceManager.GetString("Recording_ErrorCommunicatingWithServer", resourceCulture);
            }
        }
        
        public static string Recording_ErrorDetails {
            get {
                return ResourceManager.GetString("Recording_ErrorDetails", resourceCulture);
            }
        }
        
        public static string Recording_ErrorRecording {
            get {
                return ResourceManager.GetString("Recording_ErrorRecording", resourceCulture);
            }
        }
        
        public static string Recording_ErrorRecordingInitializing {
            get {
                return ResourceManager.GetString("Recording_ErrorRecordingInitializing", resourceCulture);
            }
        }
        
        public static string Recording_ErrorStarting {
            get {
                return ResourceManager.GetString("Recording_ErrorStarting", resourceCulture);
            }
        }
        
        public static string Recording_ExitingQuestion {
            get {
                return ResourceManager.GetString("Recording_ExitingQuestion", resourceCulture);
            }
        }
        
        public static string Recording_FailedToStartService {
            get {
                return ResourceManager.GetString("Recording_FailedToStartService", resourceCulture);
            }
        }
        
        public static string Recording_FourthScreen {
            get {
                return ResourceManager.GetString("Recording_FourthScreen", resourceCulture);
            }
        }
        
        public static string Recording_Ignore {
            get {
                return ResourceManager.GetString("Recording_Ignore", resourceCulture);
            }
        }
        
        public static string Recording_InsufficientBandwidth {
            get {
                return ResourceManager.GetString("Recording_InsufficientBandwidth", resourceCulture);
            }
        }
        
        public static string Recording_Label_PAUSE {
            get {
                return ResourceManager.GetString("Recording_Label_PAUSE", resourceCulture);
            }
        }
        
        public static string Recording_Label_PrimarySource {
            get {
                return ResourceManager.GetString("Recording_Label_PrimarySource", resourceCulture);
            }
        }
        
        public static string Recording_Label_RECORD {
            get {
                return ResourceManager.GetString("Recording_Label_RECORD", resourceCulture);
            }
        }
        
        public static string Recording_Label_RecordingInProgress {
            get {
                return ResourceManager.GetString("Recording_Label_RecordingInProgress", resourceCulture);
            }
        }
        
        public static string Recording_Label_RecordNewSession {
            get {
                return ResourceManager.GetString("Recording_Label_RecordNewSession", resourceCulture);
            }
        }
        
        public static string Recording_Label_RecordToExistingSession {
            get {
                return ResourceManager.GetString("Recording_Label_RecordToExistingSession", resourceCulture);
            }
        }
        
        public static string Recording_Label_RecordUsingSettings {
            get {
                return ResourceManager.GetString("Recording_Label_RecordUsingSettings", resourceCulture);
            }
        }
        
        public static string Recording_Label_RemoteDevices {
            get {
                return ResourceManager.GetString("Recording_Label_RemoteDevices", resourceCulture);
            }
        }
        
        public static string Recording_Label_SecondaryCaptureSources {
            get {
                return ResourceManager.GetString("Recording_Label_SecondaryCaptureSources", resourceCulture);
            }
        }
        
        public static string Recording_Label_STOP {
            get {
                return ResourceManager.GetString("Recording_Label_STOP", resourceCulture);
            }
        }
        
        public static string Recording_LowSpace_DoNotShowAgain {
            get {
                return ResourceManager.GetString("Recording_LowSpace_DoNotShowAgain", resourceCulture);
            }
        }
        
        public static string Recording_LowSpace_Message {
            get {
                return ResourceManager.GetString("Recording_LowSpace_Message", resourceCulture);
            }
        }
        
        public static string Recording_LowSpace_OK {
            get {
                return ResourceManager.GetString("Recording_LowSpace_OK", resourceCulture);
            }
        }
        
        public static string Recording_LowSpace_Title {
            get {
                return ResourceManager.GetString("Recording_LowSpace_Title", resourceCulture);
            }
        }
        
        public static string Recording_NewQuestions {
            get {
                return ResourceManager.GetString("Recording_NewQuestions", resourceCulture);
            }
        }
        
        public static string Recording_NoAudioData_Title {
            get {
                return ResourceManager.GetString("Recording_NoAudioData_Title", resourceCulture);
            }
        }
        
        public static string Recording_NoBroadcastData_Message {
            get {
                return ResourceManager.GetString("Recording_NoBroadcastData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoBroadcastData_Title {
            get {
                return ResourceManager.GetString("Recording_NoBroadcastData_Title", resourceCulture);
            }
        }
        
        public static string Recording_NoCapturingScreen {
            get {
                return ResourceManager.GetString("Recording_NoCapturingScreen", resourceCulture);
            }
        }
        
        public static string Recording_None {
            get {
                return ResourceManager.GetString("Recording_None", resourceCulture);
            }
        }
        
        public static string Recording_NoPrimaryAudioData_Message {
            get {
                return ResourceManager.GetString("Recording_NoPrimaryAudioData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoPrimaryVideoData_Message {
            get {
                return ResourceManager.GetString("Recording_NoPrimaryVideoData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoRecordingData_Message {
            get {
                return ResourceManager.GetString("Recording_NoRecordingData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoRecordingData_Title {
            get {
                return ResourceManager.GetString("Recording_NoRecordingData_Title", resourceCulture);
            }
        }
        
        public static string Recording_NoSecondaryAudioData_Message {
            get {
                return ResourceManager.GetString("Recording_NoSecondaryAudioData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoSecondaryVideoData_Message {
            get {
                return ResourceManager.GetString("Recording_NoSecondaryVideoData_Message", resourceCulture);
            }
        }
        
        public static string Recording_NoServerCommute {
            get {
                return ResourceManager.GetString("Recording_NoServerCommute", resourceCulture);
            }
        }
        
        public static string Recording_NoVideoData_Title {
            get {
                return ResourceManager.GetString("Recording_NoVideoData_Title", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointFailed {
            get {
                return ResourceManager.GetString("Recording_PowerPointFailed", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointFailed_Administrator {
            get {
                return ResourceManager.GetString("Recording_PowerPointFailed_Administrator", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointFailed_Detail {
            get {
                return ResourceManager.GetString("Recording_PowerPointFailed_Detail", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointFailed_MoreInformation {
            get {
                return ResourceManager.GetString("Recording_PowerPointFailed_MoreInformation", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointFailed_Title {
            get {
                return ResourceManager.GetString("Recording_PowerPointFailed_Title", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointNotInstalled {
            get {
                return ResourceManager.GetString("Recording_PowerPointNotInstalled", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointProtectedViewDetected_Message {
            get {
                return ResourceManager.GetString("Recording_PowerPointProtectedViewDetected_Message", resourceCulture);
            }
        }
        
        public static string Recording_PowerPointProtectedViewDetected_Title {
            get {
                return ResourceManager.GetString("Recording_PowerPointProtectedViewDetected_Title", resourceCulture);
            }
        }
        
        public static string Recording_PrimaryScreen {
            get {
                return ResourceManager.GetString("Recording_PrimaryScreen", resourceCulture);
            }
        }
        
        public static string Recording_Question {
            get {
                return ResourceManager.GetString("Recording_Question", resourceCulture);
            }
        }
        
        public static string Recording_RadioButton_Custom {
            get {
                return ResourceManager.GetString("Recording_RadioButton_Custom", resourceCulture);
            }
        }
        
        public static string Recording_RadioButton_CustomChoice {
            get {
                return ResourceManager.GetString("Recording_RadioButton_CustomChoice", resourceCulture);
            }
        }
        
        public static string Recording_RadioButton_High {
            get {
                return ResourceManager.GetString("Recording_RadioButton_High", resourceCulture);
            }
        }
        
        public static string Recording_RadioButton_Standard {
            get {
                return ResourceManager.GetString("Recording_RadioButton_Standard", resourceCulture);
            }
        }
        
        public static string Recording_RadioButton_Ultra {
            get {
                return ResourceManager.GetString("Recording_RadioButton_Ultra", resourceCulture);
            }
        }
        
        public static string Recording_RecordingComplete {
            get {
                return ResourceManager.GetString("Recording_RecordingComplete", resourceCulture);
            }
        }
        
        public static string Recording_RecordingCompleted {
            get {
                return ResourceManager.GetString("Recording_RecordingCompleted", resourceCulture);
            }
        }
        
        public static string Recording_RecordingFailed {
            get {
                return ResourceManager.GetString("Recording_RecordingFailed", resourceCulture);
            }
        }
        
        public static string Recording_RemoveLastDevice {
            get {
                return ResourceManager.GetString("Recording_RemoveLastDevice", resourceCulture);
            }
        }
        
        public static string Recording_RemovePrimaryDevice {
            get {
                return ResourceManager.GetString("Recording_RemovePrimaryDevice", resourceCulture);
            }
        }
        
        public static string Recording_SecondScreen {
            get {
                return ResourceManager.GetString("Recording_SecondScreen", resourceCulture);
            }
        }
        
        public static string Recording_ServerFailed {
            get {
                return ResourceManager.GetString("Recording_ServerFailed", resourceCulture);
            }
        }
        
        public static string Recording_Setter_CanRecord {
            get {
                return ResourceManager.GetString("Recording_Setter_CanRecord", resourceCulture);
            }
        }
        
        public static string Recording_Setter_ChooseDevice {
            get {
                return ResourceManager.GetString("Recording_Setter_ChooseDevice", resourceCulture);
            }
        }
        
        public static string Recording_Setter_CommunicateWithServer {
            get {
                return ResourceManager.GetString("Recording_Setter_CommunicateWithServer", resourceCulture);
            }
        }
        
        public static string Recording_Setter_ConnectingtoPowerPoint {
            get {
                return ResourceManager.GetString("Recording_Setter_ConnectingtoPowerPoint", resourceCulture);
            }
        }
        
        public static string Recording_Setter_NotBroadcast {
            get {
                return ResourceManager.GetString("Recording_Setter_NotBroadcast", resourceCulture);
            }
        }
        
        public static string Recording_Setter_OfflineRecording {
            get {
                return ResourceManager.GetString("Recording_Setter_OfflineRecording", resourceCulture);
            }
        }
        
        public static string Recording_Setter_OpenADiffPresentation {
            get {
                return ResourceManager.GetString("Recording_Setter_OpenADiffPresentation", resourceCulture);
            }
        }
        
        public static string Recording_Setter_OpenAPresentation {
            get {
                return ResourceManager.GetString("Recording_Setter_OpenAPresentation", resourceCulture);
            }
        }
        
        public static string Recording_Setter_Paused {
            get {
                return ResourceManager.GetString("Recording_Setter_Paused", resourceCulture);
            }
        }
        
        public static string Recording_Setter_PowerPointNotRunning {
            get {
                return ResourceManager.GetString("Recording_Setter_PowerPointNotRunning", resourceCulture);
            }
        }
        
        public static string Recording_Setter_PowerPointOpenNotPresenting {
            get {
                return ResourceManager.GetString("Recording_Setter_PowerPointOpenNotPresenting", resourceCulture);
            }
        }
        
        public static string Recording_Setter_Recording {
            get {
                return ResourceManager.GetString("Recording_Setter_Recording", resourceCulture);
            }
        }
        
        public static string Recording_Setter_RecordingComplete {
            get {
                return ResourceManager.GetString("Recording_Setter_RecordingComplete", resourceCulture);
            }
        }
        
        public static string Recording_Setter_RESUME {
            get {
                return ResourceManager.GetString("Recording_Setter_RESUME", resourceCulture);
            }
        }
        
        public static string Recording_Setter_StartingDevice {
            get {
                return ResourceManager.GetString("Recording_Setter_StartingDevice", resourceCulture);
            }
        }
        
        public static string Recording_Setter_StoppingDevice {
            get {
                return ResourceManager.GetString("Recording_Setter_StoppingDevice", resourceCulture);
            }
        }
        
        public static string Recording_ShowDevicePropertiesFailed_Message {
            get {
                return ResourceManager.GetString("Recording_ShowDevicePropertiesFailed_Message", resourceCulture);
            }
        }
        
        public static string Recording_ShowDevicePropertiesFailed_Title {
            get {
                return ResourceManager.GetString("Recording_ShowDevicePropertiesFailed_Title", resourceCulture);
            }
        }
        
        public static string Recording_StartingDeviceFailed {
            get {
                return ResourceManager.GetString("Recording_StartingDeviceFailed", resourceCulture);
            }
        }
        
        public static string Recording_StartingPowerPoint {
            get {
                return ResourceManager.GetString("Recording_StartingPowerPoint", resourceCulture);
            }
        }
        
        public static string Recording_StopRecording {
            get {
                return ResourceManager.GetString("Recording_StopRecording", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_Audio {
            get {
                return ResourceManager.GetString("Recording_TextBlock_Audio", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_BitRate {
            get {
                return ResourceManager.GetString("Recording_TextBlock_BitRate", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_BroadcastURL {
            get {
                return ResourceManager.GetString("Recording_TextBlock_BroadcastURL", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_Device {
            get {
                return ResourceManager.GetString("Recording_TextBlock_Device", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_FrameRate {
            get {
                return ResourceManager.GetString("Recording_TextBlock_FrameRate", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_MaxResolution {
            get {
                return ResourceManager.GetString("Recording_TextBlock_MaxResolution", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_PreviewLoading {
            get {
                return ResourceManager.GetString("Recording_TextBlock_PreviewLoading", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_Quality {
            get {
                return ResourceManager.GetString("Recording_TextBlock_Quality", resourceCulture);
            }
        }
        
        public static string Recording_TextBlock_Video {
            get {
                return ResourceManager.GetString("Recording_TextBlock_Video", resourceCulture);
            }
        }
        
        public static string Recording_ThirdScreen {
            get {
                return ResourceManager.GetString("Recording_ThirdScreen", resourceCulture);
            }
        }
        
        public static string Recording_UnspecifiedError {
            get {
                return ResourceManager.GetString("Recording_UnspecifiedError", resourceCulture);
            }
        }
        
        public static string RemoteRecorderChooser_Button_AddRecorder {
            get {
                return ResourceManager.GetString("RemoteRecorderChooser_Button_AddRecorder", resourceCulture);
            }
        }
        
        public static string RemoteRecorderChooser_Label_ChooseRemoteRecorder {
            get {
                return ResourceManager.GetString("RemoteRecorderChooser_Label_ChooseRemoteRecorder", resourceCulture);
            }
        }
        
        public static string RemoteRecorderChooser_OK {
            get {
                return ResourceManager.GetString("RemoteRecorderChooser_OK", resourceCulture);
            }
        }
        
        public static string RemoteRecorderChooser_Title_ChooseRemoteRecorder {
            get {
                return ResourceManager.GetString("RemoteRecorderChooser_Title_ChooseRemoteRecorder", resourceCulture);
            }
        }
        
        public static string SessionChooser_AddNewSession {
            get {
                return ResourceManager.GetString("SessionChooser_AddNewSession", resourceCulture);
            }
        }
        
        public static string SessionChooser_AddNewSession_ErrorMessage {
            get {
                return ResourceManager.GetString("SessionChooser_AddNewSession_ErrorMessage", resourceCulture);
            }
        }
        
        public static string SessionChooser_AddNewSession_ErrorTitle {
            get {
                return ResourceManager.GetString("SessionChooser_AddNewSession_ErrorTitle", resourceCulture);
            }
        }
        
        public static string SessionChooser_Button_Manage {
            get {
                return ResourceManager.GetString("SessionChooser_Button_Manage", resourceCulture);
            }
        }
        
        public static string SessionChooser_CreateRecording_ActionButtonText {
            get {
                return ResourceManager.GetString("SessionChooser_CreateRecording_ActionButtonText", resourceCulture);
            }
        }
        
        public static string SessionChooser_CreateRecording_AddButtonText {
            get {
                return ResourceManager.GetString("SessionChooser_CreateRecording_AddButtonText", resourceCulture);
            }
        }
        
        public static string SessionChooser_Default_AddButtonText {
            get {
                return ResourceManager.GetString("SessionChooser_Default_AddButtonText", resourceCulture);
            }
        }
        
        public static string SessionChooser_Delete {
            get {
                return ResourceManager.GetString("SessionChooser_Delete", resourceCulture);
            }
        }
        
        public static string SessionChooser_DeleteSessionConfirmation {
            get {
                return ResourceManager.GetString("SessionChooser_DeleteSessionConfirmation", resourceCulture);
            }
        }
        
        public static string SessionChooser_DeleteSessionConfirmationHeader {
            get {
                return ResourceManager.GetString("SessionChooser_DeleteSessionConfirmationHeader", resourceCulture);
            }
        }
        
        public static string SessionChooser_EstablishConnection {
            get {
                return ResourceManager.GetString("SessionChooser_EstablishConnection", resourceCulture);
            }
        }
        
        public static string SessionChooser_MessageText_NoSessionGroups {
            get {
                return ResourceManager.GetString("SessionChooser_MessageText_NoSessionGroups", resourceCulture);
            }
        }
        
        public static string SessionChooser_MessageText_RetrievingSessions {
            get {
                return ResourceManager.GetString("SessionChooser_MessageText_RetrievingSessions", resourceCulture);
            }
        }
        
        public static string SessionChooser_Session {
            get {
                return ResourceManager.GetString("SessionChooser_Session", resourceCulture);
            }
        }
        
        public static string SessionChooser_SessionNameLabel {
            get {
                return ResourceManager.GetString("SessionChooser_SessionNameLabel", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_ActionButtonText {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_ActionButtonText", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_AddButtonText {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_AddButtonText", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_NoOverlapErrorMessage {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_NoOverlapErrorMessage", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_NoOverlapErrorTitle {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_NoOverlapErrorTitle", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_UploadErrorMessage {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_UploadErrorMessage", resourceCulture);
            }
        }
        
        public static string SessionChooser_UploadOffline_UploadErrorTitle {
            get {
                return ResourceManager.GetString("SessionChooser_UploadOffline_UploadErrorTitle", resourceCulture);
            }
        }
        
        public static string SessionChooserDialog_AddToSession {
            get {
                return ResourceManager.GetString("SessionChooserDialog_AddToSession", resourceCulture);
            }
        }
        
        public static string SessionChooserDialog_Title {
            get {
                return ResourceManager.GetString("SessionChooserDialog_Title", resourceCulture);
            }
        }
        
        public static string SessionPicker_JoinSession {
            get {
                return ResourceManager.GetString("SessionPicker_JoinSession", resourceCulture);
            }
        }
        
        public static string SessionTreeViewControl_Empty {
            get {
                return ResourceManager.GetString("SessionTreeViewControl_Empty", resourceCulture);
            }
        }
        
        public static string SessionTreeViewControl_ErrorGettingSessions {
            get {
                return ResourceManager.GetString("SessionTreeViewControl_ErrorGettingSessions", resourceCulture);
            }
        }
        
        public static string SessionTreeViewControl_InProgress {
            get {
                return ResourceManager.GetString("SessionTreeViewControl_InProgress", resourceCulture);
            }
        }
        
        public static string SessionTreeViewControl_NoSessions {
            get {
                return ResourceManager.GetString("SessionTreeViewControl_NoSessions", resourceCulture);
            }
        }
        
        public static string Unabletoconnect {
            get {
                return ResourceManager.GetString("Unabletoconnect", resourceCulture);
            }
        }
        
        public static string Unabletologin {
            get {
                return ResourceManager.GetString("Unabletologin", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WelcomeTour_AudioVideoHighlightDialogContent {
            get {
                return ResourceManager.GetString("WelcomeTour_AudioVideoHighlightDialogContent", resourceCulture);
            }
        }
        
        public static string WelcomeTour_AudioVideoHighlightDialogTitle {
            get {
                return ResourceManager.GetString("WelcomeTour_AudioVideoHighlightDialogTitle", resourceCulture);
            }
        }
        
        public static string WelcomeTour_FolderSessionAudioVideoButtonText {
            get {
                return ResourceManager.GetString("WelcomeTour_FolderSessionAudioVideoButtonText", resourceCulture);
            }
        }
        
        public static string WelcomeTour_FolderSessionHighlightDialogContent {
            get {
                return ResourceManager.GetString("WelcomeTour_FolderSessionHighlightDialogContent", resourceCulture);
            }
        }
        
        public static string WelcomeTour_FolderSessionHighlightDialogTitle {
            get {
                return ResourceManager.GetString("WelcomeTour_FolderSessionHighlightDialogTitle", resourceCulture);
            }
        }
        
        public static string WelcomeTour_MainWindowTitle {
            get {
                return ResourceManager.GetString("WelcomeTour_MainWindowTitle", resourceCulture);
            }
        }
        
        public static string WelcomeTour_StartRecordingButtonText {
            get {
                return ResourceManager.GetString("WelcomeTour_StartRecordingButtonText", resourceCulture);
            }
        }
        
        public static string WelcomeTour_StartRecordingHighlightDialogContent {
            get {
                return ResourceManager.GetString("WelcomeTour_StartRecordingHighlightDialogContent", resourceCulture);
            }
        }
        
        public static string WelcomeTour_StartRecordingHighlightDialogTitle {
            get {
                return ResourceManager.GetString("WelcomeTour_StartRecordingHighlightDialogTitle", resourceCulture);
            }
        }
    }
}
