namespace Talmevel.Data
{
    /// <summary>
    /// Defines the states a quota renewal can be in.
    /// </summary>
    public enum QuotaRenewalState
    {
        /// <summary>
        /// Numbering starts at 1, so a default 0 matches no named state.
        /// </summary>
        Unchecked = 1,
        Pending   = 2,
        Expired   = 3,
        Renewed   = 4,
        Canceled  = 5,
    }
}
