using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Class used to represent an IRole that is a fully represented role -- this class represents a saved
    /// custom role, not system defaults (see SystemDefaultRole).
    /// </summary>
    [DataContract]
    public class FullyQualifiedRole : IdRole
    {
        /// <summary>
        /// The name of the role.
        /// </summary>
        [DataMember]
        public string Name { get; private set; }

        /// <summary>
        /// The description of the role.
        /// </summary>
        [DataMember]
        public string Description { get; private set; }

        /// <summary>
        /// True if this role should be hidden from the share assignment drop down, false otherwise.
        /// </summary>
        [DataMember]
        public bool HideFromShareDropDown { get; private set; }

        /// <summary>
        /// True if this role can be given to the all users group, false otherwise.
        /// </summary>
        [DataMember]
        public bool CanShareWithAllUsersGroup { get; set; }

        /// <summary>
        /// True if this role can be given to the public group, false otherwise.
        /// </summary>
        [DataMember]
        public bool CanShareWithPublicGroup { get; set; }

        /// <summary>
        /// The system default role package this role derives from, i.e. ADMINISTRATOR.
        /// </summary>
        [DataMember]
        public SystemDefaultRolePackage? SystemDefault { get; private set; }

        /// <summary>
        /// The affiliation id that this role belongs to.
        /// </summary>
        [DataMember]
        public int AffiliationId { get; private set; }

        /// <summary>
        /// The internal database id of the role.
        /// </summary>
        [DataMember]
        public int InternalId { get; private set; }

        /// <summary>
        /// Initializes an instance of FullyQualifiedRole.
        /// </summary>
        /// <param name="id">The id of the role.</param>
        /// <param name="name">The name of the role.</param>
        /// <param name="systemDefault">The system default role package this role derives from.</param>
        /// <param name="affiliationId">The affiliation id of the role.</param>
        /// <param name="canShareWithAllUsersGroup">True if this role can be given to the all users group, false otherwise.</param>
        /// <param name="canShareWithPublicGroup">True if this role can be given to the public group, false otherwise.</param>
        public FullyQualifiedRole(Guid id, string name, SystemDefaultRolePackage? systemDefault, int affiliationId, bool canShareWithAllUsersGroup, bool canShareWithPublicGroup) : base(id)
        {
            // Description stays null and HideFromShareDropDown stays false unless the
            // eight-argument constructor is used.
            Name = name;
            SystemDefault = systemDefault;
            AffiliationId = affiliationId;
            CanShareWithAllUsersGroup = canShareWithAllUsersGroup;
            CanShareWithPublicGroup = canShareWithPublicGroup;
        }

        /// <summary>
        /// Initializes an instance of FullyQualifiedRole.
        /// </summary>
        /// <param name="id">The id of the role.</param>
        /// <param name="internalId">The internal db id of the role.</param>
        /// <param name="name">The name of the role.</param>
        /// <param name="systemDefault">The system default role package this role derives from.</param>
        /// <param name="affiliationId">The affiliation id of the role.</param>
        /// <param name="canShareWithAllUsersGroup">True if this role can be given to the all users group, false otherwise.</param>
        /// <param name="canShareWithPublicGroup">True if this role can be given to the public group, false otherwise.</param>
        public FullyQualifiedRole(Guid id, int internalId, string name, SystemDefaultRolePackage? systemDefault, int affiliationId, bool canShareWithAllUsersGroup, bool canShareWithPublicGroup) : this(id, name, systemDefault, affiliationId, canShareWithAllUsersGroup, canShareWithPublicGroup)
        {
            // InternalId is set only by this constructor; the others leave it at 0.
            InternalId = internalId;
        }


        /// <summary>
        /// Initializes an instance of FullyQualifiedRole.
        /// </summary>
        /// <param name="id">The id of the role.</param>
        /// <param name="name">The name of the role.</param>
        /// <param name="description">The description of the role.</param>
        /// <param name="hideFromShareDropDown">True if the role should be hidden in the share drop down,
        /// false otherwise.</param>
        /// <param name="systemDefault">The system default package this role derives from.</param>
        /// <param name="affiliationId">The affiliation id of the role.</param>
        /// <param name="canShareWithAllUsersGroup">True if this role can be given to the all users group, false otherwise.</param>
        /// <param name="canShareWithPublicGroup">True if this role can be given to the public group, false otherwise.</param>
        public FullyQualifiedRole(Guid id, string name, string description, bool hideFromShareDropDown, SystemDefaultRolePackage? systemDefault, int affiliationId, bool canShareWithAllUsersGroup, bool canShareWithPublicGroup)
            : this(id, name, systemDefault, affiliationId, canShareWithAllUsersGroup, canShareWithPublicGroup)
        {
            // The chained constructor runs first, then the description and drop-down flag are
            // added; InternalId stays 0.
            Description = description;
            HideFromShareDropDown = hideFromShareDropDown;
        }
    }
}
