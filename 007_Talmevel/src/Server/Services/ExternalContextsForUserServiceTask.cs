/*
 * Serializable task with no constructor or logic that carries a provider name, a target
 * affiliation id, a user name and a current context string.
 */
using Talmevel.Data;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class ExternalContextsForUserServiceTask : ServiceTask
    {
        [DataMember]
        public string ProviderName { get; set; }

        [DataMember]
        public int TargetAffiliationId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string CurrentContext { get; set; }
    }
}
