using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing email verification information
    /// </summary>
    public class EmailVerificationInfo : ModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailVerificationInfo()
            : base(EmailVerificationInfo.ClassName)
        { }

        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(EmailVerificationInfo).Name;

        /// <summary>
        /// Whether the user's email address is verified 
        /// </summary>
        public Boolean IsVerified { get; set; }
        
        /// <summary>
        /// The email verification code
        /// </summary>
        public Guid EmailCode { get; set; }

    }
}
