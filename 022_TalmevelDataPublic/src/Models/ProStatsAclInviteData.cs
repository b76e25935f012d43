using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model Class for Acl Invite records that meet the set policy which reflect a new share
    /// </summary>
    public class ProStatsAclInviteData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsAclInviteData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsAclInviteData" /> class.
        /// </summary>
        public ProStatsAclInviteData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Email of the invitee
        /// </summary>
        public string RecipientUser { get; set; }

        /// <summary>
        /// Id of the session that is shared
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Id of the user who issued the invite
        /// </summary>
        public Guid SenderUserId { get; set; }

        /// <summary>
        /// Primary key field of this table
        /// </summary>
        public int AclInviteId { get; set; }

        /// <summary>
        /// Flag to indicate whether or not the invite has been converted with a registration event
        /// </summary>
        public bool UpconvertedToAclEntry { get; set; }
    }
}
