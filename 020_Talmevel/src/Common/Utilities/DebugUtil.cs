/*
 * Holds debugging helpers: one returns the caller's source file path as filled in by the compiler,
 * and one blocks the current thread until a debugger attaches, a cancellation token fires or a
 * time limit passes. The wait only runs when the named environment variable is exactly "1", and
 * each outcome is written to the console when verbose and logged through ApplicationLogger.
 */
using Talmevel.Log.Application;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Talmevel.Common.Utilities
{
    public static class DebugUtil
    {
        /// <summary>
        /// Ten minutes; callers can pass this as the time limit to WaitForDebuggerAttach.
        /// </summary>
        public static readonly TimeSpan DefaultTimeLimitForDebuggerAttach = new TimeSpan(0, 10, 0);

        /// <summary>
        /// The compiler supplies the caller's file path for the optional parameter, so call this
        /// with no argument.
        /// </summary>
        public static string CallingSourceFile([CallerFilePath] string file = null)
        {
            return file;
        }

        public static void WaitForDebuggerAttach(
            CancellationToken cancellationToken,
            string environmentVariableName,
            TimeSpan timeLimit,
            bool verbose)
        {
            ChkArg.IsNotNullOrWhiteSpace(environmentVariableName, nameof(environmentVariableName));

            bool devEnvironment = false;
            if (environmentVariableName != null)
            {
                var value = Environment.GetEnvironmentVariable(environmentVariableName);
                // Any other value, including an unset variable (null), leaves devEnvironment false
                // and the method returns at once.
                devEnvironment = string.Equals("1", value);
            }

            if (devEnvironment)
            {
                // Keep in mind that DebugLogInfo cannot be used here since the log buffer has not yet been initialized
                if (verbose)
                {
                    Console.WriteLine(EventDefinition.Common_WaitingForDebuggerAttach.Message);
                }

                // Log the result
                ApplicationLogger.LogSafe(EventDefinition.Common_WaitingForDebuggerAttach);

                var stopwatch = new Stopwatch();
                stopwatch.Start();
                while (!Debugger.IsAttached && !cancellationToken.IsCancellationRequested)
                {
                    // Polls every 100 ms: WaitOne returns true as soon as the token is canceled,
                    // otherwise the debugger check and the time limit are rechecked.
                    if (cancellationToken.WaitHandle.WaitOne(100))
                    {
                        if (verbose)
                        {
                            Console.WriteLine(EventDefinition.Common_DebuggerNotAttached_CancellationToken.Message);
                        }

                        // Log the result
                        ApplicationLogger.LogSafe(EventDefinition.Common_DebuggerNotAttached_CancellationToken);
                        return;
                    }
                    else if (stopwatch.Elapsed >= timeLimit)
                    {
                        if (verbose)
                        {
                            Console.WriteLine(EventDefinition.Common_DebuggerNotAttached_TimeLimit.Message);
                        }

                        // Log the result
                        ApplicationLogger.LogSafe(EventDefinition.Common_DebuggerNotAttached_TimeLimit);
                        return;
                    }
                }

                // The loop can also end through its own condition when the token is canceled
                // between polls; then nothing is logged here.
                if (Debugger.IsAttached)
                {
                    if (verbose)
                    {
                        Console.WriteLine(EventDefinition.Common_ResumingOnDebuggerAttach.Message);
                    }

                    // Log the result (this should be the last thing logged before the service resumes otherwise
                    ApplicationLogger.LogSafe(EventDefinition.Common_ResumingOnDebuggerAttach);
                }
            }
        }
    }
}
