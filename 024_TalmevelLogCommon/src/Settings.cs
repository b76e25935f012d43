using System;
using System.IO;
using System.Reflection;
using Talmevel.Settings;
using Serilog.Events;
namespace Talmevel.Log.Common
{
    /// <summary>
    /// Talmevel logging-related required and optional settings.
    /// </summary>
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// Default format for messages written to application log
        /// </summary>
        public string WindowsApplicationLogFormat { get; private set; } =
            "Timestamp: {UtcTimestamp:yyyy-MM-dd HH:mm:ss}{NewLine}Message: {Message}" +
            "{NewLine}EventId: {EventId}" +
            "{NewLine}Severity: {Level}" +
            "{NewLine}Machine: {MachineName}" +
            "{NewLine}Process Id: {ProcessId}" +
            "{NewLine}Process Name: {RunningAssemblyName}" +
            "{NewLine}Process Location: {RunningAssemblyLocation}" +
            "{NewLine}Process Version: {RunningAssemblyVersion}" +
            "{NewLine}Thread Id: {ThreadId}" +
            "{NewLine}Thread Name: {ThreadName}" +
            "{NewLine}User: {EnvironmentUserName}" +
            "{NewLine}Exception: {Exception}";

        /// <summary>
        /// Log format for Console
        /// </summary>
        public string ConsoleApplicationLogFormat { get; private set; } =
            "[Severity: {Level}, EventId: {EventId}]" +
            "{NewLine}Message: {Message}" +
            "{NewLine}{Exception}" +
            "{NewLine}";


        /// <summary>
        /// Not read by the shown configuration code; each sink configuration carries its own level.
        /// </summary>
        public LogEventLevel ApplicationLogLevel { get;  private set; } = LogEventLevel.Warning;

        /// <summary>
        /// Default format for messages written to application log
        /// </summary>
        public string LinuxApplicationLogFormat { get; private set; }

        /// <summary>
        /// Default source for messages written to application log
        /// </summary>
        public string ApplicationLogSource { get; private set; }

        /// <summary>
        /// Default location of the application log file on Linux
        /// </summary>
        public string LinuxApplicationLogLocation { get; private set; } =
            "/var/log/talmevel/application.log";

        /// <summary>
        /// Maximum size to allow for a single log file before "rolling" to a new log file
        /// </summary>
        public long? RollingFileSize { get; private set; } = 512 * 1024 * 1024;

        /// <summary>
        /// Maximum number of log files to keep when logs are "rolling"
        /// </summary>
        public int? RollingFileCount { get; private set; } = 3;

        /// <summary>
        /// The source name comes from the entry assembly's file name, so different executables log
        /// under different sources.
        /// </summary>
        public Settings() : base()
        {
            // GetEntryAssembly can be null when hosted from unmanaged code, and Location can be
            // empty for single-file or in-memory loads.
            var assemblyLocation = Assembly.GetEntryAssembly()?.Location;
            // Example: "C:\app\My Service.exe" gives "My-Service"; with no location the fallback
            // "Talmevel" is used.
            this.ApplicationLogSource = String.IsNullOrWhiteSpace(assemblyLocation)
                ? "Talmevel"
                : Path.GetFileNameWithoutExtension(assemblyLocation).Replace(' ', '-');
        }
    }
}
