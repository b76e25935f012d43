/*
 * Creation data for tasks bound to one session; it adds the int session id and hands the
 * affiliation id and the remapping flag to the shared base.
 */
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract(IsReference = true)]
    public class SessionTaskCreationData : ServiceTaskCreationData
    {
        public SessionTaskCreationData(int sessionId, int affiliationId, bool taskTypeRemappingSupported) : base(affiliationId, taskTypeRemappingSupported)
        {
            this.SessionId = sessionId;
        }

        [DataMember]
        public int SessionId { get; set; }
    }
}
