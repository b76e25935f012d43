/*
 * Groups the room details for a conference, a primary relay and a secondary relay.
 */
namespace Talmevel.Data.Public.Models.WebRtc
{
    public class WebRtcStreamingSession
    {
        public WebRtcRoomInfo Conference { get; set; }

        public WebRtcRoomInfo PrimaryRelay { get; set; }

        public WebRtcRoomInfo SecondaryRelay { get; set; }
    }
}
