namespace Talmevel.Recorder
{
    /// <summary>
    /// The enumeration of possible resolutions.
    /// </summary>
    public enum Resolution
    {
        /// <summary>
        /// 240 lines of horizontal resolution (320x240).
        /// </summary>
        Mode320x240 = 320 * 240,

        /// <summary>
        ///  288 lines of horizontal resolution (360x288).
        /// </summary>
        Mode360x288 = 360 * 288,

        /// <summary>
        /// 480 lines of horizontal resolution (640x480).
        /// </summary>
        Mode640x480 = 640 * 480, 

        /// <summary>
        /// 576 lines of horizontal resolution(720x576).
        /// </summary>
        Mode720x576 = 720 * 576, 

        /// <summary>
        /// 600 lines of horizontal resolution (800x600).
        /// </summary>
        Mode800x600 = 800 * 600, 

        /// <summary>
        /// 600 lines of horizontal resolution (1024x600).
        /// </summary>
        Mode1024x600 = 1024 * 600,

        /// <summary>
        /// 768 lines of horizontal resolution (1024x768).
        /// </summary>
        Mode1024x768 = 1024 * 768,

        /// <summary>
        /// 720 lines of horizontal resolution (1280x720).
        /// </summary>
        Mode1280x720 = 1280 * 720,

        /// <summary>
        /// 800 lines of horizontal resolution (1280x800).
        /// </summary>
        Mode1280x800 = 1280 * 800,

        /// <summary>
        /// 1024 lines of horizontal resolution (1280x1024).
        /// </summary>
        Mode1280x1024 = 1280 * 1024,

        /// <summary>
        /// 900 lines of horizontal resolution (1680x900).
        /// </summary>
        Mode1680x900 = 1680 * 900,

        /// <summary>
        ///  1080 lines of horizontal resolution (1920x1080).
        /// </summary>
        Mode1920x1080 = 1920 * 1080,

        /// <summary>
        /// 1200 lines of horizontal resolution (1920x1200).
        /// </summary>
        Mode1920x1200 = 1920 * 1200,
    }
}
