/*
 * Records which introduction tours a user has taken as bit flags: CreatorIntroTour is 1 and
 * ViewerIntroTour is 2, so 3 means both and 0 means neither.
 */
using Talmevel.Shared.DescriptiveEnum;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    [Flags]
    public enum GuidedTourType {
        [EnumDescription(Description = "Flag for whether the user has taken the creator introduction tour"), EnumMember]
        CreatorIntroTour = 1,
        [EnumDescription(Description = "Flag for whether the user has taken the viewer introduction tour"), EnumMember]
        ViewerIntroTour = 2
    }
}
