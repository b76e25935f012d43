/*
 * Names plugin generations with display texts through EnumDescription. Invalid is 0, the value an
 * unassigned field of this type holds.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum MoodlePlugin
    {
        [EnumDescription("Invalid")]
        Invalid = 0,
        [EnumDescription("1 (2011040100-2017053100)")]
        Generation1 = 1,
        [EnumDescription("2 (2017060100-)")]
        Generation2 = 2,
    }
}
