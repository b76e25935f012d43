/*
 * Task service kinds; Encoder is zero, so an unset value reads as Encoder.
 */
namespace Talmevel.Data.Core.Models
{
    public enum TaskServiceType
    {
        Encoder = 0,
        Packager = 1,
    }
}
