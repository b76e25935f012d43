/*
 * Provides a session dropdown: a text box plus a popup tree view that lists the folder named by
 * RecordingInfo.SessionGroupID. RecordingInfo is bound to the control's own DataContext. Whenever
 * RecordingInfo or its SessionGroupID changes, FolderUpdated points the tree at the new folder and
 * updates JoinButton. Opening the popup restarts loading and installs a main-window mouse hook,
 * and closing reverses both. Picking a tree item or clearing sets SelectedItemId, SelectedItemName
 * and SelectedSession together, while Enter sets only the name.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Recorder.RecorderService;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Dropdown control that allows selection of an existing session or string.
    /// </summary>
    public partial class SessionPicker : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SelectedItemNameProperty =
            DependencyProperty.Register(
            "SelectedItemName",
            typeof(string),
            typeof(SessionPicker),
            new PropertyMetadata(
                string.Empty,
                null,
                (s, e) =>
                {
                    // Coerce callback: the parameter named e is the incoming value, so strings
                    // pass through CleanString and anything else is returned unchanged. The null
                    // before this lambda means there is no change callback.
                    object result = e;
                    string text = e as string;
                    if (text != null)
                    {
                        result = StringHelpers.CleanString(text, false, null);
                    }
                    return result;
                }));

        public static readonly DependencyProperty SelectedItemIdProperty =
            DependencyProperty.Register(
            "SelectedItemId",
            typeof(Guid),
            typeof(SessionPicker));
               
        public static readonly DependencyProperty RecordingInfoProperty =
            DependencyProperty.Register(
            "RecordingInfo",
            typeof(RecordingInfoExt),
            typeof(SessionPicker),
            new PropertyMetadata(
                (s, e) =>
                {
                    // Moves the PropertyChanged subscription from the old RecordingInfoExt to the
                    // new one, then syncs the tree to the new folder; a null new value counts as
                    // Guid.Empty.
                    SessionPicker thisPicker = (SessionPicker)s;
                    RecordingInfoExt old = (RecordingInfoExt)e.OldValue;
                    RecordingInfoExt recordingInfo = (RecordingInfoExt)e.NewValue;

                    if (old != null)
                    {
                        old.PropertyChanged -= thisPicker.RecordingInfo_PropertyChanged;
                    }
                    if (recordingInfo != null)
                    {
                        recordingInfo.PropertyChanged += thisPicker.RecordingInfo_PropertyChanged;
                    }

                    thisPicker.FolderUpdated();
                }));

        public event PropertyChangedEventHandler PropertyChanged;

        public string SelectedItemName
        {
            get => (string)GetValue(SelectedItemNameProperty);
            set => SetValue(SelectedItemNameProperty, value);
        }

        public Guid SelectedItemId
        {
            get => (Guid)GetValue(SelectedItemIdProperty);
            set => SetValue(SelectedItemIdProperty, value);
        }

        public RecordingInfoExt RecordingInfo
        {
            get => (RecordingInfoExt)GetValue(RecordingInfoProperty);
            set => SetValue(RecordingInfoProperty, value);
        }

        private SimpleSession selectedSession = null;

        /// <summary>
        /// This is a plain CLR property, unlike the dependency properties above. A new reference
        /// fires a notification through FirePropertyChanged, and reassigning the same reference
        /// does not.
        /// </summary>
        public SimpleSession SelectedSession
        {
            get => selectedSession;
            private set
            {
                if (this.selectedSession != value)
                {
                    this.selectedSession = value;
                    FirePropertyChanged("SelectedSession");
                }
            }
        }

        public SessionPicker()
        {
            this.InitializeComponent();
            RegisterListenersWithParentWindow(App.Instance.MainWindow);

            // Bind RecordingInfo to DataContext
            Binding binding = new Binding("DataContext");
            // The source is the control itself and the path is DataContext, so RecordingInfo
            // follows whatever DataContext the control has, and the changed callback runs each
            // time it changes.
            binding.Source = this;
            BindingOperations.SetBinding(this, SessionPicker.RecordingInfoProperty, binding);
        }

        public void RegisterListenersWithParentWindow(Window window)
        {
            window.LocationChanged += this.Window_LocationChanged;
            window.Deactivated += this.Window_Deactivated;
        }

        private void ToggleDropdown()
        {
            // Each call flips the state, so the mouse hook is added and removed in pairs. On open,
            // the tree is cleared and reloaded from scratch.
            this.Popup.IsOpen = !this.Popup.IsOpen;

            if (this.Popup.IsOpen)
            {
                // A preview handler on the main window sees presses anywhere in it before the
                // controls handle them, which lets GlobalMouseDownHandler close the popup on
                // outside clicks.
                Mouse.AddPreviewMouseDownHandler(App.Instance.MainWindow, this.GlobalMouseDownHandler);
                this.TreeView.ClearItems();
                this.TreeView.StartGettingItems();
                Keyboard.Focus(this.TreeView);
            }
            else
            {
                Mouse.RemovePreviewMouseDownHandler(App.Instance.MainWindow, this.GlobalMouseDownHandler);
                this.TreeView.StopGettingItems();
            }
        }

        private void FolderUpdated()
        {
            // Update the TreeView when a new folder is selected
            Guid folderId = this.RecordingInfo != null ? this.RecordingInfo.SessionGroupID : Guid.Empty;
            // An unchanged folder does nothing, so repeated notifications for the same value don't
            // interrupt loading. Example: Guid.Empty to a real id with the popup closed enables
            // JoinButton, and going back to Guid.Empty disables it.
            if (folderId != this.TreeView.FolderId)
            {
                TreeView.StopGettingItems();
                TreeView.FolderId = folderId;
                TreeView.ClearItems();

                // Disable JoinButton unless dropdown is open or a folder is selected
                // Typing text with no folder selected is technically valid,
                //  but users may not realize that 
                this.JoinButton.IsEnabled = this.Popup.IsOpen || (folderId != Guid.Empty);
            }
        }

        private void RecordingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // SessionGroupID may be changed on a different thread
            // This handles that
            if (e.PropertyName == "SessionGroupID")
            {
                // FolderUpdated touches TreeView and JoinButton, so it runs inside the
                // PerformOnUIThread callback; the callback's return value and state argument are
                // null and unused.
                Common.PerformOnUIThread(o =>
                {
                    this.FolderUpdated();
                    return null;
                }, null);
            }
        }

        #region XAML Event Handlers

        private void DropdownButton_Click(object sender, RoutedEventArgs e)
        {
            this.ToggleDropdown();
        }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Resets to no session: an empty id, the default name (coerced like any other) and a
            // placeholder SimpleSession, so SelectedSession no longer holds the previous pick.
            this.SelectedItemId = Guid.Empty;
            this.SelectedItemName = RecordingInfoExt.GetSessionNameDefault();
            this.SelectedSession = new SimpleSession()
            {
                publicID = Guid.Empty,
                longName = this.SelectedItemName,
                isBroadcast = false,
            };
        }

        private void TextBoxElement_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // If user hits enter, use the current contents of the textbox
            // NOTE: Won't trigger if the user hits enter when the dropdown has focus.
            if (e.Key == Key.Return)
            {
                // SelectedItemId and SelectedSession keep whatever an earlier pick set.
                this.SelectedItemName = this.TextBoxElement.Text;
            }
        }

        private void Popup_KeyUp(object sender, KeyEventArgs e)
        {
            // Close
            if (e.Key == Key.Escape)
            {
                ToggleDropdown();
            }
        }

        #endregion

        #region TreeView event handlers

        private void SessionTreeViewControl_ItemSelected(object sender, EventArgs e)
        {
            // The Data cast throws InvalidCastException if an item's data is not a SimpleSession;
            // the toggle afterwards closes the popup the item was picked from.
            this.SelectedItemId = this.TreeView.SelectedItem.Id;
            this.SelectedItemName = this.TreeView.SelectedItem.Name;
            this.SelectedSession = (SimpleSession)this.TreeView.SelectedItem.Data;
            ToggleDropdown();
        }

        #endregion

        #region Event handlers for closing the dropdown

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Bounce the horizontal offset to make the popup anchor to its parent again.
            if (Popup.IsOpen)
            {
                // The net offset is unchanged; the two assignments only make the popup recompute
                // its position against the moved window.
                Popup.HorizontalOffset += 1;
                Popup.HorizontalOffset -= 1;
            }
        }

        private void GlobalMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (this.Popup.IsOpen)
            {
                // A press inside the popup or on JoinButton keeps it open; any other press in the
                // main window closes it.
                if (  !this.JoinButton.IsMouseOver && !this.Popup.IsMouseOver )
                {
                    this.ToggleDropdown();
                }
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // Closing through ToggleDropdown also removes the mouse hook and stops loading.
            if (this.Popup.IsOpen)
            {
                this.ToggleDropdown();
            }
        }

        #endregion
        /// <summary>
        /// Only SelectedSession uses this; the dependency properties notify through the WPF
        /// property system.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
