/*
 * Names video frame sizes whose values are their pixel counts, width times height; for example,
 * 1280x720 gives 921600. Mode960x640 and Mode1024x600 both equal 614400, so they share one
 * underlying value.
 */
namespace Talmevel.Data {
    public enum Resolution
    {
        Mode320x240   =  76800,   // 1:1.333
        Mode360x288   = 103680,   // 1:1.25
        Mode640x480   = 307200,   // 1:1.333
        Mode720x576   = 414720,   // 1:1.25
        Mode800x600   = 480000,   // 1:1.333
        Mode960x540   = 518400,   // 16:9
        Mode960x640   = 614400,   // 1:1.5
        Mode1024x600  = 614400,   // 17:10
        Mode1024x768  = 786432,   // 1:1.3333
        Mode1280x720  = 921600,   // 16:9
        Mode1280x800  = 1024000,  // 16:10
        Mode1280x1024 = 1310720,  // 5:4
        Mode1680x900  = 1512000,
        Mode1920x1080 = 2073600,  // 16:9
    }
}
