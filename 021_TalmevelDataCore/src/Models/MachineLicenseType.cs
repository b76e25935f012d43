/*
 * Machine license kinds, serialized by data contract under a fixed namespace; no values are given,
 * so Client is 0 and ActiveUser 3.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract( Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum MachineLicenseType
    {
        [EnumMember]
        Client,
        [EnumMember]
        Server,
        [EnumMember]
        Unison,
        [EnumMember]
        ActiveUser,
    }
}
