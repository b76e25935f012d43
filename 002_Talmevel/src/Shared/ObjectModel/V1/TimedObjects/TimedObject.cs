namespace Talmevel.Shared.ObjectModel.V1.TimedObjects
{
    using System;
    using System.Runtime.Serialization;

    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Base class for objects that are duration based.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public abstract class TimedObject : TalmevelObject
    {
        /// <summary>
        /// Gets or sets the duration for this object.
        /// </summary>
        [Volatile(PropertyNames.Duration)]
        public TimeSpan Duration
        {
            get { return Get<TimeSpan>(PropertyNames.Duration); }
            set { Set(PropertyNames.Duration, value); }
        }

        /// <summary>
        /// Constants that represent property names that are used to access individual properties of the
        /// underlying property collection
        /// </summary>
        public new static class PropertyNames
        {
            public const string Duration = "TimedObject_Duration";
        }
    }
}
