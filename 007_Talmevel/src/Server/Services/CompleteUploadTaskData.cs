using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Import;
using Talmevel.Tasks.Common;
using Talmevel.Common;
using Talmevel.Data;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Task data identifying a completed upload and the session created from it.
    /// </summary>
    [DataContract]
    public class CompleteUploadTaskData
    {
        /// <summary>
        /// The UploadPublicId of the upload.
        /// </summary>
        [DataMember]
        public Guid UploadPublicId { get; set; }
        /// <summary>
        /// The SessionPublicId of the session created on upload completion.
        /// </summary>
        [DataMember]
        public Guid SessionPublicId { get; set; }
    }
}
