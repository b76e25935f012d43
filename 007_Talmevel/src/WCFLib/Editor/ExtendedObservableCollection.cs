using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Talmevel.WCFLib.Editor
{
    /// <summary>
    /// An observable collection of editor objects kept in the order of a sort key, which also reports the property
    /// changes of its items (with the item as the sender).
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class ExtendedObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
    {
        #region Fields

        private Func<T, double?> sortKey;

        #endregion

        #region Events

        /// <summary>
        /// Fired whenever a property of an item changes; the sender is the item.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance without a sort key (as the serializer creates it); see <see cref="Initialize"/>.
        /// </summary>
        public ExtendedObservableCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance kept in the order of the given sort key.
        /// </summary>
        /// <param name="sortKey">The sort key of an item.</param>
        public ExtendedObservableCollection(Func<T, double?> sortKey)
        {
            this.Initialize(sortKey);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the items are being changed together; while set, the collection
        /// does not reorder itself and the caller calls <see cref="Sort"/> when done.
        /// </summary>
        public bool Sorting { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the sort key and puts the items in its order.
        /// </summary>
        /// <param name="sortKey">The sort key of an item.</param>
        public void Initialize(Func<T, double?> sortKey)
        {
            this.sortKey = sortKey;
            this.Sort();
        }

        /// <summary>
        /// Puts the items in the order of the sort key; items with equal keys keep their order.
        /// </summary>
        public void Sort()
        {
            if (this.sortKey == null)
            {
                return;
            }

            T[] sorted = this.OrderBy(this.sortKey).ToArray();
            for (int index = 0; index < sorted.Length; ++index)
            {
                int oldIndex = this.IndexOf(sorted[index]);
                if (oldIndex != index)
                {
                    this.Move(oldIndex, index);
                }
            }
        }

        #endregion

        #region Override Methods

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += this.Item_PropertyChanged;
            }

            if (!this.Sorting)
            {
                this.Sort();
            }
        }

        /// <inheritdoc />
        protected override void SetItem(int index, T item)
        {
            this.Detach(this[index]);
            base.SetItem(index, item);
            if (item != null)
            {
                item.PropertyChanged += this.Item_PropertyChanged;
            }

            if (!this.Sorting)
            {
                this.Sort();
            }
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            this.Detach(this[index]);
            base.RemoveItem(index);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                this.Detach(item);
            }

            base.ClearItems();
        }

        #endregion

        #region Event Callback Methods

        private void Detach(T item)
        {
            if (item != null)
            {
                item.PropertyChanged -= this.Item_PropertyChanged;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The listeners see the change first (they may correct the item), then the order follows it.
            this.PropertyChanged?.Invoke(sender, e);
            if (!this.Sorting)
            {
                this.Sort();
            }
        }

        #endregion
    }
}
