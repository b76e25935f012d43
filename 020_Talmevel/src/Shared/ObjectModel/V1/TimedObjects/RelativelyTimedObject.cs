using System;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    /// <summary>
    /// This timed object is one whose timings are relative to some other object that has been
    /// established as the basis for comparison. Relative timings usually only make sense in
    /// a narrowly-scoped context.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class RelativelyTimedObject : TimedObject
    {
        /// <summary>
        /// Gets the relative end time for this object.
        /// </summary>
        public TimeSpan RelativeEnd
        {
            get
            {
                // The end is derived from the start, so a negative RelativeStart gives an end
                // earlier than Duration.
                return this.RelativeStart + this.Duration;
            }
        }

        /// <summary>
        /// Gets or sets the relative start time for this object.
        /// </summary>
        [DataMember]
        public TimeSpan RelativeStart { get; set; }
    }
}
