/*
 * LTI import modes 0 to 2. The default is DoNotImport.
 */
namespace Talmevel.Data.Public.Models
{
    public enum MeetingImportLtiImportType
    {
        DoNotImport = 0,
        ImportAllLtiMeetings = 1,
        ImportAllowedMeetings = 2,
    }
}
