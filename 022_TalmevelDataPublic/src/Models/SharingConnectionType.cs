/*
 * Implicit values: Pending is 0 and the default, Active is 1.
 */
namespace Talmevel.Data.Public.Models
{
    public enum SharingConnectionType
    {
        Pending,
        Active
    }
}
