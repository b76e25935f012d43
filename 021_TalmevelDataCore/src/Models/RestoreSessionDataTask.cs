using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Common.ColdStorage;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents the information needed to execute a session restore task.
    /// </summary>
    [DataContract]
    public class RestoreSessionDataTask
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private RestoreSessionDataTaskExtendedProperties extendedProperties = new RestoreSessionDataTaskExtendedProperties();

        /// <summary>
        /// Backing data member for the ArchiveFileId property.
        /// </summary>
        [DataMember]
        private Guid _ArchiveFileId;

        /// <summary>
        /// Backing data member for the ArchiveStorageClass property.
        /// </summary>
        [DataMember]
        private StorageClass _ArchiveStorageClass;

        /// <summary>
        /// Backing data member for the ArchiveColdStorageRetrievalTier property.
        /// </summary>
        [DataMember]
        private ColdStorageRetrievalTier _ArchiveColdStorageRetrievalTier;

        /// <summary>
        /// Backing data member for the EstimatedRestoreTime property.
        /// </summary>
        [DataMember]
        private DateTime? _EstimatedRestoreTime;

        /// <summary>
        /// Holds additional properties that may be necessary to perform the restore
        /// </summary>
        [DataContract]
        public class RestoreSessionDataTaskExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public RestoreSessionDataTaskExtendedProperties ExtendedProperties
        {
            // DataContractSerializer bypasses field initializers, so this can be null after
            // deserialization; callers should not assume a non-null value.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get set accessor for the ArchiveFileId property. Indicates the id of the archive in the content store.
        /// </summary>
        public Guid ArchiveFileId
        {
            // Defaults to Guid.Empty when never set; no validation is done here.
            get { return _ArchiveFileId; }
            set { _ArchiveFileId = value; }
        }

        /// <summary>
        /// Get set accessor for the ArchiveStorageClass property. Indicates the storage class of the archive.
        /// </summary>
        public StorageClass ArchiveStorageClass
        {
            // An unset enum reads as its zero member, which may look like a real storage class.
            get { return _ArchiveStorageClass; }
            set { _ArchiveStorageClass = value; }
        }

        /// <summary>
        /// Get set accessor for the ArchiveColdStorageRetrievalTier property. Indicates how quickly an archived object
        /// should be restored.
        /// </summary>
        public ColdStorageRetrievalTier ArchiveColdStorageRetrievalTier
        {
            // As an enum, an unset tier silently becomes its zero member, so the restore speed
            // falls back to that value without warning.
            get { return _ArchiveColdStorageRetrievalTier; }
            set { _ArchiveColdStorageRetrievalTier = value; }
        }

        /// <summary>
        /// Get set accessor for the EstimatedRestoreTime property. Indicates an estimate of when the restore will complete
        /// or null if unknown.
        /// </summary>
        public DateTime? EstimatedRestoreTime
        {
            // Unlike the UTC-normalizing accessors in other models, this stores the DateTime as
            // given, so its Kind is whatever the caller or serializer supplied.
            get { return _EstimatedRestoreTime; }
            set { _EstimatedRestoreTime = value; }
        }
    }
}
