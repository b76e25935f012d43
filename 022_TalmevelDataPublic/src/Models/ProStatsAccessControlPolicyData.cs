using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model Class for AccessControlPolicy records that meet the set policy which reflect a new share
    /// </summary>
    public class ProStatsAccessControlPolicyData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsAccessControlPolicyData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsAccessControlPolicyData" /> class.
        /// </summary>
        public ProStatsAccessControlPolicyData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Id of the user with whom the session is shared
        /// </summary>
        public Guid SharedWithUserId { get; set; }

        /// <summary>
        /// Id of the user with who shared the session
        /// </summary>
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Id of the session that is shared
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Date that the share was created
        /// </summary>
        public DateTime? CreateDate { get; set; }    // Nullable because the subquery makes it nullable
    }
}
