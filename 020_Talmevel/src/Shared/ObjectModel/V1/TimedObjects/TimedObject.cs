using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    /// <summary>
    /// Timed objects are objects that have some concept of an incremental amount of time passing.
    /// This generic base only defines the concept of duration; absolutely- and relatively-timed
    /// objects are more narrowly specialized in terms of the frame of reference in which their
    /// timings make sense.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class TimedObject : TalmevelObject
    {
        /// <summary>
        /// Gets or sets the duration of this object.
        /// </summary>
        [DataMember]
        public TimeSpan Duration { get; set; }
    }
}
