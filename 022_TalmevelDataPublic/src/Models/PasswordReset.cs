using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a password reset for a user
    /// </summary>
    public class PasswordReset
    {

        /// <summary>
        /// Id of the AuthenticationTicket sent to the user
        /// </summary>
        public Guid TokenId { get; set; }

        /// <summary>
        /// Answer to password reset question
        /// </summary>
        public string Answer { get; set; }

        /// <summary>
        /// Gets or sets new password to set
        /// </summary>
        public string Password { get; set; }
    }
}
