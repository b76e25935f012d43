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
        File
    }
}
