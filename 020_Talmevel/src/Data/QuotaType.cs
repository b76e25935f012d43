namespace Talmevel.Data
{
    /// <summary>
    /// Defines all of the different types of quotas that are enforced.
    /// </summary>
    public enum QuotaType
    {
        /// <summary>
        /// Numbering starts at 1, so a default 0 is not a valid quota type.
        /// </summary>
        Delivered   = 1,
        Stored      = 2,
    }
}
