/*
 * Automatic import modes 0 to 4. OptIn is 0 and the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum MeetingImportAutomaticImportType
    {
        OptIn = 0,
        OptOut = 1,
        UserGroupLimited = 2,
        AllTalmevelUsers = 3,
        AllMeetingIntegrationUsers = 4
    }
}
