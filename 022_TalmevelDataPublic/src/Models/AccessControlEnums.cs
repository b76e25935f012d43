/*
 * AccessLevel runs from Restricted (0) to Public (4). RemoteRecorderState takes implicit values 0
 * to 6 and is serialized under an explicit DataContract namespace.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    public enum AccessLevel
    {
        Restricted = 0,
        OrganizationUnlisted = 1,
        Organization = 2,
        PublicUnlisted = 3,
        Public = 4
    }

    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum RemoteRecorderState
    {
        [EnumMember]
        Stopped,
        [EnumMember]
        Previewing,
        [EnumMember]
        Recording,
        [EnumMember]
        Paused,
        [EnumMember]
        Faulted,
        [EnumMember]
        Disconnected,
        /// <summary>
        /// The only state that carries a description attribute.
        /// </summary>
        [Shared.DescriptiveEnum.EnumDescription(Description = "Talmevel Recorder Application is running, preventing remote control.")]
        [EnumMember]
        RecorderRunning
    };
}
