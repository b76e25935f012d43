namespace Talmevel.Media.Composition.NativeJob {
    using System;
    using System.Text;
    using System.Threading;
    using Talmevel.Common;
    using Talmevel.Log.Application;
    using Talmevel.Media.Composition.NativeApi;
    using Talmevel.Media.Error;
    using Talmevel.Numerics.Uint1;
    using Talmevel.Shared.Media;
    using Talmevel.Shared.Media.ProgressTracking;

    /// <summary>
    /// Owns one native job handle. A background thread waits for the job to finish, and an optional
    /// monitor thread polls its state; the handle is released on dispose.
    /// </summary>
    public class JobManager : SafeDisposable {
        private JobState jobState = JobState.Unknown;

        /// <summary>
        /// Passed in as the watcher for this job. Observes the progress of the job as a fraction of its duration.
        /// </summary>
        private ProgressWatcher progressWatcher;

        /// <summary>
        /// Kept to establish the time scale to use.
        /// </summary>
        private long duration;

        /// <summary>
        /// Kept to determine if the duration has been successfully found by the underlying processing engine.
        /// </summary>
        private bool monitorDurationWasInitialized = false;

        private TimeSpan monitorLoopPollInterval = TimeSpan.FromMilliseconds(100);
        private static readonly TimeSpan maxMonitorPollingInterval = TimeSpan.FromMilliseconds(1000);
        private static readonly TimeSpan timeAllowedToStopJobMonitor = TimeSpan.FromMilliseconds(10000);
        private CancellationTokenSource monitorTerminator = new CancellationTokenSource();
        private object monitorThreadMutex = new object();
        private object monitorIterationMutex = new object();
        private Thread monitorThread;

        /// <summary>
        /// The delay before the monitor thread starts polling the job state.
        /// </summary>
        private TimeSpan monitorInitialDelay;

        /// <summary>
        /// The last time that the job monitor loop has reported progress back to the watcher.
        /// </summary>
        private DateTime monitorTimeOfLastProgress = DateTime.MinValue;

        /// <summary>
        /// Kept to provide settings for which progress percentages to observe while the job is being run
        /// and to set the frequency with which progress updates will be sent.
        /// </summary>
        private ProgressSettings progressSettings;

        /// <summary>
        /// Constructs a new instance of the job manager set to monitor a job with the specified job handle.
        /// </summary>
        /// <param name="jobHandle">The handle of the native job to monitor.</param>
        /// <param name="waitTimeLimit">The maximum time to wait for the job to complete.</param>
        public JobManager(UInt64 jobHandle, TimeSpan waitTimeLimit) {
            // A zero handle is rejected because the native calls below key everything on it.
            ChkArg.IsTrue(jobHandle != 0, "Job handle is null.");

            this.JobHandle = jobHandle;
            // The wait thread starts at once, so the job is being waited on even if StartMonitor
            // is never called.
            this.waitThread = new Thread(() => this.WaitOnJob(waitTimeLimit));
            this.waitThread.Start();
        }

        /// <summary>
        /// Stops the job monitor and disposes the job stopped event.
        /// </summary>
        protected override void CleanupDisposableObjects() {
            try {
                this.StopMonitor();
            } catch (Exception ex) {
                ApplicationLogger.LogSafe(EventDefinition.JobManager_CleanupDisposableObjectsFailed, this.JobHandle, ex);
            }
            if (this.jobStoppedEvent != null) {
                // The reference is cleared after dispose so that late Set calls from the wait
                // thread or from FailAndStopCurrentJob skip it through the null-conditional.
                this.jobStoppedEvent?.Dispose();
                this.jobStoppedEvent = null;
            }
        }

        /// <summary>
        /// Releases the native wrapper behind the job we are monitoring.
        /// </summary>
        protected override void CleanupUnmanagedResources() {
            // The native handle is released on every dispose, and a failure is only logged.
            PanErr panErr = NativeJob.Dispose(this.JobHandle);
            if (panErr != PanErr.NoError) {
                ApplicationLogger.LogSafe(EventDefinition.JobManager_JobDisposeFailed, this.JobHandle, panErr.ToString());
            }
        }

        /// <summary>
        /// Returns the next message from the job.
        /// Returns null if there are no messages left.
        /// </summary>
        /// <returns>The next message, or null if there are none left.</returns>
        public string GetNextMessage() {
            long byteCount;
            PanErr err = NativeJob.GetNextMessageLength(out byteCount, this.JobHandle);

            // NoMoreMessages is the normal end of the queue, not an error.
            if (err == PanErr.NoMoreMessages) {
                return null;
            }
            if (err != PanErr.NoError) {
                // We have received an error code indicating we couldn't get the length of the next message.
                throw new InvalidOperationException(string.Format("{0}.{1}:  Recieved error code while trying to get the number of bytes in the next message.", "PanErr", err));
            }

            // The buffer is sized from the reported length, and the bytes are decoded as UTF-8
            // below.
            byte[] messageBytes = new byte[byteCount];
            err = NativeJob.GetNextMessage(messageBytes, byteCount, this.JobHandle);

            if (err != PanErr.NoError) {
                throw new InvalidOperationException(string.Format("{0}.{1}:  Recieved error code while trying to get the next message.", "PanErr", err));
            }

            string message = Encoding.UTF8.GetString(messageBytes);
            return message;
        }

        /// <summary>
        /// Do not call this directly!
        /// </summary>
        private void MonitorLoop(CancellationToken cancellationToken) {
            try {
                // Waiting the initial delay minus one poll interval means the first check happens
                // one interval early, since the loop body polls before it sleeps; for example 500
                // ms minus 100 ms gives a 400 ms wait.
                TimeSpan temporaryPollCorrectionToMakeSureRightAfterInitialDelayWeCheckIfWeshouldStopOrNotBecauseCheckingIslocked = this.monitorInitialDelay - this.monitorLoopPollInterval;
                if (temporaryPollCorrectionToMakeSureRightAfterInitialDelayWeCheckIfWeshouldStopOrNotBecauseCheckingIslocked > TimeSpan.Zero) {
                    if (cancellationToken.WaitHandle.WaitOne(temporaryPollCorrectionToMakeSureRightAfterInitialDelayWeCheckIfWeshouldStopOrNotBecauseCheckingIslocked)) {
                        return;
                    }
                }

                while (!cancellationToken.IsCancellationRequested) {
                    bool completed = this.MonitorOnce(cancellationToken);
                    if (completed) {
                        // job complete, exit
                        break;
                    }
                    // sleep for predetermined interval before checking job status again
                    cancellationToken.WaitHandle.WaitOne(this.monitorLoopPollInterval);
                }
            } catch (Exception ex) {
                ApplicationLogger.LogSafe(EventDefinition.JobManager_MonitorLoopFailed, this.JobHandle, ex);
                // Any unexpected monitor failure stops the native job and marks it Failed.
                FailAndStopCurrentJob();
            }
        }

        private bool MonitorOnce(CancellationToken cancellationToken) {
            // The lock keeps the final check from the wait thread and a polling pass from updating
            // the shared state at the same time.
            lock (this.monitorIterationMutex) {
                if (cancellationToken.IsCancellationRequested) {
                    return true;
                }

                // Fetch the data about the current state of the job so that we can possibly report on the status of the job to the progressWatcher.
                PanErr checkError = NativeJob.CheckState(out jobState, out this.position, out this.duration, this.JobHandle);
                DateTime now = DateTime.Now;
                if (checkError != PanErr.NoError) {
                    // A failed check while polling stops the job and marks it Failed before
                    // throwing; the final check after the wait (a token that can't be cancelled)
                    // fails once the job has ended, which is no failure of the job.
                    if (cancellationToken.CanBeCanceled) {
                        this.FailAndStopCurrentJob();
                    }
                    throw new JobStateCheckFailedException(checkError);
                }
                
                if (!this.monitorDurationWasInitialized && this.duration > 0) {
                    this.monitorDurationWasInitialized = true;
                    // Polling starts fast at 100 ms until a duration is known, then slows to at
                    // most 1000 ms, or to the progress update interval when that is shorter.
                    this.monitorLoopPollInterval = maxMonitorPollingInterval;
                    if (this.progressSettings != null && monitorLoopPollInterval > this.progressSettings.ProgressUpdateInterval) {
                        this.monitorLoopPollInterval = this.progressSettings.ProgressUpdateInterval;
                    }
                }

                // send regular progress updates.
                if (this.progressSettings != null && this.monitorDurationWasInitialized) {
                    // send a progress update while the job has a duration and is not cancelled;
                    // otherwise send one once the UpdateInterval has passed or when the job completes.
                    bool sendProgressUpdate = (
                        (this.duration > 0 && !cancellationToken.IsCancellationRequested) ||
                        (now - this.monitorTimeOfLastProgress >= this.progressSettings.ProgressUpdateInterval) ||
                        (this.jobState != JobState.Running && this.jobState != JobState.Paused)
                    );
                    if (sendProgressUpdate) {
                        // Both values are divided by 100 before reporting, and the report carries
                        // the time of the previous update.
                        var progress = new EncodeProgress(this.duration / 100, this.position / 100, this.monitorTimeOfLastProgress);
                        this.progressSettings.Callback(progress);
                        this.monitorTimeOfLastProgress = now;
                    }
                }

                if (this.duration > 0.0) {
                    // The ratio is only computed when duration is positive, which avoids dividing
                    // by zero.
                    this.progressWatcher?.Observe((double)this.position / (double)this.duration);
                }
                
                // If our job is not in a running or paused state, we can now move on.
                if (this.jobState != JobState.Running && this.jobState != JobState.Paused) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the given notification to the running job.
        /// Will throw if there was an issue with sending the notification.
        /// </summary>
        public void Notify(String notification) {
            PanErr err = NativeJob.Notify(this.JobHandle, notification);
            if (err != PanErr.NoError) {
                throw new InvalidOperationException(string.Format("{0}.{1}, the notification was not sent:\n{2}", "PanErr", err, notification));
            }
        }

        /// <summary>
        /// Starts a job monitor in a new thread, which periodically samples the job state.
        /// </summary>
        public void StartMonitor(ProgressSettings progressSettings, TimeSpan initialDelay, ProgressWatcher watcher) {
            this.progressSettings = progressSettings;
            this.progressWatcher = watcher;

            lock (this.monitorThreadMutex) {
                // Any earlier monitor is stopped first so that only one monitor thread polls at a
                // time; the polling state is reset for the new run.
                this.StopMonitor();
                this.monitorTerminator = new CancellationTokenSource();
                CancellationToken cancellationToken = this.monitorTerminator.Token;
                this.monitorDurationWasInitialized = false;
                this.monitorLoopPollInterval = TimeSpan.FromMilliseconds(100);
                this.monitorInitialDelay = initialDelay;
                this.monitorThread = new Thread(() => this.MonitorLoop(cancellationToken));
                this.monitorThread.Priority = ThreadPriority.AboveNormal;
                this.monitorThread.Start();
            }
        }

        /// <summary>
        /// Stops the job monitor, if it is running.
        /// </summary>
        public void StopMonitor() {
            lock (this.monitorThreadMutex) {
                // signal the monitor thread (if any) to terminate
                if (this.monitorTerminator != null) {
                    this.monitorTerminator.Cancel();
                }

                // wait for the monitor thread (if any) to terminate gracefully
                try {
                    if (this.monitorThread != null && this.monitorThread != Thread.CurrentThread) {
                        this.monitorThread.Join(timeAllowedToStopJobMonitor);
                        if (this.monitorThread.IsAlive) {
                            // When the thread does not exit within 10 seconds, the finally block
                            // still disposes the token source but keeps the thread reference.
                            throw new Exception("Failed to terminate the monitor thread.");
                        }
                        this.monitorThread = null;
                    }
                } finally {
                    if (this.monitorTerminator != null) {
                        this.monitorTerminator.Dispose();
                        this.monitorTerminator = null;
                    }
                }
            }
        }

        /// <summary>
        /// Marks a job as Failed.
        /// </summary>
        public void FailAndStopCurrentJob() {
            try {
                // The native stop comes before the monitor is stopped; whatever happens, the
                // finally block marks the job Failed and signals the stopped event.
                PanErr err = NativeJob.Stop(this.JobHandle);

                this.StopMonitor();

                if (err != PanErr.NoError) {
                    throw new Exception("JobManager failed to stop a native job. "
                        + string.Format("JobId: {0} Error: {1}", this.JobHandle, err));
                }
            } catch (Exception ex) {
                ApplicationLogger.LogSafe(EventDefinition.JobManager_FailAndStopCurrentJobFailed, this.JobHandle, ex);
            } finally {
                this.jobState = JobState.Failed;
                try {
                    this.jobStoppedEvent?.Set();
                } catch (ObjectDisposedException) {
                }
            }
        }

        private Thread waitThread;
        private object jobHandleMutex = new object();
        private ManualResetEvent jobStoppedEvent = new ManualResetEvent(false);
        private void WaitOnJob(TimeSpan maxTime) {
            try {
                // The wait limit is passed in whole seconds through the Uint1 conversion.
                PanErr err = NativeJob.Wait(this.JobHandle, Talmevel.Numerics.Uint1.Util.TotalSeconds(maxTime));
                if (err != PanErr.NoError) {
                    // Something went wrong with the wait.  Nothing we can do about it, but we should log it.
                    ApplicationLogger.LogSafe(EventDefinition.JobManager_WaitOnJobNativeWaitFailed, this.JobHandle, err.ToString());
                }

                // The native job has completed.
                // We should get a final check on its state, and prod the monitor down, so if we got a state change (like a failure) that we didn't pick up by polling, we will update the watcher.
                this.StopMonitor();
                // One last pass with a token that is never cancelled, so a final state change
                // missed by polling still reaches the watcher and callback.
                this.MonitorOnce(new CancellationToken(false));
            } catch (JobStateCheckFailedException ex) {
                // This log is happening when the job ends before we get a chance to check its state.
                ApplicationLogger.LogSafe(EventDefinition.JobManager_JobStateCheckFailed_Verbose, this.JobHandle, ex);
            } catch (Exception ex) {
                ApplicationLogger.LogSafe(EventDefinition.JobManager_MonitorFailureDuringWait, this.JobHandle, ex);
            } finally {
                // The stopped event is signaled on every exit path, including failures.
                try {
                    this.jobStoppedEvent?.Set();
                } catch (ObjectDisposedException) {
                }
            }
        }

        public ulong JobHandle { get; }

        public JobState JobState => this.jobState;

        public WaitHandle JobStoppedEvent => this.jobStoppedEvent;

        private long position;
        /// <summary>
        /// The current position in the time units of the duration.
        /// </summary>
        public long Position => this.position;

        /// <summary>
        /// The duration of the input to this job.
        /// </summary>
        public long Duration => this.duration;
    }
}
