using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Talmevel.Recorder.Properties;
using SysIcon = System.Drawing.Icon;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for CommandDialog.xaml
    /// </summary>
    public partial class CommandDialog : Window
    {
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;
        private const uint WM_SETICON = 0x0080;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);

        [DllImport("user32.dll")]
        private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter,
                                            int x, int y, int width, int height, uint flags);

        /// <summary>
        /// Values are the Win32 MB_ICON* flag values; GetIcon maps each to the matching SystemIcons
        /// entry.
        /// </summary>
        public enum CommandDialogImage
        {
            None = 0,
            Error = 16,
            Question = 32,
            Warning = 48,
            Information = 64
        }

        public List<String> CommandStrings
        {
            get { return (List<String>)this.GetValue(CommandStringsProperty); }
            set { this.SetValue(CommandStringsProperty, value); }
        }
        public static readonly DependencyProperty CommandStringsProperty =
            DependencyProperty.Register("CommandStrings", typeof(List<String>), typeof(CommandDialog));

        public String Message
        {
            get { return (String)this.GetValue(MessageProperty); }
            set { this.SetValue(MessageProperty, value); }
        }
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(String), typeof(CommandDialog));

        private Dictionary<String, int> m_dictionary;
        private bool m_areButtonsLoaded = false;
        private bool asynchronousShow = false;

        /// <summary>
        /// We want to enforce the possibility of no auto close timeout
        /// So make an event handle to signal close instead of waiting
        /// on a timeout
        /// </summary>
        private System.Threading.EventWaitHandle m_pCloseHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.AutoReset);

        /// <summary>
        /// Cosntructor of the Command Dialog
        /// </summary>
        public CommandDialog()
        {
            // The owner is set before the window is shown so WindowStartupLocation="CenterOwner"
            // centres it over the main window.
            this.Owner = App.Instance.MainWindow;
            InitializeComponent();
            this.DataContext = this;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                // Disable hardware rendering for this HwndSource,
                // if it is not already (should not be a possibility, but no harm).
                source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
            base.OnSourceInitialized(e);

            // Adding WS_EX_DLGMODALFRAME gives the window a dialog frame without a caption icon;
            // SWP_FRAMECHANGED is required for Windows to redraw the frame with the changed style,
            // and the other flags keep position, size and z-order untouched.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            int exStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            SetWindowLong(hwnd, GWL_EXSTYLE, exStyle | WS_EX_DLGMODALFRAME);
            SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0,
                SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);

            // The closer is started only once the window has a handle, so its later Close always
            // targets a live window. A zero or negative timeout starts no worker and the dialog
            // stays until a button is pressed.
            if (AutoCloseTimeout > TimeSpan.Zero)
            {
                CloseAsync fnClose = new CloseAsync(this.Close);
                new CommandDialogCloserAsync(this.CommandDialogCloser).BeginInvoke(fnClose, null, null);
            }
        }

        public static System.Drawing.Icon GetIcon(CommandDialogImage image)
        {
            switch (image)
            {
                case CommandDialogImage.None:
                    return null;
                case CommandDialogImage.Error:
                    return SystemIcons.Error;
                case CommandDialogImage.Information:
                    return SystemIcons.Information;
                case CommandDialogImage.Question:
                    return SystemIcons.Question;
                case CommandDialogImage.Warning:
                    return SystemIcons.Warning;
                default:
                    return null;
            }
        }

        public static bool ShowDeleteDialog()
        {
            Dictionary<String, int> commands = new Dictionary<string, int>{
                {Talmevel.Recorder.Properties.Resources.ManageRecordings_Delete, 1},
                {Talmevel.Recorder.Properties.Resources.ManageRecordings_Cancel, 2}
            };

            // True only when the user picks Delete (1); Cancel, or closing the window, yields 2 or
            // 0 and counts as not confirmed.
            return CommandDialog.Show(Talmevel.Recorder.Properties.Resources.ManageRecordings_ConfirmDelete, Talmevel.Recorder.Properties.Resources.ManageRecordings_RecordingNotUploaded, commands, CommandDialog.CommandDialogImage.Question) == 1;
        }

        /// <summary>
        /// Shows a command dialog without an icon and waits for the user's choice.
        /// </summary>
        /// <param name="title">
        /// The title of the dialog
        /// </param>
        /// <param name="message">
        /// The warning message to display in the dialog
        /// </param>
        /// <param name="commands">
        /// Commands to be executed
        /// </param>
        /// <returns></returns>
        public static int Show(string title, string message, Dictionary<String, int> commands)
        {
            return CommandDialog.Show(title, message, commands, CommandDialog.CommandDialogImage.None, TimeSpan.Zero, false);
        }

        public static int Show(string title, string message, Dictionary<String, int> commands, CommandDialog.CommandDialogImage image)
        {
            return CommandDialog.Show(title, message, commands, image, TimeSpan.Zero, false);
        }

        public static int Show(string title, string message, Dictionary<String, int> commands, CommandDialog.CommandDialogImage image, TimeSpan tsAutoCloseTimeout)
        {
            return CommandDialog.Show(title, message, commands, image, tsAutoCloseTimeout, false);
        }
        /// <summary>
        /// The general method for showing command dialogs in recorder
        /// </summary>
        /// <param name="title">The title of the window, note this title hints at where the window is raised, or which functionality raises it, not the message inside</param>
        /// <param name="message">The message, appears in line with your system icon, such as warning, information etc </param>
        /// <param name="commands">A list of actions the user can perform with associated priority number </param>
        /// <param name="image">The icon that helps catch attention or signifiy the type of message, notification, warning, error etc</param>
        /// <param name="tsAutoCloseTimeout">The amount of time before this window gets closed. Pass TimeSpan.Zero if auto close is not wanted</param>
        /// <param name="async">If true the dialog does not block the flow of the current thread. If false this will return when the user has resolved this dialog. Make sure this is true if the thread is a UI thread.</param>
        /// <returns>Returns 0 if the window is processing the action asynchronously (async = true). Other wise returns the priority number of the action the user performed</returns>
        public static int Show(string title, string message, Dictionary<String, int> commands, CommandDialog.CommandDialogImage image, TimeSpan tsAutoCloseTimeout, bool async)
        {
            CommandDialog dialog = new CommandDialog();
            dialog.AutoCloseTimeout = tsAutoCloseTimeout;

            if (image != CommandDialogImage.None)
            {
                try
                {
                    SysIcon icon = GetIcon(image);
                    if (icon != null)
                    {
                        BitmapSource source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle,
                            new Int32Rect(0, 0, icon.Width, icon.Height),
                            BitmapSizeOptions.FromEmptyOptions());
                        // The bitmap is created from the icon handle before the icon is disposed,
                        // so the image does not depend on the handle afterwards.
                        icon.Dispose();
                        dialog.m_icon.Source = source;
                    }
                    else
                    {
                        // The Image reserves 32x32 plus margin in the layout, so it is collapsed
                        // when there is no icon.
                        dialog.m_icon.Visibility = Visibility.Collapsed;
                    }
                }
                catch (Exception)
                {
                }
            }
            dialog.Message = message;
            dialog.Commands = commands;

            dialog.Title = title;

            if (async)
            {
                dialog.asynchronousShow = true;
                // Non-blocking show returns 0 immediately; the chosen command is available
                // afterwards only through ExecutedCommand on the dialog instance, which this
                // method does not return.
                dialog.Show();
                return 0;
            }
            else
            {
                dialog.ShowDialog();         // wait for result
                // Returns 0 when the window is closed without a button, since ExecutedCommand is
                // never set in that case; callers should keep their command numbers non-zero to
                // tell the two apart.
                return dialog.ExecutedCommand;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            String context = (sender as Button).DataContext as String;
            // The button's DataContext is its command string (the ItemsControl item), so it
            // indexes straight into the command map; duplicate labels cannot occur because the map
            // keys are unique.
            this.ExecutedCommand = m_dictionary[context];
            if (!asynchronousShow)
            {
                // DialogResult may only be set on a window shown with ShowDialog; setting it
                // closes that window, so for the modal case the close below is reached after the
                // window is already closing.
                this.DialogResult = true;
            }

            /// If auto timeout is turned on our event handle is used to signal close
            if (AutoCloseTimeout > TimeSpan.Zero)
            {
                m_pCloseHandle.Set();
            }
            else // If no timeout is on just close the window
            {
                this.Close();
            }
        }

        public int ExecutedCommand { get; set; }
        public Dictionary<String, int> Commands
        {
            get
            {
                return m_dictionary;
            }
            set
            {
                m_dictionary = value;
                // Button order follows the dictionary key enumeration order; a null dictionary
                // throws here.
                CommandStrings = new List<String>(m_dictionary.Keys);
            }
        }

        /// <summary>
        /// Handles the loading of our buttons, allows us to default buttons to open
        /// when enter is pressed.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first button to load becomes the default, so Enter triggers the first
            // command in the list.
            if (!m_areButtonsLoaded)
            {
                (sender as Button).IsDefault = true;
                m_areButtonsLoaded = true;
            }
        }

        /// <summary>
        /// Auto close timeout - properties to enable auto timeouts. Will be time.Zero by default, which turns off the auto timeout.
        /// </summary>
        private TimeSpan AutoCloseTimeout { get; set; }

        public delegate void CloseAsync();
        /// <summary>
        /// Used to close the window if our auto pop up timer gets to zero
        /// </summary>
        public delegate void CommandDialogCloserAsync(CloseAsync fnClose);
        public void CommandDialogCloser(CloseAsync fnClose)
        {
            // Returns early when m_pCloseHandle is set by Button_Click; otherwise blocks this
            // worker thread for the full AutoCloseTimeout.
            m_pCloseHandle.WaitOne(AutoCloseTimeout);

            // Close must run on the UI thread, so it is posted back through the dispatcher; this
            // runs either when the timeout expires or when a button click sets the handle, so a
            // clicked dialog closes at once instead of waiting out the timeout.
            this.Dispatcher.BeginInvoke(fnClose, null);
        }
    }
}
