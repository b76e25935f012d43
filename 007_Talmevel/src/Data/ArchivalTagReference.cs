using System;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    /// <summary>
    /// Represents a snapshot of a database entry in TagReference as of when it was backed-up
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data.DB", Name = "TagReference")]
    public class ArchivalTagReference
    {
        /// <summary>
        /// The Id of the tag (on its origin server)
        /// </summary>
        [DataMember]
        public long TagId { get; set; }

        /// <summary>
        /// The PublicId used on the origin server
        /// </summary>
        [DataMember]
        public Guid PublicId { get; set; }

        /// <summary>
        /// The date this tag reference was created
        /// </summary>
        [DataMember]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// User who created this tag reference
        /// </summary>
        [DataMember]
        public Guid CreatorUserId { get; set; }
    }
}
