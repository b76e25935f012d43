using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// External object.
    /// </summary>
    [DataContract]
    public abstract class TimedObject : INotifyPropertyChanged
    {
        #region Constants

        /// <summary>
        /// Property name of <see cref="PublicID"/>.
        /// </summary>
        public const string PublicIdProperty = nameof(PublicID);
        /// <summary>
        /// Property name of <see cref="Start"/>.
        /// </summary>
        public const string StartProperty = nameof(Start);
        /// <summary>
        /// Property name of <see cref="End"/>.
        /// </summary>
        public const string EndProperty = nameof(End);
        /// <summary>
        /// Property name of <see cref="Duration"/>.
        /// </summary>
        public const string DurationProperty = nameof(Duration);

        #endregion

        #region Events

        /// <summary>
        /// The event that will be fired whenever a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Fields

        private bool initialized;

        private Guid publicID;

        private double? start;

        private double? end;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is validating.
        /// </summary>
        public bool Validating { get; set; }

        /// <summary>
        /// Gets or sets the PublicID.
        /// </summary>
        [DataMember]
        public Guid PublicID
        {
            get
            {
                return this.publicID;
            }
            set
            {
                if (this.publicID != value)
                {
                    this.publicID = value;
                    this.NotifyPropertyChanged(TimedObject.PublicIdProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        [DataMember]
        public double? Start
        {
            get
            {
                return this.start;
            }
            set
            {
                // An unchanged value raises nothing. A change also reports Duration, which derives
                // from Start and End.
                if (this.start != value)
                {
                    this.start = value;
                    this.NotifyPropertyChanged(
                        StartProperty,
                        DurationProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        [DataMember]
        public double? End
        {
            get
            {
                return this.end;
            }
            set
            {
                if (this.end != value)
                {
                    this.end = value;
                    this.NotifyPropertyChanged(
                        EndProperty,
                        DurationProperty);
                }
            }
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        public double? Duration
        {
            get
            {
                double? end = this.End;
                double? start = this.Start;
                // Null unless both times are set; Start 12.5 and End 20 give 7.5.
                return !(end.HasValue & start.HasValue) ? new double?() : new double?(end.GetValueOrDefault() - start.GetValueOrDefault());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize()
        {
            // The flag is set only after InitializeInternal returns, so a call that throws is
            // retried next time.
            if (this.initialized)
                return;
            this.InitializeInternal();
            this.initialized = true;
        }

        /// <summary>
        /// Notifies the property(s) changed.
        /// </summary>
        /// <param name="names">The name(s) of the properties changed.</param>
        public void NotifyPropertyChanged(params string[] names)
        {
            this.PropagatePropertyChanged(this, names);
        }

        /// <summary>
        /// Propagates a property changed notification.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="names">The name(s) of the properties changed.</param>
        public void PropagatePropertyChanged(object sender, params string[] names)
        {
            // With no subscribers, PropertyChangedInternal is skipped as well.
            if (this.PropertyChanged == null)
            {
                return;
            }

            // A null sender is reported as this object.
            if (sender == null)
            {
                sender = this;
            }

            foreach (string name in names)
            {
                // For each name, the internal hook runs before outside subscribers.
                this.PropertyChangedInternal(sender, new PropertyChangedEventArgs(name));
                this.PropertyChanged(sender, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        protected virtual void InitializeInternal()
        {
        }

        /// <summary>
        /// Executes specific logic associated with the PropertyChanged event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        protected virtual void PropertyChangedInternal(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
