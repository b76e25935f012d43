namespace Talmevel.Data
{
    /// <summary>
    /// Defines the different sources a quota modification can come from.
    /// </summary>
    public enum QuotaModifierType
    {
        /// <summary>
        /// Unknown is 0, so an unset modifier does not read as one of the real sources.
        /// </summary>
        Unknown          = 0,
        Base             = 1,
        Referral         = 2,
        ReferralRollover = 3,
        Purchased        = 4,
    }
}
