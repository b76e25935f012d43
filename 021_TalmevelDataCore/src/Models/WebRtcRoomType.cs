namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Enumeration of the room modes that can be used.
    /// </summary>
    public enum WebRtcRoomType
    {
        /// <summary>
        /// Invalid takes 0, so an unset room type is never a usable mode.
        /// </summary>
        Invalid = 0,
        AudioMonitoring = 1,
        VideoConference = 2,
        RtmpRelay = 3,
    }
}
