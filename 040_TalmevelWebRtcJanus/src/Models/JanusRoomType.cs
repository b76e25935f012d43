/*
 * Room kinds. Unknown is -1, so AudioMonitoring is 0 and the default.
 */
namespace Talmevel.WebRtc.Janus.Models
{
    public enum JanusRoomType
    {
        Unknown = -1,
        AudioMonitoring,
        VideoConference,
        RtmpRelay
    }
}
