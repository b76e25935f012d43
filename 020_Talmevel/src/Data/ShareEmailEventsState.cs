/*
 * Whether events go into share emails: off (0), opt-in (1), or added by default (2).
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum ShareEmailEventsState
    {
        [EnumDescription("Disabled")]
        Off = 0,
        [EnumDescription("Users can choose to add to share emails")]
        OptIn = 1,
        [EnumDescription("Add to share emails by default")]
        OptOut = 2
    }
}
