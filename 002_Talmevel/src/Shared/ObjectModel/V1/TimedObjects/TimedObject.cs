namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for objects that are duration based.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class TimedObject : TalmevelObject
    {
        /// <summary>
        /// Gets or sets the duration for this object.
        /// </summary>
        [DataMember]
        public TimeSpan Duration { get; set; }
    }
}
