/*
 * A process-wide singleton that checks the UTC clock every 60 seconds and compares the elapsed
 * time with that period to detect clock jumps. Each timer tick records the largest deviation seen.
 * On the first deviation over the limit, it sets a sticky flag, logs both timestamps and cancels
 * the token handed to the timer. The instance, and with it the timer, is created on first access
 * to Instance.
 */
using System;
using System.Threading;
using Talmevel.Common.SafeTimer;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    /// <summary>
    /// Tracks system time drift evaluations.
    /// </summary>
    public class TimeDriftTracker
    {
        private static readonly TimeSpan timeDriftEvaluationPeriod = TimeSpan.FromSeconds(60);
        /// <summary>
        /// 300 hours is 1,080,000 seconds; divided by 20 this gives 54,000 seconds, a 15-hour
        /// limit.
        /// </summary>
        private static readonly TimeSpan timeDriftMaximumAllowableDrift = TimeSpan.FromSeconds(TimeSpan.FromHours(300).TotalSeconds / 20);

        private readonly SafeTimerV2 evaluationTimer;
        private readonly CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Baseline for the next tick's elapsed-time measurement.
        /// </summary>
        private DateTime lastDateTime = DateTime.UtcNow;

        /// <summary>
        /// True if time drift is detected. This flag is only ever set to True. It never returns to False
        /// </summary>
        public bool TimeDriftDetected { get; private set; }

        /// <summary>
        /// Gets the maximum detected time drift
        /// </summary>
        public TimeSpan MaximumDetectedTimeDrift { get; private set; }

        /// <summary>
        /// Returns a single instance of the TimeDriftTracker
        /// </summary>
        public static TimeDriftTracker Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        private TimeDriftTracker()
        {
            lastDateTime = DateTime.UtcNow;
            MaximumDetectedTimeDrift = TimeSpan.Zero;
            cancellationTokenSource = new CancellationTokenSource();
            // The token source must exist before this line because its token is passed to the
            // timer. The period is passed twice and matches the 60 seconds that UpdateTimeDrift
            // subtracts.
            evaluationTimer = new SafeTimerV2(UpdateTimeDrift, timeDriftEvaluationPeriod, timeDriftEvaluationPeriod, cancellationTokenSource.Token, false, false);
        }

        private void UpdateTimeDrift()
        {
            DateTime currentTime = DateTime.UtcNow;

            // Duration makes forward and backward jumps both positive: 65 s elapsed gives |65 −
            // 60| = 5 s, while a clock set back so only 10 s appear elapsed gives |10 − 60| = 50
            // s. Timer latency counts as drift too.
            TimeSpan actualDrift = (currentTime - lastDateTime - timeDriftEvaluationPeriod).Duration();
            if (actualDrift > MaximumDetectedTimeDrift)
            {
                MaximumDetectedTimeDrift = actualDrift;
            }

            if (actualDrift > timeDriftMaximumAllowableDrift)
            {
                TimeDriftDetected = true;
                // Cancels the token the timer was created with.
                cancellationTokenSource.Cancel();
                // Log
                Logger.LogSafe(EventDefinition.TimeDriftTracker_TimeDriftDetected,
                    lastDateTime, currentTime, actualDrift, timeDriftEvaluationPeriod);
            }
            else
            {
                // The baseline advances only within the limit, so after a detection lastDateTime
                // stays at the pre-jump time that was logged.
                lastDateTime = currentTime;
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; with its default mode runs this factory once, even under concurrent first
        /// access.
        /// </summary>
        static private readonly Lazy<TimeDriftTracker> LazyInstance = new Lazy<TimeDriftTracker>(() => { 
            return new TimeDriftTracker(); 
        });
    }
}
