using System;
using System.Diagnostics;
using System.Text;

namespace Talmevel.Platform
{
    /// <summary>Utility methods for launching external processes</summary>
    public static class ProcessUtil
    {
        /// <summary>
        /// Executes the given process using the given arguments and waits for it to finish or be killed
        /// </summary>
        /// <param name="executableFile">Path to the executable program to run</param>
        /// <param name="arguments">Arguments to the executable program</param>
        public static ProcessResult Execute(string executableFile, string arguments)
        {
            // With no time limit this waits until the process exits on its own, however long that
            // takes.
            return Execute(executableFile, arguments, null);
        }

        /// <summary>
        /// Executes the given process using the given arguments and waits for it to finish or be killed
        /// </summary>
        /// <param name="executableFile">Path to the executable program to run</param>
        /// <param name="arguments">Arguments to the executable program</param>
        /// <param name="msecTimeLimit">Amount of time (in milliseconds) to wait for the process to finish</param>
        public static ProcessResult Execute(string executableFile, string arguments, int? msecTimeLimit)
        {
            // Set up string builders to hold stdout/stderr
            StringBuilder stdout = new StringBuilder();
            // Output events arrive on pool threads, and stdout and stderr can fire concurrently,
            // so each builder is locked while it is appended to.
            StringBuilder stderr = new StringBuilder();

            // Execute our internal helper function with appropriate handlers
            // for accumulating stdout/stderr into the appropriate string builders
            ProcessResult result = ProcessUtil.Execute(executableFile, arguments, msecTimeLimit,
                (sender, args) => { lock (stdout) stdout.AppendLine(args.Data ?? string.Empty); },
                (sender, args) => { lock (stderr) stderr.AppendLine(args.Data ?? string.Empty); });

            // Attach the stdout/stderr we've accumulated into the string builders to the result
            lock (stdout) result.Output = stdout.ToString();
            // Read only after Execute returns, when the unbounded WaitForExit has drained both
            // streams; on a timeout the text may be partial.
            lock (stderr) result.Error = stderr.ToString();
            return result;
        }

        /// <summary>
        /// Executes the given process using the given arguments and waits for it to finish or be killed
        /// </summary>
        /// <param name="executableFile">Path to the executable program to run</param>
        /// <param name="arguments">Arguments to the executable program</param>
        /// <param name="msecTimeLimit">Amount of time (in milliseconds) to wait for the process to finish. null for no wait limit</param>
        /// <param name="stdoutHandler">Event handler called when the process writes to stdout</param>
        /// <param name="stderrHandler">Event handler called when the process writes to stderr</param>
        public static ProcessResult Execute(string executableFile, string arguments, int? msecTimeLimit,
                                                DataReceivedEventHandler stdoutHandler, DataReceivedEventHandler stderrHandler)
        {
            // Type and ExitCode keep their defaults if Start throws, because the exception still
            // propagates after the finally block runs.
            ProcessResult result = new ProcessResult();
            using (Process process = new Process())
            {
                // Redirection and asynchronous reading both require UseShellExecute to be false.
                process.StartInfo.Arguments = arguments;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = executableFile;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.UseShellExecute = false;
                // Handlers must be attached before BeginOutputReadLine, or early lines can be
                // lost.
                process.OutputDataReceived += stdoutHandler;
                process.ErrorDataReceived += stderrHandler;

                try
                {
                    // Attempt to start the process
                    process.Start();
                    // Both streams are read asynchronously so that a full pipe buffer cannot block
                    // the child while we wait.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // If we're waiting with a timeout, then do that
                    if (msecTimeLimit != null)
                    {
                        // Wait for the whole process to finish
                        if (!process.WaitForExit((int)msecTimeLimit))
                        {
                            // Kill the process if it hasn't done so in time and return
                            process.Kill();
                            // After Kill, ExitCode is not read and keeps its default, so callers
                            // should check Type first.
                            result.Type = ProcessResultType.TimedOut;
                            return result;
                        }

                        // Any nonzero exit code counts as KilledOrCrashed, even a normal error
                        // exit reported by the tool.
                        result.Type = (process.ExitCode == 0 ? ProcessResultType.Success : ProcessResultType.KilledOrCrashed);

                        // Wait again without a limit so that the redirected output is fully read
                        process.WaitForExit();
                        // The timed WaitForExit can return before the async readers have delivered
                        // their last lines; this second call waits for them.
                        result.ExitCode = process.ExitCode;
                    }
                    else
                    {
                        // Wait for the whole process to finish
                        process.WaitForExit();

                        // The untimed WaitForExit already waits for the redirected streams to
                        // reach end of file.
                        result.Type = (process.ExitCode == 0 ? ProcessResultType.Success : ProcessResultType.KilledOrCrashed);
                        result.ExitCode = process.ExitCode;
                    }
                }
                finally
                {
                    // Captured in finally so the caller can see the command line even when an
                    // exception escapes.
                    result.ProcessStartInfo = process.StartInfo;
                    process.Close();
                }
            }
            return result;
        }
    }
}
