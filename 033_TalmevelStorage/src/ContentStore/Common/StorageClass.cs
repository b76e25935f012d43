namespace Talmevel.Storage.ContentStore.Common
{
    /// <summary>
    /// The subset of S3 storage class to which Talmevel objects may be moved as cold storage.
    /// </summary>
    public enum StorageClass
    {
        /// <summary>
        /// Default S3 storage class
        /// </summary>
        Standard,

        /// <summary>
        /// Corresponds to Glacier Flexible Retrieval
        /// </summary>
        Cold,

        /// <summary>
        /// Corresponds to Glacier Deep Storage
        /// </summary>
        DeepArchive,

        /// <summary>
        /// Corresponds to Standard-Infrequent Access
        /// </summary>
        RarelyAccessed,

        /// <summary>
        /// The names the async store and the restoration status use for Standard and Cold.
        /// </summary>
        Instant = Standard,
        Archive = Cold
    }
}
