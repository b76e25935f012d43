/*
 * Raises a process-wide static event each time a UserAction is constructed, so subscribers can
 * inspect or fill it in.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    public class UserActionEventArgs : EventArgs
    {
        public UserAction userAction;
    }

    [DataContract]
    public class UserAction : Data.VersionableContract
    {
        public UserAction()
        {
            // Copying the event into a local keeps the call from hitting null if the last handler
            // detaches after the check. Field initializers have already run, so handlers see the
            // "unknown" defaults and a current UTC TimeStamp.
            var handler = UserActionConstruct;
            if (handler != null)
                handler(this, new UserActionEventArgs { userAction = this });
        }
        [DataMember]
        public string UserKey = "unknown";
        [DataMember]
        public DateTime TimeStamp = DateTime.UtcNow;
        [DataMember]
        public string HttpRequest = "unknown";

        public static event UserActionConstructDelegate UserActionConstruct;
    }
}
