using System.Collections.Generic;
using System.Runtime.Serialization;
namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// List of possible loggable object types
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services")]
    public enum LoggableObjectType
    {
        /// <summary>
        /// Delivery object
        /// </summary>
        [EnumMember]
        Delivery = 0,
        /// <summary>
        /// Session object
        /// </summary>
        [EnumMember]
        Session = 4,
        /// <summary>
        /// Stream object
        /// </summary>
        [EnumMember]
        Stream = 5,
        /// <summary>
        /// Schedule object
        /// </summary>
        [EnumMember]
        Schedule = 6,
        /// <summary>
        /// Event target (source) object
        /// </summary>
        [EnumMember]
        EventTarget = 7,
        /// <summary>
        /// Job object
        /// </summary>
        [EnumMember]
        Job = 8,
        /// <summary>
        /// ExternalProvider object
        /// </summary>
        [EnumMember]
        ExternalProvider = 9,
        /// <summary>
        /// Attachment stream (RemoteActivityLogger logs an attachment stream's actions under it)
        /// </summary>
        [EnumMember]
        Attachment = 10
    }
}
