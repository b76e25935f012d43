using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    /// <summary>
    /// This enum supports communication of the group of users that should be authorized
    /// to download a session
    /// </summary>
    public enum DownloadAuthorizationGroup
    {
        /// <summary>
        /// The steps of 10 grow with how wide the audience is, so a larger value allows more users.
        /// </summary>
        [EnumDescription("No one")]
        Nobody = 10,
        [EnumDescription("Admins only")]
        Admins = 20,
        [EnumDescription("Admins, videographers and creator only")]
        WriteAccess = 30,
        [EnumDescription("Authenticated users with access")]
        AuthenticatedWithAccess = 40,
        [EnumDescription("All users with access")]
        AllWithAccess = 50
    }
}
