using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Pluggable license type enum
    /// </summary>
    public enum ThirdPartyLicenseType : byte
    {
        /// <summary>
        /// Pluggable license type unknown or not defined
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Pluggable license type for omnipage
        /// </summary>
        Omnipage = 1,
        /// <summary>
        /// Pluggable license type for Vecsys
        /// </summary>
        Vecsys = 2,
    }
}
