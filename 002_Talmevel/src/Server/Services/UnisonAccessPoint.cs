/*
 * Fixed, non-contiguous access point values, with Unspecified (0) as the zero default.
 */
namespace Talmevel.Server.Services {
    public enum UnisonAccessPoint {
        Unspecified = 0,
        iOS = 4,
        Android = 5,
        WebAPI = 17,
        UCS = 24,
        UCSWithTrustedRecorderInfo = 25,
        Zoom = 26,
        WebRecorder = 27
    }
}
