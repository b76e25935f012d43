using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Talmevel.Server.Services.UCS;
using static Talmevel.Data.Logging.WCFLogProviders;
using Talmevel.LoggerLib;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.ContentStore.Common.ColdStorage;

using Talmevel.Data;
using Talmevel.Data.Public.Models;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
    #region Service Tasks

    [DataContract(IsReference= true)]
    public class DeleteUnisonCacheTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Passes taskTypeRemappingSupported false to the base (the base's only flag), so this task
        /// is not remapped to another task type.
        /// </summary>
        public DeleteUnisonCacheTaskCreationData(Guid sessionPublicId, Guid streamPublicId, int contentStoreId) : 
            base(taskTypeRemappingSupported: false)
        {
            this.SessionPublicId = sessionPublicId;
            this.StreamPublicId = streamPublicId;
            this.ContentStoreId = contentStoreId;
        }

        [DataMember]
        public Guid SessionPublicId { get; set; }
        [DataMember]
        public Guid StreamPublicId { get; set; }
        [DataMember]
        public int ContentStoreId { get; set; }
    }

    /// <summary>
    /// Task launched when archiving an already-restored session
    /// </summary>
    [DataContract(IsReference = true)]
    public class ArchiveSessionDataCoreTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Marked obsolete with error set to true, so any code that calls this constructor fails to
        /// compile. The serializer does not run constructors, so the zero ids passed to the base
        /// are never seen on deserialized objects.
        /// </summary>
        [Obsolete("Do not use, exists for deserialization only", error: true)]
        public ArchiveSessionDataCoreTaskCreationData() 
            : base(0, 0, false)
        {}
        
        public ArchiveSessionDataCoreTaskCreationData(
                int sessionId, 
                int affiliationId, 
                Guid archiveFileId,
                StorageClass archiveStorageClass)
            : base(sessionId, affiliationId, false)
        {
            this.ArchiveFileId = archiveFileId;
            this.ArchiveStorageClass = archiveStorageClass;
        }

        /// <summary>
        /// Archive record public UUID
        /// </summary>
        [DataMember]
        public Guid ArchiveFileId { get; set; }

        /// <summary>
        /// ContentStore storage class determining scheme for this archive request
        /// </summary>
        [DataMember]
        public StorageClass ArchiveStorageClass { get; set; }
    }

    /// <summary>
    /// Task launched when restoring a session archived as not-restored
    /// </summary>
    [DataContract(IsReference = true)]
    public class RestoreSessionDataCoreTaskCreationData : SessionTaskCreationData
    {
        /// <summary>
        /// Same pattern as the archive task: a compile error blocks direct use, while
        /// deserialization still works.
        /// </summary>
        [Obsolete("Do not use, exists for deserialization only", error: true)]
        public RestoreSessionDataCoreTaskCreationData() 
            : base(0, 0, false)
        {}
        
        /// <summary>
        /// Retrieval tier and the retrieval-required flag are independent inputs; nothing here
        /// checks that they agree with each other.
        /// </summary>
        public RestoreSessionDataCoreTaskCreationData(
                int sessionId, 
                int affiliationId, 
                Guid archiveFileId,
                StorageClass archiveStorageClass,
                ColdStorageRetrievalTier archiveColdStorageRetrievalTier,
                DateTime? estimatedRestoreTime,
                bool coldStorageRetrievalRequired)
            : base(sessionId, affiliationId, false)
        {
            this.ArchiveFileId = archiveFileId;
            this.ArchiveStorageClass = archiveStorageClass;
            this.ArchiveColdStorageRetrievalTier = archiveColdStorageRetrievalTier;
            this.ColdStorageRetrievalRequired = coldStorageRetrievalRequired;
            this.EstimatedRestoreTime = estimatedRestoreTime;
        }

        /// <summary>
        /// Archive record public UUID
        /// </summary>
        [DataMember]
        public Guid ArchiveFileId { get; set; }

        /// <summary>
        /// ContentStore storage class determining scheme for this restore request
        /// </summary>
        [DataMember]
        public StorageClass ArchiveStorageClass { get; set; }

        /// <summary>
        /// Storage tier (if cold storage) determining how soon underlying files should be ready
        /// </summary>
        [DataMember]
        public ColdStorageRetrievalTier ArchiveColdStorageRetrievalTier { get; set; }

        /// <summary>
        /// Flag indicating whether or not a cold storage restore (download) is needed to complete this
        /// </summary>
        [DataMember]
        public bool ColdStorageRetrievalRequired { get; set; }

        /// <summary>
        /// Null when no restore estimate is available.
        /// </summary>
        [DataMember]
        public DateTime? EstimatedRestoreTime { get; set; }
    }

    #endregion

    /// <summary>
    /// Data contract defining information about the service tasks associated with a session
    /// </summary>
    [DataContract(IsReference = false)]
    public class ServiceTaskCompletionData2
    {
        /// <summary>
        /// IsReference is false on this contract, so references shared within the collection are
        /// written out as separate copies.
        /// </summary>
        [DataMember]
        public ICollection<MachineTranscription2ResultEntry> MachineTranscription2Result { get; set; }
    }

    /// <summary>
    /// Information about a service task
    /// </summary>
    [DataContract]
    [LoggingPropertyProvider(typeof(ServiceTaskDescriptionProvider))]
    public class ServiceTaskDescription
    {
        /// <summary>Unique ID of the task within the service task queue system.</summary>
        /// <userdoc>Unique ID of the task within the service task queue system.</userdoc>
        [DataMember]
        public int ServiceTaskID;

        /// <summary>The ID of the SERVICE_TASK_TYPE row corresponding to the type of the task.</summary>
        /// <userdoc>The ID of the SERVICE_TASK_TYPE row corresponding to the type of the task.</userdoc>
        [DataMember]
        public Guid ServiceTaskTypeID;

        /// <summary>
        /// Priority of the task.  Lower-numbered priorities are run first, and the precise
        /// meanings associated with the values are up to the clients submitting the tasks to run.
        /// </summary>
        /// <userdoc>
        /// Priority of the task.  Lower-numbered priorities are run first, and the precise
        /// meanings associated with the values are up to the clients submitting the tasks to run.
        ///</userdoc>
        [DataMember]
        public int Priority;

        /// <summary>
        /// The server-side time at which this task was updated.  Task queue entries are serialized on LastUpdatedDate.
        /// </summary>
        /// <userdoc>The server-side time at which this task was updated.  Task queue entries are serialized on LastUpdatedDate. </userdoc>
        [DataMember]
        public DateTime LastUpdatedDate;

        /// <summary>
        /// No. of times this task is re-attempted. For a newly queued task, it is '-1'.
        /// </summary>
        /// <userdoc>
        /// No. of times this task is re-attempted. 
        /// For a newly queued task, it is '-1'.
        /// </userdoc>
        [DataMember]
        public int RetryCount;

        /// <summary>
        /// Time when this task is checked out by service. NULL if not checked out.
        /// </summary>
        /// <userdoc>
        /// Time when this task is checked out by service.
        /// NULL if not checked out.
        /// </userdoc>
        [DataMember]
        public DateTime? TaskCheckedOut;

        /// <summary>
        /// Machine name where this task is targeted to run. Could be NULL if task can be run 
        /// on any machine.
        /// </summary>
        /// <userdoc>
        /// Machine name where this task is targeted to run. 
        /// Could be NULL if task can be run on any machine.
        /// </userdoc>
        [DataMember]
        public string MachineName;

        /// <summary>
        /// The affiliation with which the ServiceTask is associated.  The ServiceTask will only be run
        /// by a daemon operating under the same affiliation.
        /// </summary>
        [DataMember]
        public int AffiliationId;
    }
}
