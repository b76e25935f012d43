/*
 * Broad support-area categories numbered 0 to 10; None is 0, so an unset value reads as None.
 */
namespace Talmevel.Data
{
    public enum MajorSupportArea
    {
        None       = 0,
        Admin      = 1,
        Editor     = 2,
        Folders    = 3,
        Groups     = 4,
        Login      = 5,
        Recorder   = 6,
        Settings   = 7,
        Upload     = 8,
        Viewer     = 9,
        Silverlight = 10,
    }
}
