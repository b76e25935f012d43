namespace Talmevel.Shared
{
    /// <summary>
    /// File name extensions (without the dot) of media files.
    /// </summary>
    public static class MediaNameUtilities
    {
        /// <summary>
        /// A Smooth Streaming audio track.
        /// </summary>
        public const string IsmaExtension = "isma";

        /// <summary>
        /// A Smooth Streaming video track.
        /// </summary>
        public const string IsmvExtension = "ismv";
    }
}
