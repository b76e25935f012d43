/*
 * Top-level logger settings: one console appender plus a list of folder appenders, with factory
 * methods for production and unit-test defaults and JSON round-tripping through Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Talmevel.Platform;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Talmevel.Media.Logging
{
    public class LoggerConfig
    {
        /// <summary>
        /// Omits null fields and indents the output, so an unset CategoryLevelsGstreamer or
        /// LogFolder is left out of ToJson.
        /// </summary>
        public static readonly JsonSerializerSettings PrettyJsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented
        };

        public new AppenderConfig Console;

        public List<FolderConfig> Folders;

        public static LoggerConfig Default()
        {
            // Reads the OS and the current process name, then builds the config through the
            // overload below.
            bool isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
            string applicationName = Process.GetCurrentProcess().ProcessName;

            return Default(isWindows, applicationName);
        }

        public static LoggerConfig Default(bool isWindows, string applicationName)
        {
            var config = new LoggerConfig()
            {
                Console = AppenderConfig.Default()
            };

            FolderConfig fileLogger = FolderConfig.Default();
            config.Folders = new List<FolderConfig> { fileLogger };

            // On Windows logs go under ProgramData and elsewhere under /var/log; both paths
            // include the application name, so differently named processes use separate folders.
            if (isWindows)
            {
                fileLogger.LogFolder = $"C:/ProgramData/Talmevel/{applicationName}/log/native";
            }
            else
            {
                fileLogger.LogFolder = $"/var/log/talmevel/{applicationName}/native";
            }

            return config;
        }

        public static LoggerConfig UnitTest(string innerLogFolderPath)
        {
            LoggerConfig config = new LoggerConfig
            {
                Console = AppenderConfig.Default()
            };

            FolderConfig fileLogger = FolderConfig.Default();
            config.Folders = new List<FolderConfig> { fileLogger };

            // Logs go to a test-scratch folder next to the running assembly; a non-null
            // innerLogFolderPath adds a subfolder below it.
            fileLogger.LogFolder = Path.Combine(FileUtil.AssemblyFolder, "test-scratch");

            if (innerLogFolderPath != null)
            {
                fileLogger.LogFolder = Path.Combine(fileLogger.LogFolder, innerLogFolderPath);
            }

            return config;
        }

        public static LoggerConfig FromJson(string jsonObject)
        {
            // Fields absent from the JSON keep their initializers, so a missing Console or Folders
            // section comes back null rather than as a default.
            return JsonConvert.DeserializeObject<LoggerConfig>(jsonObject);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, PrettyJsonSerializerSettings);
        }
    }
}
