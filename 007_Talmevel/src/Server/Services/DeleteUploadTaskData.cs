using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task data that schedules deletion of an uploaded file from a remote storage location.
    /// </summary>
    [DataContract]
    public class DeleteUploadTaskData
    {
        /// <summary>
        /// UploadPublicId of the <see cref="Talmevel.Data.SessionUpload"/> to delete
        /// </summary>
        [DataMember]
        public System.Guid UploadPublicId { get; set; }

        /// <summary>
        /// UploadTarget of the <see cref="Talmevel.Data.SessionUpload"/> to delete
        /// </summary>
        [DataMember]
        public string UploadTarget { get; set; }
    }
}
