/*
 * Podcast encoding presets with display labels, each carrying an Order that differs from its
 * numeric value. Sorting by Order puts the HideEnumValue 480p entries first (1–3), then 576p,
 * 720p, 1080p and 1080p 60 fps (4–7), then the HideEnumValue internal presets (8–9).
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media
{
    /// <summary>
    /// Defines presets for generating audio video podcasts.
    /// </summary>
    public enum VideoPodcastPreset
    {
        [EnumDescription(Description = "480p (Low Quality)", Custom="HideEnumValue", Order = 1)]
        SD480pLow = 0,
        [EnumDescription(Description = "480p (Medium Quality)", Custom="HideEnumValue", Order = 2)]
        SD480pMedium = 1,
        [EnumDescription(Description = "480p (High Quality)", Custom="HideEnumValue", Order = 3)]
        SD480pHigh = 2,
        [EnumDescription(Description = "720p (30 fps)", Order = 5)]
        HD720p = 3,        
        [EnumDescription(Description = "1080p (30 fps)", Order = 6)]
        HD1080 = 4,
        [EnumDescription(Description = "XGA Tablet type (Internal Only)", Custom="HideEnumValue", Order = 8)]
        XGATablet = 5,
        [EnumDescription(Description = "Viewer Encoding (Internal Only)", Custom="HideEnumValue", Order = 9)]
        ViewerEncode = 6,
        [EnumDescription(Description = "1080p (60 fps)", Order = 7)]
        HD1080_60FPS = 7,
        /// <summary>
        /// Its value is 8 but its Order is 4, so it lists between the 480p presets and HD720p
        /// rather than last.
        /// </summary>
        [EnumDescription(Description = "576p (30 fps)", Order = 4)]
        HD576p = 8,
    }
}
