/*
 * Caption placement options; Docked = 0 is the default value.
 */
namespace Talmevel.Data
{
    public enum CaptionPlacement
    {
        Docked = 0,
        Overlay = 1
    }
}
