/*
 * A single shared instance keeps the time of the last level at or above the threshold and whether
 * silence has been logged. Start resets both and lets levels count; Stop makes HandleVolumeChange
 * ignore them. Every read and change happens under one lock, so IsSilent sees the same flag
 * HandleVolumeChange sets.
 */
using System;
using Talmevel.LoggerLib;

namespace Talmevel.Recorder.VolumeTracking
{
    /// <summary>
    /// Watches the primary audio level while recording: a recording that stays silent (below the threshold) for
    /// the silence period is logged once, and again when sound comes back.
    /// </summary>
    public class VolumeStateController
    {
        public static readonly double SilenceThreshold = 0.02;

        public static readonly TimeSpan SilencePeriod = TimeSpan.FromSeconds(60);

        private readonly object sync = new object();
        private bool running;
        private DateTime lastSound;
        private bool silenceReported;

        public static VolumeStateController Instance { get; } = new VolumeStateController();

        public bool IsSilent
        {
            get { lock (sync) { return silenceReported; } }
        }

        public void Start()
        {
            lock (sync)
            {
                running = true;
                // Silence is counted from Start, so a recording that is quiet from its first level
                // is reported 60 s after Start, not 60 s after that level.
                lastSound = DateTime.UtcNow;
                silenceReported = false;
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                running = false;
            }
        }

        /// <summary>
        /// Takes a level from 0 to 1.
        /// </summary>
        public void HandleVolumeChange(double level)
        {
            lock (sync)
            {
                if (!running)
                {
                    return;
                }

                DateTime now = DateTime.UtcNow;
                // A level of exactly 0.02 counts as sound and restarts the silence clock.
                if (level >= SilenceThreshold)
                {
                    if (silenceReported)
                    {
                        Logger.Log(EventDefinition.VolumeStateController_SoundResumed, level);
                    }

                    lastSound = now;
                    silenceReported = false;
                }
                else if (!silenceReported && now - lastSound > SilencePeriod)
                {
                    // More than 60 s must pass, and only when a quiet level arrives. With sound
                    // last heard at 0 s, a quiet level at 61 s logs 61 once; later quiet levels
                    // log nothing until sound clears the flag.
                    Logger.Log(EventDefinition.VolumeStateController_SilenceDetected, (now - lastSound).TotalSeconds);
                    silenceReported = true;
                }
            }
        }
    }
}
