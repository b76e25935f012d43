using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Service task data that schedules transfer of an uploaded file from a remote upload location onto the Talmevel site.
    /// </summary>
    [DataContract]
    public class TransferUploadTaskData
    {
        /// <summary>
        /// UploadPublicId of the <see cref="Talmevel.Data.SessionUpload"/> to transfer
        /// </summary>
        [DataMember]
        public System.Guid UploadPublicId { get; set; }

        /// <summary>
        /// Priority to assign to any export and import jobs created by the unison task.
        /// </summary>
        [DataMember]
        public int UnisonJobPriority { get; set; }        

        /// <summary>
        /// Priority value over which the session's NumberOfUnprocessedDeliveriesStreamDelayThreshold should start counting. 
        /// -1 to disable the feature.
        /// Int32.MaxValue for indefinite.
        /// </summary>
        [DataMember]
        public int? SessionImportStreamDelayPriority { get; set; }        

        /// <summary>
        /// Number of unprocessed deliveries over which publishing of a session following an upload should be withheld.
        /// -1 to disable the feature.
        /// Int32.MaxValue for indefinite.
        /// </summary>
        [DataMember]
        public int? SessionImportStreamDelayThreshold { get; set; }       

        /// <summary>
        /// Number of minutes after session creation that SessionImportStreamDelayThreshold should be applied for.
        /// -1 to disable the feature.
        /// Int32.MaxValue for indefinite.
        /// </summary>
        [DataMember]
        public int? SessionImportStreamDelayDurationMinutes { get; set; }       

        /// <summary>
        /// List of site login provider instance ids to use as trusted providers when processing 
        /// this upload ("" for none, null for all).
        /// </summary>
        [DataMember]
        public string TrustedProviders { get; set; }

        /// <summary>
        /// Content store arguments for the upload target
        /// </summary>
        [DataMember]
        public ContentStoreArgumentsWithoutPassword ContentStoreArgs { set; get; }

        /// <summary>
        /// Access point to Unison as configured on the site.
        /// </summary>
        [DataMember]
        public UnisonAccessPoint? UnisonAccessPoint
        { set; get; }

        /// <summary>
        /// The id for a user agent.
        /// </summary>
        [DataMember]
        public int? UserAgentId { set; get; }
    }
}
