using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creations data for ExternalContextsForUserTasks
    /// </summary>
    [DataContract(IsReference = true)]
    public class ExternalContextsForUserTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for getting an ExternalContextsForUserTask
        /// </summary>
        public ExternalContextsForUserTaskCreationData() : base(false)
        {
        }
        
        /// <summary>
        /// Gets or sets the name of the provider for this task
        /// </summary>
        [DataMember]
        public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets TargetAffiliationId of the site to be updated with external context info
        /// </summary>
        [DataMember]
        public int TargetAffiliationId { get; set; }

        /// <summary>
        /// Gets or sets user name to get external contexts
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the current external context which is active at the site to be updated with external context info
        /// </summary>
        [DataMember]
        public string CurrentContext { get; set; }
    }
}
