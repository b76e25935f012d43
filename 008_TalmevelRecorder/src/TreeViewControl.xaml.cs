using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Talmevel.Common;
using Talmevel.Data.Public;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Provides a custom tree view for navigating remote objects, like folders and sessions.
    /// </summary>
    public partial class TreeViewControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Defines the template that determines how TreeViewItems are rendered in the TreeView.
        /// </summary>
        private DataTemplate itemTemplate;

        /// <summary>
        /// Provides an attachment point for <see cref="StyleSelector"/> objects that customize style selection by providing custom style selection logic.
        /// </summary>
        private StyleSelector itemContainerStyleSelector;

        /// <summary>
        /// The selected session.
        /// </summary>
        private TreeItem selectedItem;

        /// <summary>
        /// Dummy item.
        /// </summary>
        protected static TreeItem loadingItem =
            new TreeItem()
            {
                StyleName = "LoadingTreeViewItemStyle"
            };

        /// <summary>
        /// Id of the current request.
        /// Used to stop unnecessary requests that happen when an older request is retrying.
        /// </summary>
        protected Guid currentRequestId;

        /// <summary>
        /// Determines whether the control should be getting items.
        /// </summary>
        protected bool isGettingItems;

        /// <summary>
        /// The tree item that received the last mouse down.
        /// </summary>
        private TreeItem mouseDownItem;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a item is selected.
        /// </summary>
        public event EventHandler ItemSelected;

        /// <summary>
        /// Gets or sets the template for showing each item.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return itemTemplate;
            }
            set
            {
                if (itemTemplate != value)
                {
                    itemTemplate = value;
                    FirePropertyChanged("ItemTemplate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="StyleSelector"/> defined on the <see cref="ItemContainerGenerator"/>. 
        /// </summary>
        public StyleSelector ItemContainerStyleSelector
        {
            get
            {
            // Bound to TreeView.ItemContainerStyleSelector; the change notification lets a
            // selector assigned after load take effect.
            return itemContainerStyleSelector;
            }
            set
            {
            if (itemContainerStyleSelector != value)
            {
                itemContainerStyleSelector = value;
                FirePropertyChanged("ItemContainerStyleSelector");
            }
            }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        /// <remarks>Keep this public in the TreeViewControl so that this property will be databound 
        /// to the TreeViewControl instances of derived classes, the binding is not currently 
        /// supported or working.</remarks>
        public TreeItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    FirePropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Gets item populating the control.
        /// </summary>
        public TreeItem RootItem
        {
            // Created once in the constructor and never replaced; ClearItems empties its children
            // but keeps the instance and its Id.
            get;
            private set;
        }

        /// <summary>
        /// Dictionary used to find TreeItems with a specific Id.
        /// </summary>
        protected ConcurrentDictionary<Guid, TreeItem> idToTreeItem = new ConcurrentDictionary<Guid, TreeItem>();

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeViewControl"/> class.
        /// </summary>
        public TreeViewControl()
        {
            // Must exist before ClearItems, which clears RootItem.Children and registers RootItem
            // in idToTreeItem.
            RootItem = new TreeItem
                           {
                               Name = "Root Item",
                               Id = TalmevelGuid.NewGuid(),
                               Children = new ObservableCollection<TreeItem>(),
                               Expanded = true
                           };

            // Virtual call from the base constructor: a derived override runs before the derived
            // constructor body.
            ClearItems();

            // Set the data context for all the elements in this control
            this.DataContext = this;

            // DataContext is set first so the XAML bindings to RootItem.Children and the template
            // properties resolve as soon as they are created.
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Determines whether <paramref name="child"/> is a child of <paramref name="parent"/>.
        /// </summary>
        /// <param name="parent">Assumed parent.</param>
        /// <param name="child">Assumed child.</param>
        /// <returns>>Whether <paramref name="child"/> is a child of <paramref name="parent"/>.</returns>
        public bool IsInSubtree(TreeItem parent, TreeItem child)
        {
            // An item counts as part of its own subtree.
            bool isChild = child.Id == parent.Id;
            while (child.ParentId != null && !isChild)
            {
                if (child.ParentId == parent.Id)
                {
                    isChild = true;
                }
                // Walks up through idToTreeItem; an ancestor missing from the map makes the
                // indexer throw KeyNotFoundException.
                child = idToTreeItem[(Guid)child.ParentId];
            }
            return isChild;
        }

        #region Dependency property management

        /// <summary>
        /// Starts getting items into the control.
        /// </summary>
        public void StartGettingItems()
        {
            isGettingItems = true;
            // Runs synchronously on the caller; an override may hand the fetch to a worker thread.
            PopulateItems(RootItem);
        }

        /// <summary>
        /// Stops getting items into the control.
        /// </summary>
        public void StopGettingItems()
        {
            // Takes effect only when GetItems next decides on a further page; a request already
            // running still completes.
            isGettingItems = false;
        }

        /// <summary>
        /// Clears the items shown in the control.
        /// </summary>
        public virtual void ClearItems()
        {
            // A new id makes every in-flight request stale, so their results are discarded by the
            // requestId checks.
            currentRequestId = TalmevelGuid.NewGuid();
            isGettingItems = false;
            RootItem.Children.Clear();
            RootItem.NextPage = 0;
            SelectedItem = null;
            idToTreeItem.Clear();
            // RootItem is registered again after the clear so items with ParentId equal to the
            // root still resolve.
            idToTreeItem[RootItem.Id] = RootItem;
        }

        #endregion

        #region Data population

        /// <summary>
        /// Delegate for the GetItems method so that it can be executed asynchronously.
        /// </summary>
        /// <typeparam name="TType">The kind of result it returns.</typeparam>
        /// <param name="root">Tree node that requested the page.</param>
        /// <param name="path">Request path.</param>
        /// <param name="paging">Paging parameters for the request.</param>
        /// <param name="filter">Object to be sent as filter along the request.</param>
        /// <param name="requestId">Id of the request used to identify when new requests are made.</param>
        /// <param name="convertToTreeItems">Function to convert the result into a collection of TreeItems.</param>
        /// <param name="getNextPage">Function to check when the next page should be requested.</param>
        /// <param name="onError">Callback to be called when some error or timeout happens.</param>
        protected delegate void GetItemsAsyncDelegate<TType>(TreeItem root, string path,
                                                             PagingParameters paging, object filter, Guid requestId,
                                                             Func<TType, PagingParameters, object, IEnumerable<TreeItem>> convertToTreeItems,
                                                             Func<TType, PagingParameters, object, bool> getNextPage,
                                                             Action onError);

        /// <summary>
        /// Gets item populating the supplied root.
        /// </summary>
        /// <param name="parent">Parent root the items will be placed into</param>
        protected virtual void PopulateItems(TreeItem parent)
        {
        }

        /// <summary>
        /// Gets items with the specified parameters, converts them to TreeItems and updates the UI.
        /// </summary>
        /// <typeparam name="TType">Type returned by the request.</typeparam>
        /// <param name="parent">Tree node that requested the page.</param>
        /// <param name="path">Request path.</param>
        /// <param name="paging">Paging parameters for the request.</param>
        /// <param name="filter">Object to be sent as filter along the request.</param>
        /// <param name="requestId">Id of the request used to identify when new requests are made.</param>
        /// <param name="convertToTreeItems">Function to convert the result into a collection of TreeItems.</param>
        /// <param name="getNextPage">Function to check when the next page should be requested.</param>
        /// <param name="onError">Callback to be called when some error or timeout happens.</param>
        protected virtual void GetItems<TType>(TreeItem parent, string path,
                                               PagingParameters paging, object filter, Guid requestId,
                                               Func<TType, PagingParameters, object, IEnumerable<TreeItem>> convertToTreeItems,
                                               Func<TType, PagingParameters, object, bool> getNextPage,
                                               Action onError)
        {
            try
            {
                // Worker threads start with the system culture; this copies the UI thread's
                // culture.
                Thread.CurrentThread.CurrentCulture = Dispatcher.Thread.CurrentCulture;
                Thread.CurrentThread.CurrentUICulture = Dispatcher.Thread.CurrentUICulture;
                TType result;
                bool moreNextPages;
                int statusCode;
                // The result is used only if the request succeeded and no ClearItems happened
                // since it was started.
                if (App.Instance.LoginManager.MakeGetRequest<TType>(path,
                                                                    paging,
                                                                    filter,
                                                                    out result,
                                                                    out moreNextPages,
                                                                    out statusCode) &&
                    requestId == currentRequestId)
                {
                    // Conversion runs on the worker thread; only adding to the bound collections
                    // is sent to the dispatcher.
                    IEnumerable<TreeItem> newTreeItems = convertToTreeItems(result, paging, filter);
                    // If it's getting items and it has more pages, request the children of this item
                    bool shouldGetNextPage = moreNextPages &&
                                             isGettingItems &&
                                             (getNextPage == null || getNextPage(result, paging, filter));

                    // Gotta update all the items in the UI's thread
                    Dispatcher.Invoke(
                        new Action(
                            () => {
                                AddTreeItems(parent, newTreeItems, shouldGetNextPage);
                            }));

                    // When we have all the items, recursively mark subtrees as done
                    if (!moreNextPages && parent != RootItem)
                    {
                        MarkSubTreeCompleted(parent);
                    }

                    // One more "group" was loaded, meaning that we are closer to the bottom of the page
                    parent.NextPage += 1;
                    if (shouldGetNextPage)
                    {
                        // Build the next paging object
                        paging.Page = paging.Page + 1;
                        // Send another request to get items
                        GetItems(parent, path, paging, filter, requestId,
                                 convertToTreeItems, getNextPage, onError);
                    }
                }
                else if (onError != null && parent.NextPage == 0)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        onError();
                    }));
                }
            }
            catch (Exception ex)
            {
                // The parent id is logged in "d" format, e.g. 8-4-4-4-12 hex digits with hyphens.
                Logger.LogSafe(EventDefinition.Recorder_TreeViewControl_GetItems_Exception,
                               parent != null ? parent.Id.ToString("d") : "null",
                               ex);
                if (onError != null)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        onError();
                    }));
                }
            }
        }

        /// <summary>
        /// Calls the Get-method
        /// </summary>
        /// <typeparam name="T">Type returned by the request.</typeparam>
        /// <param name="result">result of the calling method</param>
        protected virtual void GetItemsCallback<T>(IAsyncResult result)
        {
            // The AsyncResult from BeginInvoke carries the delegate that was invoked; EndInvoke
            // has to be called on that same delegate.
            GetItemsAsyncDelegate<T> del = (GetItemsAsyncDelegate<T>)(((System.Runtime.Remoting.Messaging.AsyncResult)(result)).AsyncDelegate);
            // Releases the async call's resources and rethrows any exception that escaped GetItems
            // on the worker thread.
            del.EndInvoke(result);
        }

        /// <summary>
        /// Adds tree items to the tree.
        /// </summary>
        /// <param name="defaultParent">The default parent.</param>
        /// <param name="treeItems">The tree items.</param>
        /// <param name="addLoadingItem">If true, adds a loading item to the parent node.</param>
        protected virtual void AddTreeItems(TreeItem defaultParent, IEnumerable<TreeItem> treeItems, bool addLoadingItem)
        {
            // The old loading placeholder is removed first so new items come before the loading
            // item added at the end.
            RemoveLoadingItem(defaultParent);
            foreach (TreeItem item in treeItems)
            {
                TreeItem parent;
                if (item.ParentId != null)
                {
                    // Items with a ParentId go under that parent, which must already be
                    // registered; if it is not, the item is discarded below.
                    idToTreeItem.TryGetValue((Guid)item.ParentId, out parent);
                }
                else
                {
                    parent = defaultParent;
                }
                if (parent != null)
                {
                    if (parent != defaultParent)
                    {
                        RemoveLoadingItem(parent);
                    }
                    parent.Children.Add(item);
                    // Every added item gets a fresh collection, replacing any children it had
                    // before.
                    item.Children = new ObservableCollection<TreeItem>();
                    if (item.HasChildren)
                    {
                        // Puts a placeholder under an item that has children but is not loaded
                        // yet, so the expander arrow shows. Expanding it calls PopulateItems.
                        item.Children.Add(loadingItem);
                    }
                }
                else
                {
                    // When the parent is not found, also remove the item from the dictionary, since it
                    // won't be reachable from the tree.
                    TreeItem removed;
                    idToTreeItem.TryRemove(item.Id, out removed);
                }
            }
            // Add a "Loading" item at the bottom of parent
            if (addLoadingItem && defaultParent != null)
            {
                // The trailing loading item marks that another page will follow.
                defaultParent.Children.Add(loadingItem);
            }
        }

        /// <summary>
        /// Gets the child tree view item.
        /// </summary>
        /// <param name="itemsControl">The parent ItemsControl.</param>
        /// <param name="index">The index.</param>
        /// <returns>The TreeViewItem at the given index.</returns>
        protected TreeViewItem GetChildTreeViewItem(ItemsControl itemsControl, int index)
        {
            TreeViewItem newFocusItem = null;
            // Returns null for an out-of-range index or a container not yet generated.
            if (itemsControl.Items != null && itemsControl.Items.Count > index)
            {
                newFocusItem = (TreeViewItem)itemsControl.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return newFocusItem;
        }

        /// <summary>
        /// Removes the loading item if present.
        /// </summary>
        /// <param name="parent">The parent of the loading item.</param>
        private void RemoveLoadingItem(TreeItem parent)
        {
            if (parent != null && parent.Children != null && parent.Children.Any())
            {
                // Only a trailing loading item is removed, since AddTreeItems always puts it last.
                if (parent.Children.Last() == loadingItem)
                {
                    parent.Children.RemoveAt(parent.Children.Count - 1);
                }
            }
        }

        /// <summary>
        /// Marks the subtree as having all its items loaded (i.e., no loading item on it).
        /// </summary>
        /// <param name="root">The parent root of the subtree.</param>
        private void MarkSubTreeCompleted(TreeItem root)
        {
            // An item is marked as having more children only if it can have children and none have
            // been loaded apart from the placeholder.
            root.HasMoreChildren = root.HasChildren && !root.Children.Any(item => item != loadingItem);
            if (root.Children != null)
            {
                foreach (TreeItem child in root.Children)
                {
                    MarkSubTreeCompleted(child);
                }
            }
        }

        #endregion

        #region Responding to user actions

        /// <summary>
        /// Handles the GotKeyboardFocus event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Updates the selected item if it was selected with the mouse.
        /// </remarks>
        private void TreeView_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Selects the first item if the whole tree control gets focus without any items focused
            if (e.NewFocus == this ||
                (e.NewFocus == TreeView && TreeView.Items != null && TreeView.Items.Count > 0))
            {
                // Focus is moved onto the first item container so arrow keys work at once. This
                // does nothing if the container is not yet generated.
                IInputElement item = TreeView.ItemContainerGenerator.ContainerFromIndex(0) as IInputElement;
                if (item != null)
                {
                    Keyboard.Focus(item);
                }
            }
        }

        /// <summary>
        /// Handles the Expanded event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // Get the item that got expanded
            TreeItem item = (TreeItem)((TreeViewItem)e.OriginalSource).DataContext;
            // And go get their items
            PopulateItems(item);
        }

        /// <summary>
        /// Handles the MouseLeftButtonDown event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TreeViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Remembers the item under the press so the release can confirm the click.
            TreeItem item = ((FrameworkElement)e.OriginalSource).DataContext as TreeItem;
            mouseDownItem = item != null ? item : null;
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Updates the selected item if it was the last item that was left button downed on.
        /// </remarks>
        private void TreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TreeItem item = ((FrameworkElement)e.OriginalSource).DataContext as TreeItem;
            // Selection needs press and release on the same item; dragging off before release
            // cancels it.
            if (item != null && mouseDownItem == item)
            {
                UpdateSelectedItem(item);
            }
            mouseDownItem = null;
        }

        /// <summary>
        /// Handles the KeyUp event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void TreeViewItem_KeyUp(object sender, KeyEventArgs e)
        {
            // Key.Enter and Key.Return have the same enum value, so either test matches the same
            // key.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                TreeItem item = (TreeItem)((FrameworkElement)e.OriginalSource).DataContext;
                UpdateSelectedItem(item);
            }
        }

        #endregion

        /// <summary>
        /// Updates the selected item.
        /// </summary>
        /// <param name="item">The item.</param>
        private void UpdateSelectedItem(TreeItem item)
        {
            // Non-selectable items, such as the group headers, raise no selection event.
            if (item.IsSelectable)
            {
                SelectedItem = item;
                FireItemSelected();
            }
        }

        /// <summary>
        /// Fires the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Fires the <see cref="ItemSelected"/> event.
        /// </summary>
        private void FireItemSelected()
        {
            if (ItemSelected != null)
            {
                ItemSelected(this, EventArgs.Empty);
            }
        }
    }
}
