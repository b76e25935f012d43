#region Imports

using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Validation;

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    ///     A wrapper for scalar properties with lazy getters and pre and post change events.
    /// </summary>
    /// <typeparam name="T"> Anything! </typeparam>
    [Serializable]
    [DataContract]
    public class VolatileProperty<T> : IVolatileProperty<T>
    {
        #region Modification reflection properties

        /// <summary>
        ///     Denotes whether the property value has been changed since it was initialized or since change tracking was reset.
        /// </summary>
        [DataMember]
        public bool Changed { get; private set; }

        /// <summary>
        ///     Denotes whether the property value has been initialized (if it hasn't it is a lazy loaded property - caution!)
        /// </summary>
        [DataMember]
        public bool Initialized { get; private set; }

        /// <summary>
        /// Denotes whether the property value has been loaded (if it hasn't it is a lazy loaded property - caution!)
        /// </summary>
        public bool Loaded
        {
            get
            {
                // A value that does not implement ILazyLoaded counts as loaded, so plain values
                // and null always report true.
                return !(value is ILazyLoaded) || ((ILazyLoaded)value).Loaded;
            }
        }

        /// <summary>
        ///     Gets the original value of a volatile property that was loaded into the object initially.
        /// </summary>
        public T OriginalValue
        {
            get
            {
                // Reading before any SetValue is an error rather than returning default(T), so a
                // stub is never mistaken for a real value.
                if (!Initialized)
                    throw new InvalidOperationException(string.Format("OriginalValue has not been set for property {0}", PropertyName));
                return (T)originalValue;
            }
            private set
            {
                // The setter hooks the self-listener too, so any path that writes the original
                // value also gets change tracking.
                EnsurePropertyChangedHandler();
                originalValue = value;
            }
        }

        /// <summary>
        /// Part of the data contract so the name survives serialization along with the stored
        /// values.
        /// </summary>
        [DataMember]
        public string PropertyName { get; private set; }

        /// <summary>
        ///     Gets the type of the volatile object.
        /// </summary>
        public VolatileType Type
        {
            get
            {
                // A T that is a TalmevelObject or derives from one is reported as a reference;
                // every other T, including value types, is a plain property.
                if (typeof (TalmevelObject).IsAssignableFrom(typeof (T)))
                {
                    return VolatileType.Reference;
                }
                else
                {
                    return VolatileType.Property;
                }
            }
        }

        #endregion

        #region Value and indirect value communications

        /// <summary>
        ///     Converts the property to its value.
        /// </summary>
        public static implicit operator T(VolatileProperty<T> volatileProperty)
        {
            // Throws InvalidOperationException for an uninitialized property, like Value, and a
            // null wrapper throws NullReferenceException.
            return volatileProperty.Value;
        }

        /// <summary>
        ///     Gets the value of a property, resolving nested, computed and lazy loaded values.
        /// </summary>
        public T Value
        {
            get
            {
                if (!Initialized)
                    throw new InvalidOperationException(string.Format("Value has not been set for property {0}", PropertyName));
                T propValue = default(T);
                // The stored object may be another wrapper, a computed property or a lazy loader,
                // so it is resolved to T here; only a direct T is cast as is.
                if (value is VolatileProperty<T>)
                {
                    propValue = ((VolatileProperty<T>)value).Value;
                }
                else if (value is ComputedProperty<T>)
                {
                    propValue = ((ComputedProperty<T>)value).Value;
                }
                else if (value is ILazyLoaded)
                {
                    // Reading Value on a lazy loader is left to the loader, so this getter may
                    // trigger a load.
                    propValue = (T)((ILazyLoaded)value).Value;
                }
                else
                {
                    // A null stored value casts to null for reference types but throws for value
                    // types.
                    propValue = (T)value;
                }

                return propValue;
            }
        }

        /// <summary>
        /// Returns the raw stored object without resolving wrappers or lazy loaders, so callers can
        /// tell what kind of value is held.
        /// </summary>
        public object GetValue()
        {
            if (!Initialized)
                throw new InvalidOperationException(string.Format("Value has not been set for property {0}", PropertyName));

            return value;
        }

        /// <summary>
        /// The first call always goes through, even with an equal value, so that a null or default
        /// can still initialize the property.
        /// </summary>
        public void SetValue(object value, bool resetChangeTracking = false)
        {
            EnsurePropertyChangedHandler();
            // Equality uses object.Equals on the raw stored objects, so two different wrappers of
            // the same resolved value still count as a change.
            if (!object.Equals(value, this.value) || !this.Initialized)
            {
                // Handlers may cancel the change through the args and may offer a SuggestedValue
                // to be set instead.
                var pendingChangeArgs = RaisePendingChange(value);
                if (!pendingChangeArgs.CancelPendingChange)
                {
                    // Unhook the events a computed property or lazy loaded object has to resolve the computation.
                    if (this.value is ComputedProperty<T>)
                    {
                        ((ComputedProperty<T>)this.value).DependencyChanged -= RaisePropertyChanged;
                    }
                    else if (this.value is ILazyLoaded)
                    {
                        ((ILazyLoaded)this.value).OnLoad -= LazyLoadedValueOnLoad;
                    }

                    // Changing is raised before the store and Changed after it, so listeners see
                    // the old value first and then the new one.
                    RaisePropertyChanging();

                    this.value = value;

                    // The first assignment becomes the original value and marks the property
                    // changed; later assignments keep the original.
                    if (!this.Initialized)
                    {
                        originalValue = value;

                        this.Changed = true;
                        this.Initialized = true;
                    }

                    // The self-listener set up in the constructor sets Changed here.
                    RaisePropertyChanged();

                    // Reset happens after the first-assignment branch and the self-listener, so
                    // passing true, on the first set too, leaves Changed false.
                    if (resetChangeTracking)
                    {
                        this.Changed = false;
                    }

                    // Hook up the events a computed property or lazy loaded object has to resolve the computation.
                    if (this.value is ComputedProperty<T>)
                    {
                        ((ComputedProperty<T>)this.value).DependencyChanged += RaisePropertyChanged;
                    }
                    else if (this.value is ILazyLoaded)
                    {
                        ((ILazyLoaded)this.value).OnLoad += LazyLoadedValueOnLoad;
                    }
                }
                else if (pendingChangeArgs.SuggestedValue != null && !object.Equals(value, pendingChangeArgs.SuggestedValue))
                {
                    // Retries with the suggestion only if it differs from the rejected value,
                    // which keeps one cancel-and-suggest loop from repeating the same value.
                    this.SetValue(pendingChangeArgs.SuggestedValue, false);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new uninitialized instance of the VolatileProperty class, which is referred to as a property stub. This is mainly used for lazy loaded properties.
        /// </summary>
        public VolatileProperty(string propertyName)
        {
            this.PropertyName = propertyName;
            // Hooked here so that stubs created without a value still flag Changed on their first
            // PropertyChanged.
            EnsurePropertyChangedHandler();
        }

        /// <summary>
        /// Initializes a new instance of the VolatileProperty class with the given value.
        /// </summary>
        public VolatileProperty(string propertyName, object value) : this(propertyName)
        {
            // Goes through the full change path, so pending-change handlers could only cancel it
            // if they were already attached, and none can be at this point.
            SetValue(value);
        }

        #endregion

        #region Events

        private PendingChangeEventHandler talmevelPropertyChangeEvent;
        /// <summary>
        /// Raw stored objects are serialized, including any wrapper or lazy loader, not the
        /// resolved value.
        /// </summary>
        [DataMember]
        private object originalValue;
        [DataMember]
        private object value;
        /// <summary>
        /// Not serialized, so after deserialization the flag starts false and the self-listener is
        /// hooked again on next use.
        /// </summary>
        private bool propertyChangedHandlerIsSet = false;

        public event PendingChangeEventHandler PendingChange 
        { 
            add 
            {
                PendingChangeEventHandler handler;
                PendingChangeEventHandler initialValue;
                // Lock-free add: the combined delegate is swapped in only if no other thread
                // changed the field in between, otherwise it retries.
                do
                {
                    handler = this.talmevelPropertyChangeEvent;
                    initialValue = (PendingChangeEventHandler)Delegate.Combine(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PendingChangeEventHandler>(ref this.talmevelPropertyChangeEvent, initialValue, handler));
            } 
            remove 
            {
                PendingChangeEventHandler handler;
                PendingChangeEventHandler initialValue;
                do
                {
                    handler = this.talmevelPropertyChangeEvent;
                    initialValue = (PendingChangeEventHandler)Delegate.Remove(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PendingChangeEventHandler>(ref this.talmevelPropertyChangeEvent, initialValue, handler));
            }
        }
        
        /// <summary>
        /// Raised whenever a property is changed. Sets a changed flag which can be used to discard cached copies of this object.
        /// </summary>
        private void OwnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any PropertyChanged, including ones relayed from computed or lazy values, marks this
            // property changed.
            this.Changed = true;
        }

        private PropertyChangedEventHandler talmevelPropertyChanged;

        /// <summary>
        /// Raised after a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler initialValue;
                do
                {
                    handler = this.talmevelPropertyChanged;
                    initialValue = (PropertyChangedEventHandler)Delegate.Combine(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.talmevelPropertyChanged, initialValue, handler));
            }
            remove
            {
                PropertyChangedEventHandler handler;
                PropertyChangedEventHandler initialValue;
                do
                {
                    handler = this.talmevelPropertyChanged;
                    initialValue = (PropertyChangedEventHandler)Delegate.Remove(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.talmevelPropertyChanged, initialValue, handler));
            }
        }

        private void EnsurePropertyChangedHandler()
        {
            // Flip the changed flag so that cached clones get dropped when this happens.
            if (!this.propertyChangedHandlerIsSet)
            {
                // Guarded by a plain flag, so two threads racing on the first call can hook the
                // listener twice.
                this.PropertyChanged += OwnPropertyChanged;
                this.propertyChangedHandlerIsSet = true;
            }
        }

        /// <summary>
        /// Raises the Pending Change event.
        /// </summary>
        /// <param name="newValue"> The new value the property will assume. </param>
        protected PendingChangeEventArgs RaisePendingChange(object newValue)
        {
            PendingChangeEventArgs args = new PendingChangeEventArgs(this.value, newValue, this.PropertyName);
            // The field is read twice, so a handler removed between the check and the call still
            // runs once.
            if (this.talmevelPropertyChangeEvent != null)
            {
                this.talmevelPropertyChangeEvent(this, args);
            }

            return args;
        }

        /// <summary>
        /// Raises the Property Changed event.
        /// </summary>
        protected void RaisePropertyChanged()
        {
            if (this.talmevelPropertyChanged != null)
            {
                this.talmevelPropertyChanged(this, new PropertyChangedEventArgs(this.PropertyName));
            }
        }

        /// <summary>
        /// Raises the Changing event.
        /// </summary>
        protected void RaisePropertyChanging()
        {
            if (this.talmevelPropertyChanging != null)
            {
                this.talmevelPropertyChanging(this, new PropertyChangingEventArgs(this.PropertyName));
            }
        }

        private PropertyChangingEventHandler talmevelPropertyChanging;

        /// <summary>
        /// Raised before a property changes.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler handler;
                PropertyChangingEventHandler initialValue;
                do
                {
                    handler = this.talmevelPropertyChanging;
                    initialValue = (PropertyChangingEventHandler)Delegate.Combine(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.talmevelPropertyChanging, initialValue, handler));
            }
            remove
            {
                PropertyChangingEventHandler handler;
                PropertyChangingEventHandler initialValue;
                do
                {
                    handler = this.talmevelPropertyChanging;
                    initialValue = (PropertyChangingEventHandler)Delegate.Remove(handler, value);
                } while (handler != System.Threading.Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.talmevelPropertyChanging, initialValue, handler));
            }
        }

        #endregion

        #region LazyLoaded object support

        /// <summary>
        /// A lazy value that finishes loading is reported as a property change, which also sets
        /// Changed.
        /// </summary>
        private void LazyLoadedValueOnLoad(object sender)
        {
            RaisePropertyChanged();
        }

        #endregion

        #region IVolatileProperty interface support

        object IVolatileProperty.OriginalValue
        {
            get { return this.OriginalValue; }
        }

        object IVolatileObject.Value
        {
            get { return this.Value; }
        }

        #endregion
    }
}
