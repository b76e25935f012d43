using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    /// <summary>
    /// This timed object is one whose timings are absolute; that is, they can be compared with
    /// any other timestamps in the system or with any faithful representation of current time.
    /// </summary>
    /// <remarks>
    /// All absolutely-timed things are also relatively-timed, since their absolute start times
    /// can be used as the basis for a denormalization for relative times once some other
    /// absolutely-timed thing is selected as the primary start time.
    /// </remarks>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class AbsolutelyTimedObject : TimedObject
    {
        /// <summary>
        /// Gets the absolute end time for this object.
        /// </summary>
        public DateTime AbsoluteEnd
        {
            get
            {
                // The end is derived from the start and is not stored. Changing AbsoluteStart or
                // Duration moves it.
                return this.AbsoluteStart + this.Duration;
            }
        }

        /// <summary>
        /// Gets or sets the absolute start time for this object.
        /// </summary>
        [DataMember]
        public DateTime AbsoluteStart { get; set; }
    }
}
