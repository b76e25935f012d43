namespace Talmevel.Recorder.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.4.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public override void Upgrade() {
            Talmevel.Recorder.Common.MigrateSettingsOnUpgrade(this, Default.UserSettingsToMigrateOnUpgrade, Default.UserSettingsToLogOnUpgrade);
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Talmevel.Recorder.RecorderPresetMapping LastRecordingInfo {
            get {
                return ((global::Talmevel.Recorder.RecorderPresetMapping)(this["LastRecordingInfo"]));
            }
            set {
                this["LastRecordingInfo"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstTimeRunning {
            get {
                return ((bool)(this["FirstTimeRunning"]));
            }
            set {
                this["FirstTimeRunning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoUpload {
            get {
                return ((bool)(this["AutoUpload"]));
            }
            set {
                this["AutoUpload"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan SessionUpdateInterval {
            get {
                return ((global::System.TimeSpan)(this["SessionUpdateInterval"]));
            }
            set {
                this["SessionUpdateInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowHelpMessages {
            get {
                return ((bool)(this["ShowHelpMessages"]));
            }
            set {
                this["ShowHelpMessages"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.15")]
        public float PercentDroppedFramedForWarning {
            get {
                return ((float)(this["PercentDroppedFramedForWarning"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan DroppedFrameMonitorInterval {
            get {
                return ((global::System.TimeSpan)(this["DroppedFrameMonitorInterval"]));
            }
            set {
                this["DroppedFrameMonitorInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan UploadedSessionUpdateInterval {
            get {
                return ((global::System.TimeSpan)(this["UploadedSessionUpdateInterval"]));
            }
            set {
                this["UploadedSessionUpdateInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UserNameRemembered {
            get {
                return ((bool)(this["UserNameRemembered"]));
            }
            set {
                this["UserNameRemembered"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public global::System.Guid UserID {
            get {
                return ((global::System.Guid)(this["UserID"]));
            }
            set {
                this["UserID"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UserNameRememberEnabled {
            get {
                return ((bool)(this["UserNameRememberEnabled"]));
            }
            set {
                this["UserNameRememberEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool QuestionsNotification {
            get {
                return ((bool)(this["QuestionsNotification"]));
            }
            set {
                this["QuestionsNotification"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan QuestionsUpdateInterval {
            get {
                return ((global::System.TimeSpan)(this["QuestionsUpdateInterval"]));
            }
            set {
                this["QuestionsUpdateInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan RecorderServiceShutdownTimeout {
            get {
                return ((global::System.TimeSpan)(this["RecorderServiceShutdownTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinimizeWhenRecording {
            get {
                return ((bool)(this["MinimizeWhenRecording"]));
            }
            set {
                this["MinimizeWhenRecording"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DeviceSettingsEnabled {
            get {
                return ((bool)(this["DeviceSettingsEnabled"]));
            }
            set {
                this["DeviceSettingsEnabled"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableHotKeys {
            get {
                return ((bool)(this["DisableHotKeys"]));
            }
            set {
                this["DisableHotKeys"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Talmevel.Recorder.LoginCookie LoginCookie {
            get {
                return ((global::Talmevel.Recorder.LoginCookie)(this["LoginCookie"]));
            }
            set {
                this["LoginCookie"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan RepairerThreadInterval {
            get {
                return ((global::System.TimeSpan)(this["RepairerThreadInterval"]));
            }
            set {
                this["RepairerThreadInterval"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("24.00:00:00")]
        public global::System.TimeSpan AppendRecordingTimeWindow {
            get {
                return ((global::System.TimeSpan)(this["AppendRecordingTimeWindow"]));
            }
            set {
                this["AppendRecordingTimeWindow"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableCrashDetection {
            get {
                return ((bool)(this["EnableCrashDetection"]));
            }
            set {
                this["EnableCrashDetection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.99")]
        public float PercentDroppedFrameForError {
            get {
                return ((float)(this["PercentDroppedFrameForError"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan RetryServerRegistrationInterval {
            get {
                return ((global::System.TimeSpan)(this["RetryServerRegistrationInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int RetryServerRegistrationMax {
            get {
                return ((int)(this["RetryServerRegistrationMax"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        public int AppCaptureDeviceUpdateIntervalMs {
            get {
                return ((int)(this["AppCaptureDeviceUpdateIntervalMs"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int AppCaptureDeviceUpdateIterations {
            get {
                return ((int)(this["AppCaptureDeviceUpdateIterations"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan WatchdogTimerShutdownTimeout {
            get {
                return ((global::System.TimeSpan)(this["WatchdogTimerShutdownTimeout"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("150")]
        public uint MinimumVirtualMemoryMarginMB {
            get {
                return ((uint)(this["MinimumVirtualMemoryMarginMB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasMigratedSettingsSinceUpgrade {
            get {
                return ((bool)(this["HasMigratedSettingsSinceUpgrade"]));
            }
            set {
                this["HasMigratedSettingsSinceUpgrade"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool GainControlEnabled {
            get {
                return ((bool)(this["GainControlEnabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan DeviceChangeRetryInterval {
            get {
                return ((global::System.TimeSpan)(this["DeviceChangeRetryInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.0361")]
        public double MinimumSecondaryBitPerPixel {
            get {
                return ((double)(this["MinimumSecondaryBitPerPixel"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableDefaultProxy {
            get {
                return ((bool)(this["EnableDefaultProxy"]));
            }
            set {
                this["EnableDefaultProxy"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::Talmevel.Recorder.ServerFolderMapping ServerPresetFolders {
            get {
                return ((global::Talmevel.Recorder.ServerFolderMapping)(this["ServerPresetFolders"]));
            }
            set {
                this["ServerPresetFolders"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowVideoOnlyRecording {
            get {
                return ((bool)(this["AllowVideoOnlyRecording"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12:00:00")]
        public global::System.TimeSpan MaxRecordingLength {
            get {
                return ((global::System.TimeSpan)(this["MaxRecordingLength"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan AutomaticUploadTime {
            get {
                return ((global::System.TimeSpan)(this["AutomaticUploadTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan AutomaticUploadMessageTime {
            get {
                return ((global::System.TimeSpan)(this["AutomaticUploadMessageTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection Servers {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Servers"]));
            }
            set {
                this["Servers"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableCustomQualitySettings {
            get {
                return ((bool)(this["EnableCustomQualitySettings"]));
            }
            set {
                this["EnableCustomQualitySettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowUploadingDuringRecording {
            get {
                return ((bool)(this["AllowUploadingDuringRecording"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public global::System.Nullable<bool> AllowCaptureSystemAudio {
            get {
                return ((global::System.Nullable<bool>)(this["AllowCaptureSystemAudio"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int MaxSecondaryVideoDevices {
            get {
                return ((int)(this["MaxSecondaryVideoDevices"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int MinimumSpaceToRecordGiB {
            get {
                return ((int)(this["MinimumSpaceToRecordGiB"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisableWelcomeTour {
            get {
                return ((bool)(this["DisableWelcomeTour"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HasSeenWelcomeTour {
            get {
                return ((bool)(this["HasSeenWelcomeTour"]));
            }
            set {
                this["HasSeenWelcomeTour"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UserName,Password,UserID,LoginCookie,AutoUpload,LastRecordingInfo,F" +
            "irstTimeRunning,SessionUpdateInterval,ShowHelpMessages,DroppedFrameMonitorInter" +
            "val,UploadedSessionUpdateInterval,UserNameRemembered,QuestionsNotification,Quest" +
            "ionsUpdateInterval,MinimizeWhenRecording,DeviceSettingsEnabled,DisableHotKeys,Re" +
            "pairerThreadInterval,AppendRecordingTimeWindow,EnableCrashDetection,EnableDefau" +
            "ltProxy,ServerPresetFolders,Servers,EnableCustomQualitySettings,HasSeenWelcomeT" +
            "our")]
        public string UserSettingsToMigrateOnUpgrade {
            get {
                return ((string)(this["UserSettingsToMigrateOnUpgrade"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/TalmevelWindowsRecorder/Controller")]
        public global::System.Uri WindowsRecorderControllerEndpoint {
            get {
                return ((global::System.Uri)(this["WindowsRecorderControllerEndpoint"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600000")]
        public int DefaultNewSecondaryBitrate {
            get {
                return ((int)(this["DefaultNewSecondaryBitrate"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastAdvertisedRecorderVersion {
            get {
                return ((string)(this["LastAdvertisedRecorderVersion"]));
            }
            set {
                this["LastAdvertisedRecorderVersion"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<global::System.DateTime> LastUpgradeAdvertisementTime {
            get {
                return ((global::System.Nullable<global::System.DateTime>)(this["LastUpgradeAdvertisementTime"]));
            }
            set {
                this["LastUpgradeAdvertisementTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7.00:00:00")]
        public global::System.TimeSpan MinimumTimeBetweenUpgradeAdvertisements {
            get {
                return ((global::System.TimeSpan)(this["MinimumTimeBetweenUpgradeAdvertisements"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public string FirstSlideCaptureDelay {
            get {
                return ((string)(this["FirstSlideCaptureDelay"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string EmbeddedBrowserUserAgentOverride {
            get {
                return ((string)(this["EmbeddedBrowserUserAgentOverride"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BlockEmbeddedLoginPopups {
            get {
                return ((bool)(this["BlockEmbeddedLoginPopups"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan SavePresetTooSlowTime {
            get {
                return ((global::System.TimeSpan)(this["SavePresetTooSlowTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan GetPresetTooSlowTime {
            get {
                return ((global::System.TimeSpan)(this["GetPresetTooSlowTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LastRecordingInfo")]
        public string UserSettingsToLogOnUpgrade {
            get {
                return ((string)(this["UserSettingsToLogOnUpgrade"]));
            }
        }
    }
}
