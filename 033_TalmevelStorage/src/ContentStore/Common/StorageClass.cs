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
        DeepArchive
    }
}
