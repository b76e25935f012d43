using System;

using Talmevel.Settings;

namespace Talmevel.WebRtc.Janus.Properties
{
    /// <summary>
    /// Settings class for Janus WebRTC representation
    /// </summary>
    public class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        /// The amount of time between keepalive messages sent for a Janus session.
        /// </summary>
        public TimeSpan JanusKeepAlivePeriod { get; private set; } = new TimeSpan(0, 0, 15);

        /// <summary>
        /// Specifies the interval used when polling the Janus VideoRoom.
        /// </summary>
        public TimeSpan JanusVideoRoomPollingInterval { get; private set; } = new TimeSpan(0, 0, 0, 0, 500);

        /// <summary>
        /// The address of a STUN server to use for ICE. Examples:
        /// [IP]:[port]
        /// [host_domain_name]
        /// [host_domain_name]:[port]
        /// </summary>
        public string StunUrl { get; private set; } = "stun.l.google.com:19302";
    }
}
