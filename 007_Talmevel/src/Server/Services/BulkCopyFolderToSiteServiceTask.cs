using Talmevel.Data;
using Talmevel.Data.Public.Models;
using Talmevel.Shared.Enums;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    [DataContract]
    public class BulkCopyFolderToSiteServiceTask : ServiceTask
    {
        /// <summary>
        /// The TransactionMode enum of the Public models BulkCopyFolderToSiteTask namespace; it chooses how the bulk copy is committed.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Public.Models.BulkCopyFolderToSiteTask.TransactionMode TransactionMode { get; set; }

        [DataMember]
        public Guid SourceFolderPublicId { get; set; }

        [DataMember]
        public int TargetAffiliationId { get; set; }
    }
}
