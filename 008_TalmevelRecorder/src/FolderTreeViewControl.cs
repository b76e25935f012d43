using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;
using Talmevel.Recorder.Properties;
using Talmevel.Common;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Concurrent;

namespace Talmevel.Recorder
{
    /// <summary>
    /// TreeView control for form and page of folder inputs
    /// </summary>
    public class FolderTreeViewControl : TreeViewControl
    {
        private TreeItem recentFolders;
        private TreeItem allFolders;
        private string searchTerm;
        private TreeItem sandboxFolder;
        private bool gotSandboxFolder;

        private const string c_apiPath = "Talmevel/Api/folders";
        private const int c_recentFolderCount = 3;
        private const string c_folderIconPath = "Images/icon_folder.png";
        private const string c_myFolderIconPath = "Images/icon_MyFolder.png";
        private static TreeItem searchingItem = new TreeItem() { Id = TalmevelGuid.NewGuid(), Name = Properties.Resources.FolderTreeViewControl_Searching };
        private static TreeItem errorItem = new TreeItem() { Id = TalmevelGuid.NewGuid() };
        private static readonly string c_myFolderPath = string.Format("{0}/myFolder", c_apiPath);

        /// <summary>
        /// Constructor
        /// </summary>
        public FolderTreeViewControl()
        {
            this.GotKeyboardFocus += TreeViewItem_GotKeyboardFocus;
        }

        /// <summary>
        /// Clears tree view
        /// </summary>
        public override void ClearItems()
        {
            base.ClearItems();
            allFolders = null;
            recentFolders = null;
            sandboxFolder = null;
            gotSandboxFolder = false;
            searchTerm = null;
        }

        /// <summary>
        /// Populates tree view with search results
        /// </summary>
        /// <param name="searchInput">Term to search for</param>
        public void Search(string searchInput)
        {
            // Only a change in the term, ignoring case, triggers a new request; searching for the
            // same term again leaves the shown results in place.
            if (!string.Equals(searchInput, searchTerm, StringComparison.CurrentCultureIgnoreCase))
            {
                searchTerm = searchInput;
                // Changing the search term drops the current results and restarts paging at zero,
                // so a new search never appends to the old term's pages.
                RootItem.Children.Clear();
                RootItem.NextPage = 0;
                // An empty or null term leaves the root empty after the clear; it does not restore
                // the recent and all folder nodes.
                if (!string.IsNullOrEmpty(searchTerm))
                {
                    RootItem.Children.Add(searchingItem);
                    var paging = new PagingParameters() { Page = 0 };
                    var filter = new FolderFilter() { FolderSet = FolderSet.Personal, SearchTerm = searchTerm, IncludeMyFolder = false, IncludePersonalFolders = true };
                    // The filter carries the term, so the converter and next-page delegate can
                    // compare it with the current term and drop responses for an older search.
                    new GetItemsAsyncDelegate<IEnumerable<Folder>>(this.GetItems).BeginInvoke(RootItem, c_apiPath, paging, filter, currentRequestId, ConvertSearchResultsToTreeItems, GetNextPageForSearch, ErrorSearching, this.GetItemsCallback<IEnumerable<Folder>>, null);
                }
            }
        }

        /// <summary>
        /// Calls methods to retrieve TreeItems for TreeView
        /// </summary>
        /// <param name="parent">Expanded node</param>
        protected override void PopulateItems(TreeItem parent)
        {
            if (parent == RootItem)
            {
                PopulateRootNode();
            }
            else if(parent == recentFolders)
            {
                GetRecentFolders();
            }
            else if (parent.HasMoreChildren) 
            {
                GetFolders(parent);
            }
        }

