namespace Talmevel.Recorder
{
    /// <summary>
    /// An enum to represent the possible file types.
    /// All file types must belong to the same sequence (ie. 1, 2, 3...).
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Values run 0, 1, 2 with no gaps, keeping the sequence the summary requires.
        /// </summary>
        Unknown,    // Not specfied
        Thumbnail,  // Thumbnail [No longer written to by Recorder 6.2]
        Image       // Regular image during session
    }
}
