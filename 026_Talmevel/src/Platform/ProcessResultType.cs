namespace Talmevel.Platform
{
    /// <summary>
    /// Unknown (0) is the default before any result is set.
    /// </summary>
    public enum ProcessResultType
    {
        Unknown = 0,
        Finished = 1,
        TimedOut = 2,
        Cancelled = 3
    }
}
