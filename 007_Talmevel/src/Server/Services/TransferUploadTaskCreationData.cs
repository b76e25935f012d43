/*
 * Creation data naming the upload to transfer and its session, if there is one. The remapping flag
 * is always off, and AffiliationId keeps its default of zero.
 */
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class TransferUploadTaskCreationData : ServiceTaskCreationData
    {
        public TransferUploadTaskCreationData(int uploadId, int? sessionId) : base(taskTypeRemappingSupported: false)
        {
            this.UploadId = uploadId;
            // A null session id is stored as null.
            this.SessionId = sessionId;
        }

        [DataMember]
        public int UploadId { get; set; }

        [DataMember]
        public int? SessionId { get; set; }
    }
}
