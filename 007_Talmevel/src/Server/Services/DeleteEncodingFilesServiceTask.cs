using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task containing the information needed to 
    /// delete an encoding file (assumed to be safe).
    /// </summary>
    [DataContract]
    public class DeleteEncodingFilesServiceTask : ServiceTask
    {
        /// <summary>
        /// The Internal ID associated with this EncodingFile
        /// </summary>
        [DataMember]
        public Guid EncodingFileId;
    }
}
