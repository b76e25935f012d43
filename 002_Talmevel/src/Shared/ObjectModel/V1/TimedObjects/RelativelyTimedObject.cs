namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for objects that have a relative time as the reference time.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class RelativelyTimedObject : TimedObject
    {
        /// <summary>
        /// Gets the computed end time for this object on the relative timeline.
        /// </summary>
        public TimeSpan RelativeEnd
        {
            get
            {
                // TimeSpan.Add throws OverflowException if the sum exceeds the TimeSpan range;
                // with a start of 5 minutes and a duration of 90 seconds the end is 6:30.
                return this.RelativeStart.Add(this.Duration);
            }
        }

        /// <summary>
        /// Gets or sets the relative start time for this object.
        /// </summary>
        [DataMember]
        public TimeSpan RelativeStart { get; set; }
    }
}
