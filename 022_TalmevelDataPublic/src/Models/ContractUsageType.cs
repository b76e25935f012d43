namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes a hours usage type.
    /// </summary>
    public enum ContractUsageType
    {
        /// <summary>
        /// Default hours usage type.
        /// </summary>
        Default,
        /// <summary>
        /// Stored hours usage type.
        /// </summary>
        StoredHours,
        /// <summary>
        /// Archived storage hours usage type.
        /// </summary>
        ArchivedHours,
        /// <summary>
        /// Created captioning hours usage type.
        /// </summary>
        CreatedHours,
        /// <summary>
        /// Public delivered hours usage type.
        /// </summary>
        PublicDeliveredHours
    }
}
