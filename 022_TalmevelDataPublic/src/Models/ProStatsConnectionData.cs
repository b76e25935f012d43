using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Base Model Class for Pro Telemetry Query
    /// </summary>
    public class ProStatsConnectionData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsConnectionData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsConnectionData" /> class.
        /// </summary>
        public ProStatsConnectionData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// Email of the requester
        /// </summary>
        public string SenderUser { get; set; }

        /// <summary>
        /// Email of the accepter
        /// </summary>
        public string RecipientUser { get; set; }

        /// <summary>
        /// State of the connection - pending = 1, approved = 2, denied = 3, removed = 4, unknown = 5
        /// </summary>
        public int ConnectionState { get; set; }

        /// <summary>
        /// ConnectionId - used for updating partial records
        /// </summary>
        public int ConnectionID { get; set; }

        /// <summary>
        /// Id of the requester 
        /// </summary>
        public Guid? SenderUserId { get; set; }

        /// <summary>
        /// Id of the accepter
        /// </summary>
        public Guid? RecipientUserId { get; set; }

    }
}
