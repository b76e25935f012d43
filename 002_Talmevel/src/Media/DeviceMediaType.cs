/*
 * Numbers kinds of device media, with Unknown as the zero default.
 */
namespace Talmevel.Media {
    public enum DeviceMediaType
    {
        Unknown = 0,
        DV = 1,
        HDV = 2,
        Video = 3,
        Audio = 4,
        Screen = 5,
        File = 6,
    }
}
