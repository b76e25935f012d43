namespace Talmevel.WebRtc.Janus
{
    /// <summary>
    /// Janus constants.
    /// </summary>
    public static class JanusConstants
    {
        /// <summary>
        /// This indicates the minimum room number.
        /// </summary>
        public static readonly int MinRoomNumber = 1;

        /// <summary>
        /// This indicates the maximum room number.
        /// </summary>
        public static readonly int MaxRoomNumber = 2147483647; // INT_MAX

        /// <summary>
        /// This indicates the minimum participant id.
        /// </summary>
        public static readonly int MinParticipantId = 1;

        /// <summary>
        /// This indicates the maximum participant id.
        /// </summary>
        public static readonly int MaxParticipantId = 2147483647; // INT_MAX

        /// <summary>
        /// This indicates the rtp payload type of VP8.
        /// </summary>
        public static readonly byte RtpPayloadTypeVp8 = 96;

        /// <summary>
        /// This indicates the rtp payload type of Opus.
        /// </summary>
        public static readonly byte RtpPaylaodTypeOpus = 111;

        /// <summary>
        /// This indicates the default RTP forwarding port.
        /// </summary>
        public static readonly int RtpForwardPort = 20011;

        /// <summary>
        /// Janus plugin name.
        /// </summary>
        public static class PluginName
        {
            /// <summary>
            /// Echo test.
            /// </summary>
            public static readonly string EchoTest = "janus.plugin.echotest";

            /// <summary>
            /// Video room.
            /// </summary>
            public static readonly string VideoRoom = "janus.plugin.videoroom";
        }
    }
}