        /// <summary>
        /// Adds TreeItems to the specified TreeItem
        /// </summary>
        /// <param name="defaultParent">Parent to add to if it does not have a parent already</param>
        /// <param name="treeItems"></param>
        /// <param name="addLoadingItem"></param>
        protected override void AddTreeItems(TreeItem defaultParent, IEnumerable<TreeItem> treeItems, bool addLoadingItem)
        {
            // The searching placeholder is only ever added as the first root child, so checking
            // index zero is enough to find it.
            if (RootItem.Children.Any() && RootItem.Children[0] == searchingItem)
            {
                RootItem.Children.Remove(searchingItem);
            }

            // It is possible there are no recent folders and thus there will be no results from GetRecentFolders() right away, so we must hide the "Loading..." item.
            if (defaultParent == recentFolders)
            {
                // The loading item stays only when this batch is the My Folder result; otherwise
                // there may be no later batch to replace it.
                if (sandboxFolder == null || !treeItems.Any(item => item.Id == sandboxFolder.Id))
                {
                    defaultParent.Children.Remove(loadingItem);
                }
            }

            // When browsing through the tree and there is an error getting folders, we get rid of the error node when a successful request returns, but when searching
            // we do it here.
            if (defaultParent == allFolders || !String.IsNullOrEmpty(searchTerm))
            {
                // Removing the error item here means a successful search or All Folders response
                // clears an earlier failure message.
                RootItem.Children.Remove(errorItem);
            }

            base.AddTreeItems(defaultParent, treeItems, addLoadingItem);

            // This runs after the base add so that My Folder always ends up last among the recent
            // folders, even when it arrived before them.
            if (defaultParent == recentFolders && sandboxFolder != null)
            {
                // We put the sandbox folder as the last recent folder if it is returned; if this is the second time we are getting recent folders and My Folder is already in the list, 
                // we remove it.
                foreach (var item in recentFolders.Children.Where(item => item.Id == sandboxFolder.Id).ToArray())
                {
                    recentFolders.Children.Remove(item);
                }
                recentFolders.Children.Add(sandboxFolder);
            }
            else if (defaultParent == allFolders && !allFolders.Children.Any())
            {
                // The "All Folders" node is removed if no folders are returned as results for it.
                allFolders.HasMoreChildren = false;
                allFolders.HasChildren = false;
                RootItem.Children.Remove(allFolders);
            }
        }

        /// <summary>
        /// Sets up static nodes of the tree and adds them as children of root
        /// </summary>
        private void PopulateRootNode()
        {
            // Showing the root node leaves search mode, so later responses for the old term fail
            // the term check and are dropped.
            searchTerm = null;
            if (recentFolders == null)
            {
                recentFolders = new TreeItem()
                {
                    Name = Properties.Resources.FolderTreeViewControl_RecentFolders,
                    Id = TalmevelGuid.NewGuid(),
                    HasChildren = true,
                    IsSelectable = false,
                    Children = new ObservableCollection<TreeItem>(),
                    ParentId = RootItem.Id,
                    Expanded = true
                };
                // Registering the static nodes by id lets GetNextPage look up a parent by the id
                // in the filter.
                idToTreeItem[recentFolders.Id] = recentFolders;
            }
            if (allFolders == null)
            {
                allFolders = new TreeItem()
                {
                    Name = Properties.Resources.FolderTreeViewControl_AllFolders,
                    Id = TalmevelGuid.NewGuid(),
                    HasChildren = true,
                    IsSelectable = false,
                    Children = new ObservableCollection<TreeItem>(),
                    ParentId = RootItem.Id,
                    Expanded = true
                };
                idToTreeItem[allFolders.Id] = allFolders;
            }

            // The root children are rebuilt on each call, but the recent and all folder nodes are
            // reused, so the All Folders children that are already loaded stay.
            RootItem.Children.Clear();
            RootItem.Children.Add(recentFolders);
            // Only add "All Folders" if there are folders that can be browsed to; if both conditions are not met, that just means there are no children to show for this node.
            if (allFolders.Children.Any() || allFolders.HasMoreChildren)
            {
                RootItem.Children.Add(allFolders);
            }
            // Recent folders are fetched again on each root population, so their list is emptied
            // and marked as having more children.
            recentFolders.Children.Clear();
            recentFolders.HasMoreChildren = true;

            // We have to manually add the selected folder to the tree and to the set of recent folders because the API does not consider the selected folder as part of our recent folders.
            // We do not add it in the case where we have already retrieved "My Folder" and it is selected.
            if (SelectedItem != null && (sandboxFolder == null || ((Folder)SelectedItem.Data).Id != ((Folder)sandboxFolder.Data).Id))
            {
                SelectedItem.IconPath = c_folderIconPath;
                recentFolders.Children.Add(SelectedItem);
            }
            // The Contains checks stop a second loading item from being added when the root is
            // populated again.
            if (allFolders.HasMoreChildren && !allFolders.Children.Contains(loadingItem))
            {
                allFolders.Children.Add(loadingItem);
            }
            if (recentFolders.HasMoreChildren && !recentFolders.Children.Contains(loadingItem))
            {
                recentFolders.Children.Add(loadingItem);
            }
        }

