using Talmevel.Common;
using Talmevel.Common.SafeTimer;
using Talmevel.Log.Application;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using RestSharp;
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Talmevel.WebRtc.Janus
{
    /// <summary>
    /// The entry point to the WebRTC API for a session.
    /// </summary>
    public class JanusSession : SafeDisposable
    {
        public JanusApiClient ApiClient { get; protected set; }
        /// <summary>
        /// Timer which periodically sends keepalives for the session.
        /// </summary>
        SafeTimerV2 keepAliveTimer;
        public bool DestroySessionOnDisposal { get; protected set; }
        public ulong SessionId { get; protected set; }
        CancellationTokenSource disposalStarted = new CancellationTokenSource();
        internal ulong keepAliveMessagesSentAndAcknowledged;

        /// <summary>
        /// Internal constructor, invoked by the factory method.
        /// </summary>
        /// <param name="apiClient">A client to the Janus REST API.</param>
        /// <param name="sessionId">The newly-created session Id.</param>
        /// <param name="destroySessionOnDisposal">True if we should destroy the session on disposal.</param>
        internal JanusSession(JanusApiClient apiClient, ulong sessionId, bool destroySessionOnDisposal)
        {
            ChkArg.IsNotNull(apiClient, nameof(apiClient));
            this.DestroySessionOnDisposal = destroySessionOnDisposal;
            this.ApiClient = apiClient;
            this.SessionId = sessionId;
            // The first keepalive fires one period after construction, then every period after
            // that. With the 15-second default, the first one goes out at 15 s. The token lets
            // disposal end the timer.
            this.keepAliveTimer = new SafeTimerV2(this.KeepAlive, Properties.Settings.Default.JanusKeepAlivePeriod, Properties.Settings.Default.JanusKeepAlivePeriod, this.disposalStarted.Token);
        }

        /// <summary>
        /// Creates and returns a Janus session.
        /// </summary>
        /// <param name="apiClient">An API client, including its hostname and port.</param>
        /// <param name="destroyOnDisposal">True to destroy the session when the object is disposed.</param>
        public static JanusSession Create(JanusApiClient apiClient, bool destroyOnDisposal)
        {
            ChkArg.IsNotNull(apiClient, nameof(apiClient));

            IRestResponse<IJanusMessage> response = apiClient.CreateSession();
            ChkExpect.AreEqual(expected: HttpStatusCode.OK, received: response.StatusCode, messageFormat: response.ErrorMessage ?? "Failed to create a Janus session.");
            ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

            switch (response.Data)
            {
                case SuccessMessage successMessage:
                    // The new session id is read from the "id" field of the success payload. If
                    // that field is missing, the call throws here rather than creating a session
                    // with id zero.
                    return new JanusSession(apiClient, successMessage.Data.GetValue("id").ToObject<ulong>(), destroyOnDisposal);

                case ErrorMessage errorMessage:
                    throw new InvalidOperationException(errorMessage.ToString());

                default:
                    throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
            }
        }

        /// <summary>
        /// Clean up this object's fields, if it has been disposed.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            try
            {
                // Cancellation comes first so that a keepalive tick that is running or about to
                // run sees disposal and does not ping a session that is being destroyed.
                this.disposalStarted.Cancel();

                if (this.DestroySessionOnDisposal)
                {
                    // A session that was attached with destroySessionOnDisposal false is left
                    // alive on the server. It is up to its owner to end it.
                    IRestResponse<IJanusMessage> response = this.ApiClient.DestroySession(this.SessionId);
                    ChkExpect.AreEqual(expected: HttpStatusCode.OK, received: response.StatusCode, messageFormat: response.ErrorMessage ?? "Failed to dispose a Janus session.");
                    ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                    switch (response.Data)
                    {
                        case SuccessMessage _:
                            break;

                        case ErrorMessage errorMessage:
                            throw new InvalidOperationException(errorMessage.ToString());

                        default:
                            throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure here is logged and swallowed, so disposal never throws, even when
                // the server rejects the destroy.
                ApplicationLogger.LogSafe(EventDefinition.JanusSession_DisposalFailed, this.SessionId, ex);
            }
        }

        /// <summary>
        /// Cleans up unmanaged resources held by this object's fields, if it has been disposed.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        { }

        /// <summary>
        /// Invokes our API to tell Janus that this session is still alive.
        /// </summary>
        internal void KeepAlive()
        {
            // This check narrows the window but does not close it. A tick that passes it just
            // before disposal can still send a keepalive, and the catch below covers the cancelled
            // case.
            if (this.disposalStarted.IsCancellationRequested)
            {
                return;
            }

            try
            {
                IRestResponse<IJanusMessage> response = this.ApiClient.KeepSessionAlive(this.SessionId);
                ChkExpect.AreEqual(expected: HttpStatusCode.OK, received: response.StatusCode, messageFormat: response.ErrorMessage ?? "Failed to KeepAlive a Janus session.");
                ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                switch (response.Data)
                {
                    case ErrorMessage error:
                        throw new InvalidOperationException(error.ToString());

                    // An ack is the only reply that counts as success here. A SuccessMessage lands
                    // in the default branch and is logged as unexpected.
                    case AckMessage _: break;

                    default:
                        throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
                }

                // This counter is incremented without synchronization. It only stays accurate if
                // timer ticks never overlap.
                this.keepAliveMessagesSentAndAcknowledged++;
            }
            catch (OperationCanceledException) when (this.disposalStarted.IsCancellationRequested)
            { }
            catch (Exception ex)
            {
                // A failed keepalive is logged and the timer keeps going. The next tick tries
                // again instead of tearing down the session.
                ApplicationLogger.LogSafe(EventDefinition.JanusSession_KeepaliveFailed, this.SessionId, ex);
            }
        }
    }
}
