/*
 * Drives a Janus VideoRoom publisher session over REST through an injected JanusApiClient. Connect
 * creates a session, attaches it to the VideoRoom plugin and joins the given room, then returns
 * both handles as decimal strings. Callers pass those strings back to SendSdpOffer,
 * SendIceCandidates, GetEvents and Disconnect, which parse them into ulongs before calling the
 * client. Each public method checks its arguments before its try block, so whatever those checks
 * throw reaches the caller. Failures inside the try are logged and returned as a result object
 * with Success false and the exception text. The class keeps no handles of its own, so the caller
 * owns the strings from Connect and must call Connect before the other methods.
 */
using Newtonsoft.Json.Linq;
using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using static Talmevel.WebRtc.Janus.Api.Messages.TrickleMessage;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Talmevel.WebRtc.Janus.Manager
{
    public class JanusRemoteRecorderProxy
    {
        /// <summary>
        /// The only state in the class, set once by the constructor; every operation goes through
        /// it, and no session or plugin handle is cached here.
        /// </summary>
        private JanusApiClient apiClient;

        /// <summary>
        /// Rejects a null client through ChkArg before storing it, so the other methods can use
        /// apiClient without null checks.
        /// </summary>
        public JanusRemoteRecorderProxy(JanusApiClient apiClient)
        {
            ChkArg.IsNotNull(apiClient, "apiClient cannot be null");

            this.apiClient = apiClient;
        }

        /// <summary>
        /// Runs three REST steps in a fixed order, each needing the previous result: the session id
        /// feeds the attach call, and both ids feed the join. Any exception in the try, including a
        /// failed ulong conversion, becomes a failed ConnectResult. A session that was created
        /// before a later step failed is not destroyed here.
        /// </summary>
        public ConnectResult Connect(int roomNumber)
        {
            // Validation sits outside the try, so an invalid room number propagates to the caller
            // instead of becoming a failed ConnectResult.
            JanusUtils.ValidateRoomNumber(roomNumber);

            try
            {
                IRestResponse<IJanusMessage> createNewSessionResponse = apiClient.CreateSession();

                // Every response here passes the same ladder: HTTP status, then whether RestSharp
                // produced an object, then a Janus ErrorMessage, then the expected message type,
                // and then, for create and attach, the "id" field.
                if (createNewSessionResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("CreateSession failed.\nCode = {0}\n{1}",
                        createNewSessionResponse.StatusCode, createNewSessionResponse.ErrorMessage ?? "(no error message)"));
                }

                if (createNewSessionResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("CreateSession: The JSON response was not parsed into an object.\n" + createNewSessionResponse.Content);
                }
                else if (createNewSessionResponse.Data is ErrorMessage)
                {
                    // Janus API invocation returned an error.
                    ErrorMessage error = (createNewSessionResponse.Data as ErrorMessage);
                    throw new Exception("CreateSession: " + error.ToString());
                }

                // The as cast gives null for any other IJanusMessage type, so the next check
                // reports the actual runtime type instead of failing later with a null reference.
                SuccessMessage success = (createNewSessionResponse.Data as SuccessMessage);
                if (success == null)
                {
                    throw new Exception(
                        string.Format("CreateSession: Unexpected response data type: {0}", createNewSessionResponse.Data.GetType()));
                }

                // The session handle is read from the "id" key of the success payload's data.
                // ToObject<ulong> throws if the token is not a number that fits, and the catch
                // below turns that into a failed result.
                if (!success.Data.TryGetValue("id", out JToken tempSessionHandle))
                {
                    throw new Exception(string.Format("CreateSession: id is not found: {0}", success.Data));
                }

                ulong sessionHandle = tempSessionHandle.ToObject<ulong>();

                //
                // CreateSession success.
                //

                IRestResponse<IJanusMessage> attachSessionResponse = apiClient.AttachSessionToPlugin(sessionHandle, JanusConstants.PluginName.VideoRoom);

                // The attach response is checked the same way as CreateSession. Its "id" is the
                // plugin handle, which is distinct from the session handle.
                if (attachSessionResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("AttachSessionToPlugin failed.\nCode = {0}\n{1}",
                        attachSessionResponse.StatusCode, attachSessionResponse.ErrorMessage ?? "(no error message)"));
                }

                if (attachSessionResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("AttachSessionToPlugin: The JSON response was not parsed into an object.\n" + attachSessionResponse.Content);
                }
                else if (attachSessionResponse.Data is ErrorMessage)
                {
                    // Janus API invocation returned an error.
                    ErrorMessage error = (attachSessionResponse.Data as ErrorMessage);
                    throw new Exception("AttachSessionToPlugin: " + error.ToString());
                }

                SuccessMessage successMessage = (attachSessionResponse.Data as SuccessMessage);
                if (successMessage == null)
                {
                    throw new Exception(
                        string.Format("AttachSessionToPlugin: Unexpected response data type: {0}", attachSessionResponse.Data.GetType()));
                }

                // The plugin handle comes from the same "id" key as the session handle, but from
                // the attach response's data.
                if (!successMessage.Data.TryGetValue("id", out JToken tempPluginHandle))
                {
                    throw new Exception(string.Format("AttachSessionToPlugin: id is not found: {0}", successMessage.Data));
                }

                ulong pluginHandle = tempPluginHandle.ToObject<ulong>();

                // AttachSessionToPlugin success.

                IRestResponse<IJanusMessage> joinRoomAsPublisherResponse = apiClient.JoinRoomAsPublisher(
                    sessionHandle, pluginHandle, (ulong)roomNumber, string.Empty, 1);

                // The join call above casts the validated room number to ulong. The join is
                // accepted only as an AckMessage and its payload is never read; only the type is
                // checked.
                if (joinRoomAsPublisherResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("JoinRoomAsPublisher failed.\nCode = {0}\n{1}",
                        joinRoomAsPublisherResponse.StatusCode, joinRoomAsPublisherResponse.ErrorMessage ?? "(no error message)"));
                }
                else if (joinRoomAsPublisherResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("JoinRoomAsPublisher: The JSON response was not parsed into an object.\n" + joinRoomAsPublisherResponse.Content);
                }
                else if (joinRoomAsPublisherResponse.Data is ErrorMessage)
                {
                    // Janus API invocation returned an error.
                    ErrorMessage error = (joinRoomAsPublisherResponse.Data as ErrorMessage);
                    throw new Exception("JoinRoomAsPublisher: " + error.ToString());
                }
                else if (!(joinRoomAsPublisherResponse.Data is AckMessage))
                {
                    throw new Exception(
                        string.Format("JoinRoomAsPublisher: Unexpected response data type: {0}", joinRoomAsPublisherResponse.Data.GetType()));
                }

                // JoinRoomAsPublisher success.

                return new ConnectResult(true, null, sessionHandle.ToString("D"), pluginHandle.ToString("D"));
            }
            catch (Exception e)
            {
                // e.ToString() carries the exception type, message and stack trace, so
                // ErrorMessage holds them all; both handles are null on this path.
                ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_Connect_Failed, e);
                return new ConnectResult(false, e.ToString(), null, null);
            }
        }

        /// <summary>
        /// Immutable result of Connect. On success ErrorMessage is null, and the handles are plain
        /// decimal strings from ulong.ToString("D"), such as "1234", which the other methods parse
        /// back. On failure both handles are null.
        /// </summary>
        public class ConnectResult
        {
            public ConnectResult(bool success, string errorMessage, string sessionHandle, string pluginHandle)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
                this.SessionHandle = sessionHandle;
                this.PluginHandle = pluginHandle;
            }

            public bool Success { get; private set; }
            public string ErrorMessage { get; private set; }
            public string SessionHandle { get; private set; }
            public string PluginHandle { get; private set; }
        }

        /// <summary>
        /// Destroys the plugin handle and then the session. A non-OK HTTP status on either call is
        /// only logged and the method goes on, so two non-OK statuses still return Success true. An
        /// OK status whose body is unparsed, an ErrorMessage or not a SuccessMessage throws, skips
        /// the remaining steps and returns Success false. For example, if the plugin destroy gets a
        /// 500, the failure is logged, DestroySession still runs, and if it returns 200 with a
        /// SuccessMessage the result is Success true.
        /// </summary>
        public DisconnectResult Disconnect(string sessionHandle, string pluginHandle)
        {
            // Both handles are parsed before the try, so a non-numeric handle string is not turned
            // into a failed DisconnectResult.
            ChkArg.ParseUlong(sessionHandle, out ulong sh, nameof(sessionHandle));
            ChkArg.ParseUlong(pluginHandle, out ulong ph, nameof(pluginHandle));

            try
            {
                // Apparently, once you call DestroySession, the plugin handle is also destroyed. DestroySession is sufficient, but calling
                // DestroyPluginHandle doesn't hurt us.

                IRestResponse<IJanusMessage> destroyPluginResponse = apiClient.DestroyPluginHandle(sh, ph);

                // The log entry gets the status code, plus RestSharp's error message or the
                // fallback text when none was set.
                if (destroyPluginResponse.StatusCode != HttpStatusCode.OK)
                {
                    ApplicationLogger.LogSafe(
                        EventDefinition.JanusRemoteRecorderProxy_Disocnnect_DestroyPluginHandle_Fail,
                        destroyPluginResponse.StatusCode.ToString(),
                        destroyPluginResponse.ErrorMessage ?? "Failed to call DestroyPluginHandle");
                }
                else
                {
                    // The body is inspected only when the status was OK; here, unlike a bad
                    // status, any unexpected body is an error.
                    if (destroyPluginResponse.Data == null)
                    {
                        throw new Exception("DestroyPluginHandle: The JSON response was not parsed into an object.\n" + destroyPluginResponse.Content);
                    }
                    else if (destroyPluginResponse.Data is ErrorMessage)
                    {
                        ErrorMessage error = (destroyPluginResponse.Data as ErrorMessage);
                        throw new Exception("DestroyPluginHandle: " + error.ToString());
                    }
                    else if (!(destroyPluginResponse.Data is SuccessMessage))
                    {
                        throw new Exception(
                            string.Format("DestroyPluginHandle: Unexpected response data type: {0}", destroyPluginResponse.Data.GetType()));
                    }
                }

                // DestroySession runs even when the plugin destroy was only logged as failed, but
                // not when the plugin step threw.
                IRestResponse<IJanusMessage> destroySessionResponse = apiClient.DestroySession(sh);

                if (destroySessionResponse.StatusCode != HttpStatusCode.OK)
                {
                    ApplicationLogger.LogSafe(
                        EventDefinition.JanusRemoteRecorderProxy_Disocnnect_DestroySession_Fail,
                        destroySessionResponse.StatusCode.ToString(),
                        destroySessionResponse.ErrorMessage ?? "Failed to call DestroySession");
                }
                else
                {
                    if (destroySessionResponse.Data == null)
                    {
                        throw new Exception("DestroySession: The JSON response was not parsed into an object.\n" + destroySessionResponse.Content);
                    }
                    else if (destroySessionResponse.Data is ErrorMessage)
                    {
                        ErrorMessage error = (destroySessionResponse.Data as ErrorMessage);
                        throw new Exception("DestroySession: " + error.ToString());
                    }
                    else if (!(destroySessionResponse.Data is SuccessMessage))
                    {
                        throw new Exception(
                            string.Format("DestroySession: Unexpected response data type: {0}", destroySessionResponse.Data.GetType()));
                    }
                }

                // DestroySession success.

                return new DisconnectResult(true, null);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_Disconnect_Failed, e);
                return new DisconnectResult(false, e.ToString());
            }
        }

        /// <summary>
        /// Immutable result of Disconnect; ErrorMessage is null when Success is true.
        /// </summary>
        public class DisconnectResult
        {
            public DisconnectResult(bool success, string errorMessage)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
            }

            public bool Success { get; private set; }
            public string ErrorMessage { get; private set; }
        }

        /// <summary>
        /// Attaches a throwaway EchoTest handle and destroys it at once, then long-polls the
        /// session for up to GetEventsTimeout and at most GetEventsMaxEntries events. An empty
        /// event list still returns Success true with an empty Messages sequence. The attach is
        /// strict and throws on any problem, but the destroy is only logged.
        /// </summary>
        public GetEventsResult GetEvents(string sessionHandle)
        {
            ChkArg.ParseUlong(sessionHandle, out ulong sh, nameof(sessionHandle));

            try
            {
                // Attach this session with echotest plugin so that we can destroy the echotest plugin handle to cancel
                // GetEvents long-polling return as soon as possible to process incoming stream we want to record.
                ulong pluginHandle;

                // This attach goes through the same checks as the one in Connect, but targets the
                // EchoTest plugin instead of VideoRoom.
                IRestResponse<IJanusMessage> attachSessionResponse = apiClient.AttachSessionToPlugin(sh, JanusConstants.PluginName.EchoTest);
                if (attachSessionResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("AttachSessionToPlugin failed.\nCode = {0}\n{1}",
                        attachSessionResponse.StatusCode, attachSessionResponse.ErrorMessage ?? "(no error message)"));
                }

                if (attachSessionResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("AttachSessionToPlugin: The JSON response was not parsed into an object.\n" + attachSessionResponse.Content);
                }
                else if (attachSessionResponse.Data is ErrorMessage)
                {
                    // Janus API invocation returned an error.
                    ErrorMessage error = (attachSessionResponse.Data as ErrorMessage);
                    throw new Exception("AttachSessionToPlugin: " + error.ToString());
                }

                SuccessMessage successMessage = (attachSessionResponse.Data as SuccessMessage);
                if (successMessage == null)
                {
                    throw new Exception(
                        string.Format("AttachSessionToPlugin: Unexpected response data type: {0}", attachSessionResponse.Data.GetType()));
                }

                if (!successMessage.Data.TryGetValue("id", out JToken tempPluginHandle))
                {
                    throw new Exception(string.Format("AttachSessionToPlugin: id is not found: {0}", successMessage.Data));
                }

                // This handle is used only for the destroy call just below and is not returned.
                pluginHandle = tempPluginHandle.ToObject<ulong>();

                // AttachSessionToPlugin success.

                IRestResponse<IJanusMessage> destroyPluginResponse = apiClient.DestroyPluginHandle(sh, pluginHandle);
                // A failed destroy does not stop polling. The log text is the ErrorMessage's
                // string when the body parsed as one, and the fallback text otherwise.
                if (destroyPluginResponse.StatusCode != HttpStatusCode.OK)
                {
                    ApplicationLogger.LogSafe(
                        EventDefinition.JanusRemoteRecorderProxy_GetEvents_DestroyEchotestPluginHandle_Fail,
                        destroyPluginResponse.StatusCode.ToString(),
                        (destroyPluginResponse.Data as ErrorMessage)?.ToString() ?? "No error message");
                }

                // long polling with Echotest plugin manually destroyed in the meantime at another timing
                IRestResponse<List<IJanusMessage>> eventsResponse = apiClient.GetManyEvents(
                    sh, timeLimit: GetEventsTimeout, maxEvents: GetEventsMaxEntries, cancellationToken: CancellationToken.None);

                // The poll above passes CancellationToken.None, so the wait can end only when the
                // time limit runs out or the server responds.
                if (eventsResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("GetManyEvents failed.\nCode = {0}\n{1}",
                        eventsResponse.StatusCode, eventsResponse.ErrorMessage ?? "(no error message)"));
                }
                else if (eventsResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("GetManyEvents: The JSON response was not parsed into an object.\n" + eventsResponse.Content);
                }
                else
                {
                    // A new list is built from the response, keeping the received order and every
                    // entry.
                    var list = new List<IJanusMessage>();

                    // Return each message as weak object which will be converted to an object by the caller.
                    // API failure message Janus.Core.Message.ErrorMessage is returned as is.
                    foreach (IJanusMessage message in eventsResponse.Data)
                    {
                        if (message is ErrorMessage errorMessage)
                        {
                            // Janus error entries are logged but still added below, so callers
                            // must handle ErrorMessage items in Messages themselves.
                            ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_GetEvents_Error_Message, errorMessage.ToString() ?? "No error message");
                        }

                        list.Add(message);
                    }

                    return new GetEventsResult(true, null, list);
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_GetEvents_Failed, e);
                return new GetEventsResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// Immutable result of GetEvents. Messages is null on failure and a list, possibly empty,
        /// on success.
        /// </summary>
        public class GetEventsResult
        {
            public GetEventsResult(bool success, string errorMessage, IEnumerable<IJanusMessage> messages)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
                this.Messages = messages;
            }

            public bool Success { get; private set; }
            public string ErrorMessage { get; private set; }
            public IEnumerable<IJanusMessage> Messages { get; private set; }
        }

        /// <summary>
        /// The candidates are copied into a new List inside the try, so a null sequence throws
        /// there and is returned as a failed result instead of propagating. Success requires an
        /// AckMessage reply.
        /// </summary>
        public SendIceCandidatesResult SendIceCandidates(string sessionHandle, string pluginHandle, IEnumerable<IceCandidate> candidates)
        {
            ChkArg.ParseUlong(sessionHandle, out ulong sh, nameof(sessionHandle));
            ChkArg.ParseUlong(pluginHandle, out ulong ph, nameof(pluginHandle));

            try
            {
                IRestResponse<IJanusMessage> restResponse = apiClient.SendIceCandidatesToRoom(sh, ph, new List<IceCandidate>(candidates), CancellationToken.None);

                if (restResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("SendIceCandidatesToRoom failed.\nCode = {0}\n{1}",
                        restResponse.StatusCode, restResponse.ErrorMessage ?? "(no error message)"));
                }
                else if (restResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("SendIceCandidatesToRoom: The JSON response was not parsed into an object.\n" + restResponse.Content);
                }
                else if (restResponse.Data is ErrorMessage)
                {
                    // A Janus error reply also ends in a failed result, and the exception text
                    // names the message's runtime type.
                    throw new Exception(
                        string.Format("SendIceCandidatesToRoom: Unexpected response data type: {0}", restResponse.Data.GetType()));
                }
                else if (!(restResponse.Data is AckMessage))
                {
                    // Any reply other than an AckMessage throws InvalidDataException, which the
                    // catch below handles like any other exception.
                    throw new System.IO.InvalidDataException(
                        string.Format("SendIceCandidatesToRoom: Unexpected response data type: {0}", restResponse.Data.GetType()));
                }

                // SendIceCandidatesToRoom success.

                return new SendIceCandidatesResult(true, null);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_SendIceCandidates_Failed, e);
                return new SendIceCandidatesResult(false, e.ToString());
            }
        }

        /// <summary>
        /// Immutable result of SendIceCandidates; ErrorMessage is null when Success is true.
        /// </summary>
        public class SendIceCandidatesResult
        {
            public SendIceCandidatesResult(bool success, string errorMessage)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
            }

            public bool Success { get; private set; }
            public string ErrorMessage { get; private set; }
        }


        /// <summary>
        /// Passes the offer string through unchanged, with audio publishing on and video off. Only
        /// an AckMessage reply counts as success; any answer SDP is not read here.
        /// </summary>
        public SendSdpOfferResult SendSdpOffer(string sessionHandle, string pluginHandle, string offer)
        {
            ChkArg.ParseUlong(sessionHandle, out ulong sh, nameof(sessionHandle));
            ChkArg.ParseUlong(pluginHandle, out ulong ph, nameof(pluginHandle));

            try
            {
                IRestResponse<IJanusMessage> restResponse = apiClient.SendSdpOfferToRoom(
                    sh, ph,
                    publishAudio: true, publishVideo: false, // as JR, we record audio only.
                    sessionDescription: offer, cancellationToken: CancellationToken.None);

                // Same status, body and type ladder as SendIceCandidates, except that every
                // failure here is a plain Exception.
                if (restResponse.StatusCode != HttpStatusCode.OK)
                {
                    // REST call did not go well.
                    throw new Exception(string.Format("SendSdpOfferToRoom failed.\nCode = {0}\n{1}",
                        restResponse.StatusCode, restResponse.ErrorMessage ?? "(no error message)"));
                }
                else if (restResponse.Data == null)
                {
                    // JSON deserialization probably failed.
                    throw new Exception("SendSdpOfferToRoom: The JSON response was not parsed into an object.\n" + restResponse.Content);
                }
                else if (restResponse.Data is ErrorMessage)
                {
                    throw new Exception(
                        string.Format("SendSdpOfferToRoom: Unexpected response data type: {0}", restResponse.Data.GetType()));
                }
                else if (!(restResponse.Data is AckMessage))
                {
                    throw new Exception(
                        string.Format("SendSdpOfferToRoom: Unexpected response data type: {0}", restResponse.Data.GetType()));
                }

                // SendSdpOfferToRoom success.

                return new SendSdpOfferResult(true, null);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRemoteRecorderProxy_SendSdpOffer_Failed, e);
                return new SendSdpOfferResult(false, e.ToString());
            }
        }

        /// <summary>
        /// Immutable result of SendSdpOffer; ErrorMessage is null when Success is true.
        /// </summary>
        public class SendSdpOfferResult
        {
            public SendSdpOfferResult(bool success, string errorMessage)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
            }

            public bool Success { get; private set; }
            public string ErrorMessage { get; private set; }
        }
        /// <summary>
        /// Passed as timeLimit to GetManyEvents in GetEvents, so each poll waits at most four
        /// seconds.
        /// </summary>
        private static readonly TimeSpan GetEventsTimeout = TimeSpan.FromSeconds(4);
        /// <summary>
        /// Passed as maxEvents, so a single poll returns at most 200 messages; any others are left
        /// for the next GetEvents call.
        /// </summary>
        private static readonly int GetEventsMaxEntries = 200;
    }
}
