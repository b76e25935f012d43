using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class DeleteEncodingsTaskCreationData : SessionDeliveryTaskCreationData
    {
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", error: true)]
        public DeleteEncodingsTaskCreationData(bool taskTypeRemappingSupported) : this(sessionId: 0, affiliationId: 0, deliveryId: 0, fileIdToDelete: default, taskTypeRemappingSupported: taskTypeRemappingSupported)
        {
        }

        public DeleteEncodingsTaskCreationData(
            int sessionId,
            int affiliationId,
            int deliveryId,
            Guid fileIdToDelete,
            bool taskTypeRemappingSupported
        ) : base(sessionId, affiliationId, deliveryId, fileIdToDelete, taskTypeRemappingSupported)
        {
            this.FileIdToDelete = fileIdToDelete;
        }

        /// <summary>
        /// Id of file to delete
        /// </summary>
        [DataMember]
        public Guid FileIdToDelete { get; set; }

        /// <summary>
        /// Whether to constraint deletion to only occur when the file id is no longer used on the content store
        /// </summary>
        [DataMember]
        [Obsolete("Do not set EnforceFileIdUnusedConstraint.  It is no longer used.")]
        public bool EnforceFileIdUnusedConstraint { get; set; }
    }
}
