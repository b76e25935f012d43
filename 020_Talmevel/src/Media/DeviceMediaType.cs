namespace Talmevel.Media
{
    /// <summary>
    /// Implicit numbering starts at 0 with Unknown; reordering changes the stored values.
    /// </summary>
    public enum DeviceMediaType
    {
        Unknown,
        DV,
        HDV,
        Video,
        Audio,
        Screen,
        File,
        /// <summary>
        /// The remote-recorder API's device kinds (RemoteRecorderHelpers maps them to and from the heartbeat's device
        /// types): a camera and a slide (screen or presentation) source.
        /// </summary>
        Camera,
        Slide
    }
}
