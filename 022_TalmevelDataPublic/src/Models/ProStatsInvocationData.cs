using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model Class for Invocation records that meet the set policy which reflect a new share
    /// </summary>
    public class ProStatsInvocationData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsInvocationData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsInvocationData" /> class.
        /// </summary>
        public ProStatsInvocationData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Id of the user who viewed the session
        /// </summary>
        public Guid WatcherId { get; set; }

        /// <summary>
        /// Timestamp of invocation
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Completion Time.  A .NET timespan double 
        /// </summary>
        public double SecondsListened { get; set; }

        /// <summary>
        /// Method of viewing - channel /browse / direct
        /// </summary>
        public string InvocationType { get; set; }

        /// <summary>
        /// Id of the user who owns the session
        /// </summary>
        public Guid OwnerId { get; set; }

        /// <summary>
        /// Id of the session that is viewed
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Id of the Acl/Invite that gave the user access
        /// </summary>
        public Guid? AclInviteTokenId { get; set; }

    }
}
