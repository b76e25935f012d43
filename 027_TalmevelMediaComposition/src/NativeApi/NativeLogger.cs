/*
 * Wraps the native logger: Initialize sends a JSON configuration to the native side once or again
 * on demand, and Log forwards a message with the caller's file and line. A shared lock serializes
 * initialization, and the Initialized flag gates logging, so Initialize has to run before the
 * first Log.
 */
using Talmevel.Platform;
using System.Runtime.InteropServices;
using Talmevel.Media.Error;
using Talmevel.Common;
using System;
using Newtonsoft.Json;
using Talmevel.Media.Logging;
using System.Runtime.CompilerServices;

namespace Talmevel.Media.Composition.NativeApi
{
    /// <summary>
    /// Provides interface into the native media composition integration
    /// </summary>
    public class NativeLogger
    {
        /// <summary>
        /// Set only inside the lock in Initialize, and read without the lock by Log and
        /// NativeLoggerWrapper.
        /// </summary>
        public static bool Initialized { get; private set; } = false;

        #region DLL Imports

        /// <summary>
        /// LogLevel is marshaled as a 4-byte integer, and the message and file as null-terminated
        /// narrow strings.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoggerLog")]
        private static extern PanErr LogW([MarshalAs(UnmanagedType.I4)] LogLevel level, [In, MarshalAs(UnmanagedType.LPStr)] String message, [In, MarshalAs(UnmanagedType.LPStr)] String file, int line = -1);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoggerLog")]
        private static extern PanErr LogL([MarshalAs(UnmanagedType.I4)] LogLevel level, [In, MarshalAs(UnmanagedType.LPStr)] String message, [In, MarshalAs(UnmanagedType.LPStr)] String file, int line = -1);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoggerInitialize")]
        private static extern PanErr InitializeW([In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "LoggerInitialize")]
        private static extern PanErr InitializeL([In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        #endregion

        private static readonly object mutex = new object();

        public static PanErr Initialize(string loggerConfigJson, bool onlyIfNotInitialized)
        {
            ChkArg.IsNotNullOrWhiteSpace(loggerConfigJson, nameof(loggerConfigJson));
            var retVal = PanErr.Success;

            // Holding the lock makes the check of Initialized and the native call one step, so two
            // threads passing onlyIfNotInitialized true cannot both configure the logger.
            lock (mutex)
            {
                // With onlyIfNotInitialized true, a second call skips the native call and returns
                // Success; with false the configuration is sent again, replacing the earlier one.
                if (!Initialized || !onlyIfNotInitialized)
                {
                    if (PlatformUtil.IsWindows)
                    {
                        retVal = InitializeW(loggerConfigJson);
                    }
                    else
                    {
                        retVal = InitializeL(loggerConfigJson);
                    }
                }

                // The flag becomes true even when the native call returned an error, so the
                // returned PanErr is the only sign of failure.
                Initialized = true;
            }
            return retVal;
        }

        public static PanErr Initialize(LoggerConfig loggerConfig, bool onlyIfNotInitialized)
        {
            ChkArg.IsNotNull(loggerConfig, nameof(loggerConfig));
            var retVal = PanErr.Success;

            lock (mutex)
            {
                if (!Initialized || !onlyIfNotInitialized)
                {
                    // The string overload takes the same lock again; C# lock is re-entrant on one
                    // thread, so this call does not block.
                    retVal = Initialize(JsonConvert.SerializeObject(loggerConfig), onlyIfNotInitialized);
                }
            }

            return retVal;
        }

        /// <summary>
        /// CallerFilePath and CallerLineNumber let the compiler fill file and line from the call
        /// site, so callers normally pass only level and message; an uninitialized logger makes
        /// this throw.
        /// </summary>
        public static PanErr Log(LogLevel level, string message, [CallerFilePath] string file = "", [CallerLineNumber] int line = -1)
        {
            if (!Initialized)
            {
                throw new InvalidOperationException("The native logger is not initialized.");
            }
            if (PlatformUtil.IsWindows)
            {
                return LogW(level, message, file, line);
            }
            else
            {
                return LogL(level, message, file, line);
            }
        }
    }
}
