using System;
using Talmevel.Settings;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Shared
{
    /// <summary>
    /// Settings of the base library (Talmevel.Shared, LoggerLib) and the parts written with it, read like every settings
    /// class of the program (web.json, OVERRIDE_* variables) and from the legacy app.config section
    /// "Talmevel.Shared.Settings" that other parts' settings also read.
    /// </summary>
    [FromAppConfig("Talmevel.Shared.Settings")]
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// Root of the web application's pages, e.g. "/Talmevel".
        /// </summary>
        public string appRoot { get; private set; } = "/Talmevel";

        /// <summary>
        /// Whether this program runs in the hosted (cloud) service rather than on a deployed server.
        /// </summary>
        public bool IsTalmevelHosted { get; private set; }

        /// <summary>
        /// Key of CryptographyHelpers, base64 of 32 bytes, shared with the server.
        /// </summary>
        public string CryptographyKey { get; private set; } = "";

        /// <summary>
        /// How long to wait for a killed process to exit.
        /// </summary>
        public TimeSpan ProcessKillTimeout { get; private set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// NativeLogger writes only when this is set or a debugger is attached.
        /// </summary>
        public bool EnableNativeLogging { get; private set; }

        /// <summary>
        /// PerformanceTracker writes Windows performance counters (its Setup creates them; that needs administrator
        /// rights).
        /// </summary>
        public bool UsePerformanceCounters { get; private set; }

        /// <summary>
        /// PerformanceTracker logs each tracked call's elapsed time.
        /// </summary>
        public bool LogPerformanceMetrics { get; private set; }

        /// <summary>
        /// How long an idle named-pipe WCF connection stays open (Uri.GetWCFBinding for net.pipe addresses).
        /// </summary>
        public TimeSpan NamedPipeIdleTimeout { get; private set; } = TimeSpan.FromMinutes(10);
    }
}
