namespace Talmevel.Data
{
    public enum CaptionSize
    {
        /// <summary>
        /// The values are font sizes, not indexes.
        /// </summary>
        Regular = 24,       // Matches original size
        Large   = 36        // 1.5 times the original size, rounded
    }
}
