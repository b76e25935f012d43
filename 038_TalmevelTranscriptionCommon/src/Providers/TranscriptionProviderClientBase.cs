/*
 * Base for the transcription provider clients. It holds the input and output content store
 * factories, the scratch spaces, the client that saves requests and a polling schedule, and leaves
 * requesting, status updates and downloads to subclasses. The schedule is an array of
 * TranscriptionSleepInterval entries, each naming the polling interval that applies once a request
 * reaches a given age. GetSleepInterval turns the time since a request's RequestSentTime into the
 * wait before its next status check.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;

using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;

namespace Talmevel.Transcription.Common.Providers
{
    /// <summary>
    /// One schedule step: once a request is at least `after` old, poll every `interval`.
    /// </summary>
    internal readonly struct TranscriptionSleepInterval
    {
        public readonly TimeSpan after;
        public readonly TimeSpan interval;

        public TranscriptionSleepInterval(TimeSpan after, TimeSpan interval)
        {
            this.after = after;
            this.interval = interval;
        }

        /// <summary>
        /// A bare TimeSpan becomes a step that applies from age zero, so a one-element array gives
        /// a fixed interval.
        /// </summary>
        public static implicit operator TranscriptionSleepInterval(TimeSpan interval) => new TranscriptionSleepInterval(TimeSpan.Zero, interval);

        /// <summary>
        /// Lets schedule arrays be written as (after, interval) tuples, as InfrequentEarly does.
        /// </summary>
        public static implicit operator TranscriptionSleepInterval((TimeSpan after, TimeSpan interval)  spec) => new TranscriptionSleepInterval(spec.after, spec.interval);

        // Sets the polling interval to 2 hours when the transcription request was first created.
        // After 8 hours, the polling interval becomes 1 hour,
        // and after 20 hours old the interval returns to the default.
        public static TranscriptionSleepInterval[] InfrequentEarly = new TranscriptionSleepInterval[]
        {
            (TimeSpan.Zero, TimeSpan.FromHours(2)),
            (TimeSpan.FromHours(8), TimeSpan.FromHours(1)),
            (TimeSpan.FromHours(20), SettingsProvider<Settings>.Default.TranscriptionSleepInterval)
        };

        /// <summary>
        /// A single 10 ms step from age zero, so any request that is not dated in the future is
        /// polled almost at once.
        /// </summary>
        public static TranscriptionSleepInterval[] Quick = new [] { (TranscriptionSleepInterval) TimeSpan.FromMilliseconds(10) };
    }

    internal abstract class TranscriptionProviderClientBase : ITranscriptionProviderClient
    {
        protected IAsyncContentStoreFactory InputContentStoreFactory { get; private set; }
        protected IAsyncContentStoreFactory OutputContentStoreFactory { get; private set; }
        protected ITranscriptionClient TranscriptionClient { get; private set; }
        protected ScratchSpace InputScratch { get; private set; }
        protected ScratchSpace OutputScratch { get; private set; }

        // Sleep intervals are used when the provider or the client has
        //  determined that little may happen in the near future, to check instead in some hours.
        // This saves us from running tasks constantly even if the wait is a week.
        protected TranscriptionSleepInterval[] SleepIntervals { get; private set; }

        public TranscriptionProviderClientBase(IAsyncContentStoreFactory outputContentStoreFactory,
                                      IAsyncContentStoreFactory inputContentStoreFactory,
                                      ITranscriptionClient transcriptionClient,
                                      ScratchSpace inputScratch,
                                      ScratchSpace outputScratch,
                                      TranscriptionSleepInterval[] sleepIntervals
                                      )
        {
            InputContentStoreFactory = inputContentStoreFactory;
            OutputContentStoreFactory = outputContentStoreFactory;
            TranscriptionClient = transcriptionClient;
            InputScratch = inputScratch;
            OutputScratch = outputScratch;
            SleepIntervals = sleepIntervals;
        }
        public abstract void RequestTranscript(TranscriptionRequestInfo request, ContentStoreArguments contentStoreArguments, string mediaUrl, CancellationToken token);
        public abstract void UpdateTranscriptionRequestStatusFromProvider(TranscriptionRequestInfo request, CancellationToken token);
        public abstract void DownloadTranscript(TranscriptionRequestInfo request, String filename, CancellationToken token);

		// Determines frequency of provider update checks.
		public virtual TimeSpan GetSleepInterval(TranscriptionRequestInfo request)
        {
            // Age is measured in UTC from RequestSentTime. A send time in the future gives a
            // negative age.
            var elapsed = DateTime.UtcNow - request.RequestSentTime;

            // Stays null when no step matches, for example with an empty array or a negative age,
            // which is below even a zero `after`.
            TranscriptionSleepInterval? applicableInterval = null;
            // Every entry is checked and the last match in array order wins, so the array must be
            // sorted by ascending `after`. With InfrequentEarly and an age of 10 h, the 0 h and 8
            // h steps match and the 20 h step does not, so the result is 1 h.
            foreach (var candidateInterval in SleepIntervals)
            {
                if (elapsed >= candidateInterval.after)
                {
                    applicableInterval = candidateInterval;
                }
            }
            // With no matching step, the configured default TranscriptionSleepInterval setting is
            // used.
            return applicableInterval?.interval ?? SettingsProvider<Settings>.Default.TranscriptionSleepInterval;
        }
    }
}
