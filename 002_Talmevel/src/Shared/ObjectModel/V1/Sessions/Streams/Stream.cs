namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    using System;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.TimedObjects;

    /// <summary>
    /// Base class for a time-based segment of a session.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class Stream : AbsolutelyTimedObject
    {
        /// <summary>
        /// Gets or sets the language-specific name of this stream.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
    }
}
