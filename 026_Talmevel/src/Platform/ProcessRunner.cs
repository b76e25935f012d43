using Talmevel.Common;
using Talmevel.Log.Application;
using System;
using System.IO;
using System.Threading;
using System.Timers;

namespace Talmevel.Platform
{
  /// <summary>
  /// Runs a process with an optional time limit and grace period, supports term and kill
  /// cancellation, and captures or intercepts each output stream.
  /// </summary>
  public class ProcessRunner
  {
    public System.Diagnostics.DataReceivedEventHandler InterceptorStderr { get; protected set; }
    public System.Diagnostics.DataReceivedEventHandler InterceptorStdout { get; protected set; }
    public CancellationToken KillToken { get; protected set; }
    public string RedactArguments { get; protected set; }
    public CancellationToken TermToken { get; protected set; }
    public bool ThrowIfCancelled { get; protected set; }
    public bool ThrowIfTimedOut { get; protected set; }
    public TimeSpan? TimeLimit { get; protected set; }
    public TimeSpan? TimeLimitGracePeriod { get; protected set; }

    public ProcessRunner(TimeSpan? timeLimit, TimeSpan? timeLimitGracePeriod,
      CancellationToken termToken, CancellationToken killToken,
      bool throwIfCancelled = true, bool throwIfTimedOut = true,
      System.Diagnostics.DataReceivedEventHandler interceptorStdout = null, System.Diagnostics.DataReceivedEventHandler interceptorStderr = null,
      string redactArguments = null)
    {
      ChkArg.IsTrue(!timeLimit.HasValue || timeLimit.Value > TimeSpan.Zero, "If specified, {0} must be positive.", nameof(timeLimit));
      ChkArg.IsTrue(!timeLimitGracePeriod.HasValue || timeLimitGracePeriod.Value > TimeSpan.Zero, "If specified, {0} must be positive.", nameof(timeLimitGracePeriod));

      // A grace period only measures time after TimeLimit, so it needs one.
      ChkArg.IsFalse(timeLimitGracePeriod.HasValue && !timeLimit.HasValue, "If {0} is specified, {1} must also be specified.", nameof(timeLimitGracePeriod), nameof(timeLimit));

      TimeLimit = timeLimit;
      TimeLimitGracePeriod = timeLimitGracePeriod;
      TermToken = termToken;
      KillToken = killToken;
      ThrowIfCancelled = throwIfCancelled;
      ThrowIfTimedOut = throwIfTimedOut;
      InterceptorStderr = interceptorStderr;
      InterceptorStdout = interceptorStdout;
      RedactArguments = redactArguments;
    }

    /// <summary>
    /// The short form the ffmpeg callers use: a time limit with no grace period (none: no limit), a token that kills the
    /// process, and optional handlers that take the output instead of capturing it.
    /// </summary>
    public ProcessRunner(TimeSpan? timeout = null, CancellationToken cancellationToken = default,
      System.Diagnostics.DataReceivedEventHandler stdoutHandler = null, System.Diagnostics.DataReceivedEventHandler stderrHandler = null)
      : this(timeout, null, CancellationToken.None, cancellationToken, interceptorStdout: stdoutHandler, interceptorStderr: stderrHandler)
    {
    }

    /// <summary>
    /// The short form with the stderr handler named processDataStdErr.
    /// </summary>
    public ProcessRunner(TimeSpan? timeout, CancellationToken cancellationToken, System.Diagnostics.DataReceivedEventHandler processDataStdErr)
      : this(timeout, cancellationToken, stderrHandler: processDataStdErr)
    {
    }

    /// <summary>
    /// Run a new process.
    /// </summary>
    /// <param name="executableFile">
    /// Absolute path to the file being executed.
    /// </param>
    /// <param name="arguments">
    /// Arguments passed to the process. Will be passed into the process directly, so make sure to escape appropriately.
    /// </param>
    /// <returns>
    /// Result of the process.
    /// </returns>
    public ProcessResult Run(string executableFile, string arguments)
    {
      return this.Run(executableFile, arguments, null);
    }

    private static readonly TimeSpan stdoutCloseTimeLimit = new TimeSpan(0, 2, 0);

