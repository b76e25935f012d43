using Talmevel.Data.Public;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents the information needed to execute an archival tasks.
    /// </summary>
    [DataContract]
    public class ArchiveSessionDataTask
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private ArchiveSessionDataTaskExtendedProperties extendedProperties = new ArchiveSessionDataTaskExtendedProperties();

        /// <summary>
        /// Backing data member for the ArchiveStorageClass property.
        /// </summary>
        [DataMember]
        private StorageClass _ArchiveStorageClass;

        /// <summary>
        /// Backing data member for the ArchiveFileID property.
        /// </summary>
        [DataMember]
        private Guid _ArchiveFileId;

        /// <summary>
        /// Holds additional properties that may be necessary to perform the archive
        /// </summary>
        [DataContract]
        public class ArchiveSessionDataTaskExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public ArchiveSessionDataTaskExtendedProperties ExtendedProperties
        {
            // The initializer does not run under DataContractSerializer, which skips constructors,
            // so after deserialization this is null unless the payload carried it. The setter
            // accepts null as well.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get set accessor for the ArchiveStorageClass property. Indicates the storage class of the archive.
        /// </summary>
        public StorageClass ArchiveStorageClass
        {
            // StorageClass is an enum, so an unset value reads as its zero member rather than
            // failing.
            get { return _ArchiveStorageClass; }
            set { _ArchiveStorageClass = value; }
        }

        /// <summary>
        /// Get set accessor for the ArchiveFileID property. Indicates the id of the archive in our content store that will be archived.
        /// </summary>
        public Guid ArchiveFileId
        {
            // Guid.Empty is the default; nothing here rejects it, so callers must check before
            // using it as a content store id.
            get { return _ArchiveFileId; }
            set { _ArchiveFileId = value; }
        }
    }
}
