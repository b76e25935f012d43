using System;
using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Shared.Stream;

namespace Talmevel.Server.Services
{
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

    /// <summary>
    /// Provider values accepted in Queue2ParameterSet.Provider; the strings are lowercase.
    /// </summary>
    public static class Queue2ProviderTypeString
    {
        public static readonly string Sqs = "sqs";
        public static readonly string RabbitMQ = "rabbitmq";
        public static readonly string Dummy = "dummy";
    }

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
}
