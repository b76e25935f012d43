namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for objects that have an absolute time as the reference time.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class AbsolutelyTimedObject : TimedObject
    {
        /// <summary>
        /// Gets the computed end time for this object on the absolute timeline.
        /// </summary>
        public DateTime AbsoluteEnd
        {
            get
            {
                // DateTime.Add throws if the sum falls outside the representable DateTime range; a
                // negative Duration gives an end before the start.
                return this.AbsoluteStart.Add(this.Duration);
            }
        }

        /// <summary>
        /// Gets or sets the absolute start time for this object with respect to the Talmevel epoch.
        /// </summary>
        [DataMember]
        public DateTime AbsoluteStart { get; set; }
    }
}
