using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models.BulkCopyFolderToSiteTask
{
    /// <summary>
    /// Defines whether the task should be run with an explicit transaction or with no transaction.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum TransactionMode : byte
    {
        /// <summary>
        /// Run with an explicit transaction.
        /// </summary>
        [EnumMember]
        Standard = 0x00,

        /// <summary>
        /// Run with no transaction.
        /// </summary>
        [EnumMember]
        NoTransaction = 0x01
    }
}
