using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// The task to delete the files for sessions and logically-deleted streams.
    /// </summary>
    [DataContract]
    public class DeleteBroadcastFilesServiceTask : ServiceTask
    {
        /// <summary>
        /// PublicID of the session whose broadcast files are deleted.
        /// </summary>
        [DataMember]
        public Guid SessionPublicID { get; set; }

        /// <summary>
        /// PublicIDs of the streams whose files are deleted.
        /// </summary>
        [DataMember]
        public List<Guid> StreamPublicIds { get; set; }
    }
    
}
