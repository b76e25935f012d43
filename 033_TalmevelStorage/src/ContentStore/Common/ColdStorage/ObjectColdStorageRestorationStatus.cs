namespace Talmevel.Storage.ContentStore.Common.ColdStorage
{
    using System;

    /// <summary>
    /// Container containing information about an object's restoration status and storage details
    /// </summary>
    public class ObjectColdStorageRestorationStatus
    {
        /// <summary>
        /// Gets or sets the object information associated with this status
        /// </summary>
        public ObjectInfo ObjectInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether restoration from cold storage is in progress
        /// </summary>
        public bool IsRestoring { get; set; }

        /// <summary>
        /// Gets or sets the object's storage class
        /// </summary>
        public StorageClass StorageClass { get; set; }

        /// <summary>
        /// Gets or sets the time in UTC when the object's restoration, if any, will expire. Will be set 
        /// if IsRestoring or if the object is in a storage class like Glacier or DeepArchive that are not
        /// immediately accessible.
        /// </summary>
        /// <remarks>
        /// Can be compared against <see cref="System.DateTime.UtcNow"/> to determine object's accessibility
        /// </remarks>
        public DateTime? RestorationExpiration { get; set; }

        /// <summary>
        /// Gets a value indicating whether the object can currently be accessed
        /// </summary>
        /// <value>
        /// True if <see cref="StorageClass"/> is immediately accessible, otherwise checks that <see cref="RestorationExpiration"/> is in the future
        /// </value>
        public bool IsAccessible
        {
            get
            {
                // The expiry is compared with the current UTC time, so it must be stored in UTC;
                // an object whose restore has expired, or has no expiry, reads as not accessible.
                return this.StorageClass == StorageClass.Instant
                    || (this.RestorationExpiration.HasValue && this.RestorationExpiration.Value > DateTime.UtcNow);
            }
        }
    }
}
