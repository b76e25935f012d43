/*
 * Caption color schemes with explicit values; LightOnDark = 0 is the default.
 */
namespace Talmevel.Data
{
    public enum CaptionColors
    {
        LightOnDark = 0,
        DarkOnLight = 1,
        LightWithShadow = 2
    }
}
