using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Represents an item shown in <see cref="TreeViewControl"/>.
    /// </summary>
    public class TreeItem : INotifyPropertyChanged
    {
        /// <summary>
        /// The name of the default tree view item style.
        /// </summary>
        public const string TreeViewItemStyleName = "TreeViewItemStyle";

        /// <summary>
        /// The name of the top level tree view item style.
        /// </summary>
        public const string TopLevelTreeViewItemStyleName = "TopLevelTreeViewItemStyle";

        /// <summary>
        /// The name of the search tree view item style.
        /// </summary>
        public const string SearchTreeViewItemStyleName = "SearchTreeViewItemStyle";
        
        /// <summary>
        /// Collection of children.
        /// </summary>
        private ObservableCollection<TreeItem> children;

        /// <summary>
        /// Name, additional text, id, selectability, expansion, icon and style backing fields; all
        /// but styleName raise change notification through their properties.
        /// </summary>
        private string name;

        private string additionalText;

        private Guid id;

        private bool isSelectable;

        private bool expanded;

        private string iconPath;

        private string styleName;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        public ObservableCollection<TreeItem> Children
        {
            get
            {
                // The collection instance may be replaced; AddTreeItems assigns a fresh one to
                // every item it adds.
                return children;
            }
            set
            {
                // Notification is raised only on a real change, so setting the same value again
                // does not re-render bindings.
                if (children != value)
                {
                    children = value;
                    FirePropertyChanged("Children");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    FirePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string AdditionalText
        {
            get
            {
                return additionalText;
            }
            set
            {
                if (additionalText != value)
                {
                    additionalText = value;
                    FirePropertyChanged("AdditionalText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    FirePropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is selectable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this item is selectable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelectable
        {
            get
            {
                return isSelectable;
            }
            set
            {
                if (isSelectable != value)
                {
                    isSelectable = value;
                    FirePropertyChanged("IsSelectable");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TreeItem"/> is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> if expanded; otherwise, <c>false</c>.
        /// </value>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                if (expanded != value)
                {
                    expanded = value;
                    FirePropertyChanged("Expanded");
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon path.
        /// </summary>
        /// <value>
        /// The icon path.
        /// </value>
        public string IconPath
        {
            get
            {
                return iconPath;
            }
            set
            {
                if (iconPath != value)
                {
                    iconPath = value;
                    FirePropertyChanged("IconPath");
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        /// <value>
        /// The parent id.
        /// </value>
        public Guid? ParentId
        {
            // ParentId, HasChildren, HasMoreChildren, NextPage and Data raise no PropertyChanged,
            // so bindings on them do not update after the item is shown.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has children.
        /// This is needed to show the expander arrow.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </value>
        public bool HasChildren
        {
            // When true, AddTreeItems puts the loading item under this item so the expander shows
            // before any child is fetched.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has more children to be retrieved.
        /// This is needed to show the loading group items.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has more children; otherwise, <c>false</c>.
        /// </value>
        public bool HasMoreChildren
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the next page.
        /// </summary>
        /// <value>
        /// The next page.
        /// </value>
        public int NextPage
        {
            // Counts pages already loaded into this item. GetItems reports an error only while it
            // is 0, so a failure after the first page leaves the loaded items in place.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public object Data
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the style to use when rendering this TreeItem.
        /// </summary>
        /// <value>
        /// The name of the style.
        /// </value>
        public string StyleName
        {
            get
            {
                // Without an explicit style, items with Data (real objects) get the default style,
                // and data-less items such as group headers and placeholders get the top-level
                // style. The result is never null or empty.
                if (string.IsNullOrEmpty(styleName))
                {
                    if (Data != null)
                    {
                        return TreeViewItemStyleName;
                    }
                    else
                    {
                        return TopLevelTreeViewItemStyleName;
                    }
                }
                else
                {
                    return styleName;
                }
            }
            set
            {
                styleName = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeItem"/> class.
        /// </summary>
        public TreeItem()
        {
            // New items are selectable and expect more children unless the creator sets otherwise;
            // the group headers turn selection off.
            HasMoreChildren = true;
            IsSelectable = true;
        }

        /// <summary>
        /// Fires the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void FirePropertyChanged(string propertyName)
        {
            // Reads the handler once per check, as is usual for events raised only from the UI
            // thread.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
