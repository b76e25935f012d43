namespace Talmevel.Media.Composition.MediaPackaging
{
    /// <summary>
    /// The kinds of file a <see cref="MediaStreamFileInventory"/> sorts a stream's media files into.
    /// </summary>
    public static class MediaStreamFileInventoryType
    {
        public enum FileType
        {
            Undetected,
            AudioOnly,
            VideoOnly,
            AudioVideo,
        }
    }
}
