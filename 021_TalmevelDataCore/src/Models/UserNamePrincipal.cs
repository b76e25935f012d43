using System;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A principal that represents an ASP.NET user that has a username but not email or name. 
    /// </summary>
    public class UserNamePrincipal : IPrincipal
    {
        /// <summary>
        /// The id of the ASP.NET user.
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// The username of the ASP.NET user.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the type of the principal. This ASP.NET user principal is always ASPnet_User.
        /// </summary>
        public PrincipalType Type { get; private set; }

        /// <summary>
        /// Initializes an instance of UserNamePrincipal.
        /// </summary>
        /// <param name="userName">The username of the principal.</param>
        public UserNamePrincipal(string userName)
        {
            // Only the username is set here; Id stays null until assigned, so comparisons fall
            // back to the username.
            UserName = userName;
            // The type is fixed at construction and cannot change afterwards.
            Type = PrincipalType.ASPnet_User;
        }

        /// <summary>
        /// Checks to see if this principal is equal to a group principal.
        /// </summary>
        /// <param name="groupPrincipal">The principal that is being compared to.</param>
        /// <returns>This method always returns false as User and Group principals are never equal.</returns>
        public bool IsEqual(FullyQualifiedGroupPrincipal groupPrincipal)
        {
            // A user-name principal never equals a group.
            return false;
        }

        /// <summary>
        /// Checks to see if this user principal is equal to another user principal.
        /// </summary>
        /// <param name="userPrincipal">The principal to compare to to check for equality.</param>
        /// <returns>True if the principals are equal, false otherwise.</returns>
        public bool IsEqual(FullyQualifiedUserPrincipal userPrincipal)
        {
            if (userPrincipal == null)
            {
                return false;
            }

            // With no Id set on this principal, equality falls to the username check below.
            if (Id != null && userPrincipal.Id != null)
            {
                return Id == userPrincipal.Id;
            }

            // Username comparison is ordinal and case-sensitive, so "Bob" and "bob" are different
            // principals.
            return UserName == userPrincipal.UserName;
        }
    }
}