        /// <summary>
        /// Gets recent folders
        /// </summary>
        private void GetRecentFolders()
        {
            // Sorting by date modified, newest first, with a page size of c_recentFolderCount
            // returns only the three most recently changed folders.
            var paging = new PagingParameters() { Sort = Folder.SortOrder.DateModified.ToString(), Page = 0, PageSize = c_recentFolderCount, SortDescending = true };
            var filter = new FolderFilter() { FolderSet = FolderSet.Personal, IncludeMyFolder = false, IncludePersonalFolders = true };
            new GetItemsAsyncDelegate<IEnumerable<Folder>>(this.GetItems).BeginInvoke(recentFolders, c_apiPath, paging, filter, currentRequestId, ConvertRecentFolderResultsToTreeItems, GetNextPageForRecentFolders, null, this.GetItemsCallback<IEnumerable<Folder>>, null);

            // If we didn't get "My Folder" in a previous instance of GetRecentFolders(), we need to retrieve it here. We then add it to the recent folders after we receive recent folders.
            if (!gotSandboxFolder)
            {
                // This request runs at the same time as the recent folders request, so either may
                // finish first; AddTreeItems moves My Folder to the end in both orders.
                new GetItemsAsyncDelegate<Folder>(this.GetItems).BeginInvoke(recentFolders, c_myFolderPath, null, null, currentRequestId, ConvertMyFolderResultToTreeItem, GetNextPageForMyFolder, null, this.GetItemsCallback<Folder>, null);
            }
            else if (sandboxFolder != null)
            {
                // Once My Folder has been fetched it is reused from the cached item instead of
                // being requested again; if the server returned none, nothing is added.
                recentFolders.Children.Add(sandboxFolder);
            }
        }

        /// <summary>
        /// Gets folders for the browsing tree
        /// </summary>
        /// <param name="parent">Expanded node</param>
        private void GetFolders(TreeItem parent)
        {
            var paging = new PagingParameters() { Sort = Folder.SortOrder.SharedTo.ToString(), SecondarySort = Folder.SortOrder.Name.ToString(), Page = parent.NextPage };
            // My Folder is included only when the node being expanded is My Folder itself.
            var filter = new FolderFilter() { FolderSet = FolderSet.Personal, IncludeMyFolder = sandboxFolder != null && parent.Id == sandboxFolder.Id, IncludePersonalFolders = true };
            // All Folders is a local node with no server id, so no parent filter is set and the
            // request asks for the top level.
            if (parent.Id != allFolders.Id)
            {
                filter.ParentId = parent.Id;
            }

            new GetItemsAsyncDelegate<IEnumerable<Folder>>(this.GetItems).BeginInvoke(parent, c_apiPath, paging, filter, currentRequestId, ConvertFoldersToTreeItems, GetNextPage, ErrorGettingFolders, this.GetItemsCallback<IEnumerable<Folder>>, null);
        }

        /// <summary>
        /// Helper method for converting folders to TreeItems
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="paging"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        private IEnumerable<TreeItem> ConvertFoldersToTreeItems(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            var folderTreeItems = new List<TreeItem>();
            foreach (Folder folder in folders)
            {
                TreeItem folderTreeItem;
                // A folder that is already known updates its cached item in place and is not
                // returned, so a folder seen again on a later page is never added twice.
                if (!idToTreeItem.TryGetValue(folder.Id.Value, out folderTreeItem))
                {
                    folderTreeItem = new TreeItem()
                    {
                        Id = folder.Id.Value,
                        Name = GetFolderDisplayName(folder),
                        HasChildren = folder.HasAccessibleChildren,
                        IsSelectable = folder.UserCanCreateSessions,
                        ParentId = folder.Parent != null ? folder.Parent.Id : allFolders.Id,
                        Data = folder,
                        IconPath = c_folderIconPath
                    };
                    idToTreeItem[folderTreeItem.Id] = folderTreeItem;
                    folderTreeItems.Add(folderTreeItem);
                }
                else
                {
                    folderTreeItem.Name = GetFolderDisplayName(folder);
                    folderTreeItem.HasChildren = folder.HasAccessibleChildren;
                    folderTreeItem.IsSelectable = folder.UserCanCreateSessions;
                    folderTreeItem.Data = folder;
                }
            }
            return folderTreeItems;
        }

