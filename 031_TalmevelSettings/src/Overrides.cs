/*
 * The static constructor loads three override sources once per process: a machine-wide JSON file,
 * a JSON file beside the entry assembly, and that assembly's legacy XML .config. It keeps them in
 * static fields that SettingsProvider reads. Each load is tried on its own, and any failures are
 * logged through FallbackLogger and then rethrown together. The class also masks values by key
 * name and renders the JSON and legacy overrides as text for logging.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.Configuration;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Settings
{
    public static class Overrides
    {
        private static string GlobalConfigFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "talmevel");

        private static string GlobalConfigFileName { get; } = "talmevel_global_settings.json";

        public static string GlobalConfigPath => Path.Combine(GlobalConfigFolder, GlobalConfigFileName);

        internal static IConfiguration ConfigOverrides;

        internal static IConfiguration LegacyConfigOverrides;

        internal static IConfiguration GlobalOverrides;

        /// <summary>
        /// Lower-cased key fragments. A key that contains any of them, ignoring case, has its value
        /// masked.
        /// </summary>
        internal static string[] ObfuscateIfMatch;

        internal const int MinimumLengthToUnmaskTail = 8;

        internal const int UnmaskTail = 4;

        static Overrides()
        {
            ObfuscateIfMatch = new string[]
            {
                "Password",
                "ConnectionString",
                "Secret",
                "Key",
                "ZoomV2ApiClientId",
                "ZoomV2AppAuthorizationHeader",
                "QueuePassword"
            }.Select(s => s.ToLower()).ToArray();

            // Failures are collected instead of thrown at once, so all three sources are tried
            // before anything is reported.
            var exceptions = new List<Exception>();
            var (configFolder, configName, appConfigName) = GetConfigPath();
            try
            {
                // The global file is optional. When it is absent, GlobalOverrides stays null, and
                // SettingsProvider skips null sources.
                if (File.Exists(Path.Combine(GlobalConfigFolder, GlobalConfigFileName)))
                {
                    GlobalOverrides = LoadConfig(GlobalConfigFolder, GlobalConfigFileName);
                }
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }
            try
            {
                ConfigOverrides = LoadConfig(configFolder, configName);
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }
            try
            {
                LegacyConfigOverrides = LoadLegacyConfig(configFolder, appConfigName);
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            if (exceptions.Count > 0)
            {
                var aggregateException = new AggregateException(exceptions);

                FallbackLogger.LogFatalError(aggregateException);

                // A throw from a static constructor makes this use and every later use of
                // Overrides fail with a TypeInitializationException.
                throw aggregateException;
            }
        }

        internal static string ObfuscateConfigValue(string key, string value)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                return value ?? "<null>";
            }

            // Key "DbPassword" with value "abcdefghij" gives "******ghij". A matching value under
            // 8 characters, such as "abc", becomes eight asterisks, which hides its length too. A
            // null or empty key or value skips masking, and null is shown as "<null>".
            if (ObfuscateIfMatch.Any((string pattern) => key.ToLower().Contains(pattern)))
            {
                if (value.Length < MinimumLengthToUnmaskTail)
                {
                    return "".PadLeft(MinimumLengthToUnmaskTail, '*');
                }
                return value.Substring(value.Length - UnmaskTail, UnmaskTail).PadLeft(value.Length, '*');
            }

            return value;
        }

        private static (string configFolder, string configName, string appConfigName) GetConfigPath()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                var assemblyName = entryAssembly.GetName().Name;
                // For entry assembly "Foo", this gives the assembly's folder with Foo.json and
                // Foo.exe.config. Without an entry assembly, the base directory with web.json and
                // Web.config is used.
                return (Path.GetDirectoryName(entryAssembly.Location), $"{assemblyName}.json", $"{assemblyName}.exe.config");
            }
            else
            {
                return (AppDomain.CurrentDomain.BaseDirectory, "web.json", "Web.config");
            }
        }

        internal static IConfiguration LoadConfig(string configPath)
        {
            return LoadConfig(Path.GetDirectoryName(configPath), Path.GetFileName(configPath));
        }

        internal static IConfiguration LoadConfig(string location, string filename)
        {
            // A missing JSON file yields an empty source. Environment variables prefixed OVERRIDE_
            // are added after it and so win. The prefix is stripped and a double underscore
            // becomes a colon, so OVERRIDE_MyNs__Port sets MyNs:Port.
            return new ConfigurationBuilder()
                .SetBasePath(location)
                .AddJsonFile(filename, optional: true)
                .AddEnvironmentVariables(prefix: "OVERRIDE_")
                .Build();
        }

        internal static IConfiguration LoadLegacyConfig(string location, string filename)
        {
            // The XML is read through the cleaning provider and reloaded when the file changes.
            // TopLevelConfig then exposes the assembly sections.
            return new TopLevelConfig(new ConfigurationBuilder()
                .SetBasePath(location)
                .AddXmlFile(new AppConfigCleanerFileProvider(location), filename, optional: true, reloadOnChange: true)
                .Build());
        }

        public static (string requiredConfigs, string legacyConfigs) GetAllOverridesForLogging()
        {
            var requiredConfigsBuilder = new StringBuilder();
            // Walks each top-level section, then each of its children, then every entry at or
            // below that child. It writes one "path = value" line per entry, with values masked by
            // key.
            foreach (var keyValuePair in ConfigOverrides.GetChildren().SelectMany(asm => asm.GetChildren()).SelectMany(conf => conf.AsEnumerable()))
            {
                requiredConfigsBuilder.AppendLine(keyValuePair.Key + " = " + ObfuscateConfigValue(keyValuePair.Key, keyValuePair.Value));
            }
            var legacyConfigsBuilder = new StringBuilder();
            // Here the levels are assembly section, then setting, so each line reads
            // "Assembly:Setting = value".
            foreach (var keyValuePair in LegacyConfigOverrides.GetChildren().SelectMany(asm => asm.GetChildren()).SelectMany(conf => conf.AsEnumerable()))
            {
                legacyConfigsBuilder.AppendLine(keyValuePair.Key + " = " + ObfuscateConfigValue(keyValuePair.Key, keyValuePair.Value));
            }
            return (requiredConfigsBuilder.ToString(), legacyConfigsBuilder.ToString());
        }
    }
}
