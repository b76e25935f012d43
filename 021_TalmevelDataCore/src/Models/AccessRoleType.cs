/*
 * Gives each access role a fixed explicit integer from 1 to 10, so reordering members never
 * changes its value.
 */
using Talmevel.Shared.DescriptiveEnum;


namespace Talmevel.Data.Core.Models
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
