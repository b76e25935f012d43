using System;

namespace Talmevel.Storage
{
    /// <summary>
    /// Metadata associated with an object in the content store
    /// </summary>
    public abstract class ObjectInfo
    {
        /// <summary>
        /// The full object key in the content store
        /// </summary>
        public string ObjectKey { get; set; }

#pragma warning disable 1591
        /// <summary>
        /// Size of the object in bytes, as reported by the concrete store implementation.
        /// </summary>
        public abstract long Length { get; }
        public abstract DateTime LastModified { get; }
#pragma warning restore 1591
    }
}
