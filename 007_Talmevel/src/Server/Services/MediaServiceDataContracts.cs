using System;
using System.Runtime.Serialization;
using Talmevel.Shared;

namespace Talmevel.Server.Services
{
#if OLDER_COPIES // an older copy of 037's Talmevel.Tasks.Queue.Queue2ParameterSet (same data contract) (README, "Files left out of the build")
    [DataContract]
    public class Queue2ParameterSet
    {
        [DataMember]
        public string Provider;

        [DataMember]
        public string Id;

        /// <summary>
        /// Order = 2 places Workers after Provider and Id, which have no order set, when
        /// serialized.
        /// </summary>
        [DataMember(Order = 2)]
        public string Workers;
    }
#endif

    /// <summary>
    /// Provider values accepted in Queue2ParameterSet.Provider; the strings are lowercase.
    /// </summary>
    public static class Queue2ProviderTypeString
    {
        public static readonly string Sqs = "sqs";
        public static readonly string RabbitMQ = "rabbitmq";
        public static readonly string Dummy = "dummy";
    }

#if OLDER_COPIES // a copy of 003's LogEntryParameters (README, "Files left out of the build")
    [DataContract]
    public class LogEntryParameters
    {
        [DataMember]
        public string Action;

        [DataMember]
        public string Argument;

        [DataMember]
        public string Machine;

        [DataMember]
        public string UserId;
    }
#endif
}
