/*
 * Names a server URL, a room number and the access token for that room.
 */
namespace Talmevel.Data.Public.Models.WebRtc
{
    public class WebRtcRoomInfo
    {
        public string ServerUrl { get; set; }

        public int RoomNumber { get; set; }

        public string AccessToken { get; set; }
    }
}
