using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Bulk Provisioning tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class BulkProvisioningTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Creates a default instance of Bulk Provisioning Task Creation Data. Only used for deserialization purposes
        /// </summary>
        [System.Obsolete("Do not use, this only exists for deserialization purposes", true)]
        public BulkProvisioningTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Constructor for a <see cref="BulkProvisioningTaskCreationData"/>
        /// </summary>
        /// <param name="providerID">The ID of the LTI provider to bulk provision</param>
        public BulkProvisioningTaskCreationData(int providerID) : base(false)
        {
            // The only state this task adds beyond the base.
            this.ProviderID = providerID;
        }

        /// <summary>
        /// The ID of the LTI provider to bulk provision
        /// </summary>
        [DataMember]
        public int ProviderID { get; set; }
    }
}
