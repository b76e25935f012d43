namespace Talmevel.Shared.ObjectModel.V1.LazyLoaded
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// This contract is for an object whose creationg is very expensive or is otherwise going to be accessed very infrequently.
    /// </summary>
    /// <typeparam name="T">Type of the lazy loaded object</typeparam>
    [Serializable]
    [DataContract]
    public abstract class LazyLoadedObject<T> : ILazyLoaded
    {
        /// <summary>
        /// Backing field for <see cref="Value"/>.
        /// </summary>
        [DataMember]
        private T value;

        /// <summary>
        /// OnLoad event to be fired when object is loaded.
        /// </summary>
        [NonSerialized]
        private Action<object> loadCallback;

        /// <summary>
        /// Event to be fired when object is loaded.
        /// Handler implementations should accept one parameter with the value of the LazyLoadedObject.
        /// </summary>
        public event Action<object> OnLoad
        {
            add
            {
                // Lock-free subscribe: read the current delegate, build the combined one, and
                // publish it only if nobody swapped the field meanwhile; otherwise retry with the
                // fresh value.
                Action<object> initial, computed;
                do
                {
                    initial = loadCallback;
                    computed = (Action<object>)System.Delegate.Combine(initial, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadCallback, computed, initial) != initial);
            }
            remove
            {
                // Same compare-and-swap loop as add, using Delegate.Remove; removing a handler
                // that was never added leaves the list unchanged.
                Action<object> initial, computed;
                do
                {
                    initial = loadCallback;
                    computed = (Action<object>)System.Delegate.Remove(initial, value);
                } while (System.Threading.Interlocked.CompareExchange(ref loadCallback, computed, initial) != initial);
            }
        }

        /// <summary>
        /// Indicates if the Value has been loaded.
        /// </summary>
        [DataMember]
        public bool Loaded { get; protected set; }

        /// <summary>
        /// Strongly typed accessor for the lazy loaded value.
        /// Getting this value will cause the object to fully load, if it is not already.
        /// </summary>
        public T Value
        {
            get
            {
                // Reading Value triggers LoadInternal on first access, so a getter can throw or do
                // expensive work.
                this.Load();
                return this.value;
            }

            set
            {
                this.value = value;
                // Assigning a value marks it loaded, so a later read returns it without calling
                // LoadInternal.
                this.Loaded = true;
            }
        }

        /// <summary>
        /// Forces the value to be loaded, if it is not already.
        /// </summary>
        public void Load()
        {
            if (!this.Loaded)
            {
                // Loaded is set by the Value setter already; the explicit assignment repeats it.
                // LoadInternal runs before Loaded flips, so if it throws the object stays unloaded
                // and the next read retries.
                this.Value = this.LoadInternal();
                this.Loaded = true;

                // The callback field is read once for the null test and again for the call; the
                // handler receives this object, not the bare value.
                if (this.loadCallback != null)
                {
                    this.loadCallback(this);
                }
            }
        }

        /// <summary>
        /// Allow a load method to be implemented
        /// </summary>
        /// <returns>The full value of the object, once loaded.</returns>
        protected abstract T LoadInternal();

        /// <summary>
        /// Weakly typed accessor for the lazy loaded value.
        /// Getting this value will cause the object to fully load, if it is not already.
        /// </summary>
        object ILazyLoaded.Value
        {
            get
            {
                return this.Value;
            }

            set
            {
                // The cast throws InvalidCastException when the weakly typed value is not a T;
                // null is only accepted for reference or nullable T.
                this.Value = (T)value;
            }
        }
    }

    /// <summary>
    /// Version of the LazyLoaded object for values which don't have any meaningful default value and can't be loaded, but instead must be computed.
    /// </summary>
    /// <typeparam name="T">Type of the computed property</typeparam>
    [Serializable]
    [DataContract]
    public class ComputedProperty<T> : LazyLoadedObject<T>
    {
        /// <summary>
        /// Property names of the values upon which this property depends.
        /// </summary>
        private string[] dependencyPropertyNames;

        /// <summary>
        /// Delegate to be called when we need a value.
        /// </summary>
        [NonSerialized]
        private Func<T> loadValueDelegate;

        /// <summary>
        /// Backing storage for <see cref="DependencyChanged"/> event.
        /// </summary>
        [NonSerialized]
        private Action dependencyChangedCallback;

        /// <summary>
        /// Stores the object the root object of this hierarchy of volatile dependencies.
        /// </summary>
        private TalmevelObject rootObject;

        /// <summary>
        /// Stores the Ids of the objects which have been "registered", meaning our events have been subscribed to their volatile properties.
        /// </summary>
        private System.Collections.Generic.HashSet<Guid> registeredObjects = new System.Collections.Generic.HashSet<Guid>();

        /// <summary>
        /// Stores the property names of values which contribute to this {T}'s calculation and have been "resolved", meaning they are currently loaded with a valid value.
        /// </summary>
        /// <remarks>Once all of the items in <see cref="dependencyPropertyNames"/> are also in this this computed property is resolved and may be loaded appropriately.</remarks>
        private System.Collections.Generic.HashSet<string> resolvedDependencyPropertyNames = new System.Collections.Generic.HashSet<string>();

        /// <summary>
        /// Fired when either one of the dependency values fires a changed event, or has a previously-loaded value change.
        /// </summary>
        public event Action DependencyChanged
        {
            add
            {
                Action initial, computed;
                do
                {
                    initial = dependencyChangedCallback;
                    computed = (Action)System.Delegate.Combine(initial, value);
                } while (System.Threading.Interlocked.CompareExchange(ref dependencyChangedCallback, computed, initial) != initial);
            }
            remove
            {
                Action initial, computed;
                do
                {
                    initial = dependencyChangedCallback;
                    computed = (Action)System.Delegate.Remove(initial, value);
                } while (System.Threading.Interlocked.CompareExchange(ref dependencyChangedCallback, computed, initial) != initial);
            }
        }

        /// <summary>
        /// Operator that produces the computed value.
        /// </summary>
        /// <param name="computedProperty">The computed property instance</param>
        /// <returns>The value stored in <see cref="ComputedProperty.Value"/></returns>
        public static implicit operator T(ComputedProperty<T> computedProperty)
        {
            // Converting implicitly reads Value, so it may recompute and can throw when
            // dependencies are unresolved.
            return computedProperty.Value;
        }

        /// <summary>
        /// Converts the scalar or enumerable ComputedProperty to an array of "objects"
        /// </summary>
        /// <param name="computedProperty">Computed property instance</param>
        /// <returns>An array containing <see cref="ComputedProperty.Value"/>, or all its items if it's enumerable.</returns>
        public static implicit operator object[](ComputedProperty<T> computedProperty)
        {
            // convert scalar or collection into array of objects
            return
                typeof(System.Collections.IEnumerable).IsAssignableFrom(typeof(T)) ?
                    ((System.Collections.IEnumerable)computedProperty.Value).Cast<object>().ToArray() :
                    new object[] { computedProperty.Value };
        }

        /// <summary>
        /// Gets a bool representing whether all the dependency property names have been resolved.
        /// </summary>
        public bool AllDependenciesResolved
        {
            get
            {
                // True only when every dependency name is in the resolved set; with no dependency
                // names at all it is true.
                return !this.dependencyPropertyNames.Except(this.resolvedDependencyPropertyNames).Any();
            }
        }

        /// <summary>
        /// Gets or sets a bool representing whether this object will fire DependencyChanged events
        /// </summary>
        /// <remarks>This can be used to toggle events on and off while a batch operation happens (for example, when a lot of dependencies are expected to change very quickly)</remarks>
        public bool FireDependencyChangedEvents { get; set; }
        /// <summary>
        /// Constructor; supply the object on which this computed property lives, the calculation delegate, and the names of the volatile properties which contribute to the calculated value.
        /// </summary>
        /// <param name="talmevelObject">Object which contains this value as a computed property</param>
        /// <param name="loadValueDelegate">Delegate which will be called when the property is accessed after a dependency has changed.</param>
        /// <param name="dependencyPropertyNames">Names of "volatile" properties on the same object or recursively across multiple objects whose values are used to compute the value of this computed property.</param>
        public ComputedProperty(TalmevelObject talmevelObject, Func<T> loadValueDelegate, params string[] dependencyPropertyNames)
        {
            // Fields must be set before RegisterDependencies, which walks dependencyPropertyNames
            // starting from the root object.
            this.dependencyPropertyNames = dependencyPropertyNames;
            this.loadValueDelegate = loadValueDelegate;
            this.rootObject = talmevelObject;

            this.RegisterDependencies(talmevelObject);
        }
        
        /// <summary>
        /// Constructor; supply the object on which this computed property lives, the calculation delegate, the names of the volatile properties which contribute to the calculated value, and the initial value.
        /// </summary>
        /// <param name="value">Initial value of the computed property</param>
        /// <param name="talmevelObject">Object which contains this value as a computed property</param>
        /// <param name="loadValueDelegate">Delegate which will be called when the property is accessed after a dependency has changed.</param>
        /// <param name="dependencyPropertyNames">Names of "volatile" properties on the same object or recursively across multiple objects whose values are used to compute the value of this computed property.</param>
        public ComputedProperty(T value, TalmevelObject talmevelObject, Func<T> loadValueDelegate, params string[] dependencyPropertyNames)
            : this(talmevelObject, loadValueDelegate, dependencyPropertyNames)
        {
            // The initial value is stored after registration and marks the property loaded, so it
            // is returned until a dependency changes.
            this.Value = value;
        }

        /// <summary>
        /// Private constructor which allows creation without initial value, but to be used for DataContract purposes only.
        /// </summary>
        private ComputedProperty()
        {
        }

        /// <summary>
        /// Computes the value; throws an exception when not all dependencies can be resolved.
        /// </summary>
        protected override T LoadInternal()
        {
            // Ensure that dependencies are still resolved. For example if a value that triggered initial resolution has moved to a different machine
            // since that time, it will no longer contain a value for the dependencies in this object.
            if (!this.AllDependenciesResolved)
            {
                // Forget the old registration
                this.UnregisterDependencies(this.rootObject);
                // UnregisterDependencies only reaches objects still reachable through loaded
                // values, so the Id set is cleared to drop stale entries for objects no longer
                // reachable.
                this.registeredObjects.Clear();

                // Register again, but in this case forcing lazy-loaded objects to be loaded along the way.
                bool loadLazyLoads = true;
                // Forcing lazy loads lets dependencies behind unloaded references or collection
                // items resolve this time.
                RegisterDependencies(this.rootObject, loadLazyLoads);

                if (!this.AllDependenciesResolved)
                {
                    // Lists each dependency name still unresolved after the forced reload, for
                    // example "A_X, B_Y".
                    throw new System.InvalidOperationException(string.Format("Not all dependency property names have been resolved. Unresolved property names: {0}", string.Join(", ", this.dependencyPropertyNames.Except(this.resolvedDependencyPropertyNames).ToArray())));
                }
            }

            // The delegate runs only once every dependency name is resolved.
            return this.loadValueDelegate();
        }

        /// <summary>
        /// Called before a dependency value changes.
        /// Unregisters the dependencies of the value which is about to be replaced.
        /// </summary>
        private void Dependency_PropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            IVolatileObject volatileObject = (IVolatileObject)sender;

            // if the object is an INITIALIZED reference, unregister the dependencies of the object (loaded or unloaded) which is about to be overwritten or loaded
            if (volatileObject.Type == VolatileType.Reference && volatileObject.Initialized)
            {
                IVolatileProperty volatileProperty = (IVolatileProperty)volatileObject;
                // Only a loaded, non-null old value had its dependencies registered, so only that
                // one is unregistered before it is replaced.
                if (volatileProperty.Loaded && volatileObject.Value != null)
                {
                    this.UnregisterDependencies((TalmevelObject)volatileObject.Value);
                    // UnregisterDependencies already removes this Id; removing it again is
                    // harmless.
                    this.registeredObjects.Remove(((TalmevelObject)volatileObject.Value).Id);
                }
            }
        }

        /// <summary>
        /// Called when a dependency value changes.
        /// Recalculates dependencies, and fires event.
        /// </summary>
        private void Dependency_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IVolatileObject volatileObject = (IVolatileObject)sender;

            // if the object is an INITIALIZED reference, register the dependencies of the object which has been set or loaded
            if (volatileObject.Type == VolatileType.Reference && volatileObject.Initialized)
            {
                IVolatileProperty volatileProperty = (IVolatileProperty)volatileObject;
                if (volatileProperty.Loaded && volatileObject.Value != null)
                {
                    // The new value is registered without forcing lazy loads; unloaded parts
                    // resolve later when LoadInternal re-registers.
                    this.RegisterDependencies((TalmevelObject)volatileObject.Value);
                }
            }

            // set us as needing to be loaded again
            this.Loaded = false;

            // fire changed event if requested
            if (this.FireDependencyChangedEvents && this.dependencyChangedCallback != null)
            {
                // Any dependency change marks the value stale; listeners are told only when
                // FireDependencyChangedEvents is on, which defaults to false.
                this.dependencyChangedCallback();
            }
        }

        /// <summary>
        /// Recursively registers events and determine which properties have already been loaded.
        /// </summary>
        /// <param name="talmevelObject">Object for which to register</param>
        /// <param name="loadLazyLoads">Bool representing whether or object will be fully loaded</param>
        private void RegisterDependencies(TalmevelObject talmevelObject, bool loadLazyLoads = false)
        {
            // if the object has been registered while recursion is occurring, we need not process it
            if (this.registeredObjects.Contains(talmevelObject.Id))
            {
                // The Id set stops cycles between objects from recursing forever and prevents
                // subscribing the same handlers twice.
                return;
            }

            this.registeredObjects.Add(talmevelObject.Id);

            foreach (string dependencyPropertyName in dependencyPropertyNames)
            {
                // if this object has a property (unset properties will have been initialized - the the ObjectdId property cannot be so it is always set)
                if (talmevelObject.Properties.ContainsKey(dependencyPropertyName))
                {
                    IVolatileObject dependencyObject = talmevelObject.Properties[dependencyPropertyName];

                    // register the "OnChanged" events
                    dependencyObject.PropertyChanging += this.Dependency_PropertyChanging;
                    // Handlers are attached even when the value is uninitialized, so a later set
                    // or load still triggers recomputation.
                    dependencyObject.PropertyChanged += this.Dependency_PropertyChanged;
                    
                    // if the value is "initialized" (it's a property of a loaded object, not an empty scalar property or an empty collection)
                    if (dependencyObject.Initialized)
                    {
                        switch (dependencyObject.Type)
                        {
                            // collection volatile properties can contain loaded or unloaded objects, so load either recursively and call register dependencies
                            case VolatileType.Collection:
                                IVolatileCollection collectionDependencyObject = (IVolatileCollection)dependencyObject;
                                // Without forced loading only items already loaded are walked, so
                                // dependencies hidden in unloaded items stay unregistered.
                                IEnumerable<TalmevelObject> collectionDependencyValue =
                                    loadLazyLoads ?
                                        collectionDependencyObject.Cast<TalmevelObject>() :
                                        collectionDependencyObject.LoadedItems;

                                foreach (TalmevelObject collectionDependencyValueItem in collectionDependencyValue)
                                {
                                    if (collectionDependencyValueItem != null)
                                    {
                                        // if the object has not been "initialized", it means the property was not set to a valid value so we exclude that property and its parent from the computed property dependency tree
                                        if (collectionDependencyValueItem.Initialized)
                                        {
                                            // Nested registration passes on the forced loading
                                            // setting of this call.
                                            this.RegisterDependencies(collectionDependencyValueItem, loadLazyLoads);
                                        }
                                    }
                                }
                                
                                break;

                            // reference volatile properties can contain loaded or unloaded objects, so by determining that the property is loaded or forced loading via "loadLazyLoads" we can simply call "RegisterDependencies" on its value
                            case VolatileType.Reference:
                                IVolatileProperty referenceDependencyObject = (IVolatileProperty)dependencyObject;

                                // An unloaded reference is followed only when forced; following it
                                // reads Value, which loads it.
                                if ((referenceDependencyObject.Loaded || loadLazyLoads) && dependencyObject.Value != null)
                                {
                                    TalmevelObject referenceDependencyValue = (TalmevelObject)dependencyObject.Value;
                                    
                                    if (referenceDependencyValue.Initialized)
                                    {
                                        this.RegisterDependencies(referenceDependencyValue, loadLazyLoads);
                                    }
                                }

                                break;
                        }

                        // mark this property as resolved
                        this.resolvedDependencyPropertyNames.Add(dependencyPropertyName);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively unregisters events
        /// </summary>
        /// <param name="talmevelObject">Object for which to unregister</param>
        private void UnregisterDependencies(TalmevelObject talmevelObject)
        {
            // if the object is not registered, or has been unregistered while recursion is occurring, we need not process it
            if (!this.registeredObjects.Contains(talmevelObject.Id))
            {
                // Skipping unregistered Ids keeps unsubscribe balanced with subscribe and stops
                // cycles.
                return;
            }

            this.registeredObjects.Remove(talmevelObject.Id);

            foreach (string dependencyPropertyName in dependencyPropertyNames)
            {
                // if this object has a property (unset properties will have been initialized - the the ObjectdId property cannot be so it is always set)
                if (talmevelObject.Properties.ContainsKey(dependencyPropertyName))
                {
                    IVolatileObject dependencyObject = talmevelObject.Properties[dependencyPropertyName];

                    // unregister the "OnChanged" events
                    dependencyObject.PropertyChanging -= this.Dependency_PropertyChanging;
                    dependencyObject.PropertyChanged -= this.Dependency_PropertyChanged;

                    // if the value is "initialized" (it's a property of a loaded object, not an empty scalar property or an empty collection)
                    if (dependencyObject.Initialized)
                    {
                        switch (dependencyObject.Type)
                        {
                            // collection volatile properties can contain loaded or unloaded objects, so unregister the loaded ones recursively
                            case VolatileType.Collection:
                                IVolatileCollection collectionDependencyObject = (IVolatileCollection)dependencyObject;
                                // Only loaded items are walked here, matching what non-forced
                                // registration subscribed.
                                foreach (TalmevelObject collectionDependencyValueItem in collectionDependencyObject.LoadedItems)
                                {
                                    if (collectionDependencyValueItem != null)
                                    {
                                        this.UnregisterDependencies(collectionDependencyValueItem);
                                    }
                                }

                                break;

                            // reference volatile properties can contain loaded or unloaded objects, so if the property is loaded we can simply call "UnregisterDependencies" on its value
                            case VolatileType.Reference:
                                IVolatileProperty referenceDependencyObject = (IVolatileProperty)dependencyObject;

                                if (referenceDependencyObject.Loaded && dependencyObject.Value != null)
                                {
                                    TalmevelObject referenceDependencyValue = (TalmevelObject)dependencyObject.Value;

                                    if (referenceDependencyValue != null)
                                    {
                                        // The null test repeats the check above; recursion stops
                                        // at Ids not in the registered set.
                                        this.UnregisterDependencies(referenceDependencyValue);
                                    }
                                }

                                break;
                        }
                    }

                    // mark this property as unresolved
                    this.resolvedDependencyPropertyNames.Remove(dependencyPropertyName);
                }
            }
        }
    }
}
