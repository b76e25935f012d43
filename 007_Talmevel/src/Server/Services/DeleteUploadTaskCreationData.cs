/*
 * Creation data for deleting an upload, naming it by public id, by its target string on the
 * content store and by the store's int id. Unlike the session-based creation data, it calls the
 * base constructor that takes only the remapping flag, so AffiliationId keeps its default of zero
 * unless it is set afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class DeleteUploadTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Chains with an empty Guid, a null target and a zero store id.
        /// </summary>
        [Obsolete("Do not use, this only exists for Talmevel.Labs test purposes", error: true)]
        public DeleteUploadTaskCreationData(bool taskTypeRemappingSupported) : this(uploadPublicId: default, uploadTarget: null, contentStoreId: 0, taskTypeRemappingSupported: taskTypeRemappingSupported)
        {
        }

        public DeleteUploadTaskCreationData(
            Guid uploadPublicId,
            string uploadTarget,
            int contentStoreId,
            bool taskTypeRemappingSupported
        ) : base(taskTypeRemappingSupported)
        {
            this.UploadPublicId = uploadPublicId;
            this.UploadTarget = uploadTarget;
            this.ContentStoreId = contentStoreId;
        }

        /// <summary>
        /// UploadPublicId
        /// </summary>
        [DataMember]
        public Guid UploadPublicId { get; set; }

        /// <summary>
        /// Target on content store for upload
        /// </summary>
        [DataMember]
        public string UploadTarget { get; set; }

        /// <summary>
        /// Content store id
        /// </summary>
        [DataMember]
        public int ContentStoreId { get; set; }
    }
}
