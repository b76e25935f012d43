using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Shared
{
    /// <summary>
    /// Values are explicit; None at 0 means an unset setting lets no user create clients.
    /// </summary>
    public enum OAuthClientCreationRoles
    {
        /// <summary>
        /// No users can create clients
        /// </summary>
        [EnumDescription("None")]
        None = 0,
        /// <summary>
        /// Only Administrators
        /// </summary>
        [EnumDescription("Admin users only")]
        Admin = 1,
        /// <summary>
        /// All users can create clients
        /// </summary>
        [EnumDescription("All users")]
        AllUsers = 2,
    }
}
