/*
 * Serializable task describing one upload transfer: the upload and user ids, the target string,
 * the content store id and int settings for import priority and stream delay. It has no
 * constructor or logic, so every value comes from the code that builds or deserializes it.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Talmevel.Data;
using Talmevel.Common;
using Talmevel.LoggerLib;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class TransferUploadServiceTask : ServiceTask
    {
        [DataMember]
        public Guid UploadPublicId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UploadTarget { get; set; }

        [DataMember]
        public int ImportTaskPriority { get; set; }

        [DataMember]
        public int StreamDelayPriority { get; set; }

        [DataMember]
        public int StreamDelayThreshold { get; set; }

        [DataMember]
        public int StreamDelayDurationMinutes { get; set; }

        /// <summary>
        /// A single string; nothing here parses it or enforces a format.
        /// </summary>
        [DataMember]
        public string TrustedProviders { get; set; }

        [DataMember]
        public int ContentStoreId { get; set; }

        /// <summary>
        /// Nullable, so a missing user agent is stored as null rather than as zero.
        /// </summary>
        [DataMember]
        public int? UserAgentId { get; set; }
    }
}
