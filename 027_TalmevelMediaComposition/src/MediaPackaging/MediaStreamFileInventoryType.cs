namespace Talmevel.Media.Composition.MediaPackaging
{
    /// <summary>
    /// The kinds of file a <see cref="MediaStreamFileInventory"/> sorts a stream's media files into. Only
    /// SanitizationSubtask's using names FileType, and no code uses a member of it.
    /// </summary>
    public static class MediaStreamFileInventoryType
    {
        public enum FileType
        {
        }
    }
}
