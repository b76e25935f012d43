/*
 * Status and batch type values for indexer batch jobs. The status enum is a data contract whose
 * members each carry EnumMember, with explicit numbers 0 to 7. The type enum sets only ChangeLog
 * to 0; the rest follow implicitly, so Event is 1 and Tag is 7, and inserting a member renumbers
 * those after it.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Enum for the Status field. 
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Data")]
    public enum IndexerBatchJobStatus
    {
        [EnumMember]
        Unprocessed = 0,
        [EnumMember]
        Processing = 1,
        [EnumMember]
        Completed = 2,
        [EnumMember]
        Permafailed = 3,
        [EnumMember]
        PostProcessRequired = 4,
        [EnumMember]
        PostProcessing = 5,
        [EnumMember]
        PostProcessCompleted = 6,
        [EnumMember]
        PostProcessPermaFailed = 7,
    }

    /// <summary>
    /// Enum for the BatchType field.
    /// </summary>
    public enum IndexerBatchJobType
    {
        ChangeLog = 0,
        Event,
        Delivery,
        Folder,
        CleanOldBuilds,
        User,
        UserGroup,
        Tag,
    }
}
