using System;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Class used to represent an IRole that is a fully represented role -- this class represents a saved
    /// custom role, not system defaults (see SystemDefaultRole), and also contains the list of capabilities
    /// that this role has.
    /// </summary>
    public class FullyQualifiedRoleWithCapabilities : FullyQualifiedRole
    {
        /// <summary>
        /// The capabilities of the role.
        /// </summary>
        public AccessControlCapability[] Capabilities { get; private set; }

        /// <summary>
        /// Initializes an instance of FullyQualifiedRoleWithCapabilities.
        /// </summary>
        /// <param name="id">The id of the role.</param>
        /// <param name="name">The name of the role.</param>
        /// <param name="description">The description of the role.</param>
        /// <param name="hideFromShareDropDown">True if the role should be hidden in the share drop down,
        /// false otherwise.</param>
        /// <param name="systemDefault">The system default role package this role derives from.</param>
        /// <param name="affiliationId">The affiliation id of the role.</param>
        /// <param name="canShareWithAllUsersGroup">True if this role can be given to the all users group, false otherwise.</param>
        /// <param name="canShareWithPublicGroup">True if this role can be given to the public group, false otherwise.</param>
        /// <param name="capabilities">The capabilities of the role.</param>
        /// <param name="optionalCapabilities">The optional capabilities of the role.</param>
        /// <param name="applicableTypes">The ApplicableTypes of the role.</param>
        public FullyQualifiedRoleWithCapabilities(Guid id, string name, string description, bool hideFromShareDropDown, SystemDefaultRolePackage? systemDefault,
            int affiliationId, bool canShareWithAllUsersGroup, bool canShareWithPublicGroup, 
            AccessControlCapability[] capabilities, AccessControlCapability[] optionalCapabilities, SecurableType[] applicableTypes)
            :base(id, name, description, hideFromShareDropDown, systemDefault, affiliationId, canShareWithAllUsersGroup, canShareWithPublicGroup)
        {
            // The arrays are stored by reference, not copied, so changes made by the caller show
            // through here.
            Capabilities = capabilities;
            OptionalCapabilities = optionalCapabilities;
            ApplicableTypes = applicableTypes;
        }

        /// <summary>
        /// Constructor that takes in a base FullyQualifiedRole and essentially casts it to FullyQualifiedRoleWithCapabilities.
        /// </summary>
        /// <param name="role">FullyQualifiedRole instance to copy.</param>
        /// <param name="capabilities">The capabilities of the role.</param>
        /// <param name="optionalCapabilities">The optional capabilities of the role.</param>
        /// <param name="applicableTypes">The ApplicableTypes of the role.</param>
        public FullyQualifiedRoleWithCapabilities(FullyQualifiedRole role, AccessControlCapability[] capabilities, AccessControlCapability[] optionalCapabilities, SecurableType[] applicableTypes)
            : base (role.Id, role.Name, role.Description, role.HideFromShareDropDown, role.SystemDefault, role.AffiliationId, role.CanShareWithAllUsersGroup, role.CanShareWithPublicGroup)
        {
            // InternalId is not passed to the base, so the new object has InternalId 0 even if the
            // source role had one.
            Capabilities = capabilities;
            OptionalCapabilities = optionalCapabilities;
            ApplicableTypes = applicableTypes;
        }

        /// <summary>
        /// Optional Capabilities of a given role
        /// </summary>
        [DataMember]
        public AccessControlCapability[] OptionalCapabilities { get; set; }

        /// <summary>
        /// The ApplicableTypes of a given role
        /// </summary>
        public SecurableType[] ApplicableTypes { get; set; }
    }
}
