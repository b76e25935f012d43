/*
 * Enrollment roles numbered 0 to 5; Unknown (0) is the default value.
 */
namespace Talmevel.Data.Core.Models
{
    public enum EnrollmentRole 
    {
        Unknown = 0,
        None = 1,
        Student = 2,
        Instructor = 3,
        Publisher = 4,
        Admin = 5,
    }
}
