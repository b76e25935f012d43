/*
 * Byte-backed quality levels, High as 0 through Low as 2, each with a display description.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    public enum AsrQuality : byte
    {
        [EnumDescription("High")]
        High = 0,
        [EnumDescription("Medium")]
        Medium = 1,
        [EnumDescription("Low")]
        Low = 2
    }
}
