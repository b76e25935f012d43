using Talmevel.Data.Core.Models;

namespace Talmevel.Tasks.Common
{
    /// <summary>
    /// Stores provisioning configuration for the LmsProvisionTask backend task.
    /// </summary>
    public class LmsProvisionTaskCoreMetadata : BackendTaskMetadata
    {
        /// <summary>
        ///  Gets or sets the provider ID.
        /// </summary>
        public int ProviderID { get; private set; }

        /// <summary>
        ///  Gets or sets the provision type.
        /// </summary>
        public LmsProvisionType provisionType { get; private set; }

        /// <summary>
        /// Provision type is required and not nullable here, unlike the task types in the other LMS
        /// metadata classes.
        /// </summary>
        public LmsProvisionTaskCoreMetadata(int providerID, LmsProvisionType provisionType)
        {
            ProviderID = providerID;
            // The this qualifier is needed because the property name, provisionType, matches the
            // parameter name.
            this.provisionType = provisionType; 
        }
    }
}
