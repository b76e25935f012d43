using System;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of a database entry in Tag as of when it was backed-up
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "Tag")]
    public class ArchivalTag
    {
        /// <summary>
        /// Db Id of the tag on its deleted server
        /// </summary>
        [DataMember]
        public long Id { get; set; }

        /// <summary>
        /// The PublicId used on its deleted server
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// the actual tag string
        /// </summary>
        [DataMember]
        public string Tag { get; set; }

        /// <summary>
        /// Date the tag was created
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// User who created this tag 
        /// </summary>
        [DataMember]
        public Guid CreatorUserId { get; set; }

        /// <summary>
        /// Db Id of the follwable object
        /// </summary>
        [DataMember]
        public long FollowableId { get; set; }
    }
}
