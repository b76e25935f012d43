namespace Talmevel.Shared.Utilities
{
    using Talmevel.LoggerLib;
    using Talmevel.Shared.Logging;
    using System;

    ///<summary> Wrapper around ActionTimer with a defined endpoint for writing duration to a log. </summary>
    public class TimingLogger : SafeDisposable
    {
        /// <summary> Tracks the duration to completion if specified by shouldTrackTiming. </summary>
        private ActionTimer actionTimer;

        /// <summary>Initializes a new instance of the <see cref="TimingLogger" /> class.</summary>
        /// <param name="shouldTrackTiming"> Whether or not to track timing. To be used with feature flags. </param>
        /// <param name="timerIdentifier"> An identifier to prepend to the duration when logging. </param>
        /// <param name="eventDefinition">
        /// The event definition to use when logging the event. Must take a TimeSpan and string in the logging metadata.
        /// </param>
        public TimingLogger(bool shouldTrackTiming, string timerIdentifier, EventDefinition<TimeSpan, string> eventDefinition)
        {
            // When tracking is off no timer is created, so disposal does nothing and no duration
            // is logged.
            if (shouldTrackTiming)
            {
                this.actionTimer = new ActionTimer(
                    timerIdentifier,
                    (duration) =>
                    {
                        // The identifier is passed after the duration to match the TimeSpan,
                        // string order of the event definition.
                        Logger.LogSafe(eventDefinition, duration, timerIdentifier);
                    });
            }
        }

        /// <summary>Cleanup Disposable objects</summary>
        protected override void CleanupDisposableObjects()
        {
        }

        /// <summary>Cleanup unmanaged resources.</summary>
        protected override void CleanupUnmanagedResources()
        {
            if (this.actionTimer != null)
            {
                this.actionTimer.Dispose();
                // Clearing the field makes a repeated cleanup skip the timer instead of disposing
                // it twice.
                this.actionTimer = null;
            }
        }
    }
}
