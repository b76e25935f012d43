using System;
using System.Diagnostics;
using Talmevel.Log.Application;
using Talmevel.Shared;

namespace Talmevel.LoggerLib
{
    using Settings = Talmevel.Shared.Settings;

    /// <summary>
    /// Wrapper for Talmevel Log Application Logger for our (Recorder) own logging needs.
    /// Turn of and on in config file
    ///  <add key="EnableNativeLogging" value="" /> 
    /// Use methods with increasing severity: Verbose, Info, Warning, Error
    /// </summary>
    public static class NativeLogger
    {
        /// <summary>
        /// Attaching a debugger turns logging on even when the setting is off.
        /// </summary>
        private static bool ShouldLog
        {
            get { return Settings.Default.EnableNativeLogging || Debugger.IsAttached; }
        }

        private static void LogInternal(Severity severity, String message, Exception inputException,
            params object[] formatArgs)
        {
            if (ShouldLog)
            {
                try
                {
                    // Logger.Log already catches its own failures, so this catch handles mostly
                    // string.Format errors such as bad placeholders or a null message.
                    Logger.Log(inputException, null, String.Format(message, formatArgs), severity);
                }
                catch (Exception loggingException)
                {
                    // Never allow logging to cause exceptions.
                    try
                    {
                        // The fallback uses a fixed message with no arguments, so it cannot fail
                        // the same way. The inner catch still guards against anything else.
                        Logger.Error(loggingException, "NativeLogger failed to log a message");
                    }
                    catch
                    {
                        // Ignore
                    }
                }
            }
        }

        /// <summary> Used for the most frequent events that are useful for debugging during product development.
        /// A common example is log entry upon entrance or exit of major functions
        /// Not reviewed during normal operation  (e.g. Function #### entered: UploadSession.CompleteUpload) </summary>
        public static void Verbose(String message, params object[] formatArgs)
        {
            // ShouldLog is checked here and again in LogInternal. The early check skips the call
            // when logging is off.
            if (ShouldLog)
            {
                LogInternal(Severity.Notset, message, null, formatArgs);
            }
        }

        /// <summary> Used for information that needs to be captured for auditing or performance monitoring. Not reviewed
        /// during normal operation (e.g. Report successfully completed) </summary>
        public static void Log(String message, Severity sev)
        {
            if (ShouldLog)
            {
                // No format arguments are passed, so the message is still run through
                // string.Format. Literal braces in it will throw and then take the fallback path.
                LogInternal(sev, message, null);
            }
        }

        /// <summary>
        /// Used for non-error information that needs to be captured in logs for production issue triage and debugging.
        /// Useful for dumping values and checkpoint tracing
        /// Reviewed periodically during normal operation
        /// </summary>
        public static void Info(String message, params object[] formatArgs)
        {
            if (ShouldLog)
            {
                LogInternal(Severity.Info, message, null, formatArgs);
            }
        }

        /// <summary>
        /// Used for any unexpected behaviors or unexpected values encountered. These can be handled or non-handled unexpected
        /// conditions
        /// (e.g. Associated folder returned NULL for course id 123) 
        /// Reviewed periodically during normal operation.
        /// </summary>
        public static void Warning(String message, params object[] formatArgs)
        {
            if (ShouldLog)
            {
                LogInternal(Severity.Warning, message, null, formatArgs);
            }
        }

        /// <summary>
        /// Used for fatal errors, job failures. Examples include unhandled exceptions and/or unexpected program flows.
        /// (e.g. Job was resumable when it was expected otherwise)
        /// Reviewed periodically during normal operation.
        /// </summary>
        public static void Error(String message, params object[] formatArgs)
        {
            if (ShouldLog)
            {
                LogInternal(Severity.Error, message, null, formatArgs);
            }
        }


        /// <summary>
        /// Used for fatal errors, job failures. Examples include unhandled exceptions and/or unexpected program flows.
        /// (e.g. Job was resumable when it was expected otherwise)
        /// Reviewed periodically during normal operation.
        /// </summary>
        public static void Error(Exception exception, string message, params object[] formatArgs)
        {
            if (ShouldLog)
            {
                LogInternal(Severity.Error, message, exception, formatArgs);
            }
        }
    }
}