    /// <summary>
    /// Run a new process.
    /// </summary>
    /// <param name="executableFile">
    /// Absolute path to the file being executed.
    /// </param>
    /// <param name="arguments">
    /// Arguments passed to the process. Will be passed into the process directly, so make sure to escape appropriately.
    /// </param>
    /// <param name="workingFolder">
    /// Optional directory in which to run the process.
    /// </param>
    /// <returns>
    /// Result of the process.
    /// </returns>
    public ProcessResult Run(string executableFile, string arguments, string workingFolder)
    {
      // This is checked up front so a missing folder gives a clear error instead of a failure from
      // Start.
      if (workingFolder != null && !Directory.Exists(workingFolder))
      {
        throw new DirectoryNotFoundException("The specified working folder does not exist: " + workingFolder);
      }

      OutputPipeMonitor stdoutHandler = null; 
      OutputPipeMonitor stderrHandler = null;

      OutputPipeStringBuilder outputPipeStringBuilder = null;
      OutputPipeStringBuilder errorPipeStringBuilder = null;

      ProcessResult result = new ProcessResult() { Type = ProcessResultType.Unknown };

      // Everything added to the stack is disposed when the block ends, including the process, the
      // timers and the monitors.
      using (var disposalStack = new DisposalStack())
      {
        // Text is captured only when there is no interceptor; otherwise the result's Output stays
        // null.
        if (InterceptorStdout == null)
        {
          outputPipeStringBuilder = disposalStack.Add(new OutputPipeStringBuilder());
          stdoutHandler = outputPipeStringBuilder;
        }
        else
        {
          stdoutHandler = disposalStack.Add(new OutputPipeMonitor(InterceptorStdout));
        }

        if (InterceptorStderr == null)
        {
          errorPipeStringBuilder = disposalStack.Add(new OutputPipeStringBuilder());
          stderrHandler = errorPipeStringBuilder;
        }
        else
        {
          stderrHandler = disposalStack.Add(new OutputPipeMonitor(InterceptorStderr));
        }

        var termSource = disposalStack.Add(new CancellationTokenSource());
        var killSource = disposalStack.Add(new CancellationTokenSource());

        var exitHandle = disposalStack.Add(new EventWaitHandle(false, EventResetMode.ManualReset));

        System.Timers.Timer termTimer = null; System.Timers.Timer killTimer = null;
        if (TimeLimit.HasValue)
        {
          if (TimeLimitGracePeriod.HasValue)
          {
            termTimer = disposalStack.Add(new System.Timers.Timer());
            // Timer intervals are capped at Int32.MaxValue ms (about 24.8 days). For example, a 10
            // s limit with a 5 s grace gives term at 10000 ms and kill at 15000 ms.
            termTimer.Interval = Math.Min(Int32.MaxValue, TimeLimit.Value.TotalMilliseconds);
            termTimer.AutoReset = false;
            termTimer.Elapsed += (object sender, ElapsedEventArgs args) => { termSource.Cancel(); };

            killTimer = disposalStack.Add(new System.Timers.Timer());
            killTimer.Interval = Math.Min(Int32.MaxValue, (TimeLimit + TimeLimitGracePeriod).Value.TotalMilliseconds);
            killTimer.AutoReset = false;
            killTimer.Elapsed += (object sender, ElapsedEventArgs args) => { killSource.Cancel(); };
          }
          else
          {
            // Without a grace period there is no polite request; the process is killed as soon as
            // the limit passes.
            killTimer = disposalStack.Add(new System.Timers.Timer());
            killTimer.Interval = Math.Min(Int32.MaxValue, TimeLimit.Value.TotalMilliseconds);
            killTimer.AutoReset = false;
            killTimer.Elapsed += (object sender, ElapsedEventArgs args) => { killSource.Cancel(); };
          }
        }

        var stdoutTimeLimit = disposalStack.Add(new CancellationTokenSource());
        var stderrTimeLimit = disposalStack.Add(new CancellationTokenSource());

        var process = disposalStack.Add(new System.Diagnostics.Process());
        process.StartInfo.Arguments = PlatformArguments(arguments);
        process.StartInfo.CreateNoWindow = true;
        process.StartInfo.FileName = executableFile;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.RedirectStandardOutput = true;

        // Note: "You cannot redirect the error stream of a process that is executed in a window with the System.Diagnostics.ProcessStartInfo.UseShellExecute property set to true. You must set UseShellExecute to false."
        //   http://msdn.microsoft.com/en-us/library/system.diagnostics.processstartinfo.redirectstandarderror

        if (workingFolder != null)
        {
          process.StartInfo.WorkingDirectory = workingFolder;
        }

        // Redirecting the output streams requires UseShellExecute to be false.
        process.StartInfo.UseShellExecute = false;

        process.OutputDataReceived += stdoutHandler.OnDataReceived;
        process.ErrorDataReceived += stderrHandler.OnDataReceived;

        process.EnableRaisingEvents = true;
        process.Exited += (object sender, EventArgs args) => { exitHandle.Set(); };

        // The indexes in this array are used directly below: 0 exit, 1 and 2 caller term and kill,
        // 3 and 4 timer term and kill, 5 and 6 pipes closed, 7 and 8 pipe deadlines.
        var waits = new WaitHandle[]
        {
          exitHandle, TermToken.WaitHandle, KillToken.WaitHandle, 
          termSource.Token.WaitHandle, killSource.Token.WaitHandle, 
          stdoutHandler.PipeClosed, stderrHandler.PipeClosed,
          stdoutTimeLimit.Token.WaitHandle, stderrTimeLimit.Token.WaitHandle
        };

        // This event is never set, so putting it in a handled slot stops WaitAny from returning
        // that slot again.
        ManualResetEvent caughtEvent = new ManualResetEvent(false);

        try
        {
          process.Start();

          // You must call `WaitForExit', `BeginOutputReadLine', or `BeginErrorReadLine'. Since `process.EnableRaisingEvents'
          // is true, if we don't we get:
          //   System.InvalidOperationException: StandardError has not been redirected to asynchronous event handling using BeginErrorReadLine().
          process.BeginOutputReadLine();
          // Both streams must start async reading before the wait loop, or the pipe-closed events
          // never fire.
          process.BeginErrorReadLine();

          // Data received events are not guaranteed to be sent in-order relative to _Exited_. To work around the situation,
          // make the process declare victory the moment data is no longer being received, allowing a two-minute grace period
          // up until the point the out and err streams are both closed.

          if (termTimer != null) termTimer.Enabled = true;
          if (killTimer != null) killTimer.Enabled = true;

          bool[] caught = new bool[waits.Length];
          while (true)
          {
            int signalled = WaitHandle.WaitAny(waits);
            // The slot is replaced so that a manual-reset handle, which stays signalled, does not
            // return again forever.
            caught[signalled] = true; waits[signalled] = caughtEvent;

            if (signalled == 0) // Exited event fired.
            {
              result.ExitCode = process.ExitCode;
              // An earlier Cancelled or TimedOut result stays as it is, even if the process then
              // exits normally.
              if (result.Type == ProcessResultType.Unknown) result.Type = ProcessResultType.Finished;

              if (caught[5] && caught[6])
              {
                break; // Exit-loop condition.
              }

              // After exit, each open pipe gets two minutes to close before the loop gives up on
              // it.
              if (!caught[5]) stdoutTimeLimit.CancelAfter(stdoutCloseTimeLimit);
              if (!caught[6]) stderrTimeLimit.CancelAfter(stdoutCloseTimeLimit);

              continue;
            }
            
            if (signalled == 1) // TermToken fired.
            {
              // CloseMainWindow only asks the process to close; windowless console processes may
              // ignore it, so the kill path stays armed.
              process.CloseMainWindow();

              if (result.Type == ProcessResultType.Unknown) result.Type = ProcessResultType.Cancelled;
              continue;
            }
            
            if (signalled == 2) // KillToken fired.
            {
              // A kill always overrides the result type, even if the process has already finished.
              result.Type = ProcessResultType.Cancelled;

              try
              {
                // The killed process is waited for, to its exit event and the end of its output,
                // before its pipes are closed (under Mono, reads still pending in closed pipes go on
                // in the descriptors the next started process gets, and take its output); ExitCode
                // stays null.
                process.Kill();
                exitHandle.WaitOne();
                process.WaitForExit();
                break; // Exit-loop condition.
              }
              catch (InvalidOperationException ex)
              {
                ApplicationLogger.LogSafe(EventDefinition.Common_ProcessRunner_KillRequestedButNotKilled, process.Id, ex);

                break;
              }
            }
            
            if (signalled == 3) // TermSource fired.
            {
              process.CloseMainWindow();

              if (result.Type == ProcessResultType.Unknown) result.Type = ProcessResultType.TimedOut;
              continue;
            }
            
            if (signalled == 4) // KillSource fired.
            {
              result.Type = ProcessResultType.TimedOut;

              try
              {
                process.Kill();
                exitHandle.WaitOne();
                process.WaitForExit();
                break; // Exit-loop condition.
              }
              catch (InvalidOperationException ex)
              {
                ApplicationLogger.LogSafe(EventDefinition.Common_ProcessRunner_TimedOutNotKilled, process.Id, ex);

                break;
              }
            }

            if (signalled == 5) // OutputStream closed.
            {
              // Once stdout is closed, its deadline no longer matters and is disarmed.
              waits[7] = caughtEvent;

              if (!caught[0]) continue; // Still waiting for exit to fire.
              if (!caught[5]) continue; // Still waiting for stdout to close.
              if (!caught[6]) continue; // Still waiting for stderr to close.
              
              break; // Exit-loop condition.
            }
            
            if (signalled == 6) // ErrorStream closed.
            {
              waits[8] = caughtEvent;
          
              if (caught[0] && caught[5] && caught[6]) break; // Exit-loop condition.
              continue;
            }

            // This is reached only after exit, so the result keeps its exit code and only a
            // warning is logged.
            if (signalled == 7 || signalled == 8) // Pipes did not close in time after exit.
            {
              string unclosedPipes = null;
              if (!caught[5] && !caught[6]) unclosedPipes = "stdout, stderr";
              else if (!caught[5]) unclosedPipes = "stdout";
              else if (!caught[6]) unclosedPipes = "stderr";

              ApplicationLogger.LogSafe(EventDefinition.Common_ProcessRunner_PipesNotClosed, unclosedPipes, executableFile, RedactArguments ?? arguments, null);

              break; // Exit-loop condition.
            }
            
            throw new InvalidOperationException(String.Format("Unexpected, wait result was equal to {0}.", signalled));
          }

          // No need to continue listening to events, we've detected a process timeout or wait calls returned and we logged that the pipes weren't closed.
        }
        finally
        {
          // StartInfo is returned to the caller, so sensitive arguments are replaced before it is
          // exposed.
          if (RedactArguments != null)
          {
            process.StartInfo.Arguments = RedactArguments;
          }

          result.ProcessStartInfo = process.StartInfo;

          // The text is read after the loop ends; lines that arrive later are not included.
          result.Error = errorPipeStringBuilder?.ToString();
          result.Output = outputPipeStringBuilder?.ToString();
        }
      }

      // The exceptions are thrown after disposal, with the full result message, including the
      // captured output.
      if (ThrowIfCancelled && result.Type == ProcessResultType.Cancelled)
      {
        throw new OperationCanceledException(result.ToString());
      }

      if (ThrowIfTimedOut && result.Type == ProcessResultType.TimedOut)
      {
        throw new TimeoutException(result.ToString());
      }

      return result;
    }

