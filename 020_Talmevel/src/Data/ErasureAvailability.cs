using System;

namespace Talmevel.Data
{
    /// <summary>
    /// Enum for possible states for the ability to be erasured (deleted).
    /// </summary>
    [Flags]
    public enum ErasureAvailability
    {
        /// <summary>
        /// A flags enum: conditions combine with OR. Disabled is 0, meaning no flag is set.
        /// </summary>
        Disabled                = 0,
        EnabledUnconditionally  = 1,
        EnabledIfDepartmentAdmin= 2,
        EnabledIfOwner          = 4
    }
}
