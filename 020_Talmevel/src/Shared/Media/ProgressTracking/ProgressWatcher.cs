using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Talmevel.Common;

namespace Talmevel.Shared.Media.ProgressTracking
{
	public class ProgressWatcher : SafeDisposable
	{
		private class Observation
		{
			public double Progress { get; private set; }
			public TimeSpan Time { get; private set; }

			public Observation(TimeSpan time, double progress)
			{
				this.Time = time;
				this.Progress = progress;
			}
		}

		/// <summary>
		/// Default number of samples per <see cref="TimeWindow"/>, used to derive <see cref="SampleInterval"/>.
		/// </summary>
		public static readonly int DefaultSamplesPerTimeWindow = 10;

		/// <summary>
		/// Period of time to consider for estimating the encodation speed and time left.
		/// </summary>
		public TimeSpan TimeWindow;

		/// <summary>
		/// Beyond this time period passed after the first observation, "stagnation" could be observed.
		/// </summary>
		public TimeSpan InitialBlindTime { get; protected set; }

		/// <summary>
		/// Minimum progress per <see cref="TimeWindow"/>. Lower values will cause stagnations.
		/// </summary>
		public double MinimumProgressPerTimeWindow { get; protected set; }

		/// <summary>
		/// Sample interval that is useful for utilization of <see cref="Queue"/>.
		/// 
		/// Observations will be utilized no more frequently than this value.
		/// </summary>
		public TimeSpan SampleInterval { get; private set; }

		/// <summary>
		/// Number of occurrences of stagnation detection.
		/// </summary>
		public int StagnationCount { get; private set; }

		/// <summary>
		/// Signaled only in case of stagnation detection.
		/// </summary>
		public WaitHandle StagnationDetectedEvent
		{
			get { return this.stagnationDetectedEvent; }
		}

		private List<Observation> queue = new List<Observation>();
		private ManualResetEvent stagnationDetectedEvent = new ManualResetEvent(false);

		private Stopwatch stopwatch = new Stopwatch();

		public ProgressWatcher(TimeSpan timeWindow, TimeSpan initialBlindTime, TimeSpan timelineDuration, double worstRatioAllowed, TimeSpan? sampleInterval = null)
		{
			ChkArg.IsGreaterThan(timeWindow, TimeSpan.Zero, "timeWindow");
			ChkArg.IsGreaterThan(timelineDuration, TimeSpan.Zero, "timelineDuration");
			ChkArg.IsGreaterThan(worstRatioAllowed, 0.0, "worstRatioAllowed");
			ChkArg.IsFalse(sampleInterval.HasValue && sampleInterval.Value < TimeSpan.Zero && sampleInterval.Value >= timeWindow, "sampleInterval");

			this.TimeWindow = timeWindow;
			this.InitialBlindTime = initialBlindTime;
			// Progress expected per window if encoding takes worstRatioAllowed times the timeline.
			// A 60 s window, 3600 s timeline and ratio 2 give (60 / 3600) / 2 ≈ 0.0083. Capped at
			// 1.0.
			this.MinimumProgressPerTimeWindow = Math.Min(1.0, (timeWindow.TotalSeconds / timelineDuration.TotalSeconds) / worstRatioAllowed);
			// The default spacing is a tenth of the window: 60 s gives 6 s.
			this.SampleInterval = sampleInterval ?? new TimeSpan(this.TimeWindow.Ticks / DefaultSamplesPerTimeWindow);

			this.stopwatch.Start();
		}

		protected override void CleanupDisposableObjects()
		{
			this.stagnationDetectedEvent.Dispose();
			this.stagnationDetectedEvent = null;
		}

		protected override void CleanupUnmanagedResources()
		{
		}

		public TimeSpan ElapsedTime
		{
			get { return this.stopwatch.Elapsed; }
		}

		/// <summary>
		/// Registers a progress observation and returns whether stagnation was detected.
		/// </summary>
		public bool Observe(double progress)
		{
			return Observe(progress, this.stopwatch.Elapsed);
		}

		/// <summary>
		/// Registers a progress observation and returns whether stagnation was detected.
		/// </summary>
		internal bool Observe(double progress, TimeSpan elapsedTime)
		{
			// Observations during the blind time are dropped, not queued.
			if (this.InitialBlindTime > elapsedTime)
			{
				return false;
			}

			lock (this.queue)
			{
				// Drops smaller than a tenth of the minimum per window count as jitter and keep
				// the history.
				if (this.queue.Any() && this.queue.Last().Progress - (this.MinimumProgressPerTimeWindow / 10) > progress)
				{
					// In case of re-encodation, clear the queue so as to fast unstag it.
					this.queue.Clear();
				}

				// Observations within SampleInterval of the last stored one are ignored and report
				// no stagnation.
				if (this.queue.Count == 0 || elapsedTime > this.queue[this.queue.Count - 1].Time + this.SampleInterval)
				{
					this.queue.Add(new Observation(elapsedTime, progress));

					if (this.queue.Count == 1)
					{
						return false;
					}

					var i = 0;
					for (; i < this.queue.Count - 1; ++i)
					{
						if (this.TimeWindow > elapsedTime - this.queue[i].Time)
						{
							break;
						}
					}

					// Even the oldest observation is within the window, so there is not yet a full
					// window to measure.
					if (i == 0)
					{
						return false;
					}

					// Keeps the newest observation that is at least TimeWindow old as the
					// baseline, and drops the older ones.
					this.queue.RemoveRange(0, i - 1);

					var last = this.queue[0];

					// Scales the gain to one window, then compares it with the minimum. A gain of
					// 0.005 over 66 s in a 60 s window gives 0.005 × 60 / 66 ≈ 0.0045.
					if ((progress - last.Progress) * ((this.TimeWindow.TotalSeconds / (elapsedTime - last.Time).TotalSeconds)) < this.MinimumProgressPerTimeWindow)
					{
						this.StagnationCount++;
						// The manual-reset event stays signaled after the first stagnation, while
						// StagnationCount counts each detection.
						if (!this.stagnationDetectedEvent.Set())
						{
							throw new Exception("ManualResetEvent.Set() has failed.");
						}

						return true;
					}
				}
			}

			return false;
		}
	}
}
