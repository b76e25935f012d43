using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Enum for the Status flags for machines.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum MachineLicenseStatus
    {
        /// <summary>
        /// Machine record is present, but has never been licensed
        /// </summary>
        [EnumMember]
        Unlicensed = 0,

        /// <summary>
        /// Machine holds a license.
        /// </summary>
        [EnumMember]
        Licensed = 1,

        /// <summary>
        /// License was removed, but the machine record remains.
        /// </summary>
        [EnumMember]
        Deactivated = 2,

        /// <summary>
        /// Machine record has been reaped.
        /// </summary>
        [EnumMember]
        Reaped = 3,
    }
}
