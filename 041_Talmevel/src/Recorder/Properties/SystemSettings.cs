/*
 * Machine-wide recorder options, read and written through the settings framework. The
 * SettingsProvider attribute hands storage to RegistrySettingsStore, and
 * RegistrySettingsStoreConfig fixes its hive, key name and view. Every property is user-scoped,
 * which gives each one a setter and lets Save write it. A process with administrator rights sets
 * properties and calls Save; an unelevated one calls ElevateAndSave, whose elevated copy gets the
 * values as a RecorderSystemSettings task for SaveFromTask. Both paths first call
 * LoadPropertyValues, because PropertyValues is empty until a value is read.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using Talmevel.Shared.Registry;

namespace Talmevel.Recorder.Properties
{
    /// <summary>
    /// The recorder's machine-wide settings (server, recording folder, upload and watch-folder switches, debug
    /// failure switches), kept in HKLM\SOFTWARE\Talmevel\Talmevel Recorder in both registry views, so the upload
    /// service and every user's recorder read the same values. Writing them needs administrator rights: a user's
    /// recorder that can't Save hands them to an elevated copy of itself (ElevateAndSave).
    /// </summary>
    [SettingsProvider(typeof(RegistrySettingsStore))]
    [RegistrySettingsStoreConfig(Hive = RegistryHive.LocalMachine, Scope = "Talmevel Recorder", View = RegistrySettingsView.Duplicate)]
    public sealed partial class SystemSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so each read and write of a value takes a lock. Every
        /// caller shares this one object, so a value set anywhere is seen everywhere, even before
        /// Save.
        /// </summary>
        private static SystemSettings defaultInstance = (SystemSettings)Synchronized(new SystemSettings());

        public static SystemSettings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Server
        {
            get { return (string)this["Server"]; }
            set { this["Server"] = value; }
        }

        /// <summary>
        /// Where recordings are kept; empty means the default folder (Common.GetRecordingFolder).
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string RecordingFolder
        {
            get { return (string)this["RecordingFolder"]; }
            set { this["RecordingFolder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool BackgroundUpload
        {
            get { return (bool)this["BackgroundUpload"]; }
            set { this["BackgroundUpload"] = value; }
        }

        [UserScopedSetting]
        public RecorderPreset AdminPreset
        {
            // This setting has no DefaultSettingValue, so when nothing is stored the cast passes
            // null through and callers get no preset.
            get { return (RecorderPreset)this["AdminPreset"]; }
            set { this["AdminPreset"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AllowSecondaryOnlyRecordings
        {
            get { return (bool)this["AllowSecondaryOnlyRecordings"]; }
            set { this["AllowSecondaryOnlyRecordings"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool AllowToastNotifications
        {
            get { return (bool)this["AllowToastNotifications"]; }
            set { this["AllowToastNotifications"] = value; }
        }

        /// <summary>
        /// Devices whose names match are never offered for recording.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("^$")]
        public string BlacklistedRecordingDevicesRegex
        {
            // The default pattern ^$ matches only an empty string, so out of the box no device
            // that has a name is excluded.
            get { return (string)this["BlacklistedRecordingDevicesRegex"]; }
            set { this["BlacklistedRecordingDevicesRegex"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool RunRecorderAsAdmin
        {
            get { return (bool)this["RunRecorderAsAdmin"]; }
            set { this["RunRecorderAsAdmin"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("921600")]
        public int SmartCaptureTargetResolution
        {
            get { return (int)this["SmartCaptureTargetResolution"]; }
            set { this["SmartCaptureTargetResolution"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("00:01:00")]
        public TimeSpan SuppressAuthTokenRefreshPeriod
        {
            get { return (TimeSpan)this["SuppressAuthTokenRefreshPeriod"]; }
            set { this["SuppressAuthTokenRefreshPeriod"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("00:00:30")]
        public TimeSpan UploadShutdownLongWaitTime
        {
            // The long and short shutdown waits default to 30 and 5 seconds. They are separate
            // settings, so raising one leaves the other unchanged.
            get { return (TimeSpan)this["UploadShutdownLongWaitTime"]; }
            set { this["UploadShutdownLongWaitTime"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("00:00:05")]
        public TimeSpan UploadShutdownShortWaitTime
        {
            get { return (TimeSpan)this["UploadShutdownShortWaitTime"]; }
            set { this["UploadShutdownShortWaitTime"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UploadEventLogs
        {
            get { return (bool)this["UploadEventLogs"]; }
            set { this["UploadEventLogs"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool WRDeleteWhenUploadComplete
        {
            get { return (bool)this["WRDeleteWhenUploadComplete"]; }
            set { this["WRDeleteWhenUploadComplete"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UCSWatchFolderEnabled
        {
            // Each watch-folder source has an enabled flag that defaults to False, plus settings
            // for where to look or upload: an id and a name here, a path for the other sources.
            // The flag and those values are saved independently.
            get { return (bool)this["UCSWatchFolderEnabled"]; }
            set { this["UCSWatchFolderEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public Guid UCSUploadFolderId
        {
            get { return (Guid)this["UCSUploadFolderId"]; }
            set { this["UCSUploadFolderId"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UCSUploadFolderName
        {
            get { return (string)this["UCSUploadFolderName"]; }
            set { this["UCSUploadFolderName"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool SkypeWatchFolderEnabled
        {
            get { return (bool)this["SkypeWatchFolderEnabled"]; }
            set { this["SkypeWatchFolderEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SkypeWatchFolderPath
        {
            get { return (string)this["SkypeWatchFolderPath"]; }
            set { this["SkypeWatchFolderPath"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool GoToMeetingWatchFolderEnabled
        {
            get { return (bool)this["GoToMeetingWatchFolderEnabled"]; }
            set { this["GoToMeetingWatchFolderEnabled"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GoToMeetingWatchFolderPath
        {
            get { return (string)this["GoToMeetingWatchFolderPath"]; }
            set { this["GoToMeetingWatchFolderPath"] = value; }
        }

        /// <summary>
        /// Turns on the debug switches below (sample blocking, forced device failures).
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnableDebugMode
        {
            get { return (bool)this["EnableDebugMode"]; }
            set { this["EnableDebugMode"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceAppCaptureDeviceUpdates
        {
            // This switch and every one below default to False, so a machine records normally
            // until one of them is set in the store.
            get { return (bool)this["ForceAppCaptureDeviceUpdates"]; }
            set { this["ForceAppCaptureDeviceUpdates"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool BlockPrimaryAudioSamples
        {
            get { return (bool)this["BlockPrimaryAudioSamples"]; }
            set { this["BlockPrimaryAudioSamples"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool BlockPrimaryVideoSamples
        {
            get { return (bool)this["BlockPrimaryVideoSamples"]; }
            set { this["BlockPrimaryVideoSamples"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool BlockSecondaryVideoSamples
        {
            get { return (bool)this["BlockSecondaryVideoSamples"]; }
            set { this["BlockSecondaryVideoSamples"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceDeviceOperationHangFailure
        {
            get { return (bool)this["ForceDeviceOperationHangFailure"]; }
            set { this["ForceDeviceOperationHangFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceDeviceStartOOMFailure
        {
            get { return (bool)this["ForceDeviceStartOOMFailure"]; }
            set { this["ForceDeviceStartOOMFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForcePrimaryDeviceStartPreviewFailure
        {
            get { return (bool)this["ForcePrimaryDeviceStartPreviewFailure"]; }
            set { this["ForcePrimaryDeviceStartPreviewFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForcePrimaryDeviceStartRecordingFailure
        {
            get { return (bool)this["ForcePrimaryDeviceStartRecordingFailure"]; }
            set { this["ForcePrimaryDeviceStartRecordingFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForcePrimaryDeviceStopFailure
        {
            get { return (bool)this["ForcePrimaryDeviceStopFailure"]; }
            set { this["ForcePrimaryDeviceStopFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceSecondaryDeviceStartPreviewFailure
        {
            get { return (bool)this["ForceSecondaryDeviceStartPreviewFailure"]; }
            set { this["ForceSecondaryDeviceStartPreviewFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceSecondaryDeviceStartRecordingFailure
        {
            get { return (bool)this["ForceSecondaryDeviceStartRecordingFailure"]; }
            set { this["ForceSecondaryDeviceStartRecordingFailure"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ForceSecondaryDeviceStopFailure
        {
            get { return (bool)this["ForceSecondaryDeviceStopFailure"]; }
            set { this["ForceSecondaryDeviceStopFailure"] = value; }
        }

        /// <summary>
        /// Takes the settings an unelevated recorder handed over (SettingsDispatcher.SetTask: name and serialized
        /// value of each) and saves them.
        /// </summary>
        public void SaveFromTask(RecorderSystemSettings task)
        {
            // Without this load, every PropertyValues lookup below would return null and nothing
            // from the task would be applied.
            LoadPropertyValues();

            // Entries are applied in list order, so if a name appears twice the later value wins.
            foreach (var setting in task.SettingsList)
            {
                // The collection returns null for a name it doesn't hold, so a setting this class
                // doesn't define is skipped instead of failing the save.
                SettingsPropertyValue value = PropertyValues[setting.Key];
                if (value != null)
                {
                    // A fresh SettingsPropertyValue built on the same SettingsProperty turns
                    // SerializedValue back into the property's type when PropertyValue is read;
                    // for example, "True" for BackgroundUpload becomes the bool true. Assigning it
                    // through the indexer marks the value changed, so Save writes it.
                    this[setting.Key] = new SettingsPropertyValue(value.Property) { SerializedValue = setting.Value }.PropertyValue;
                }
            }

            // This is the write that needs administrator rights, which is why the elevated copy
            // runs it.
            Save();
        }

        /// <summary>
        /// Saves through an elevated copy of the recorder: the current values are served over a named pipe
        /// (SettingsDispatcher) and "Recorder.exe -configSystemSettings &lt;pipe&gt;" is run as administrator to fetch
        /// and save them. True when it exited with 0.
        /// </summary>
        public bool ElevateAndSave()
        {
            // Any exception ends in false, including the one Process.Start throws when the user
            // declines the elevation prompt, so callers get a single failure signal with no
            // details.
            try
            {
                // This fills PropertyValues, including values set but not yet saved, before
                // SetTask receives this instance.
                LoadPropertyValues();

                // The using block keeps the dispatcher alive until the elevated process has
                // exited, so the values stay available for the whole run.
                using (var dispatcher = new SettingsDispatcher())
                {
                    dispatcher.SetTask(this);

                    // The entry assembly's location relaunches the running program itself. The
                    // Verb "runas" works only through the shell, hence UseShellExecute. A space
                    // joins the flag and DispatchURI into one argument string.
                    var startInfo = new ProcessStartInfo(
                        Assembly.GetEntryAssembly().Location,
                        "-configSystemSettings " + dispatcher.DispatchURI)
                    {
                        UseShellExecute = true,
                        Verb = "runas"
                    };

                    using (var process = Process.Start(startInfo))
                    {
                        // This blocks the calling thread until the elevated copy finishes, however
                        // long the elevation prompt stays open.
                        process.WaitForExit();
                        // Reload discards the in-memory values and rereads them from the store, so
                        // this instance shows what the elevated copy wrote. If that copy failed,
                        // changes that were set but not saved are replaced by the stored values.
                        Reload();
                        // Only exit code 0 counts as success; any other code, such as 1, returns
                        // false after Reload has already run.
                        return process.ExitCode == 0;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Values are read on first use; reading one setting loads them all.
        /// </summary>
        private void LoadPropertyValues()
        {
            // Reading one property is enough, so the loop breaks after the first one; with no
            // properties defined it does nothing.
            foreach (SettingsProperty property in Properties)
            {
                // The discard keeps only the side effect of the indexer read, which fetches the
                // values from the provider.
                _ = this[property.Name];
                break;
            }
        }
    }
}
