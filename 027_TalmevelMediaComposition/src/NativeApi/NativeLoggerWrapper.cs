/*
 * Keeps one lazily created wrapper whose constructor configures the native logger, using the
 * NativeLogConfig setting when it is not empty and LoggerConfig's default otherwise.
 */
using Talmevel.Media.Error;
using Talmevel.Media.Logging;
using Talmevel.Settings;
using System;
using System.Runtime.CompilerServices;

namespace Talmevel.Media.Composition.NativeApi
{
    public class NativeLoggerWrapper
    {
        private static Lazy<NativeLoggerWrapper> LazyInstance = new Lazy<NativeLoggerWrapper>(() =>
        {
            return new NativeLoggerWrapper();
        });

        public static NativeLoggerWrapper Instance { get { return LazyInstance.Value; } private set { } }

        public static void InitializeInstance()
        {
            // Reading LazyInstance.Value creates the wrapper on first use only, and later calls
            // reuse the same instance.
            Instance = LazyInstance.Value;
        }

        public NativeLoggerWrapper()
        {
            if (!NativeLogger.Initialized)
            {
                // Passing true leaves an existing configuration in place, and the returned status
                // is not checked here.
                NativeLogger.Initialize(GetLoggingConfiguration(), true);
            }
        }

        /// <summary>
        /// Forwards to NativeLogger.Log, which throws if the logger was never initialized.
        /// </summary>
        public PanErr Log(LogLevel level, string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = -1)
        {
            return NativeLogger.Log(level, message, file, line);
        }

        private string GetLoggingConfiguration()
        {
            if (string.IsNullOrEmpty(SettingsProvider<Properties.Settings>.Default.NativeLogConfig))
            {
                return LoggerConfig.Default().ToJson();
            }
            else
            {
                return SettingsProvider<Properties.Settings>.Default.NativeLogConfig;
            }
        }
    }
}
