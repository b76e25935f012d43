/*
 * Override modes 0 to 2. DoNotImport is 0 and the default.
 */
namespace Talmevel.Data.Public.Models
{
    public enum SessionGroupMeetingImportOverrideType
    {
        DoNotImport = 0,
        ImportAllMeetings = 1,
        ImportIfHostAllows = 2
    }
}
