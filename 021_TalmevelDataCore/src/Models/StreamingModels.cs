/*
 * Plain models for WebRTC streaming. WebRtcRoom describes one room on a server, with an optional
 * RTP forwarding target whose port is nullable. WebRtcStreaming ties a session and an affiliation
 * to three rooms: a conference room and primary and secondary relay rooms.
 */
using Talmevel.Settings;
using System;

namespace Talmevel.Data.Core.Models
{
    public class WebRtcRoom
    {
        public int Id { get; set; }
        public string ServerName { get; set; }
        public int RoomNumber { get; set; }
        public string AccessToken { get; set; }
        public string Secret { get; set; }
        public WebRtcRoomType RoomType { get; set; }
        public string RtpForwarderTargetIp { get; set; }
        public int? RtpForwarderTargetPort { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class WebRtcStreaming
    {
        public int AffiliationId { get; set; }
        public Guid SessionPublicId { get; set; }
        public WebRtcRoom ConferenceWebRtcRoom { get; set; }
        public WebRtcRoom PrimaryRelayWebRtcRoom { get; set; }
        public WebRtcRoom SecondaryRelayWebRtcRoom { get; set; }
        public DateTime CreateTime { get; set; }

    }
}
