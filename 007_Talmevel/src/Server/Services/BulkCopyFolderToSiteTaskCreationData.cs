using Talmevel.Data.Public.Models;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creation data for Bulk Copy sessions from a folder to a site.
    /// </summary>
    [DataContract(IsReference = true)]
    public class BulkCopyFolderToSiteTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for a BulkCopyFolderToSiteTaskCreationData
        /// </summary>
        public BulkCopyFolderToSiteTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Gets or sets the Public ID of the source folder.
        /// </summary>
        [DataMember]
        public Guid SourceFolderPublicId { get; set; }

        /// <summary>
        /// Gets or sets Affiliation ID of the target site.
        /// </summary>
        [DataMember]
        public int TargetAffiliationId { get; set; }

        /// <summary>
        /// Gets or sets the transaction mode.
        /// </summary>
        [DataMember]
        public Talmevel.Data.Public.Models.BulkCopyFolderToSiteTask.TransactionMode TransactionMode { get; set; }
    }
}
