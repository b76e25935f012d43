/*
 * Role types start at 1, so the zero value, default(AccessRoleType), matches no named member.
 */
namespace Talmevel.Data.Public.Models
{
    public enum AccessRoleType
    {
        Enumerate = 1,
        ViewInfo = 2,
        Preview = 3,
        Record = 4,
        EditConfiguration = 5,
        EditAccessEntries = 6,
        ViewSchedule = 7,
        ViewScheduleDetails = 8,
        EditSchedule = 9,
        ReceiveRemoteRecorderNotifications = 10
    }
}
