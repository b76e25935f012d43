using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Types of objects that activity can be logged against
    /// </summary>
    [DataContract]
    public enum LoggableObjectType
    {
        /// <summary>
        /// A delivery
        /// </summary>
        [EnumMember]
        Delivery = 0,
        /// <summary>
        /// A session
        /// </summary>
        [EnumMember]
        Session = 4,
        /// <summary>
        /// A stream
        /// </summary>
        [EnumMember]
        Stream = 5,
        /// <summary>
        /// A schedule
        /// </summary>
        [EnumMember]
        Schedule = 6,
        /// <summary>
        /// An event target
        /// </summary>
        [EnumMember]
        EventTarget = 7,
        /// <summary>
        /// A job
        /// </summary>
        [EnumMember]
        Job = 8,
        /// <summary>
        /// An event
        /// </summary>
        [EnumMember]
        Event = 9
    }
}
