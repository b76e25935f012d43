namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Base class for objects that have a relative time as the reference time.
    /// </summary>
    [Serializable]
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
        [Volatile(PropertyNames.RelativeStart)]
        public TimeSpan RelativeStart
        {
            get { return Get<TimeSpan>(PropertyNames.RelativeStart); }
            set { Set(PropertyNames.RelativeStart, value); }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public new static class PropertyNames
        {
            public const string RelativeStart = "RelativelyTimedObject_RelativeStart";
        }
    }
}
