/*
 * Keeps a change-tracked list of T for one named property, whose raw entries may be plain T
 * objects, VolatileProperty<T> wrappers or LazyLoadedReference<T> references, unwrapped on read by
 * SafeCast. Content can come from a plain enumerable, from a ComputedProperty that refills the
 * list when its dependencies change, or from a LazyLoadedCollection copied in once it loads;
 * SetValue swaps between these sources. Most edits go through UpdateCollection, which previews the
 * edit on a copy, raises PendingChange so listeners can cancel, and only then applies it between
 * PropertyChanging and PropertyChanged. The inner ObservableCollection's CollectionChanged handler
 * keeps the added and deleted lists and the Changed flag, and hooks or unhooks each entry's events
 * so item edits are forwarded as this collection's own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Talmevel.Shared.ObjectModel.V1.LazyLoaded;
using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    [Serializable]
    [DataContract]
    public class VolatileCollection<T> : IVolatileCollection<T> where T : TalmevelObject
    {
        /// <summary>
        /// Raw entries added since tracking was last reset. An entry removed later moves to
        /// deletedItems, so adding and then removing x after a reset leaves this empty and
        /// deletedItems holding x.
        /// </summary>
        [DataMember]
        private readonly List<object> addedItems = new List<object>();

        /// <summary>
        /// Raw entries removed since tracking was last reset; re-adding one moves it back to
        /// addedItems. List.Remove drops only the first match, so duplicates are tracked one at a
        /// time.
        /// </summary>
        [DataMember]
        private readonly List<object> deletedItems = new List<object>();
        /// <summary>
        /// Live contents holding the raw entries, wrappers included; its CollectionChanged event
        /// drives the change tracking.
        /// </summary>
        [DataMember]
        private readonly ObservableCollection<object> items = new ObservableCollection<object>();

        /// <summary>
        /// Set by SetValue when given a ComputedProperty; after SetValue at most one of this and
        /// lazyLoadedCollection is non-null, and neither is a data member.
        /// </summary>
        private ComputedProperty<IEnumerable<T>> computedCollection;
        private LazyLoadedCollection<T> lazyLoadedCollection;
        /// <summary>
        /// False on an instance built by the private constructor or by deserialization, so the
        /// first Ensure call subscribes Items_CollectionChanged; the flag keeps it from subscribing
        /// twice.
        /// </summary>
        [NonSerialized]
        private bool collectionChangedHandlerIsSet;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PendingChangeEventHandler PendingChange;

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Enumerating this unwraps each entry with lazy loads enabled, so reading it can load lazy
        /// references; entries that unwrap to null are skipped.
        /// </summary>
        public IEnumerable<T> AddedItems
        {
            get
            {
                return SafeEnumerate(addedItems);
            }
        }

        [DataMember]
        public bool Changed { get; private set; }

        /// <summary>
        /// Loads any pending computed or lazy source first so the count includes the entries it
        /// brings in; it counts raw entries, including ones that would unwrap to null.
        /// </summary>
        public int Count
        {
            get
            {
                this.EnsureCollectionChangedHandler();
                this.EnsureCollectionLoaded();

                return items.Count;
            }
        }

        public IEnumerable<T> DeletedItems
        {
            get
            {
                return SafeEnumerate(deletedItems);
            }
        }

        /// <summary>
        /// Always true, so GetValue never throws.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return true;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Unwraps without loading: in that mode SafeCast returns null for every
        /// LazyLoadedReference entry, loaded or not, so only plain T entries and VolatileProperty
        /// values appear.
        /// </summary>
        public IEnumerable<TalmevelObject> LoadedItems
        {
            get
            {
                bool loadLazyLoads = false;

                return SafeEnumerate(items, loadLazyLoads).Cast<TalmevelObject>();
            }
        }

        [DataMember]
        public string PropertyName { get; private set; }

        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The getter unwraps the raw entry without first loading a pending source; the setter goes
        /// through UpdateCollection, so it can be cancelled and is tracked as one deletion plus one
        /// addition.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return SafeCast(items[index]);
            }
            set
            {
                this.UpdateCollection(items => items[index] = value);
            }
        }

        public VolatileType Type
        {
            get
            {
                return VolatileType.Collection;
            }
        }

        public VolatileCollection(string propertyName)
        {
            this.PropertyName = propertyName;

            this.EnsureCollectionChangedHandler();
        }

        /// <summary>
        /// Fills from items and then resets tracking, so the initial contents count as neither
        /// added nor changed.
        /// </summary>
        public VolatileCollection(string propertyName, object items)
            : this(propertyName)
        {
            var resetChangeTracking = true;

            this.SetValue(items, resetChangeTracking);
        }

        /// <summary>
        /// Leaves the handler unsubscribed and PropertyName unset; the Ensure calls attach the
        /// handler on first use.
        /// </summary>
        private VolatileCollection()
        {
        }

        private void EnsureCollectionChangedHandler()
        {
            if (!collectionChangedHandlerIsSet)
            {
                items.CollectionChanged += Items_CollectionChanged;
                collectionChangedHandlerIsSet = true;
            }
        }

        /// <summary>
        /// Asks a computed or lazy source that has not loaded yet to load; when a lazy source
        /// raises OnLoad, LazyLoadedCollection_OnLoad refills items through SetValue.
        /// </summary>
        private void EnsureCollectionLoaded()
        {
            if (computedCollection != null && !computedCollection.Loaded)
            {
                computedCollection.Load();
            }

            if (lazyLoadedCollection != null && !lazyLoadedCollection.Loaded)
            {
                lazyLoadedCollection.Load();
            }
        }

        public void Add(T item)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            this.UpdateCollection(items => items.Add(item));
        }

        /// <summary>
        /// Returns the raw entry count after the update, which stays unchanged when a PendingChange
        /// handler cancels the add.
        /// </summary>
        public int Add(object value)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            this.UpdateCollection(items => items.Add(value));

            return this.items.Count;
        }

        /// <summary>
        /// Tries an exact match on the raw entries first, then compares the unwrapped value with
        /// unwrapped entries; if the first check fails and the value is neither T nor one of the
        /// two wrappers, SafeCast throws InvalidCastException.
        /// </summary>
        public bool Contains(object value)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            var contains = items.Contains(value);

            if (!contains)
            {
                contains = SafeEnumerate(items).Contains(SafeCast(value));
            }

            return contains;
        }

        public void Clear()
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            // Clear on an ObservableCollection raises a Reset with no OldItems, so the handler
            // records nothing for it. The cleared items are recorded here once the clear has gone
            // through; a cancelled clear leaves tracking untouched.
            var clearedItems = this.items.ToList();
            this.UpdateCollection(items => items.Clear());

            // An already empty collection gives an empty snapshot, so the loop records nothing.
            if (this.items.Count == 0)
            {
                foreach (var item in clearedItems)
                {
                    this.addedItems.Remove(item);
                    this.deletedItems.Add(item);

                    this.TeardownItemHandlers(item);
                }
            }
        }

        /// <summary>
        /// Compares with default equality against unwrapped entries; entries that unwrap to null
        /// are skipped, so Contains(null) is false.
        /// </summary>
        public bool Contains(T item)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            return SafeEnumerate(items).ToList().Contains(item);
        }

        /// <summary>
        /// Copies only unwrapped, non-null entries, so fewer than Count elements can be written.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            SafeEnumerate(items).ToList().CopyTo(array, arrayIndex);
        }

        public void CopyTo(Array array, int index)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            ((ICollection)SafeEnumerate(items).ToList()).CopyTo(array, index);
        }

        /// <summary>
        /// Works on the live list without a snapshot and, unlike SafeEnumerate, yields null for
        /// entries that unwrap to null; changing the collection during enumeration makes the inner
        /// List enumerator throw.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            return new VolatileCollectionEnumerator(items.GetEnumerator());
        }

        /// <summary>
        /// The position is counted in the unwrapped sequence, which skips entries that unwrap to
        /// null.
        /// </summary>
        public int IndexOf(T item)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            return SafeEnumerate(items).ToList().IndexOf(item);
        }

        /// <summary>
        /// Same two-step match as Contains(object): raw entry first, then unwrapped value.
        /// </summary>
        public int IndexOf(object value)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            var index = items.IndexOf(value);

            if (index == -1)
            {
                index = SafeEnumerate(items).ToList().IndexOf(SafeCast(value));
            }

            return index;
        }

        public void Insert(int index, object value)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            this.UpdateCollection(items => items.Insert(index, value));
        }

        public void Insert(int index, T item)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            this.UpdateCollection(items => items.Insert(index, item));
        }

        /// <summary>
        /// A value that is not found is ignored; a found one is removed through RemoveAt, so a
        /// PendingChange handler can still cancel the removal.
        /// </summary>
        public void Remove(object value)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            var index = this.IndexOf(value);

            if (index != -1)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Returns true when a match was found, even if a PendingChange handler then cancelled the
        /// removal.
        /// </summary>
        public bool Remove(T item)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            var index = this.IndexOf(item);

            if (index != -1)
            {
                this.RemoveAt(index);
            }

            return index != -1;
        }

        public void RemoveAt(int index)
        {
            this.EnsureCollectionChangedHandler();
            this.EnsureCollectionLoaded();

            this.UpdateCollection(items => items.RemoveAt(index));
        }

        public object GetValue()
        {
            this.EnsureCollectionChangedHandler();

            if (!this.Initialized)
            {
                throw new InvalidOperationException("Value has not been set");
            }

            return this;
        }

        public void SetValue(object value, bool resetChangeTracking = false)
        {
            this.EnsureCollectionChangedHandler();

            // The current source is detached before the Clear below, so Clear's
            // EnsureCollectionLoaded no longer sees it and does not ask it to load again.
            if (computedCollection != null)
            {
                computedCollection.DependencyChanged -= new Action(ComputedCollection_DependencyChanged);
                computedCollection = null;
            }
            else if (lazyLoadedCollection != null)
            {
                lazyLoadedCollection.OnLoad -= new Action<object>(LazyLoadedCollection_OnLoad);
                lazyLoadedCollection = null;
            }

            // Records existing entries as deleted unless a PendingChange handler cancels the
            // clear, in which case the new entries are appended after the old ones.
            this.Clear();

            // A computed source stays subscribed even when its dependencies are unresolved; the
            // list then stays empty until DependencyChanged refills it.
            if (value is ComputedProperty<IEnumerable<T>>)
            {
                computedCollection = (ComputedProperty<IEnumerable<T>>)value;

                computedCollection.DependencyChanged += new Action(ComputedCollection_DependencyChanged);

                if (computedCollection.AllDependenciesResolved)
                {
                    // Using an object[] type ensures that IEnumerable<object>, implmented internally, resolves
                    // to supported overloads of the add method. 
                    foreach (var item in (object[])computedCollection)
                    {
                        this.Add(item);
                    }
                }
            }
            else if (value is LazyLoadedCollection<T>)
            {
                lazyLoadedCollection = (LazyLoadedCollection<T>)value;

                if (lazyLoadedCollection.Loaded)
                {
                    // Cast to T here to prevent infinite recursion from the foreach below
                    foreach (T lazyLoadedItem in lazyLoadedCollection)
                    {
                        object value1;
                        value1 = lazyLoadedItem;
                        this.Add(value1);
                    }
                }
                else
                {
                    // Copied in later by LazyLoadedCollection_OnLoad; an already loaded source is
                    // not subscribed and is copied only here.
                    lazyLoadedCollection.OnLoad += new Action<object>(LazyLoadedCollection_OnLoad);
                }
            }
            else
            {
                // Any other value must be an IEnumerable: null throws NullReferenceException and a
                // non-enumerable throws InvalidCastException. Each element becomes a raw entry
                // through its own Add, so each can be cancelled separately.
                foreach (var item in (IEnumerable)value)
                {
                    this.Add(item);
                }
            }

            // Without a reset the replacement counts as a change, with old entries in deletedItems
            // and new ones in addedItems.
            if (resetChangeTracking)
            {
                this.addedItems.Clear();
                this.deletedItems.Clear();
                this.Changed = false;
            }
        }

        /// <summary>
        /// The current side is read lazily through this collection's enumerator, so it holds
        /// unwrapped values; the proposed side is the raw copy from UpdateCollection, wrappers
        /// included.
        /// </summary>
        protected PendingChangeEventArgs RaisePendingCollectionChange(IEnumerable<object> newItems)
        {
            var e = new PendingChangeEventArgs(this.Cast<object>(), newItems, this.PropertyName);

            return this.RaisePendingChange(this, e);
        }

        protected void RaiseCollectionChanging()
        {
            this.RaisePropertyChanging(this, new PropertyChangingEventArgs(this.PropertyName));
        }

        protected void RaiseCollectionChanged()
        {
            this.RaisePropertyChanged(this, new PropertyChangedEventArgs(this.PropertyName));
        }

        /// <summary>
        /// Returns the same args so the caller can read CancelPendingChange after all handlers have
        /// run.
        /// </summary>
        protected PendingChangeEventArgs RaisePendingChange(object sender, PendingChangeEventArgs e)
        {
            if (PendingChange != null)
            {
                PendingChange(sender, e);
            }

            return e;
        }

        protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }

        protected void RaisePropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(sender, e);
            }
        }

        /// <summary>
        /// Passes the same source back into SetValue, which unsubscribes, clears and refills from
        /// it; tracking is not reset, so a recompute shows as deletions plus additions.
        /// </summary>
        private void ComputedCollection_DependencyChanged()
        {
            this.SetValue(computedCollection);
        }

        /// <summary>
        /// Copies the now loaded source in; SetValue finds it loaded and does not subscribe again.
        /// </summary>
        private void LazyLoadedCollection_OnLoad(object sender)
        {
            this.SetValue(lazyLoadedCollection);
        }

        /// <summary>
        /// Removals are handled before additions, so a Replace moves the old entry to deletedItems
        /// and the new one to addedItems. A Reset carries neither list, which is why Clear records
        /// its own entries. Changed is set for every change, and the event is forwarded with this
        /// collection as sender.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    this.addedItems.Remove(item);
                    this.deletedItems.Add(item);

                    this.TeardownItemHandlers(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    this.addedItems.Add(item);
                    this.deletedItems.Remove(item);

                    this.SetupItemHandlers(item);
                }
            }

            this.Changed = true;

            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, e);
            }
        }

        /// <summary>
        /// A lazy entry has loaded, so its loaded value can now get item handlers.
        /// </summary>
        private void Item_OnLoad(object sender)
        {
            this.SetupItemHandlers(SafeCast(sender));
        }

        private void Item_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            this.RaisePropertyChanging(sender, e);
        }

        private void Item_PendingChange(object sender, PendingChangeEventArgs e)
        {
            this.RaisePendingChange(sender, e);
        }

        /// <summary>
        /// Item edits also mark the collection as changed but leave addedItems and deletedItems
        /// alone.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaisePropertyChanged(sender, e);
            this.Changed = true;
        }

        /// <summary>
        /// A VolatileProperty yields its Value, a LazyLoadedReference yields its Value only when
        /// loadLazyLoads is true and null otherwise, and anything else is cast directly, which
        /// gives null for null and throws InvalidCastException for an unrelated type.
        /// </summary>
        private static T SafeCast(object item, bool loadLazyLoads = true)
        {
            T cast = default(T);

            if (item is VolatileProperty<T>)
            {
                cast = ((VolatileProperty<T>)item).Value;
            }
            else if (item is LazyLoadedReference<T>)
            {
                if (loadLazyLoads)
                {
                    cast = ((LazyLoadedReference<T>)item).Value;
                }
            }
            else
            {
                cast = (T)item;
            }

            return cast;
        }

        /// <summary>
        /// Deferred: the array copy is taken on the first MoveNext, so unwrapping, which may load
        /// lazy references, runs over a snapshot rather than the live list. Null results are
        /// dropped.
        /// </summary>
        private static IEnumerable<T> SafeEnumerate(IEnumerable<object> items, bool loadLazyLoads = true)
        {
            foreach (var item in items.ToArray())
            {
                var cast = SafeCast(item, loadLazyLoads);

                if (cast != null)
                {
                    yield return cast;
                }
            }
        }

        /// <summary>
        /// An unloaded lazy entry only gets an OnLoad subscription, and Item_OnLoad adds its item
        /// handlers once it loads. An entry that is neither ILazyLoaded nor T gets no handlers.
        /// </summary>
        private void SetupItemHandlers(object item)
        {
            if (item is ILazyLoaded)
            {
                var lazyLoaded = (ILazyLoaded)item;

                if (lazyLoaded.Loaded)
                {
                    item = SafeCast(item);
                }
                else
                {
                    lazyLoaded.OnLoad += this.Item_OnLoad;
                }
            }

            if (item is T)
            {
                var cast = (T)item;

                cast.PendingChange += this.Item_PendingChange;
                cast.PropertyChanged += this.Item_PropertyChanged;
                cast.PropertyChanging += this.Item_PropertyChanging;
            }
        }

        /// <summary>
        /// Mirrors SetupItemHandlers: it always removes the OnLoad subscription of a lazy entry,
        /// and removes the item handlers from the loaded value.
        /// </summary>
        private void TeardownItemHandlers(object item)
        {
            if (item is ILazyLoaded)
            {
                var lazyLoaded = (ILazyLoaded)item;

                lazyLoaded.OnLoad -= this.Item_OnLoad;

                if (lazyLoaded.Loaded)
                {
                    item = SafeCast(item);
                }
            }

            if (item is T)
            {
                var cast = (T)item;

                cast.PendingChange -= this.Item_PendingChange;
                cast.PropertyChanged -= this.Item_PropertyChanged;
                cast.PropertyChanging -= this.Item_PropertyChanging;
            }
        }

        /// <summary>
        /// The action runs twice, first on a copy to build the proposed contents and then on the
        /// live list, so it must give the same result both times. Example: with [a, b], RemoveAt(0)
        /// shows listeners old [a, b] and new [b]; if none cancels, a is removed,
        /// Items_CollectionChanged moves it to deletedItems, and PropertyChanged follows. A bad
        /// index throws on the copy before any event.
        /// </summary>
        private void UpdateCollection(Action<IList<object>> action)
        {
            var tempCollection = new List<object>(this.items);
            action(tempCollection);

            var e = RaisePendingCollectionChange(tempCollection);

            if (!e.CancelPendingChange)
            {
                this.RaiseCollectionChanging();

                action(this.items);

                this.RaiseCollectionChanged();
            }
        }

        #region IEnumerable/IVolatileCollection implementations

        // Explicit implementations to match the collection type when an unconstrained VolatileCollection is created
        IEnumerable<TalmevelObject> IVolatileCollection.AddedItems
        {
            get
            {
                return this.AddedItems.Cast<TalmevelObject>();
            }
        }

        IEnumerable<TalmevelObject> IVolatileCollection.DeletedItems
        {
            get
            {
                return this.DeletedItems.Cast<TalmevelObject>();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IList implementations

        /// <summary>
        /// The getter returns the unwrapped entry; the setter writes the raw list directly and
        /// skips PendingChange and the PropertyChanging/PropertyChanged pair, though
        /// CollectionChanged still tracks the replacement.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                this.EnsureCollectionChangedHandler();
                this.EnsureCollectionLoaded();

                return this[index];
            }
            set
            {
                this.EnsureCollectionChangedHandler();
                this.EnsureCollectionLoaded();

                items[index] = value;
            }
        }

        #endregion

        #region IVolatileObject implementations

        /// <summary>
        /// Loads any pending source before handing out the collection itself.
        /// </summary>
        object IVolatileObject.Value
        {
            get
            {
                this.EnsureCollectionChangedHandler();
                this.EnsureCollectionLoaded();

                return this;
            }
        }

        #endregion

        /// <summary>
        /// Wraps the raw list's enumerator and unwraps each entry with SafeCast as it is read,
        /// which loads lazy references.
        /// </summary>
        public class VolatileCollectionEnumerator : IEnumerator<T>
        {
            private IEnumerator<object> underlyingCollectionEnumerator;

            public T Current
            {
                get
                {
                    return VolatileCollection<T>.SafeCast(this.underlyingCollectionEnumerator.Current);
                }
            }

            public void Dispose()
            {
                underlyingCollectionEnumerator.Dispose();
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            public VolatileCollectionEnumerator(IEnumerator<object> underlyingCollectionEnumerator)
            {
                this.underlyingCollectionEnumerator = underlyingCollectionEnumerator;
            }

            public bool MoveNext()
            {
                return this.underlyingCollectionEnumerator.MoveNext();
            }

            public void Reset()
            {
                this.underlyingCollectionEnumerator.Reset();
            }
        }
    }
}
