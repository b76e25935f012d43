using System;
using Talmevel.Shared.DescriptiveEnum;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Flags representing each guided tour marker in the bit field
    /// </summary>
    [Flags]
    public enum GuidedTourType
    {
        /// <summary>
        /// Each tour is a single bit, so values must be powers of two; the next tour takes 4, and a
        /// user who took both tours has the value 3.
        /// </summary>
        [EnumMember]
        [EnumDescription(Description = "Flag for whether the user has taken the creator introduction tour")]
        CreatorIntroTour = 1,

        [EnumMember]
        [EnumDescription(Description = "Flag for whether the user has taken the viewer introduction tour")]
        ViewerIntroTour = 2,
    }

}
