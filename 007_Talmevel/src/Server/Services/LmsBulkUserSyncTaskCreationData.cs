using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Lms bulk user sync tasks.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LmsBulkUserSyncTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Creates a default instance of Lms Tool bulk user sync Creation Data. Only used for deserialization purposes
        /// </summary>
        [System.Obsolete("Do not use, this only exists for deserialization purposes", true)]
        public LmsBulkUserSyncTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Constructor for a <see cref="LmsBulkUserSyncTaskCreationData"/>
        /// </summary>
        /// <param name="providerID">The ID of the LTI provider attempting bulk user sync</param>
        public LmsBulkUserSyncTaskCreationData(int providerID) : base(false)
        {
            // The only state this task adds beyond the base; remapping is always off.
            ProviderID = providerID;
        }

        /// <summary>
        /// The ID of the LTI provider to bulk sync users for
        /// </summary>
        [DataMember]
        public int ProviderID { get; set; }
    }
}
