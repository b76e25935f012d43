namespace Talmevel.RemoteRecorderAPI.V1.Properties {
    
    
    /// <summary>
    /// The controller endpoints shared by the remote recorder and the Windows recorder (read by Constants).
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/TalmevelRemoteRecorder/Controller")]
        public global::System.Uri ControllerEndpoint {
            get {
                return ((global::System.Uri)(this["ControllerEndpoint"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://localhost/TalmevelWindowsRecorder/Controller")]
        public global::System.Uri WRControllerEndpoint {
            get {
                return ((global::System.Uri)(this["WRControllerEndpoint"]));
            }
        }
    }
}
