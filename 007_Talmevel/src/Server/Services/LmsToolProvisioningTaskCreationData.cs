using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Lms Tool Provisioning tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LmsToolProvisioningTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Creates a default instance of Lms Tool Provisioning Task Creation Data. Only used for deserialization purposes
        /// </summary>
        [System.Obsolete("Do not use, this only exists for deserialization purposes", true)]
        public LmsToolProvisioningTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Constructor for a <see cref="LmsToolProvisioningTaskCreationData"/>
        /// </summary>
        /// <param name="providerID">The ID of the LTI provider to provision the tool for</param>
        public LmsToolProvisioningTaskCreationData(int providerID) : base(false)
        {
            // The only state this task adds beyond the base; remapping is always off.
            ProviderID = providerID;
        }

        /// <summary>
        /// The ID of the LTI provider to provision the tool for
        /// </summary>
        [DataMember]
        public int ProviderID { get; set; }
    }
}
