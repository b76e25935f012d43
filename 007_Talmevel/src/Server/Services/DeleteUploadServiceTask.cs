using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task that schedules deletion of an uploaded file from a remote storage location.
    /// </summary>
    [DataContract]
    public class DeleteUploadServiceTask : ServiceTask
    {
        /// <summary>
        /// UploadPublicId of the <see cref="Talmevel.Data.SessionUpload"/> to delete
        /// </summary>
        [DataMember]
        public Guid UploadPublicId;

        /// <summary>
        /// UploadTarget of the <see cref="Talmevel.Data.SessionUpload"/> to delete
        /// </summary>
        [DataMember]
        public string UploadTarget;
    }
}
