/*
 * Supported resolutions, each valued as width times height in pixels, e.g. Mode640x480 = 640 × 480
 * = 307200.
 */
namespace Talmevel.Data
{
    /// <summary>
    /// Defines the different resolutions the products support
    /// </summary>
    public enum Resolution
    {
        Mode320x240 = 76800,
        Mode360x288 = 103680,
        Mode640x480 = 307200,
        Mode720x576 = 414720,
        Mode800x600 = 480000,
        Mode960x540 = 518400,
        Mode960x640 = 614400,
        /// <summary>
        /// Shares 614400 with Mode960x640, so the two are equal, and converting 614400 to text may
        /// give either name.
        /// </summary>
        Mode1024x600 = 614400,
        Mode1024x768 = 786432,
        Mode1280x720 = 921600,
        Mode1280x800 = 1024000,
        Mode1280x1024 = 1310720,
        Mode1680x900 = 1512000,
        Mode1920x1080 = 2073600,
    }
}
