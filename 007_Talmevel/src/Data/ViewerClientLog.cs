/*
 * Carries a batch of viewer client log entries as plain strings tagged with an invocation id,
 * using public fields as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data
{
    #region ViewerClientLog
    [DataContract]
    public class ViewerClientLog
    {
        [DataMember]
        public Guid InvocationId;
        [DataMember]
        public string[] Entries;

        public ViewerClientLog()
        {
        }
    }
    #endregion ViewerClientLog
}
