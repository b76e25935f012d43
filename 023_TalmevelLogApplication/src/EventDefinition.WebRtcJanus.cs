/*
 * Declares the log events of the Janus WebRTC gateway client, covering response parsing, long
 * polling, sessions, admin token calls, the remote recorder proxy and the room manager. Ids run up
 * from 40001 in declaration order. Failures to clean up a handle or session, to keep a session
 * alive or to manage tokens are Warnings, as is a received error event. The other failures are
 * Errors.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the Janus WebRTC gateway client (040), ids 40001..40999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// The \n puts the raw response on its own line below the headline.
        /// </summary>
        public static readonly EventDefinition<string> Janus_DeserializationFailure =
            new EventDefinition<string>(40001, "Failed to deserialize a Janus response:\n{0}", Severity.Error);
        public static readonly EventDefinition JanusLongpoll_UnhandledException =
            new EventDefinition(40002, "Janus long polling stopped on an unhandled exception.", Severity.Error);
        /// <summary>
        /// The ulong argument is the Janus session id; 40004 takes the same.
        /// </summary>
        public static readonly EventDefinition<ulong> JanusSession_DisposalFailed =
            new EventDefinition<ulong>(40003, "Failed to destroy Janus session {0}.", Severity.Warning);
        public static readonly EventDefinition<ulong> JanusSession_KeepaliveFailed =
            new EventDefinition<ulong>(40004, "Failed to keep Janus session {0} alive.", Severity.Warning);
        /// <summary>
        /// {1} prints before {0}: arguments (server, token) read "Failed to add token &lt;token&gt;
        /// on Janus &lt;server&gt;."; 40007 follows the same order.
        /// </summary>
        public static readonly EventDefinition<string, string> JanusAdmin_AddToken_Failed =
            new EventDefinition<string, string>(40005, "Failed to add token {1} on Janus {0}.", Severity.Warning);
        public static readonly EventDefinition<string> JanusAdmin_ListTokens_Failed =
            new EventDefinition<string>(40006, "Failed to list tokens on Janus {0}.", Severity.Warning);
        public static readonly EventDefinition<string, string> JanusAdmin_RemoveToken_Failed =
            new EventDefinition<string, string>(40007, "Failed to remove token {1} on Janus {0}.", Severity.Warning);
        public static readonly EventDefinition JanusRemoteRecorderProxy_Connect_Failed =
            new EventDefinition(40008, "Janus remote recorder proxy failed to connect.", Severity.Error);
        /// <summary>
        /// The two strings print side by side with a space. This event and 40010 cover the two
        /// destroy steps of a disconnect, while 40011 is the Error for the disconnect as a whole.
        /// </summary>
        public static readonly EventDefinition<string, string> JanusRemoteRecorderProxy_Disocnnect_DestroyPluginHandle_Fail =
            new EventDefinition<string, string>(40009, "Janus remote recorder proxy failed to destroy the plugin handle on disconnect: {0} {1}", Severity.Warning);
        public static readonly EventDefinition<string, string> JanusRemoteRecorderProxy_Disocnnect_DestroySession_Fail =
            new EventDefinition<string, string>(40010, "Janus remote recorder proxy failed to destroy the session on disconnect: {0} {1}", Severity.Warning);
        public static readonly EventDefinition JanusRemoteRecorderProxy_Disconnect_Failed =
            new EventDefinition(40011, "Janus remote recorder proxy failed to disconnect.", Severity.Error);
        public static readonly EventDefinition<string, string> JanusRemoteRecorderProxy_GetEvents_DestroyEchotestPluginHandle_Fail =
            new EventDefinition<string, string>(40012, "Janus remote recorder proxy failed to destroy the echotest plugin handle: {0} {1}", Severity.Warning);
        /// <summary>
        /// A Warning carrying the error event's text, whereas 40014 is the Error used when getting
        /// events itself fails.
        /// </summary>
        public static readonly EventDefinition<string> JanusRemoteRecorderProxy_GetEvents_Error_Message =
            new EventDefinition<string>(40013, "Janus remote recorder proxy received an error event: {0}", Severity.Warning);
        public static readonly EventDefinition JanusRemoteRecorderProxy_GetEvents_Failed =
            new EventDefinition(40014, "Janus remote recorder proxy failed to get events.", Severity.Error);
        public static readonly EventDefinition JanusRemoteRecorderProxy_SendIceCandidates_Failed =
            new EventDefinition(40015, "Janus remote recorder proxy failed to send ICE candidates.", Severity.Error);
        public static readonly EventDefinition JanusRemoteRecorderProxy_SendSdpOffer_Failed =
            new EventDefinition(40016, "Janus remote recorder proxy failed to send the SDP offer.", Severity.Error);
        public static readonly EventDefinition JanusRoomManager_Construtor_Failed =
            new EventDefinition(40017, "Janus room manager failed to create a session attached to the video room plugin.", Severity.Error);
        /// <summary>
        /// One event covers create, delete and forward, so the id alone does not tell which of them
        /// failed; 40020 likewise covers participants and forwarders.
        /// </summary>
        public static readonly EventDefinition JanusRoomManager_CreateRoom_Failed =
            new EventDefinition(40018, "Janus room manager failed to create, delete or forward a room.", Severity.Error);
        public static readonly EventDefinition JanusRoomManager_ListRooms_Failed =
            new EventDefinition(40019, "Janus room manager failed to list rooms.", Severity.Error);
        public static readonly EventDefinition JanusRoomManager_ListParticipants_Failed =
            new EventDefinition(40020, "Janus room manager failed to list participants or forwarders.", Severity.Error);
        /// <summary>
        /// A single Warning for both detaching the handle and destroying the session.
        /// </summary>
        public static readonly EventDefinition JanusRoomManager_Dispose_Failed =
            new EventDefinition(40021, "Janus room manager failed to detach its handle or destroy its session.", Severity.Warning);
    }
}
