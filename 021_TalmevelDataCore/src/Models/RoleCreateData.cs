using Talmevel.Data.Public.Models;
using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// RoleCreateData
    /// </summary>
    public class RoleCreateData
    {
        /// <summary>
        /// Name of the role
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the role
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Boolean describing whether or not this role should be displayed in the role assignment drop down menu when sharing an object
        /// </summary>
        public bool HideFromShareDropDown { get; set; }

        /// <summary>
        /// List of capabilities that derive from applicatino capabilities
        /// </summary>
        public AccessControlCapability[] Capabilities { get; set; }

        /// <summary>
        /// List of applicabletypes indicating which AccessControlProviders (Folder, Session, etc...) the AccessControlCapabilities are applicable to
        /// </summary>
        public SecurableType[] ApplicableTypes { get; set; }

        /// <summary>
        /// PublicId of the role
        /// </summary>
        public Guid? PublicId { get; set; }

        /// <summary>
        /// RoleCreateData c'tor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="hideFromShareDropDown"></param>
        /// <param name="capabilities"></param>
        /// <param name="applicableTypes"></param>
        /// <param name="publicId"></param>
        public RoleCreateData(string name, string description, bool hideFromShareDropDown, AccessControlCapability[] capabilities, SecurableType[] applicableTypes, Guid? publicId = null)
        {
            // PublicId defaults to null when the caller does not supply one.
            this.Name = name;
            this.Description = description;
            this.HideFromShareDropDown = hideFromShareDropDown;
            this.Capabilities = capabilities;
            this.ApplicableTypes = applicableTypes;
            // The arrays are kept by reference, not copied.
            this.PublicId = publicId;
        }
    }
}
