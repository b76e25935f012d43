/*
 * One Zoom webinar panelist with an id, a display name and an email.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class Panelist
    {
        public string id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
    }
}
