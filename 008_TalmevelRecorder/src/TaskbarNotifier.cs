using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Talmevel.Recorder
{
    /// <summary>
    /// A small window that pops up above the taskbar's corner of the screen with a message (a viewer's question
    /// during a recording), closes by itself after a few seconds, and brings the recorder's window forward when
    /// clicked.
    /// </summary>
    public class TaskbarNotifier
    {
        private static readonly TimeSpan DisplayTime = TimeSpan.FromSeconds(6);

        public string Message { get; set; }

        /// <summary>
        /// The window brought forward when the message is clicked.
        /// </summary>
        public Window AppWindow { get; set; }

        public void ShowMessage()
        {
            var popup = new Window
            {
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                ShowActivated = false,
                Width = 320,
                SizeToContent = SizeToContent.Height,
                Title = AppWindow?.Title ?? string.Empty,
                Content = new TextBlock { Text = Message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(12) },
            };

            popup.Loaded += (s, e) =>
            {
                Rect workArea = SystemParameters.WorkArea;
                popup.Left = workArea.Right - popup.ActualWidth - 8;
                popup.Top = workArea.Bottom - popup.ActualHeight - 8;
            };
            popup.MouseLeftButtonUp += (s, e) =>
            {
                popup.Close();
                if (AppWindow != null)
                {
                    if (AppWindow.WindowState == WindowState.Minimized)
                    {
                        AppWindow.WindowState = WindowState.Normal;
                    }
                    AppWindow.Activate();
                }
            };

            var timer = new DispatcherTimer { Interval = DisplayTime };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                popup.Close();
            };

            popup.Show();
            timer.Start();
        }
    }
}
