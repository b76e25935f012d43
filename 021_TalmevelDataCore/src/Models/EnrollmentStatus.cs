/*
 * Enrollment states numbered 0 to 4; Unknown (0) is the default value.
 */
namespace Talmevel.Data.Core.Models
{
    public enum EnrollmentStatus
    {
        Unknown = 0,
        Active = 1,
        Pending = 2,
        Concluded = 3,
        Deleted = 4,
    }
}