        /// <summary>
        /// Formats the display name of a folder
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <returns>The formatted display name</returns>
        private string GetFolderDisplayName(Folder folder)
        {
            // Only a private one-node folder will not be "enumerable"; if this is the case, it prepends "Private folder" in front of its name (which is the owner's name). 
            if (!folder.IsEnumerable)
            {
                if (string.IsNullOrEmpty(folder.Name))
                {
                    return Properties.Resources.FolderTreeViewControl_PrivateFolderWithoutName;
                }
                else
                {
                    return $"{folder.Name} {Properties.Resources.FolderTreeViewControl_PrivateFolderWithName}";
                }
            }
            return folder.Name;
        }

        /// <summary>
        /// Delegate for getting the next page for folders
        /// </summary>
        /// <param name="folders">Folders retrieved from api</param>
        /// <param name="paging">Paging information</param>
        /// <param name="filter">Filter</param>
        /// <returns>True if we need another page</returns>
        private bool GetNextPage(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            FolderFilter folderFilter = (FolderFilter)filter;

            // The condition for true is dependent on the parent: if we are retrieving children of the "All Folders" node, we look for a folder whose parent is one (we
            // expect a node that does not have a parent - it is not a folders under "All Folders".) If we are retrieving children of any other node, we look for a child whose 
            // Parent.Id (could be not null) does not match the parent id of the children we are retrieving.
            bool notExpectedChildFolderFound;
            // A null ParentId means All Folders is loading, where any folder that has a parent
            // marks the end of the top level.
            if (folderFilter.ParentId == null)
            {
                notExpectedChildFolderFound = folders.Any(f => f.Parent != null);
            }
            else
            {
                // Id.Value throws if a returned parent has no id.
                notExpectedChildFolderFound = folders.Any(f => f.Parent != null && f.Parent.Id.Value != folderFilter.ParentId.Value);
            }

            if (notExpectedChildFolderFound)
            {
                (folderFilter.ParentId != null ? idToTreeItem[folderFilter.ParentId.Value] : allFolders).HasMoreChildren = false;
            }

            bool searching = !String.IsNullOrEmpty(searchTerm);

            // Paging stops at the first unexpected folder, and stops after the first page during a
            // search.
            return !notExpectedChildFolderFound && !searching;
        }

        /// <summary>
        /// Writes error to UI for if getting folders fails
        /// </summary>
        private void ErrorGettingFolders()
        {
            RootItem.Children.Clear();
            // The error item is shared and static, so its text is replaced on each failure and
            // only one error line can show.
            errorItem.Name = Properties.Resources.FolderTreeViewControl_ErrorGettingFolders;   
            RootItem.Children.Add(errorItem);
        }

        /// <summary>
        /// Helper method for converting search results to TreeItems
        /// </summary>
        /// <param name="folders">Search results folders</param>
        /// <param name="paging">Paging parameters</param>
        /// <param name="filter">Search filter (contains search term)</param>
        /// <returns>TreeItems to display as search results</returns>
        private IEnumerable<TreeItem> ConvertSearchResultsToTreeItems(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            var results = new List<TreeItem>();
            FolderFilter folderFilter = (FolderFilter)filter;
            // We look to see if the search term for these results is the same as the one for which we are displaying results - if the search term has since been modified, 
            // discard these results.
            if (searchTerm == folderFilter.SearchTerm)
            {
                foreach (Folder folder in folders)
                {
                    var item = CreateFlatListFolderTreeItem(folder, RootItem.Id, GetParentFolderAdditionalText(folder), c_folderIconPath, "SearchTreeViewItemStyle");
                    results.Add(item);
                }

                // Shows no matches for if there are zero search results
                if (!results.Any())
                {
                    // Example: with the term "bio" and no results, the format string gets "bio" as
                    // its placeholder value.
                    TreeItem noResultsItem = new TreeItem() { Id = TalmevelGuid.NewGuid(), Name = string.Format(Properties.Resources.FolderTreeViewControl_NoMatches, searchTerm), ParentId = RootItem.Id };
                    results.Add(noResultsItem);
                }
            }
            return results;
        }

