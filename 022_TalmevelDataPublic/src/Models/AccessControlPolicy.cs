using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A policy granting a role on a securable resource to a principal.
    /// </summary>
    [DataContract]
    public class AccessControlPolicy
    {
        /// <summary>
        /// Gets the principal the role is granted to.
        /// </summary>
        [DataMember]
        public Principal Principal { get; private set; }

        /// <summary>
        /// Gets the role that is granted.
        /// </summary>
        [DataMember]
        public Role Role { get; private set; }

        /// <summary>
        /// Gets the resource the role is granted on.
        /// </summary>
        [DataMember]
        public Securable Securable { get; private set; }

        /// <summary>
        /// Gets or sets the time from which the policy applies.
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the time until which the policy applies.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets whether the policy is inherited from another entity.
        /// </summary>
        [DataMember]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets whether the policy can be changed.
        /// </summary>
        [DataMember]
        public bool IsEditable { get; set; }

        /// <summary>
        /// Public constructor for access control policy
        /// </summary>
        public AccessControlPolicy(Principal principal, Role role, Securable securable)
        {
            // Principal, Role and Securable have private setters, so this is their only assignment
            // in this class. The remaining fields can be set afterwards. No null checks are made,
            // and a DataContract serializer can fill these members without calling this
            // constructor.
            this.Principal = principal;
            this.Role = role;
            this.Securable = securable;
        }
    }
}
