namespace Talmevel.Common.Media
{
    /// <summary>
    /// Only Uninitialized is special; the other numbers look like codec profile identifiers and
    /// must stay as they are.
    /// </summary>
    public enum VideoCodecProfile
    {
        Uninitialized = -1,
        /// <summary>
        /// A profile that could not be read (ffprobe descriptors).
        /// </summary>
        Unknown = Uninitialized,
        Baseline = 66,
        Main = 77,
        Extended = 88,

        High = 100,
        High422 = 122
    }
}