        /// <summary>
        /// Delegate for getting next page for search
        /// </summary>
        /// <param name="folders">Retrieved folders</param>
        /// <param name="paging">Paging parameters</param>
        /// <param name="filter">Search filter (contains search term)</param>
        /// <returns>True if we need to retrieve another page</returns>
        private bool GetNextPageForSearch(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            FolderFilter folderFilter = (FolderFilter)filter;
            // Paging goes on only while the term for these results is still the one being shown.
            return searchTerm == folderFilter.SearchTerm;
        }

        /// <summary>
        /// Writes error to UI for if search fails
        /// </summary>
        private void ErrorSearching()
        {
            RootItem.Children.Clear();
            // The search term is included in this error
            errorItem.Name = string.Format(Properties.Resources.FolderTreeViewControl_ErrorSearching, searchTerm);
            RootItem.Children.Add(errorItem);
        }

        /// <summary>
        /// Helper method for converting recent folders to TreeItems
        /// </summary>
        /// <param name="folders">Recent folders</param>
        /// <param name="paging">Paging parameters</param>
        /// <param name="filter">None</param>
        /// <returns>TreeItems for display</returns>
        private IEnumerable<TreeItem> ConvertRecentFolderResultsToTreeItems(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            var results = new List<TreeItem>();
            foreach (Folder folder in folders)
            {
                // We need to make sure we haven't already exceeded the limit on the number of recent folders and we don't add a duplicate of the current folder (which is added last if it exists).
                if (GetRecentFoldersCount() + results.Count < c_recentFolderCount && !recentFolders.Children.Any(treeItem => treeItem.Id == folder.Id.Value))
                {
                    var item = CreateFlatListFolderTreeItem(folder, recentFolders.Id, GetParentFolderAdditionalText(folder), c_folderIconPath, null);
                    results.Add(item);
                }
            }

            // Recent folders come from one request only, so the node is closed after the first
            // response.
            recentFolders.HasMoreChildren = false;
            return results;
        }

        /// <summary>
        /// Gets the number of recent folders currently in the tree
        /// </summary>
        /// <returns>The number of recent folders</returns>
        private int GetRecentFoldersCount()
        {
            // Loading and My Folder are left out so that they don't use up the three places.
            return recentFolders.Children.Count(item => item != loadingItem && item != sandboxFolder);
        }

        /// <summary>
        /// Delegate for getting the next page for recent folders
        /// </summary>
        /// <param name="folders">Retrieved folders</param>
        /// <param name="paging">Paging parameters</param>
        /// <param name="filter">None</param>
        /// <returns>False since we never need another page</returns>
        private bool GetNextPageForRecentFolders(IEnumerable<Folder> folders, PagingParameters paging, object filter)
        {
            return false;
        }

        /// <summary>
        /// Helper function for determining if we should display a parent folder with child folders in search results
        /// </summary>
        /// <param name="folder">The folder to determine the child application for</param>
        /// <returns>The text to display for the parent folder</returns>
        private string GetParentFolderAdditionalText(Folder folder)
        {
            return folder.Parent != null && !String.IsNullOrEmpty(folder.Parent.Name) ? String.Format(Properties.Resources.FolderTreeViewControl_ChildInParent, folder.Parent.Name) : null;
        }

        /// <summary>
        /// Helper method for converting "My Folder" results to TreeItems
        /// </summary>
        /// <param name="folder">The My Folder response</param>
        /// <param name="paging">Paging parameters</param>
        /// <param name="filter">None</param>
        /// <returns></returns>
        private IEnumerable<TreeItem> ConvertMyFolderResultToTreeItem(Folder folder, PagingParameters paging, object filter)
        {
            var results = new List<TreeItem>();
            // This is set even when the server returns no folder, so a missing My Folder is not
            // requested again until ClearItems.
            gotSandboxFolder = true;
            if (folder != null)
            {
                // The result from GetMyFolder() does not come with all of the information we need, so we create an item for it manually here. 
                var item = CreateFlatListFolderTreeItem(folder, recentFolders.Id, null, c_myFolderIconPath, null);
                // Flat list items have no children, but My Folder keeps its real child flag so it
                // can still be expanded.
                item.HasChildren = folder.HasAccessibleChildren;
                idToTreeItem[item.Id] = item;
                results.Add(item);
                sandboxFolder = item;
            }
            return results;
        }

