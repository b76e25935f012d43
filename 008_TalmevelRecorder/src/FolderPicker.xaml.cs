/*
 * Drives a folder text box and popup from the RecordingInfoExt that the control's DataContext
 * supplies. When that property changes, the box shows the bound session group's label. Focusing or
 * typing opens the popup, where the tree reloads and searches the typed text. Choosing a tree item
 * or the offline button writes SessionGroupID and SessionGroupLabel back to the recording and
 * closes the popup. While the popup is open, an outside click on the main window, deactivation or
 * Escape closes it, and showingSelection keeps the control's own text writes from reopening it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Dropdown control that picks the folder (session group) of the recording it is bound to: typing searches the
    /// folders, the tree lists recent and all folders, and the offline button records without a folder.
    /// </summary>
    public partial class FolderPicker : UserControl
    {
        /// <summary>
        /// The changed callback runs FolderUpdated, so every new RecordingInfo, including one that
        /// arrives through the DataContext binding, refreshes the text box.
        /// </summary>
        public static readonly DependencyProperty RecordingInfoProperty =
            DependencyProperty.Register(
            "RecordingInfo",
            typeof(RecordingInfoExt),
            typeof(FolderPicker),
            new PropertyMetadata((s, e) => ((FolderPicker)s).FolderUpdated()));

        /// <summary>
        /// True only while FolderUpdated writes the text, so TextBoxElement_TextChanged can tell
        /// that write from typing.
        /// </summary>
        private bool showingSelection;

        public FolderPicker()
        {
            this.InitializeComponent();
            RegisterListenersWithParentWindow(App.Instance.MainWindow);

            // RecordingInfo follows whatever DataContext the parent assigns.
            BindingOperations.SetBinding(this, FolderPicker.RecordingInfoProperty, new Binding("DataContext") { Source = this });
        }

        public RecordingInfoExt RecordingInfo
        {
            get => (RecordingInfoExt)GetValue(RecordingInfoProperty);
            set => SetValue(RecordingInfoProperty, value);
        }

        public void RegisterListenersWithParentWindow(Window window)
        {
            window.LocationChanged += this.Window_LocationChanged;
            window.Deactivated += this.Window_Deactivated;
        }

        private void OpenDropdown(bool open)
        {
            // Returning early when the popup is already in the requested state keeps the mouse
            // handler from being added twice or removed when absent.
            if (this.Popup.IsOpen == open)
            {
                return;
            }

            this.Popup.IsOpen = open;
            if (open)
            {
                Mouse.AddPreviewMouseDownHandler(App.Instance.MainWindow, this.GlobalMouseDownHandler);
                // Each opening clears the tree and starts loading it again.
                this.TreeView.ClearItems();
                this.TreeView.StartGettingItems();
            }
            else
            {
                Mouse.RemovePreviewMouseDownHandler(App.Instance.MainWindow, this.GlobalMouseDownHandler);
                this.TreeView.StopGettingItems();
            }
        }

        /// <summary>
        /// Shows the bound recording's folder name.
        /// </summary>
        private void FolderUpdated()
        {
            this.showingSelection = true;
            // A Guid.Empty folder, which the offline button sets, shows an empty box.
            this.TextBoxElement.Text = this.RecordingInfo != null && this.RecordingInfo.SessionGroupID != Guid.Empty ? this.RecordingInfo.SessionGroupLabel : string.Empty;
            this.showingSelection = false;
        }

        private void TextBoxElement_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            OpenDropdown(true);
        }

        private void TextBoxElement_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.showingSelection)
            {
                OpenDropdown(true);
                this.TreeView.Search(this.TextBoxElement.Text);
            }
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            this.TreeView.ClearItems();
            this.TreeView.StartGettingItems();
        }

        private void OfflineRecordingButton_Click(object sender, RoutedEventArgs e)
        {
            OpenDropdown(false);
            if (this.RecordingInfo != null)
            {
                this.RecordingInfo.SessionGroupID = Guid.Empty;
                this.RecordingInfo.SessionGroupLabel = null;
            }
            // Called directly because changing properties on the same RecordingInfo object does
            // not fire the dependency property's changed callback.
            FolderUpdated();
        }

        private void TreeView_ItemSelected(object sender, EventArgs e)
        {
            TreeItem item = this.TreeView.SelectedItem;
            if (item != null && this.RecordingInfo != null)
            {
                this.RecordingInfo.SessionGroupID = item.Id;
                this.RecordingInfo.SessionGroupLabel = item.Name;
            }
            OpenDropdown(false);
            FolderUpdated();
        }

        private void Popup_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OpenDropdown(false);
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // Bounce the horizontal offset to make the popup anchor to its parent again.
            if (Popup.IsOpen)
            {
                Popup.HorizontalOffset += 1;
                Popup.HorizontalOffset -= 1;
            }
        }

        private void GlobalMouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Clicks on the control or inside the popup leave it open, and any other click in the
            // main window closes it.
            if (!this.IsMouseOver && !this.Popup.IsMouseOver)
            {
                OpenDropdown(false);
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            OpenDropdown(false);
        }
    }
}
