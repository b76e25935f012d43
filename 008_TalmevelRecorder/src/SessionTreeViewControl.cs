using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Talmevel.Common;
using Talmevel.Data.Public;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Recorder.RecorderService;
using Talmevel.Recorder.Properties;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// A control that displays Talmevel sessions in a shown in-progress/empty classifications.
    /// </summary>
    public class SessionTreeViewControl : TreeViewControl
    {
        /// <summary>
        /// Shared placeholder instances: Remove in PopulateItems finds them by reference, so the
        /// same object must be the one that was added.
        /// </summary>
        private static TreeItem noSessionsItem
            = new TreeItem { Id = TalmevelGuid.NewGuid(),
                             Name = Properties.Resources.SessionTreeViewControl_NoSessions };
        private static TreeItem errorItem
            = new TreeItem { Id = TalmevelGuid.NewGuid(),
                             Name = Properties.Resources.SessionTreeViewControl_ErrorGettingSessions };

        /// <summary>
        /// The item that represents the in-progress sessions folder.
        /// </summary>
        private TreeItem inProgressSessions;
        /// <summary>
        /// The item that represents the empty sessions folder.
        /// </summary>
        private TreeItem emptySessions;

        /// <summary>
        /// Gets or sets the ID of the folder to retrieve sessions from.
        /// </summary>
        public Guid FolderId
        {
            get;
            set;
        }

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionTreeViewControl"/> class.
        /// </summary>
        public SessionTreeViewControl()
        {
            GotKeyboardFocus += TreeViewItem_GotKeyboardFocus;
        }

        #endregion

        #region Dependency property management

        /// <summary>
        /// Clears the items shown in the control.
        /// </summary>
        public override void ClearItems()
        {
            base.ClearItems();
            inProgressSessions = null;
            emptySessions = null;
        }

        #endregion

        #region Data population

        /// <summary>
        /// Gets item populating the supplied root.
        /// </summary>
        /// <param name="parent">Parent root the items are populated into.</param>
        protected override void PopulateItems(TreeItem parent)
        {
            // Only the root triggers a server request; session items are created with HasChildren
            // false, so they never expand and never reach this method.
            if (parent == RootItem)
            {
                // If we previously didn't get any sessions or errored, just retry the operation
                RootItem.Children.Remove(errorItem);
                RootItem.Children.Remove(noSessionsItem);

                // The group items survive between refreshes and are rebuilt only after ClearItems
                // has nulled them, which also empties idToTreeItem.
                if (inProgressSessions == null)
                {
                    inProgressSessions = new TreeItem
                                             {
                                                 Name = Properties.Resources.SessionTreeViewControl_InProgress,
                                                 Id = TalmevelGuid.NewGuid(),
                                                 HasChildren = true,
                                                 IsSelectable = false,
                                                 Children = new ObservableCollection<TreeItem>(),
                                                 ParentId = RootItem.Id,
                                                 Expanded = true
                                             };
                    // Registered before the request starts so AddTreeItems can resolve a session's
                    // ParentId to this group; without it every session would be dropped as
                    // unreachable.
                    idToTreeItem[inProgressSessions.Id] = inProgressSessions;
                }
                if (emptySessions == null)
                {
                    emptySessions = new TreeItem
                                        {
                                            Name = Properties.Resources.SessionTreeViewControl_Empty,
                                            Id = TalmevelGuid.NewGuid(),
                                            HasChildren = true,
                                            IsSelectable = false,
                                            Children = new ObservableCollection<TreeItem>(),
                                            ParentId = RootItem.Id,
                                            Expanded = true
                                        };
                    idToTreeItem[emptySessions.Id] = emptySessions;
                }

                // Runs GetItems on a thread-pool thread. Path, paging and filter are null here
                // because the sessions call does not page; the next-page check always returns
                // false, and the callback calls EndInvoke.
                GetItemsAsyncDelegate<IEnumerable<SimpleSession>> asyncDelegate = GetItems<IEnumerable<SimpleSession>>;
                asyncDelegate.BeginInvoke(RootItem,
                                          null,
                                          null,
                                          null,
                                          currentRequestId,
                                          ConvertSessionsToTreeItems,
                                          (sessions, paging, filter) => { return false; },
                                          ErrorGettingSessions,
                                          GetItemsCallback<IEnumerable<SimpleSession>>,
                                          null);
            }
        }

        /// <summary>
        /// Gets items with the specified parameters, converts them to TreeItems and updates the UI.
        /// If there are no sessions, will show a "No sessions found" label.
        /// If some error happened on service's side, will show a "Error getting sessions" label.
        /// </summary>
        /// <typeparam name="TType">Type returned by the request.</typeparam>
        /// <param name="parent">Tree node that requested the page.</param>
        /// <param name="path">Request path.</param>
        /// <param name="paging">Paging parameters for the request.</param>
        /// <param name="filter">Object to be sent as filter along the request.</param>
        /// <param name="requestId">Id of the request used to identify when new requests are made.</param>
        /// <param name="convertToTreeItems">Function to convert the result into a collection of TreeItems.</param>
        /// <param name="getNextPage">Function to check when the next page should be requested.</param>
        /// <param name="onError">Action to be executed when some error occurred.</param>
        protected override void GetItems<TType>(TreeItem parent, string path,
                                                PagingParameters paging, object filter, Guid requestId,
                                                Func<TType, PagingParameters, object, IEnumerable<TreeItem>> convertToTreeItems,
                                                Func<TType, PagingParameters, object, bool> getNextPage,
                                                Action onError)
        {
            // Worker threads start with the system culture; copying the UI thread's culture keeps
            // resource strings and formatting the same as on the UI.
            Thread.CurrentThread.CurrentCulture = Dispatcher.Thread.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = Dispatcher.Thread.CurrentUICulture;
            IEnumerable<SimpleSession> sessions = null;
            try
            {
                // Get the sessions for the given folder and assign them to the given lists
                sessions = App.Instance.LoginManager.CourseCastClient.GetOpenSessionsForFolder(FolderId);
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.Recorder_SessionTreeViewControl_GetItems_Exception, FolderId, e);
                // onError changes RootItem.Children, which is bound to the TreeView, so it has to
                // run on the dispatcher thread.
                if (onError != null)
                {
                    Dispatcher.Invoke(new Action(onError));
                }
            }
            // ClearItems assigns a new currentRequestId, so a reply to a request made before the
            // clear is discarded instead of filling the new tree.
            if (requestId == currentRequestId)
            {
                // Now that we have all the sessions, populate the tree
                if (sessions != null && sessions.Any())
                {
                    // Conversion runs on the worker thread and registers each session in
                    // idToTreeItem before the UI lambda runs, which lets the lambda test which
                    // groups have sessions.
                    IEnumerable<TreeItem> treeItems = ConvertSessionsToTreeItems(sessions, paging, filter);
                    Dispatcher.Invoke(
                        () =>
                        {
                            // Add the parent so that it gets rendered
                            if (idToTreeItem.Values.Any(
                                                item => item.ParentId != null && item.ParentId.Equals(inProgressSessions.Id)))
                            {
                                // A group is added only if at least one session points to it, so
                                // an empty group header is never shown. It must be in the tree
                                // before AddTreeItems places its sessions.
                                RootItem.Children.Add(inProgressSessions);
                            }
                            if (idToTreeItem.Values.Any(
                                                item => item.ParentId != null && item.ParentId.Equals(emptySessions.Id)))
                            {
                                RootItem.Children.Add(emptySessions);
                            }
                            // Sessions carry a ParentId, so they go under their group and not
                            // under RootItem. No loading item is added because there is no further
                            // page.
                            AddTreeItems(parent, treeItems, false);
                        });
                    // Set this flag to false so it doesn't get loaded again
                    inProgressSessions.HasMoreChildren = false;
                    // These flags are set from the worker thread after the dispatcher call has
                    // returned, because Invoke is synchronous.
                    emptySessions.HasMoreChildren = false;
                    RootItem.HasMoreChildren = false;
                }
                else
                {
                    // Also reached when the request failed and sessions stayed null.
                    Dispatcher.Invoke(new Action(() => { RootItem.Children.Add(noSessionsItem); }));
                }
            }
        }

        /// <summary>
        /// Converts a collection of SimpleSessions into TreeItems.
        /// </summary>
        /// <param name="sessions">The sessions.</param>
        /// <param name="paging">paging</param>
        /// <param name="filter">filter</param>
        /// <returns>The collection of TreeItems.</returns>
        private IEnumerable<TreeItem> ConvertSessionsToTreeItems(IEnumerable<SimpleSession> sessions, PagingParameters paging, object filter)
        {
            // Needs both group items to exist; PopulateItems creates them before it starts the
            // request that leads here.
            List<TreeItem> ret = new List<TreeItem>();
            foreach (SimpleSession session in sessions)
            {
                TreeItem item = new TreeItem
                {
                    Id = session.publicID, 
                    Name = session.longName,
                    HasChildren = false,
                    IsSelectable = true,
                    ParentId = session.isStarted ? inProgressSessions.Id : emptySessions.Id,
                    Data = session
                };
                // Overwrites any earlier entry with the same publicID, so a session listed twice
                // keeps only the latest item in the map.
                idToTreeItem[item.Id] = item;
                ret.Add(item);
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Show the error item if we are unable to get sessions.
        /// </summary>
        private void ErrorGettingSessions()
        {
            // Clearing also removes the group headers, so only the error label remains. The header
            // objects stay referenced and are added again by a later successful load.
            RootItem.Children.Clear();
            RootItem.Children.Add(errorItem);
        }

        #region Responding to user actions

        /// <summary>
        /// Handles the GotKeyboardFocus event of the TreeViewItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        /// <remarks>
        /// Updates the selected item if it was selected with the mouse.
        /// </remarks>
        private void TreeViewItem_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Group headers are not selectable, so keyboard focus that lands on one is moved to a
            // session. Moving down lands on the first child; moving up lands on the last
            // in-progress session.
            TreeViewItem oldFocusItem = e.OldFocus as TreeViewItem;
            TreeViewItem newFocusItem = e.NewFocus as TreeViewItem;
            TreeViewItem realNewFocusItem = null;
            if (newFocusItem != null)
            {
                TreeItem oldItem = oldFocusItem == null ? null : (TreeItem)oldFocusItem.DataContext;
                TreeItem item = (TreeItem)newFocusItem.DataContext;
                // Entering the in-progress header goes to its first session. If it has none, focus
                // goes to the empty header, and this handler runs again for that header.
                if (item == inProgressSessions)
                {
                    realNewFocusItem = GetChildTreeViewItem(newFocusItem, 0);
                    if (realNewFocusItem == null)
                    {
                        // No children -> just show the empty sessions
                        realNewFocusItem = GetEmptySessionsTreeViewItem();
                    }
                }
                else if (item == emptySessions)
                {
                    // IsInSubtree is true for the header itself too. Focus coming from inside the
                    // empty group means the user is moving up, so focus skips the header.
                    if (oldItem != null && IsInSubtree(emptySessions, oldItem))
                    {
                        // Coming from the next item in the sequence -> go to the in progress session
                        TreeViewItem inProgressSessionsItem = GetInProgressSessionsTreeViewItem();
                        if (inProgressSessionsItem != null)
                        {
                            // With no in-progress sessions the index is -1, and the helper then
                            // returns null, so focus stays on the header.
                            realNewFocusItem = GetChildTreeViewItem(inProgressSessionsItem, inProgressSessionsItem.Items.Count - 1);
                        }
                        else
                        {
                            // With no in-progress group shown, focus goes back to the item it came
                            // from, so the header can never keep focus.
                            realNewFocusItem = oldFocusItem;
                        }
                    }
                    else
                    {
                        realNewFocusItem = GetChildTreeViewItem(newFocusItem, 0);
                    }
                }
            }
            // Moving focus raises GotKeyboardFocus again; the inequality check keeps that from
            // repeating forever.
            if (realNewFocusItem != null && realNewFocusItem != newFocusItem)
            {
                Keyboard.Focus(realNewFocusItem);
            }
        }

        /// <summary>
        /// Gets the in progress sessions tree view item.
        /// </summary>
        /// <returns></returns>
        private TreeViewItem GetInProgressSessionsTreeViewItem()
        {
            // Returns null when the group is not in the tree or its container has not been
            // generated yet.
            return (TreeViewItem)TreeView.ItemContainerGenerator.ContainerFromItem(inProgressSessions);
        }

        /// <summary>
        /// Gets the empty sessions tree view item.
        /// </summary>
        /// <returns></returns>
        private TreeViewItem GetEmptySessionsTreeViewItem()
        {
            return (TreeViewItem)TreeView.ItemContainerGenerator.ContainerFromItem(emptySessions);
        }

        #endregion
    }
}