    /// <summary>
    /// The callers quote and escape arguments the way Windows programs split them (ffmpeg's filters keep their "\,"
    /// escapes outside quotes, single quotes are plain characters). Mono on Linux and macOS splits the arguments string
    /// the way a POSIX shell does instead, so there it is split by the Windows rules and each argument handed on
    /// single-quoted: the program gets the same arguments as on Windows.
    /// </summary>
    private static string PlatformArguments(string arguments)
    {
      if (arguments == null || Type.GetType("Mono.Runtime") == null
        || System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
      {
        return arguments;
      }

      var split = new System.Collections.Generic.List<string>();
      var current = new System.Text.StringBuilder();
      bool inQuotes = false, inArgument = false;
      for (int i = 0; i < arguments.Length; i++)
      {
        char c = arguments[i];
        if (c == '\\')
        {
          // Backslashes are literal unless a quote follows: then each pair gives one, and an odd one escapes the quote.
          int count = 0;
          for (; i < arguments.Length && arguments[i] == '\\'; i++) count++;
          bool quoteFollows = i < arguments.Length && arguments[i] == '"';
          current.Append('\\', quoteFollows ? count / 2 : count);
          if (quoteFollows && count % 2 == 1) current.Append('"');
          else if (quoteFollows) inQuotes = !inQuotes;
          else i--;
          inArgument = true;
        }
        else if (c == '"')
        {
          inQuotes = !inQuotes;
          inArgument = true;
        }
        else if (!inQuotes && char.IsWhiteSpace(c))
        {
          if (inArgument) split.Add(current.ToString());
          current.Clear();
          inArgument = false;
        }
        else
        {
          current.Append(c);
          inArgument = true;
        }
      }
      if (inArgument) split.Add(current.ToString());

      return string.Join(" ", split.ConvertAll(argument => "'" + argument.Replace("'", "'\\''") + "'"));
    }
  }
}
