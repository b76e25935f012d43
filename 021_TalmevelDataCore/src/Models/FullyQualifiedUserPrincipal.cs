using System;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A principal that represents an ASP.NET user that has a username and primary email address.
    /// </summary>
    public class FullyQualifiedUserPrincipal : Principal
    {
        /// <summary>
        /// The email of the ASP.NET user.
        /// </summary>
        public string Email { get; private set; }

        /// <summary>
        /// The first name of the ASP.NET user.
        /// </summary>
        public string FirstName { get; private set; }

        /// <summary>
        /// The last name of the ASP.NET user.
        /// </summary>
        public string LastName { get; private set; }

        /// <summary>
        /// The username of the ASP.NET user.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Initializes an instance of FullyQualifiedUserPrincipal.
        /// </summary>
        /// <param name="id">The id of the principal.</param>
        /// <param name="userName">The username of the principal.</param>
        /// <param name="email">The email of the principal.</param>
        /// <param name="firstName">The first name of the principal.</param>
        /// <param name="lastName">The last name of the principal.</param>
        public FullyQualifiedUserPrincipal(Guid id, string userName, string email, string firstName, string lastName)
            : base(id, PrincipalType.ASPnet_User)
        {
            // All fields are set once here and are read-only afterwards, so equality results stay
            // stable for the object's lifetime.
            Email = email;
            FirstName = firstName;
            LastName = lastName;
            UserName = userName;
        }

        /// <summary>
        /// Checks to see if this principal is equal to a group principal.
        /// </summary>
        /// <param name="groupPrincipal">The principal that is being compared to.</param>
        /// <returns>This method always returns false as User and Group principals are never equal.</returns>
        public override bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            // Users and groups never compare equal, whatever their ids.
            return false;
        }

        /// <summary>
        /// Checks to see if this user principal is equal to another user principal.
        /// </summary>
        /// <param name="userPrincipal">The principal to compare to to check for equality.</param>
        /// <returns>True if the principals are equal, false otherwise.</returns>
        public override bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            // A null argument returns false rather than throwing.
            if (userPrincipal == null)
            {
                return false;
            }

            // When both ids are present they decide alone; two users with the same username but
            // different ids are not equal.
            if (Id != null && userPrincipal.Id != null)
            {
                return Id == userPrincipal.Id;
            }

            // Email and names play no part; only the username is compared, case-sensitively.
            return UserName == userPrincipal.UserName;
        }
    }
}
