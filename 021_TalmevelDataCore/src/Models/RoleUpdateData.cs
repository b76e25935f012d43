using Talmevel.Data.Public.Models;
using System;
using System.Linq;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// RoleUpdateData
    /// </summary>
    public class RoleUpdateData : RoleCreateData
    {
        /// <summary>
        /// RoleUpdateData.Id is the Id of the Role to be updated
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// RoleUpdateData c'tor with id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="hideFromShareDropDown"></param>
        /// <param name="capabilities"></param>
        /// <param name="applicableTypes"></param>
        public RoleUpdateData(
            Guid id, 
            string name, 
            string description, 
            bool hideFromShareDropDown, 
            AccessControlCapability[] capabilities,
            SecurableType[] applicableTypes
        ) : base(name, description, hideFromShareDropDown, capabilities, applicableTypes)
        {
            // The base PublicId stays null; only Id identifies the role being updated.
            this.Id = id;
        }

        /// <summary>
        /// Constructor created from Role instance
        /// </summary>
        /// <param name="role"></param>
        public RoleUpdateData(FullyQualifiedRoleWithCapabilities role) : base(role.Name, role.Description, role.HideFromShareDropDown, role.Capabilities, role.ApplicableTypes)
        {
            // OptionalCapabilities from the role are not carried into the update data.
            this.Id = role.Id;
        }
    }
}
