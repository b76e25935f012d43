/*
 * Watches total CPU load once the app calls Start and raises a high-CPU notification when load
 * stays high. Start builds a 30-slot rolling average and a processor-time counter, then a
 * SafeTimer calls TimerTick every second to read the counter into the average. When the average
 * over a full window is above the configured threshold and alerts are enabled, TimerTick passes an
 * entry to NotificationCenter. Start, Stop and TimerTick all lock the single Instance, so the
 * timer, counter and tracker are created, read and cleared together.
 */
using Talmevel.Log.Application;
using Talmevel.Recorder.Properties;
using Talmevel.Common.SafeTimer;
using Talmevel.RecorderShared.Notifications;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using System;
using System.Diagnostics;

namespace Talmevel.RecorderShared.MachinePerformanceTracking
{
    /// <summary>
    /// Used to keep track of machine performance and notify the user when it's performing suboptimally.
    /// </summary>
    public class MachinePerformanceTracker
    {
        /// <summary>
        /// The constructor is private, so this is the only instance, and it is also the object
        /// every lock in this class uses.
        /// </summary>
        public static MachinePerformanceTracker Instance { get; } = new MachinePerformanceTracker();

        private static readonly TimeSpan sampleFrequency = TimeSpan.FromSeconds(1);
        /// <summary>
        /// With one sample per second, 30 samples means about 30 seconds of data is needed before
        /// any alert, and each alert reflects the last 30 seconds.
        /// </summary>
        private static readonly int samplesToTrack = 30;

        private PerformanceCounterTracker averageCpuTracker;
        private SafeTimer timer;
        private PerformanceCounter cpuCounter;

        /// <summary>
        /// Signals the machine performance tracker, starting it if it hasn't been started.
        /// </summary>
        public void Start()
        {
            try
            {
                lock (Instance)
                {
                    // A null timer means not running, so calling Start again while running does
                    // nothing; the disable setting is only read here, at start.
                    if (timer == null && !Talmevel.Recorder.Properties.Common.Default.DisableMachinePerformanceTracking)
                    {
                        averageCpuTracker = new PerformanceCounterTracker(samplesToTrack);
                        cpuCounter = new PerformanceCounter();
                        cpuCounter.CategoryName = "Processor";
                        cpuCounter.CounterName = "% Processor Time";
                        cpuCounter.InstanceName = "_Total";
                        // A rate counter like processor time returns 0 on its first read, so this
                        // read primes it so the first tick gets a real value.
                        cpuCounter.NextValue();
                        timer = new SafeTimer(TimerTick, sampleFrequency);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.Recorder_MachinePerformanceTrackerStart_Exception, e);
                // Clears any fields set before the failure so timer is null again and a later
                // Start can retry.
                Stop();
            }
        }

        /// <summary>
        /// Stops the machine performance tracker if it's currently running.
        /// </summary>
        public void Stop()
        {
            try
            {
                lock (Instance)
                {
                    timer?.Shutdown();
                    SafeDisposable.Dispose(timer);
                    timer = null;
                    cpuCounter = null;
                    averageCpuTracker = null;
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.Recorder_MachinePerformanceTrackerStop_Exception, e);
            }
        }

        /// <summary>
        /// Invoked every 1 second (sampleFrequency) to query the CPU usage.
        /// </summary>
        private void TimerTick()
        {
            bool performanceWarning = false;
            lock (Instance)
            {
                // Skips the tick if Stop has already cleared the fields while this tick was
                // pending.
                if (averageCpuTracker != null)
                {
                    averageCpuTracker.RegisterSample(cpuCounter.NextValue());
                    // Before 30 samples the array still holds zeros, so the average would be too
                    // low to use.
                    if (averageCpuTracker.HasSufficientData)
                    {
                        // For example, if the setting were 80 and the last 30 readings averaged
                        // 85, this sets the warning.
                        if (averageCpuTracker.Average > Talmevel.Recorder.Properties.Common.Default.CPUPercentUsageSustainedForAlert)
                        {
                            performanceWarning = true;
                        }
                    }
                }
            }

            // The notification is sent after the lock is released, so notifiers run without
            // holding up Start or Stop.
            if (performanceWarning && Talmevel.Recorder.Properties.Common.Default.EnableHighCPUAlerts)
            {
                // NotificationCenter drops this entry if a HighCpuUsage notification was shown
                // less than an hour ago, so sustained load gives at most one alert per hour.
                NotificationCenter.Instance.ShowNotification(new NotificationEntry
                {
                    Type = NotificationType.HighCpuUsage,
                    MinTimeBetweenNotifications = TimeSpan.FromHours(1),
                    Message = Resources.Notification_HighCpuUsage,
                    Title = Resources.Notification_HighCpuUsageTitle,
                    Url = "https://support.recorder.example/6.0.0/highCPUWhenRecording",
                    UrlDisplayText = Resources.Notification_HighCpuUsageUrlText
                });
            }
        }

        private MachinePerformanceTracker()
        {
        }

        /// <summary>
        /// Releases the timer if the instance is collected while still running; the counter and
        /// tracker are left to the collector.
        /// </summary>
        ~MachinePerformanceTracker()
        {
            timer?.Shutdown();
            SafeDisposable.Dispose(timer);
            timer = null;
        }
    }
}
