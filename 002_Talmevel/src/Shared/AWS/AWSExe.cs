/*
 * Runs the AWS command-line tool as a child process and uses it to write credentials and the
 * region into one profile. Configure takes a machine-wide named mutex so that callers in different
 * processes never interleave their settings writes, then issues up to three configure set calls
 * through Execute. Execute pins the profile, locates aws.exe on PATH, captures both output streams
 * and throws with the captured text when the exit code is nonzero, wiping any listed strings from
 * that text first. QuoteArgument escapes a value so the tool receives it as a single argument.
 */
using System;
using System.Diagnostics;
using System.Text;
using Talmevel.Common.Helpers;
using static Talmevel.Shared.Win32Framework;
using ComputeEnvironment = Talmevel.Cloud.Common.ComputeEnvironment;
using System.Threading;
using Talmevel.Log.Application;
using System.Collections.Generic;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Shared.AWS
{
    /// <summary>
    /// Wraps the AWS command-line tool, always under the "talmevel" profile.
    /// </summary>
    public class AWSExe
    {
        /// <summary>
        /// Named mutex with a Global name, shared by every process that loads this class; Configure
        /// holds it across its whole sequence of configure calls.
        /// </summary>
        private static Mutex configureMutex;

        private static TimeSpan configureMutexTimeout;

        /// <summary>
        /// Runs once per process before first use and opens the existing named mutex or creates it
        /// unowned (initialOwner false), so building it never blocks.
        /// </summary>
        static AWSExe()
        {
            //using a high timeout due to potentially long running KMS config processes
            configureMutexTimeout = TimeSpan.FromSeconds(300.0d);
            bool createdNewMutex;
            AWSExe.configureMutex = new Mutex(false, @"Global\TalmevelSharedLib_AWSExeConfigure", out createdNewMutex, SecurityWrappers.PublicMutexSecurity);
        }

        /// <summary>
        /// The region from ComputeEnvironment.InstanceMetadata is written on every call, while the
        /// keys are written only when both are non-empty, so null or empty keys update just the
        /// region.
        /// </summary>
        public static void Configure(string awsAccessKey, string awsSecretAccessKey)
        {
            bool mutexAcquired = false;
            try
            {
                // WaitOne returns false after 300 seconds without ownership, which leads to the
                // logged timeout exception below.
                mutexAcquired = AWSExe.configureMutex.WaitOne(AWSExe.configureMutexTimeout);
            }
            catch (AbandonedMutexException ex)
            {
                // An abandoned mutex still passes ownership to this thread, so the work goes ahead
                // and only a log entry records it.
                mutexAcquired = true;
                Logger.LogSafe(EventDefinition.Amazon_Aws_Exe_GlobalMutexWasAbandoned, ex);
            }

            if (!mutexAcquired)
            {
                Logger.Log(EventDefinition.Amazon_Aws_Exe_TimedOutWaitingForMutex);
                throw EventDefinition.Amazon_Aws_Exe_TimedOutWaitingForMutex.ToException();
            }

            try
            {
                if (!string.IsNullOrEmpty(awsAccessKey) && !string.IsNullOrEmpty(awsSecretAccessKey))
                {
                    Execute(String.Format("configure set aws_access_key_id {0}", QuoteArgument(awsAccessKey)));
                    // The secret is passed as a blacklist string so that, if this call fails,
                    // Execute removes it from the exception text built from the tool's output.
                    Execute(String.Format("configure set aws_secret_access_key {0}", QuoteArgument(awsSecretAccessKey)), new List<string> { awsSecretAccessKey });
                }
                Execute(String.Format("configure set region {0}", ComputeEnvironment.InstanceMetadata.Region));
            }
            finally
            {
                // Reached only after ownership was acquired, since a timeout throws before this
                // try block is entered.
                AWSExe.configureMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Blocks until the child exits and returns normally only on exit code 0; blacklistStrings
        /// may be null and is used only on the failure path.
        /// </summary>
        public static void Execute(string arguments, IEnumerable<string> blacklistStrings = null)
        {
            // Every command, including the configure set calls above, runs against the talmevel
            // profile, so those calls write into that profile.
            arguments += " --profile talmevel";

            // A missing aws.exe is logged with the PATH value and thrown before any process is
            // created.
            string aws = Talmevel.Common.Win32.FindFileInEnvironmentPaths("aws.exe");
            if (aws == null)
            {
                var pathVar = Environment.GetEnvironmentVariable("PATH");
                Logger.LogSafe(EventDefinition.Amazon_Aws_Exe_NotFound, pathVar);
                throw EventDefinition.Amazon_Aws_Exe_NotFound.ToException(pathVar);
            }

            // Redirecting the output streams requires UseShellExecute to be false.
            var startInfo = new System.Diagnostics.ProcessStartInfo(aws, arguments)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            };

            int exitCode = 0;
            // Lines arrive on thread-pool callbacks, and the last callback for each stream carries
            // null Data to mark the end, so each list can end with a null entry.
            var processErrors = new List<string>();
            var processOutputs = new List<string>();

            try
            {
                using (var process = new System.Diagnostics.Process())
                {
                    process.StartInfo = startInfo;
                    process.ErrorDataReceived +=
                        delegate (object sendingProcess, DataReceivedEventArgs errorLine) {
                            processErrors.Add(errorLine.Data);
                        };
                    process.OutputDataReceived +=
                        delegate (object sendingProcess, DataReceivedEventArgs outputLine) {
                            processOutputs.Add(outputLine.Data);
                        };

                    if (!process.Start())
                    {
                        throw new Exception("Could not start AWS process.");
                    }

                    // these need to be here even though we won't have any std output ( as of today), because
                    // if they aren't called and a process has std output, then WaitForExit() will hang for the
                    // life of your process!
                    process.BeginErrorReadLine();
                    process.BeginOutputReadLine();

                    // The untimed WaitForExit also waits for the asynchronous readers to drain, so
                    // both lists are complete before the reads are cancelled.
                    process.WaitForExit();

                    process.CancelErrorRead();
                    process.CancelOutputRead();

                    exitCode = process.ExitCode;
                }
            }
            catch(Exception ex)
            {
                // Start failures and other process errors are logged with the message only and
                // rethrown unchanged; nonzero exit codes are handled after this block instead.
                Logger.Log(EventDefinition.Amazon_Aws_Exe_S3_ProcessException, ex.Message);
                throw;
            }

            // Example: exit code 255 with one stderr line yields a message with the code, the
            // Error Output lines, then the Standard Output lines, with blacklisted strings wiped.
            if (exitCode != 0)
            {
                var sb = new StringBuilder();
                sb.AppendFormat("AWS process failed with error code: {0}", exitCode);
                sb.AppendLine("Error Output:");
                foreach (var error in processErrors)
                {
                    sb.AppendLine(error);
                }
                sb.AppendLine("Standard Output:");
                foreach (var output in processOutputs)
                {
                    sb.AppendLine(output);
                }
                throw new Exception(StringHelpers.WipeBlacklistStrings(sb.ToString(), blacklistStrings));
            }
        }

        /// <summary>
        /// Quotes a value for a Windows command line so it parses back as one argument: backslashes
        /// stay literal unless they precede a quote or the closing quote, where they are doubled.
        /// Null and empty input both give a bare pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }

            var sb = new StringBuilder("\"");
            int backslashes = 0;
            // backslashes counts a pending run of backslashes, written out only once the next
            // character shows whether they need doubling.
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (ch == '"')
                {
                    // Example: for the input a, backslash, quote, b, the one pending backslash
                    // becomes 2*1+1 = 3 backslashes, and the quote follows.
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(ch);
            }
            // Trailing backslashes are doubled so the closing quote is not escaped; a value ending
            // in one backslash ends with two backslashes and then the quote.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
    }
}
