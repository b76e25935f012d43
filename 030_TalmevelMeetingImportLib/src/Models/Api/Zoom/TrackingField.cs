/*
 * Zoom tracking field held as a name and value pair of strings.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class TrackingField
    {
        public string field { get; set; }
        public string value { get; set; }
    }
}
