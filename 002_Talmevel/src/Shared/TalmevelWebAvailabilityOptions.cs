using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Zero is AdminsAndCreators, so an unset value onboards both roles.
    /// </summary>
    public enum TalmevelWebAvailabilityOptions
    {
        /// <summary>
        /// Admins and creators will be onboarded automatically.
        /// </summary>
        [EnumDescription("Admins and Creators")]
        AdminsAndCreators = 0,
        /// <summary>
        /// Only admins will be onboarded automatically.
        /// </summary>
        [EnumDescription("Admins")]
        Admins = 1
    }
}
