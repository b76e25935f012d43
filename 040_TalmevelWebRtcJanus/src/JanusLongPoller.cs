using Talmevel.Common;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using RestSharp;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Talmevel.WebRtc.Janus
{
    /// <summary>
    /// Handles Janus long polling for responses and events related to a session.
    /// </summary>
    public class JanusLongPoller : SafeDisposable
    {
        /// <summary>
        /// The JanusApiClient used to create this object, for accessing the REST API.
        /// </summary>
        readonly JanusApiClient apiClient;

        /// <summary>
        /// The currently running polling loop thread, if any.
        /// </summary>
        Thread pollingLoop;
        /// <summary>
        /// The CancellationToken used to request that the polling loop end.
        /// </summary>
        CancellationTokenSource pollingStopped;

        /// <summary>
        /// The id of the Janus session which should be polled for events.
        /// </summary>
        readonly ulong sessionId;

        /// <summary>
        /// True while the polling loop has been started and not asked to stop.
        /// </summary>
        public bool IsRunning => pollingStopped?.IsCancellationRequested == false;

        /// <summary>
        /// Synchronized collection storing errors encountered while polling.
        /// </summary>
        public readonly BlockingCollection<IRestResponse<IJanusMessage>> Errors = new BlockingCollection<IRestResponse<IJanusMessage>>(new ConcurrentQueue<IRestResponse<IJanusMessage>>());

        /// <summary>
        /// Synchronized collection storing messages received while polling.
        /// </summary>
        public readonly BlockingCollection<IJanusMessage> Messages = new BlockingCollection<IJanusMessage>(new ConcurrentQueue<IJanusMessage>());

        /// <summary>
        /// Mutex protecting access to variables and methods modifying the polling loop's state
        /// (but not the messages and response collections, which have their own synchronization
        /// scheme.)
        /// </summary>
        readonly object mutex = new object();

        /// <summary>
        /// Creates a polling object for the given Janus session.
        /// </summary>
        /// <param name="apiClient">The API client used to poll for messages.</param>
        /// <param name="sessionId">The id of the Janus session to poll.</param>
        public JanusLongPoller(JanusApiClient apiClient, ulong sessionId)
        {
            ChkArg.IsNotNull(apiClient, nameof(apiClient));
            this.apiClient = apiClient;
            this.sessionId = sessionId;
        }

        /// <summary>
        /// Starts polling for Janus events in a background thread.
        /// </summary>
        /// <returns>True if the polling loop was started; false if it was already running.</returns>
        public bool Start()
        {
            lock (this.mutex)
            {
                // Check if the background thread is already running, and don't start it until
                // it's killed if so
                if (this.IsRunning)
                {
                    return false;
                }

                // A fresh source is needed on each start because a cancelled source stays
                // cancelled. Once Stop has run, IsRunning is false again, so Start may launch a
                // new thread while the old one is still finishing its current poll.
                this.pollingStopped = new CancellationTokenSource();
                // The lambda reads the pollingStopped field when the thread runs, not when it is
                // created. Because Start holds the mutex, and any later Start returns early until
                // Stop cancels this source, the field still names this source when the thread
                // reads it.
                this.pollingLoop = new Thread(() => this.RunLongPollingLoop(this.pollingStopped.Token));
                this.pollingLoop.Start();
            }

            // The polling loop has been started
            return true;
        }

        /// <summary>
        /// Stops polling for Janus events.
        /// </summary>
        /// <returns>True if the polling loop was asked to stop; false if it was not running.</returns>
        public bool Stop()
        {
            lock (this.mutex)
            {
                // IsRunning is false both before the first Start and after a Stop, so calling Stop
                // twice, or calling it before Start, does nothing and returns false.
                if (!this.IsRunning)
                {
                    // If the polling loop has never been run, or has been kill, then it can't be
                    // killed
                    return false;
                }

                // Signal that we want the polling loop to stop
                this.pollingStopped.Cancel();
            }

            // Stop only signals the loop and does not join the thread, so a poll that is in flight
            // may still add one item to Messages or Errors after this returns.
            return true;
        }

        protected override void CleanupDisposableObjects()
        {
            // Disposal only signals the loop. The Messages and Errors collections are never
            // completed, so a consumer blocked in Take keeps waiting.
            this.Stop();
        }

        protected override void CleanupUnmanagedResources()
        { }

        /// <summary>
        /// Polls Janus long polling, waiting for responses and events messages, and handling requests
        /// for the polling loop to terminate.
        /// </summary>
        /// <param name="cancellationToken">Provides a mechanism for the caller to tell the loop to end.</param>
        void RunLongPollingLoop(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    // The token is passed into the request so Stop can interrupt a long poll that
                    // is waiting on the server, instead of waiting for it to time out.
                    IRestResponse<IJanusMessage> response = this.apiClient.GetOneEvent(this.sessionId, default(TimeSpan?), cancellationToken);

                    // An OK reply with a body that did not parse counts as an error, so Messages
                    // only ever holds parsed messages.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK && response.Data != null)
                    {
                        this.Messages.Add(response.Data);
                    }
                    else
                    {
                        // The whole response goes to Errors with its status and content, and the
                        // loop keeps polling. A server that keeps failing fills Errors on every
                        // pass, with no delay between attempts.
                        this.Errors.Add(response);
                    }
                }
            }
            catch (Exception ex) when (ExceptionUtil.IsOperationCanceled(ex) && cancellationToken.IsCancellationRequested)
            {
                // We stopped polling while awaiting a response; this can happen when we want to
                // stop polling. (for example, because the session is over.) The most common case
                // is expected to be while a Janus long poll operation is in progress, but
                // cancellation can also occur when processing the response and adding it to the
                // shared container.
            }
            catch (Exception ex)
            {
                // Any other exception ends the thread for good, but IsRunning stays true until
                // Stop is called, so Start will not restart the loop before that.
                ApplicationLogger.Log(EventDefinition.JanusLongpoll_UnhandledException, ex);
            }
        }
    }
}
