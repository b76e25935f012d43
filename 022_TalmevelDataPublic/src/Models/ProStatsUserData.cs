using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A Talmevel PRO user account
    /// </summary>
    public class ProStatsUserData : ModelBase
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(ProStatsUserData).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProStatsUserData" /> class.
        /// </summary>
        public ProStatsUserData() : 
            base(ClassName) 
        { }

        /// <summary>
        /// GUID for the user
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// The date the user was created
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The datetime of the last user activity
        /// </summary>
        public DateTime LastActivityDate { get; set; }

        /// <summary>
        /// The username
        /// </summary>
        public string UserNameNoPrepend { get; set; }

        /// <summary>
        /// The datetime of the last login
        /// </summary>
        public Nullable<DateTime> LastUserSessionTime { get; set; }

        /// <summary>
        /// The PrincipalID associated with the User
        /// </summary>
        public long PrincipalId { get; set; }

        /// <summary>
        /// Whether or not the user has confirmed their email address
        /// </summary>
        public bool IsEmailVerified { get; set; }
    }
}
