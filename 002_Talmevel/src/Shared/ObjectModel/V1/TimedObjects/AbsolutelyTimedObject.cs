namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Base class for objects that have an absolute time as the reference time.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class AbsolutelyTimedObject : TimedObject
    {
        /// <summary>
        /// Gets the computed end time for this object on the absolute timeline.
        /// </summary>
        [Volatile(PropertyNames.AbsoluteEnd)]
        public DateTime AbsoluteEnd
        {
            get { return Get<DateTime>(PropertyNames.AbsoluteEnd); }
        }

        /// <summary>
        /// Gets or sets the absolute start time for this object with respect to the Talmevel epoch.
        /// </summary>
        [Volatile(PropertyNames.AbsoluteStart)]
        public DateTime AbsoluteStart
        {
            get { return Get<DateTime>(PropertyNames.AbsoluteStart); }
            set { Set(PropertyNames.AbsoluteStart, value); }
        }

        /// <summary>
        /// The end is computed from the start and the duration, and follows both; subclasses may compute it
        /// otherwise.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // DateTime.Add throws if the sum falls outside the representable DateTime range; a
            // negative Duration gives an end before the start.
            Properties[PropertyNames.AbsoluteEnd].SetValue(new ComputedProperty<DateTime>(
                this,
                () => this.AbsoluteStart.Add(this.Duration),
                PropertyNames.AbsoluteStart,
                TimedObject.PropertyNames.Duration));
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public new static class PropertyNames
        {
            public const string AbsoluteEnd = "AbsolutelyTimedObject_AbsoluteEnd";

            public const string AbsoluteStart = "AbsolutelyTimedObject_AbsoluteStart";
        }
    }
}
