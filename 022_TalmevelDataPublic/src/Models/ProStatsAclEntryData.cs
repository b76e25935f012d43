using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a data transfer object regarding an acl entry on a session with
    /// the user sharee's id
    /// </summary>
    public class ProStatsAclEntryData : ModelBase
    {
        /// <summary>
        /// Gets or sets the id of the user shared with
        /// </summary>
        public Guid SharedWithUserId { get; set; }

        /// <summary>
        /// Gets or sets the owner id of the user that owns the session
        /// </summary>
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the session id of the session shared
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Gets or sets the acl entry id of the session shared
        /// </summary>
        public int AclEntryId { get; set; }

        /// <summary>
        /// Base constructor for ProStatsAclEntryData
        /// </summary>
        public ProStatsAclEntryData()
            : base(ClassName)
        { }
                
        /// <summary>
        /// The name of this class
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsAclEntryData).Name;
    }
}
