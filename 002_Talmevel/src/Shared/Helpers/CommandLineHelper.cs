/*
 * Runs an executable with redirected output and a timeout, and reports the outcome as a
 * RunProcessResult instead of throwing. ProcessExitType says which outcome occurred, and only some
 * fields are filled for each: ExitCode only on Error, UnexpectedError only on UnexpectedError, and
 * the output text only once the process was started and waited on.
 */
using System;
using System.Diagnostics;
using System.Text;
using Talmevel.Common;

namespace Talmevel.Shared.Helpers
{
    public enum ProcessExitType
    {
        UnexpectedError,
        Error,
        Timeout,
        ExecutableNotFound,
        Success
    }

    public class RunProcessResult
    {
        public string StandardOutput { get; set; }
        public string ErrorOutput { get; set; }
        /// <summary>
        /// Stays 0 for Success, Timeout, ExecutableNotFound and UnexpectedError; only the Error
        /// path copies the process exit code.
        /// </summary>
        public int ExitCode { get; set; }
        public Exception UnexpectedError { get; set; }
        public ProcessExitType ExitType { get; set; }
    }

    public static class ProcessHelpers
    {
        /// <summary>
        /// Runs a command line exe
        /// </summary>
        public static RunProcessResult RunCommandLineExe(string exePath, string arguments, TimeSpan timeout, ProcessPriorityClass priority = ProcessPriorityClass.Normal)
        {
            RunProcessResult processResult = new RunProcessResult();
            StringBuilder sbStdout = new StringBuilder();
            StringBuilder sbStderr = new StringBuilder();

            // A missing file returns at once with ExitType ExecutableNotFound and every other
            // field at its default.
            if (!Talmevel.Common.Win32.FileExists(exePath))
            {
                processResult.ExitType = ProcessExitType.ExecutableNotFound;
                return processResult;
            }

            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo
                {
                    FileName             = exePath,
                    Arguments            = arguments,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    CreateNoWindow       = true,
                    UseShellExecute      = false,
                };

                Process p = new Process { StartInfo = processStartInfo };

                // The handlers run on thread-pool threads, hence the locks; the end-of-stream
                // callback has null Data, which AppendLine turns into an empty line.
                DataReceivedEventHandler errorDataReceivedEventHandler =
                    delegate(object sendingProcess, DataReceivedEventArgs errorLine)
                {
                    lock (sbStderr)
                    {
                        sbStderr.AppendLine(errorLine.Data);
                    }
                };

                DataReceivedEventHandler outputDataReceivedEventHandler =
                    delegate(object sendingProcess, DataReceivedEventArgs outputLine)
                {
                    lock (sbStdout)
                    {
                        sbStdout.AppendLine(outputLine.Data);
                    }
                };

                // Reads the content from the errorDataReceived stream asynchronously
                p.ErrorDataReceived += errorDataReceivedEventHandler;

                // Reads the content from the outputDataReceived stream asynchronously
                p.OutputDataReceived += outputDataReceivedEventHandler;

                p.Start();
                p.BeginErrorReadLine();
                p.BeginOutputReadLine();
                // Set only after Start, because a process must be running before its priority
                // class can be changed.
                p.PriorityClass = priority;

                // To avoid deadlocks, always read the output stream before recalling WaitForExit
                bool didExitInTimeout = p.WaitForExit((int)timeout.TotalMilliseconds);     // timeout waiting for exit
                // The timed wait alone can return before the asynchronous readers finish, so the
                // second, untimed wait lets them drain. Example: a 5-second timeout and a process
                // that exits after 2 seconds give didExitInTimeout true and the full output.
                if (didExitInTimeout)
                    p.WaitForExit();    // lets the async readers reach end of stream

                p.CancelErrorRead();
                p.CancelOutputRead();

                lock (sbStdout) {
                    processResult.StandardOutput = sbStdout.ToString();
                }

                lock (sbStderr) {
                    processResult.ErrorOutput = sbStderr.ToString();
                }

                if (didExitInTimeout)
                {

                    if (p.ExitCode == 0)
                        processResult.ExitType = ProcessExitType.Success;
                    else
                    {
                        processResult.ExitType = ProcessExitType.Error;
                        processResult.ExitCode = p.ExitCode;
                    }
                }
                else
                {
                    // On timeout the partial output already read is kept and the process is then
                    // killed; if Kill throws, the catch below turns the result into
                    // UnexpectedError.
                    processResult.ExitType = ProcessExitType.Timeout;
                    p.Kill();
                }
            }
            catch (Exception anException)
            {
                // Any exception, including a failed Start, is captured here rather than thrown.
                processResult.ExitType = ProcessExitType.UnexpectedError;
                processResult.UnexpectedError = anException;
            }

            return processResult;
        }
    }
}
