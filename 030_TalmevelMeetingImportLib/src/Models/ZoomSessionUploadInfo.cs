/*
 * Groups the account, recording and meeting identifiers of a session, all kept as strings.
 */
namespace Talmevel.MeetingImport.Lib.Models
{
    public class ZoomSessionUploadInfo
    {
        public string AccountId { get; set; }
        public string RecordingId { get; set; }
        public string MeetingId { get; set; }
    }
}
