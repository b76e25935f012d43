/*
 * Upload progress states, serialized by data contract under a network namespace; the implicit
 * values run from zero to two.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract ( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Network" )]
    public enum UploadState
    {
        [EnumMember]
        NotUploaded,

        [EnumMember]
        Uploading,

        [EnumMember]
        Uploaded,
    }
}
