/*
 * Lists byte-valued time periods from 0 to 8; Bimonthly takes 8, after Year.
 */
namespace Talmevel.Shared
{
    public enum Period : byte
    {
        Second = 0,
        Minute = 1,
        Hour = 2,
        Day = 3,
        Week = 4,
        Month = 5,
        Quarter = 6,
        Year = 7,
        Bimonthly = 8,
    }
}
