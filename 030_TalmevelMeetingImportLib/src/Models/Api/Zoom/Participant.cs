/*
 * One Zoom participant with id, name and user_email as strings.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class Participant
    {
        public string id { get; set; }
        public string name { get; set; }
        public string user_email { get; set; }
    }
}
