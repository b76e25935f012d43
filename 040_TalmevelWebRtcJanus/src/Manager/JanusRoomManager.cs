using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.ExceptionServices;

using Newtonsoft.Json.Linq;

using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Api.Messages;
using Talmevel.WebRtc.Janus.Models;

namespace Talmevel.WebRtc.Janus.Manager
{
    /// <summary>
    /// Object that provides a way to manage rooms.
    /// </summary>
    public class JanusRoomManager : SafeDisposable
    {
        /// <summary>
        /// Janus API client.
        /// </summary>
        private JanusApiClient apiClient;

        /// <summary>
        /// Janus session ID.
        /// </summary>
        private ulong? apiSessionId;

        /// <summary>
        /// Janus plugin handle.
        /// </summary>
        private ulong? pluginHandle;

        /// <summary>
        /// Create <see cref="JanusRoomManager"/> object from an existing Janus API client.
        /// </summary>
        /// <param name="apiClient">API client used to create a session and attach it to the video room plugin.</param>
        public JanusRoomManager(JanusApiClient apiClient)
        {
            ChkArg.IsNotNull(apiClient, $"{nameof(apiClient)} cannot be null");

            this.apiClient = apiClient;

            try
            {
                var createSessionResult = this.apiClient.CreateSession();
                // A non-OK HTTP status fails here before the body is looked at; ErrorMessage is
                // null when the transport itself succeeded, hence the fallback text.
                ChkExpect.AreEqual(HttpStatusCode.OK, createSessionResult.StatusCode, createSessionResult.ErrorMessage ?? $"Failed to create a Janus session.");
                ChkExpect.IsNotNull(createSessionResult.Data, "The JSON response was not parsed into an object.\n{0}", createSessionResult.Content);

                // The response body is parsed into either an ErrorMessage or a SuccessMessage; an
                // ErrorMessage is a server-side refusal carried by an HTTP 200.
                var errorMessage = createSessionResult.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = createSessionResult.Data as SuccessMessage;
                if (successMessage == null)
                {
                    // Any other parsed type means the response shape is not the expected one, so
                    // it is treated as bad data rather than as a server error.
                    throw new InvalidDataException($"Unexpected response data type: {createSessionResult.Data.GetType()}");
                }

                // The session ID is the "id" field of the success payload; every later call needs
                // it, so all public methods assume the constructor reached this point.
                this.apiSessionId = successMessage.Data.GetValue("id").ToObject<ulong>();

                // Attaching must follow session creation because the plugin handle is scoped to
                // the session; a handle from another session would not be accepted with this
                // session ID.
                var attachPluginResult = this.apiClient.AttachSessionToPlugin(this.apiSessionId.Value, JanusConstants.PluginName.VideoRoom);
                ChkExpect.AreEqual(HttpStatusCode.OK, attachPluginResult.StatusCode, attachPluginResult.ErrorMessage ?? $"Failed to attach video room plugin.");
                ChkExpect.IsNotNull(attachPluginResult.Data, "The JSON response was not parsed into an object.\n{0}", attachPluginResult.Content);

                var attachErrorMessage = attachPluginResult.Data as ErrorMessage;
                if (attachErrorMessage != null)
                {
                    throw new InvalidOperationException(attachErrorMessage.ToString());
                }
                var attachSuccessMessage = attachPluginResult.Data as SuccessMessage;
                if (attachSuccessMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {attachPluginResult.Data.GetType()}");
                }

                // After this line both apiSessionId and pluginHandle have values, and the public
                // methods read .Value on them without checking.
                this.pluginHandle = attachSuccessMessage.Data.GetValue("id").ToObject<ulong>();
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_Construtor_Failed, e);
                // Rethrows through ExceptionDispatchInfo so the original stack trace survives
                // after logging; a partly built manager is never returned, and whatever session or
                // handle was created before the failure stays open on the server.
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        /// <summary>
        /// Create a room.
        /// </summary>
        /// <param name="roomNumber">Arbitrary room number that is unique in a Janus instance.</param>
        /// <param name="roomType">Room type (<see cref="JanusRoomType"/>). This determines payload types and extended properties of the room.</param>
        /// <param name="adminKey">Admin key that overrides room secret. Can be null or empty.</param>
        /// <param name="secret">Secret required to pass for modification in the room. Can be null or empty.</param>
        /// <returns>
        /// <see cref="CreateRoomResult"/> object that has the result. This object does not represent state on Janus; information in returned object is just informational for caller.
        /// <see cref="CreateRoomResult.Success"/> indicates whether operation was successful or not. If successful,
        /// room information can be retrieved from <see cref="CreateRoomResult.RoomInfo"/>.
        /// If not, error details can be retrieved from <see cref="CreateRoomResult.ErrorMessage"/>.
        /// </returns>
        public CreateRoomResult CreateRoom(int roomNumber, JanusRoomType roomType, string adminKey, string secret)
        {
            JanusUtils.ValidateRoomNumber(roomNumber);

            // The values below stay zero or null unless the room type sets them; h264Profile is
            // never set, so it is always sent as null.
            var maxPublishers = 0;
            var maxBitrate = 0;
            string audocCodec = null;
            string videoCodec = null;
            string h264Profile = null;
            var fir_freq = 0;

            // Only these three room types are accepted; Unknown and any other value throw before
            // any request is sent.
            switch (roomType)
            {
                case JanusRoomType.AudioMonitoring:
                {
                    maxPublishers = 1;
                    maxBitrate = 65536;
                    audocCodec = "opus";
                    break;
                }
                case JanusRoomType.VideoConference:
                {
                    maxPublishers = 4;
                    maxBitrate = 1500000;
                    audocCodec = "opus";
                    videoCodec = "vp8";
                    fir_freq = 0;
                    break;
                }
                case JanusRoomType.RtmpRelay:
                {
                    maxPublishers = 1;
                    maxBitrate = 3000000;
                    audocCodec = "opus";
                    videoCodec = "vp8";
                    fir_freq = 5;
                    break;
                }
                default:
                {
                    // This throws outside the try block, so an invalid room type reaches the
                    // caller as an exception instead of a failed CreateRoomResult.
                    throw new ArgumentException("roomType is invalid");
                }
            }

            try
            {
                // The room number is passed as ulong; ValidateRoomNumber runs first, and the cast
                // is only meaningful for a non-negative number.
                var result = this.apiClient.CreateRoom(this.apiSessionId.Value, this.pluginHandle.Value, (ulong)roomNumber, false, adminKey, secret, maxPublishers, maxBitrate, audocCodec, videoCodec, h264Profile, fir_freq);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? $"Failed to create a room.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                // The plugin payload must come from the video room plugin; a response from another
                // plugin is rejected even when its status is success.
                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                // The plugin reports failures as a "videoroom":"event" with an "error" field
                // inside an otherwise successful message, so this check must come before the
                // "created" check.
                if (string.Equals(videoroomVal, "event", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(error))
                {
                    throw new InvalidOperationException($"Error: " + error);
                }

                // Anything other than "created" is treated as failure, including an "event" that
                // carries no error text.
                if (!string.Equals(videoroomVal, "created", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                var resultRoomNumber = successMessage.Plugindata.Data.GetValue("room").ToObject<ulong>();
                // The server echoes the room number; a mismatch means the reply does not belong to
                // this request and fails the call.
                ChkExpect.AreEqual((ulong)roomNumber, resultRoomNumber, $"Unexpected retunred room number: {resultRoomNumber}");

                // The returned room records the requested type and this client's endpoint; neither
                // comes from the server reply.
                return new CreateRoomResult(true, null, new JanusRoom() { RoomNumber = roomNumber, RoomType = roomType, Endpoint = this.apiClient.Endpoint });
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_CreateRoom_Failed, e);
                // Failures inside the try block become a result with the full exception text
                // instead of being thrown, so callers must check Success.
                return new CreateRoomResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// List all the rooms.
        /// </summary>
        /// <returns>
        /// <see cref="ListRoomsResult"/> object that contains result information.
        /// This object does not represent state on Janus; information in returned object is just informational for caller.
        /// If <see cref="ListRoomsResult.Success"/> is true, information can be retrieved from <see cref="ListRoomsResult.Rooms"/>. Otherwise, <see cref="ListRoomsResult.ErrorMessage"/> has error details.
        /// </returns>
        public ListRoomsResult ListRooms()
        {
            try
            {
                var result = this.apiClient.ListRooms(this.apiSessionId.Value, this.pluginHandle.Value);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? $"Failed to list rooms.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                if (string.Equals(videoroomVal, "event", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(error))
                {
                    throw new InvalidOperationException($"Error: " + error);
                }

                // A listing reports "success" rather than a verb-specific value such as "created".
                if (!string.Equals(videoroomVal, "success", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                // "success" = "list"
                var roomList = successMessage.Plugindata.Data.GetValue("list") as JArray;

                var rooms = new List<JanusRoom>();
                // Throws NullReferenceException when "list" is missing or not an array; the catch
                // turns that into a failed result.
                foreach (var room in roomList)
                {
                    var roonInfo = new JanusRoom();
                    // The server reply does not say which JanusRoomType a room was created as, so
                    // listed rooms are always Unknown.
                    roonInfo.RoomType = JanusRoomType.Unknown;
                    roonInfo.Endpoint = this.apiClient.Endpoint;

                    foreach (var kvp in room)
                    {
                        var jp = (JProperty)kvp;
                        if (string.Equals(jp.Name, "room", StringComparison.Ordinal))
                        {
                            // Only "room" is mapped to a typed property; every other field is kept
                            // as its JSON text in ExtendedProperties.
                            roonInfo.RoomNumber = jp.Value.ToObject<int>();
                        }
                        else
                        {
                            // Add throws on a duplicate key, so a repeated field name fails the
                            // whole listing.
                            roonInfo.ExtendedProperties.Add(jp.Name, jp.Value.ToString());
                        }
                    }

                    rooms.Add(roonInfo);
                }

                return new ListRoomsResult(true, null, rooms);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_ListRooms_Failed, e);
                return new ListRoomsResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// Delete a room.
        /// </summary>
        /// <param name="roomNumber">Room ID to delete.</param>
        /// <param name="secret">Secret required to pass if any.</param>
        /// <returns>
        /// <see cref="DeleteRoomResult"/> object that has the result.
        /// This object does not represent state on Janus; information in returned object is just informational for caller.
        /// If <see cref="DeleteRoomResult.Success"/> is true, operation was successful. Otherwise, <see cref="DeleteRoomResult.ErrorMessage"/> has error details.
        /// </returns>
        public DeleteRoomResult DeleteRoom(int roomNumber, string secret)
        {
            JanusUtils.ValidateRoomNumber(roomNumber);

            try
            {
                // Deleting needs the room secret if one was set; an admin key is not sent on this
                // call.
                var result = this.apiClient.DestroyRoom(this.apiSessionId.Value, this.pluginHandle.Value, (ulong)roomNumber, secret);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? $"Failed to delete a room.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                if (string.Equals(videoroomVal, "event", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(error))
                {
                    throw new InvalidOperationException($"Error: " + error);
                }

                // The room counts as deleted only when the plugin answers "destroyed".
                if (!string.Equals(videoroomVal, "destroyed", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                return new DeleteRoomResult(true, null);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_CreateRoom_Failed, e);
                return new DeleteRoomResult(false, e.ToString());
            }
        }

        /// <summary>
        /// List participants in a room.
        /// </summary>
        /// <param name="roomId">Room ID to list participants in.</param>
        /// <returns>
        /// <see cref="ListParticipantsResult"/> object that has the result.
        /// This object does not represent state on Janus; information in returned object is just informational for caller.
        /// If <see cref="ListParticipantsResult.Success"/> is true, participant information can be retrieved from <see cref="ListParticipantsResult.Participants"/>.
        /// If false, error details can be retrieved from <see cref="ListParticipantsResult.ErrorMessage"/>.
        /// </returns>
        public ListParticipantsResult ListParticipants(int roomId)
        {
            // Here the room ID is checked only for being positive; ValidateRoomNumber is not used.
            ChkArg.IsTrue(roomId > 0, "Only positive room ID is allowed.");

            try
            {
                var result = this.apiClient.ListParticipants(this.apiSessionId.Value, this.pluginHandle.Value, (ulong)roomId);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? $"Failed to list participants.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                // It seems that "participants" return code does not have "error" in its response...

                if (!string.Equals(videoroomVal, "participants", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                // "participants" = participant list
                var participantList = successMessage.Plugindata.Data.GetValue("participants") as JArray;
                var participants = new List<JanusParticipant>();

                // A missing or non-array "participants" field throws NullReferenceException, which
                // the catch reports as a failed result.
                foreach (var p in participantList)
                {
                    var p1 = new JanusParticipant();
                    foreach (var kvp in p)
                    {
                        var jp = (JProperty)kvp;
                        if (string.Equals(jp.Name, "id", StringComparison.Ordinal))
                        {
                            // The ID is read as ulong and range-checked before being narrowed, so
                            // the int cast below cannot overflow as long as MaxParticipantId fits
                            // in an int.
                            var val = jp.Value.ToObject<ulong>();
                            if (val < (ulong)JanusConstants.MinParticipantId
                                || val > (ulong)JanusConstants.MaxParticipantId)
                            {
                                throw new InvalidDataException($"Unxepcted participant ID: ${val}");
                            }

                            p1.ParticipantId = (int)val;
                        }
                        else if (string.Equals(jp.Name, "publisher", StringComparison.Ordinal))
                        {
                            // "publisher" tells whether the participant is publishing media, which
                            // matters to StartRtpForward.
                            p1.IsPublisher = jp.Value.ToObject<bool>();
                        }
                        else
                        {
                            p1.ExtendedProperties.Add(jp.Name, jp.Value.ToString());
                        }
                    }

                    participants.Add(p1);
                }

                return new ListParticipantsResult(true, null, participants);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_ListParticipants_Failed, e);
                return new ListParticipantsResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// Start relaying the media stream in a specified publisher (participant in non-monitoring room) to the given destination.
        /// </summary>
        /// <param name="roomId">Room ID in which the specified publisher participates.</param>
        /// <param name="secret">Room secret if any.</param>
        /// <param name="publisherId">Participant ID (ufrag) whose published media is relayed via RTP.</param>
        /// <param name="host">Destination host to send to RTP packets.</param>
        /// <param name="audioPort">Audio port to send to RTP packets. If tis is 0, audio is not forwarded.</param>
        /// <param name="videoPort">Video port to send to RTP packets. If tis is 0, video is not forwarded.</param>
        /// <returns>
        /// <see cref="StartRtpForwardResult"/> object that has the result. This object does not represent state on Janus; information in returned object is just informational for caller.
        /// If <see cref="StartRtpForwardResult.Success"/> is true, operation was successful and printed audio_stream_id and video_stream_id can be retrieved from audioStreamId and videoStreamId.
        /// Otherwise, <see cref="StartRtpForwardResult.ErrorMessage"/> has error details.
        /// </returns>
        public StartRtpForwardResult StartRtpForward(int roomId, string secret, int publisherId, string host, ushort audioPort, ushort videoPort)
        {
            // Both IDs must be positive so the uint casts below keep their value.
            ChkArg.IsTrue(roomId > 0, "Only positive room ID is allowed.");
            ChkArg.IsTrue(publisherId > 0, "Only positive publisher ID is allowed.");

            try
            {
                // A port of 0 means that media kind is not forwarded, so at least one port must be
                // non-zero for any stream to be created.
                var result = this.apiClient.StartRtpForward(this.apiSessionId.Value, this.pluginHandle.Value, secret, (uint)roomId, (uint)publisherId, host, audioPort, videoPort);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? "Failed to start RTP forward.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                if (string.Equals(videoroomVal, "event", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(error))
                {
                    throw new InvalidOperationException($"Error: " + error);
                }

                if (!string.Equals(videoroomVal, "rtp_forward", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                var resultRoomNumber = successMessage.Plugindata.Data.GetValue("room").ToObject<int>();
                // Room and publisher IDs are echoed by the server; a mismatch fails the call
                // instead of reporting a stream for the wrong source.
                ChkExpect.AreEqual(roomId, resultRoomNumber, $"Unexpected retunred room ID: {resultRoomNumber}");

                var publisher_id = successMessage.Plugindata.Data.GetValue("publisher_id").ToObject<int>();
                ChkExpect.AreEqual(publisherId, publisher_id, $"Unexpected retunred publisher ID: {publisher_id}");

                // The "rtp_stream" object holds one optional stream ID per media kind; a missing
                // object leads to NullReferenceException, which the catch reports.
                var rtpStreamInfo = successMessage.Plugindata.Data.GetValue("rtp_stream") as JObject;

                var audioStreamId = rtpStreamInfo.GetValue("audio_stream_id")?.ToObject<long?>();
                var videoStreamId = rtpStreamInfo.GetValue("video_stream_id")?.ToObject<long?>();

                // A reply with neither ID is a failure even though the server answered
                // "rtp_forward", e.g. when both ports are 0.
                if (!audioStreamId.HasValue && !videoStreamId.HasValue)
                {
                    return new StartRtpForwardResult(false, "No RTP forwarding stream was created.", null, null);
                }

                return new StartRtpForwardResult(true, null, audioStreamId, videoStreamId);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_CreateRoom_Failed, e);
                return new StartRtpForwardResult(false, e.ToString(), null, null);
            }
        }

        /// <summary>
        /// List forwarders.
        /// </summary>
        /// <param name="roomId">Room ID to list forwarders in.</param>
        /// <param name="secret">Secret required to pass if any.</param>
        /// <returns>
        /// <see cref="ListForwardersResult"/> object that has the result.
        /// This object does not represent state on Janus; information in returned object is just informational for caller.
        /// If <see cref="ListForwardersResult.Success"/> is true, forwarder information can be retrieved from <see cref="ListForwardersResult.Forwarders"/>.
        /// If false, error details can be retrieved from <see cref="ListForwardersResult.ErrorMessage"/>.
        /// </returns>
        public ListForwardersResult ListForwarders(int roomId, string secret)
        {
            ChkArg.IsTrue(roomId > 0, "Only positive room ID is allowed.");
            try
            {
                var result = this.apiClient.ListRtpForwarders(this.apiSessionId.Value, this.pluginHandle.Value, (ulong)roomId, secret);
                ChkExpect.AreEqual(HttpStatusCode.OK, result.StatusCode, result.ErrorMessage ?? $"Failed to list forwarders.");
                ChkExpect.IsNotNull(result.Data, "The JSON response was not parsed into an object.\n{0}", result.Content);

                var errorMessage = result.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                var successMessage = result.Data as SuccessMessage;
                if (successMessage == null)
                {
                    throw new InvalidDataException($"Unexpected response data type: {result.Data.GetType()}");
                }

                if (successMessage.Plugindata == null
                    || successMessage.Plugindata.Data == null
                    || !string.Equals(successMessage.Plugindata.Plugin, JanusConstants.PluginName.VideoRoom, StringComparison.Ordinal))
                {
                    throw new InvalidDataException("Unexpected plugin data returned: " + result.Content);
                }

                var videoroomVal = successMessage.Plugindata.Data.GetValue("videoroom")?.ToString();
                var error = successMessage.Plugindata.Data.GetValue("error")?.ToString();

                // It seems that "rtp_forwarders" return code does not have "error" in its response...

                if (!string.Equals(videoroomVal, "forwarders", StringComparison.Ordinal))
                {
                    throw new InvalidOperationException("Unexpected result: " + result.Content);
                }

                // "forwarders" = forwarders list; janus 1.x answers "publishers", each with its "forwarders"
                // whose entries give "stream_id" with its "type" and "host" for "ip".
                var forwardersList = successMessage.Plugindata.Data.GetValue("rtp_forwarders") as JArray
                    ?? successMessage.Plugindata.Data.GetValue("publishers") as JArray;
                var forwarders = new List<JanusForwarder>();

                foreach (var f in forwardersList)
                {
                    var f1 = new JanusForwarder();
                    foreach (var kvp in f)
                    {
                        var jp = (JProperty)kvp;
                        if (string.Equals(jp.Name, "publisher_id", StringComparison.Ordinal))
                        {
                            var val = jp.Value.ToObject<ulong>();
                            if (val < (ulong)JanusConstants.MinParticipantId
                                || val > (ulong)JanusConstants.MaxParticipantId)
                            {
                                throw new InvalidDataException($"Unxepcted participant ID: ${val}");
                            }

                            f1.PublisherId = (int)val;
                        }
                        else if (string.Equals(jp.Name, "rtp_forwarder", StringComparison.Ordinal) || string.Equals(jp.Name, "forwarders", StringComparison.Ordinal))
                        {
                            // Each entry in "rtp_forwarder" describes exactly one stream, either
                            // audio or video, so having both IDs or neither is rejected as
                            // malformed.
                            foreach (var v in jp.Value as JArray)
                            {
                                var sourceObject = (JObject)v;

                                var s = new JanusForwarderStream();
                                var type = sourceObject.GetValue("type")?.ToString();
                                var audio_id = sourceObject.GetValue("audio_stream_id")?.ToObject<long?>() ?? (type == "audio" ? sourceObject.GetValue("stream_id")?.ToObject<long?>() : null);
                                var video_id = sourceObject.GetValue("video_stream_id")?.ToObject<long?>() ?? (type == "video" ? sourceObject.GetValue("stream_id")?.ToObject<long?>() : null);

                                if (audio_id.HasValue && video_id.HasValue)
                                {
                                    throw new InvalidDataException("Both audio and video ID exists.");
                                }

                                if (!audio_id.HasValue && !video_id.HasValue)
                                {
                                    throw new InvalidDataException("No stream ID exists.");
                                }

                                // The stream ID comes from whichever field is present and IsAudio
                                // records which one it was; for example {"video_stream_id":7}
                                // gives Id 7 and IsAudio false.
                                s.Id = (audio_id.HasValue ? audio_id.Value : video_id.Value);
                                s.IsAudio = audio_id.HasValue;

                                s.Ip = (sourceObject.GetValue("ip") ?? sourceObject.GetValue("host")).ToObject<string>();
                                // ToObject<ushort> and ToObject<byte> throw when the port is above
                                // 65535 or the payload type is above 255.
                                s.Port = sourceObject.GetValue("port").ToObject<ushort>();
                                s.RtpPayloadType = sourceObject.GetValue("pt").ToObject<byte>();

                                f1.Streams.Add(s);
                            }
                        }
                        else
                        {
                            f1.ExtendedProperties.Add(jp.Name, jp.Value.ToString());
                        }
                    }

                    forwarders.Add(f1);
                }

                return new ListForwardersResult(true, null, forwarders);
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_ListParticipants_Failed, e);
                return new ListForwardersResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// Clean up Disposable objects.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            try
            {
                // Teardown runs in reverse order of setup: the plugin handle is detached first,
                // then the session is destroyed.
                if (this.apiSessionId.HasValue)
                {
                    if (this.pluginHandle.HasValue)
                    {
                        var responseDetach = this.apiClient.DestroyPluginHandle(this.apiSessionId.Value, this.pluginHandle.Value);
                        ChkExpect.AreEqual(HttpStatusCode.OK, responseDetach.StatusCode, responseDetach.ErrorMessage ?? $"Failed to dispose a Janus session.");
                        ChkExpect.IsNotNull(responseDetach.Data, "The JSON response was not parsed into an object.\n{0}", responseDetach.Content);

                        var errorMessageDetach = responseDetach.Data as ErrorMessage;
                        if (errorMessageDetach != null)
                        {
                            throw new InvalidOperationException(errorMessageDetach.ToString());
                        }
                        if (!(responseDetach.Data is SuccessMessage))
                        {
                            throw new InvalidDataException($"Unexpected responseDetach data type: {responseDetach.Data.GetType()}");
                        }
                        // The handle is cleared only after a confirmed detach; if the detach
                        // fails, the catch skips session destruction and both IDs stay set.
                        this.pluginHandle = null;
                    }

                    var response = this.apiClient.DestroySession(this.apiSessionId.Value);
                    ChkExpect.AreEqual(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? $"Failed to dispose a Janus session.");
                    ChkExpect.IsNotNull(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                    var errorMessage = response.Data as ErrorMessage;
                    if (errorMessage != null)
                    {
                        throw new InvalidOperationException(errorMessage.ToString());
                    }
                    if (!(response.Data is SuccessMessage))
                    {
                        throw new InvalidDataException($"Unexpected response data type: {response.Data.GetType()}");
                    }
                    // Clearing the session ID makes a repeated cleanup a no-op; any failure is
                    // logged and swallowed so disposal never throws.
                    this.apiSessionId = null;
                }
            }
            catch (Exception e)
            {
                ApplicationLogger.LogSafe(EventDefinition.JanusRoomManager_Dispose_Failed, e);
            }
        }

        /// <summary>
        /// Clean up unmanaged resources.
        /// </summary>
        protected override void CleanupUnmanagedResources()
        {
        }
    }

    /// <summary>
    /// Class for room creation result.
    /// </summary>
    public class CreateRoomResult
    {
        /// <summary>
        /// Gets whether room creation is successful or not.
        /// </summary>
        public bool Success
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets error message if <see cref="Success"/> is false. Otherwise null.
        /// </summary>
        public string ErrorMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets room information for created room if <see cref="Success"/> is true. Otherwise null.
        /// </summary>
        public JanusRoom RoomInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes <see cref="CreateRoomResult"/> object.
        /// </summary>
        /// <param name="success">If room creation was successful or not.</param>
        /// <param name="errorMessage">Error message if any.</param>
        /// <param name="roomInfo">Room information.</param>
        public CreateRoomResult(bool success, string errorMessage, JanusRoom roomInfo)
        {
            // The result object is immutable after construction; the setters are private.
            this.Success = success;
            this.ErrorMessage = errorMessage;
            this.RoomInfo = roomInfo;
        }
    }
}