        /// <summary>
        /// Delegate for getting next page for the "My Folder" request
        /// </summary>
        /// <param name="folder">My Folder</param>
        /// <param name="paging">Paging Parameters</param>
        /// <param name="filter">None</param>
        /// <returns>False since we never need another page</returns>
        private bool GetNextPageForMyFolder(Folder folder, PagingParameters paging, object filter)
        {
            return false;
        }

        /// <summary>
        /// Helper function to create items for flat lists (recent folders and search)
        /// </summary>
        /// <param name="folder">The folder to convert to a TreeItem</param>
        /// <param name="parentId">The parent ID of the item</param>
        /// <param name="additionalText">Optional additional text</param>
        /// <param name="iconPath">The icon path</param>
        /// <param name="styleName">Optional specified style</param>
        /// <returns>The new TreeItem</returns>
        private TreeItem CreateFlatListFolderTreeItem(Folder folder, Guid parentId, String additionalText, string iconPath, string styleName)
        {
            return new TreeItem()
            {
                Id = folder.Id.Value,
                Name = folder.Name,
                AdditionalText = additionalText,
                HasChildren = false,
                IsSelectable = folder.UserCanCreateSessions,
                ParentId = parentId,
                Data = folder,
                IconPath = iconPath,
                StyleName = styleName
            };
        }

        /// <summary>
        /// Handles keyboard navigation for switching focus between the "Recent Folders" and "All Folders" nodes.
        /// </summary>
        /// <param name="sender">The control</param>
        /// <param name="e">The event args</param>
        private void TreeViewItem_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TreeViewItem previouslyFocused = e.OldFocus as TreeViewItem;
            TreeViewItem nowFocused = e.NewFocus as TreeViewItem;

            TreeViewItem newItem = null;

            // The focus redirection applies only to the normal tree; during a search the root
            // holds the flat results.
            if (nowFocused != null && string.IsNullOrEmpty(searchTerm))
            {
                TreeItem previousFocusedObject = (previouslyFocused != null) ? (TreeItem)previouslyFocused.DataContext : null;
                TreeItem nowFocusedObject = (TreeItem)nowFocused.DataContext;

                if (nowFocusedObject == recentFolders)
                {  
                    // Focus that lands on Recent Folders moves to its first child, or on to All
                    // Folders when there is no child container yet.
                    newItem = GetChildTreeViewItem(nowFocused, 0);
                    if (newItem == null)
                    {
                        newItem = GetAllFoldersTreeViewItem();
                    }
                }
                else if (nowFocusedObject == allFolders)
                {
                    // Moving up from inside All Folders skips the header and goes to the last
                    // recent item, so keyboard navigation passes over the heading.
                    if (previousFocusedObject != null && IsInSubtree(allFolders, previousFocusedObject) && recentFolders.Children.Any())
                    {
                        var recentFoldersItem = GetRecentFoldersTreeViewItem();
                        if (recentFoldersItem != null)
                        {
                            // Focuses on the last item of "Recent folders", which is either the current folder (if it exists) or "Loading..." in the case where GetRecentFolders()
                            // has not yet returned.
                            newItem = GetChildTreeViewItem(recentFoldersItem, recentFoldersItem.Items.Count - 1);
                        }
                    }
                    else
                    {
                        newItem = GetChildTreeViewItem(nowFocused, 0);
                    }
                }
            }

            // We don't want to re-focus the same item.
            if (newItem != null && newItem != nowFocused)
            {
                Keyboard.Focus(newItem);
            }
        }

        /// <summary>
        /// Gets the TreeViewItem corresponding to "All Folders"
        /// </summary>
        /// <returns>The corresponding TreeViewItem</returns>
        private TreeViewItem GetAllFoldersTreeViewItem()
        {
            // ContainerFromItem returns null when the container has not been generated yet, and
            // callers treat that as "no target".
            return (TreeViewItem)TreeView.ItemContainerGenerator.ContainerFromItem(allFolders);
        }

        /// <summary>
        /// Gets the TreeViewItem corresponding to "Recent Folders"
        /// </summary>
        /// <returns>The corresponding TreeViewItem</returns>
        private TreeViewItem GetRecentFoldersTreeViewItem()
        {
            return (TreeViewItem)TreeView.ItemContainerGenerator.ContainerFromItem(recentFolders);
        }
    }
}
