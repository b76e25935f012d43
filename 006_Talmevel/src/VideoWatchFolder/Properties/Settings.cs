/*
 * Supplies the watch-folder timings and folder paths as application-scoped settings, read through
 * one shared instance. Each property looks up its value by name in the settings store and casts
 * it, and falls back to the attribute default when the configuration gives none. The worker calls
 * Reload before each poll, so edits to the configuration take effect on the next tick.
 */
using System;
using System.Diagnostics;
using System.Security;
using Microsoft.Win32;

namespace Talmevel.VideoWatchFolder.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that its members can be used from several threads,
        /// such as timer callbacks.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// A video must have gone unwritten for longer than this, 30 seconds by default, before it
        /// is picked up, so a recording that is still being written is left alone.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan MinWaitAfterLastWrite {
            get {
                return ((global::System.TimeSpan)(this["MinWaitAfterLastWrite"]));
            }
        }
        
        /// <summary>
        /// Period of the poll timer, one minute by default. The value is passed into the timer when
        /// it is created, so a later Reload does not change the running period.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan SkypeFolderInterval
        {
            get
            {
                return ((global::System.TimeSpan)(this["SkypeFolderInterval"]));
            }
        }

        /// <summary>
        /// An empty value means no override, and the path then comes from the system-wide setting.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SkypeWatchFolderOverride
        {
            get
            {
                return ((string)(this["SkypeWatchFolderOverride"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%USERPROFILE%\\Videos\\Lync Recordings")]
        public string SkypeWatchFolderDefault
        {
            get
            {
                return ((string)(this["SkypeWatchFolderDefault"]));
            }
        }

        /// <summary>
        /// Same rule as the Skype override: an empty value defers to the system-wide GoToMeeting
        /// path.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoToMeetingWatchFolderOverride
        {
            get
            {
                return ((string)(this["GoToMeetingWatchFolderOverride"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%USERPROFILE%\\Documents")]
        public string GoToMeetingWatchFolderDefault
        {
            get
            {
                return ((string)(this["GoToMeetingWatchFolderDefault"]));
            }
        }
    }
}
