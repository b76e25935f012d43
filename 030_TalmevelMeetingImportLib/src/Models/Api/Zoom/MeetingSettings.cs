/*
 * Zoom meeting settings carrying only the use_pmi flag as a boolean.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class MeetingSettings
    {
        public bool use_pmi { get; set; }
    }
}
