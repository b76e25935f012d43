namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams
{
    using Talmevel.Shared.ObjectModel.V1.TimedObjects;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for streams.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class Stream : AbsolutelyTimedObject
    {
        /// <summary>
        /// Gets or sets the name of the stream.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the session that owns this stream (if any).
        /// </summary>
        [DataMember]
        public Guid SessionId { get; set; }
    }
}
