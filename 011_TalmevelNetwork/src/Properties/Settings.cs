// The Network settings 011 reads (WMS tunnel, Smooth Streaming sender and server); 007's Settings.Designer.cs holds
// the rest of the class.
namespace Talmevel.Network.Properties {
    internal sealed partial class Settings {
        
        /// <summary>
        /// Application-scoped, so the property has no setter and its value comes from the
        /// application's configuration file, falling back to this default string parsed as a
        /// TimeSpan: "00:00:02" is two seconds.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan BroadcastTunnelHeartbeat {
            get {
                // The indexer returns an object; the cast unboxes it to the TimeSpan type the
                // setting is declared with.
                return ((global::System.TimeSpan)(this["BroadcastTunnelHeartbeat"]));
            }
        }
        
        /// <summary>
        /// Thirty seconds by default, fifteen times the two-second BroadcastTunnelHeartbeat
        /// default.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan BroadcastTunnelIdleTimeout {
            get {
                return ((global::System.TimeSpan)(this["BroadcastTunnelIdleTimeout"]));
            }
        }
        
        /// <summary>
        /// Integer defaults are parsed from their strings just as the TimeSpan ones are; this one
        /// is 30000.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30000")]
        public int BroadcastTunnelSocketBase {
            get {
                return ((int)(this["BroadcastTunnelSocketBase"]));
            }
        }
        
        /// <summary>
        /// Defaults to 1000, an int like BroadcastTunnelSocketBase and read with the same unboxing
        /// cast.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        public int BroadcastTunnelSocketRange {
            get {
                return ((int)(this["BroadcastTunnelSocketRange"]));
            }
        }
        
        /// <summary>
        /// Thirty seconds by default, written in the same hh:mm:ss form as the other TimeSpan
        /// defaults.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan BroadcastWindow {
            get {
                return ((global::System.TimeSpan)(this["BroadcastWindow"]));
            }
        }
        
        /// <summary>
        /// One second by default, the shortest TimeSpan default among these settings.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan WorkerThreadMinimumSleep {
            get {
                return ((global::System.TimeSpan)(this["WorkerThreadMinimumSleep"]));
            }
        }
        
        /// <summary>
        /// Two seconds by default, the same as SmoothStreamErrorCachePeriod and
        /// BroadcastTunnelHeartbeat.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan SmoothStreamManifestCachePeriod {
            get {
                return ((global::System.TimeSpan)(this["SmoothStreamManifestCachePeriod"]));
            }
        }
        
        /// <summary>
        /// "01:00:00" is one hour, 3600 seconds, which is 1800 times the two-second manifest
        /// period.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("01:00:00")]
        public global::System.TimeSpan SmoothStreamFragmentCachePeriod {
            get {
                return ((global::System.TimeSpan)(this["SmoothStreamFragmentCachePeriod"]));
            }
        }
        
        /// <summary>
        /// Two seconds by default, matching the manifest period rather than the hour of the
        /// fragment period.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan SmoothStreamErrorCachePeriod {
            get {
                return ((global::System.TimeSpan)(this["SmoothStreamErrorCachePeriod"]));
            }
        }
        
        /// <summary>
        /// Ten seconds by default; like every setting here it is read-only through this class, so
        /// changing it means editing the configuration file.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan SmoothStreamBroadcastWorkerThreadExitTimeout {
            get {
                return ((global::System.TimeSpan)(this["SmoothStreamBroadcastWorkerThreadExitTimeout"]));
            }
        }
    }
}
