/*
 * Entry points with sparse numbers from 0 to 34; an unlisted number such as 6 still casts to this
 * type, but Enum.IsDefined returns false for it.
 */
namespace Talmevel.Server.Services
{
    /// <summary>
    /// The entry points through which content can reach the server
    /// </summary>
    public enum UnisonAccessPoint
    {
        Unspecified                = 0,
        iOS                        = 4,
        Android                    = 5,
        WebAPI                     = 17,
        System                     = 21,
        MSODFast                   = 22,
        CaptureAgent               = 23,
        /// <summary>
        /// UCS (24) and UCSWithTrustedRecorderInfo (25) are separate values, so a check for one
        /// does not match the other.
        /// </summary>
        UCS                        = 24,
        UCSWithTrustedRecorderInfo = 25,
        Zoom                       = 26,
        WebRecorder                = 27,
        Webex                      = 31,
        Express                    = 33,
        Teams                      = 34,
    }
}
