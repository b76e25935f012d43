/*
 * Wraps a RecordingSettings value under recording, its only property.
 */
namespace Talmevel.MeetingImport.Lib.Models.Api.Zoom
{
    public class AccountSettings
    {
        public RecordingSettings recording { get; set; }
    }
}
