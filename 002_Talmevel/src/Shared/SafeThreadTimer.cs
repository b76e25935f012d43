using System;
using System.Threading;
using Talmevel.LoggerLib;

namespace Talmevel.Shared
{
  /// <summary>
  /// Provides a threaded timer that can perform an action at a fixed interval, permits 
  /// the Timer thread to be manually and gracefully shut down, and minimizes the number messages queued on
  /// the thread.
  /// 
  /// The .NET thread pool prohibits long running tasks to prevent starving the thread pool, which can cause
  /// problems such as deadlocks if we wait for another thread pool message to arrive.
  /// 
  /// This SafeThreadTimer provides a mechanism to work around that constaint since it runs on its own thread.
  /// 
  /// Note the the SafeThreadTimer does not guarantee a fixed interval between each work item but rather uses the
  /// the time between the end of the last work item's execution and the start of the next.  This accomodates
  /// for long running tasks without artificially introducing a backlog of delayed tasks.
  /// 
  /// Example:
  /// class Foo
  /// {
  ///   SafeThreadTimer heartbeater;
  /// 
  ///   public Foo()
  ///   {
  ///     heartbeater = new SafeThreadTimer(Heartbeat, TimeSpan.FromSeconds(5), ThreadPriority.BelowNormal);
  ///   }
  ///   
  ///   public static void Heartbeat()
  ///   {
  ///     // do stuff...
  ///   }
  ///   
  ///   public void Stop()
  ///   {
  ///     heartbeater.Shutdown(5);
  ///   }
  /// }
  /// </summary>
  public class SafeThreadTimer : SafeDisposable
  {
    public delegate void TimerCallback();

    protected Thread thread;
    protected TimeSpan period;
    protected DateTime lastInvoked;
    protected TimerCallback callback;
    protected ManualResetEvent stopRequested;


    /// <summary>
    /// Create a new SafeThreadTimer
    /// </summary>
    /// <param name="callback">Function to be called on a provided interval</param>
    /// <param name="period">The time between the end of one invocation of the provided callback and the start of the next.</param>
    /// <param name="priority">Priority of the timer thread.</param>
    public SafeThreadTimer(TimerCallback callback, TimeSpan period, ThreadPriority priority)
    {
      this.callback = callback;
      this.period = period;
      this.stopRequested = new ManualResetEvent(false);

      thread = new Thread(ThreadMain);
      thread.Priority = priority;

      // start running callback within period so recovery is quicker after startup
      lastInvoked = DateTime.UtcNow - period;

      thread.Start();
    }

    public void Shutdown(int timeoutSecs)
    {
      StopThread(timeoutSecs);
    }

    protected void ThreadMain()
    {
      while (true)
      {
        // Measured from when the last callback started, so a callback that outlasts period makes
        // the wait negative and the next run follows at once, with no backlog.
        var waitTimeSpan = (lastInvoked + period) - DateTime.UtcNow;

        // WaitOne throws on a negative timeout other than -1 ms, so late runs are clamped to zero.
        if (waitTimeSpan.TotalMilliseconds < 0)
        {
          waitTimeSpan = TimeSpan.Zero;
        }

        // Wait for a signal or waitTime duration to expire
        if (stopRequested.WaitOne(waitTimeSpan))
        {
          break;
        }

        // Stamped before the callback so its running time counts toward the next wait.
        lastInvoked = DateTime.UtcNow;

        // Call the callback
        try
        {
          callback();
        }
        catch (Exception ex)
        {
          Logger.Log(EventDefinition.SafeThreadTimer_ExceptionInCallback, ex);
        }
      }
    }


    protected override void CleanupDisposableObjects()
    {
      // Dispose skips the graceful wait and stops the thread immediately.
      StopThread(0);
    }

    protected override void CleanupUnmanagedResources()
    {
    }

    protected void StopThread(int timeoutSecs)
    {
      if (thread != null)
      {
        if (timeoutSecs > 0)
        {
          stopRequested.Set();
        }

        // With timeoutSecs of 0 the stop event is not set, so Join(0) only checks the thread and a
        // still-running loop is aborted at once; the 5 second example waits up to 5000 ms for a
        // clean exit first.
        if (!thread.Join(timeoutSecs * 1000))
        {
          thread.Abort();
        }

        // Cleared so a second Shutdown or Dispose does nothing.
        thread = null;
      }
    }
  }
}
