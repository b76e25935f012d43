/*
 * Lists the possible login states; each carries an EnumDescription attribute holding its display
 * text, such as "Unable to connect".
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Possible login statuses
    /// </summary>
    public enum LoginStatus
    {
        [EnumDescription(Description = "Not logged in")]
        NotLoggedIn,

        [EnumDescription(Description = "Logging in")]
        LoggingIn,

        [EnumDescription(Description = "Unable to connect")]
        UnableToConnect,

        [EnumDescription(Description = "Unable to login")]
        UnableToLogin,

        /// <summary>
        /// Last member, so its value is 4 by declaration order.
        /// </summary>
        [EnumDescription(Description = "Logged in")]
        LoggedIn
    }
}
