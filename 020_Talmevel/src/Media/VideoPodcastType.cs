using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Media
{
    /// <summary>
    /// Defines the type of podcast being generated.
    /// </summary>
    public enum VideoPodcastType
    {
        /// <summary>
        /// Value 4 is unused. Uninitialized uses int.MaxValue so it can never clash with a real
        /// type added later.
        /// </summary>
        [EnumDescription("Mixed Video", Custom = "HideEnumValue")]
        MixedVideo = 0,
        [EnumDescription("Primary Video Only")]
        PrimaryOnly = 1,
        [EnumDescription("Secondary Video Only")]
        SecondaryVideoOnly = 2,
        [EnumDescription("Picture-in-Picture")]
        PIP = 3,
        [EnumDescription("Side-by-Side")]
        SideBySide = 5,
        [EnumDescription("Tile All Streams")]
        Tile = 6,
        [EnumDescription("Tablet", Custom = "HideEnumValue")]
        Tablet = 7,
        [EnumDescription("PrimaryEncoding", Custom = "HideEnumValue")]
        PrimaryEncoding = 8,
        [EnumDescription("Uninitialized", Custom = "HideEnumValue")]
        Uninitialized = int.MaxValue,
        /// Encoded by the GStreamer pipeline's backup path, with the slides video copied down like any other stream.
        [EnumDescription("Gstreamer Backup", Custom = "HideEnumValue")]
        Gstreamer_Backup = 9,
    }
}
