// Stand-in for the ToastNotifications package (not served): the notifier, its configuration (position, lifetime,
// dispatcher, display options) and the notification and display-part base classes the recorder derives from. Each
// notification is shown in a small borderless window stacked from a corner of the primary screen's work area; the
// lifetime supervisor closes it after its time and closes the oldest when more are shown than allowed.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ToastNotifications.Core;
using ToastNotifications.Lifetime;
using ToastNotifications.Position;

namespace ToastNotifications
{
    public class Notifier : IDisposable
    {
        private readonly NotifierConfiguration configuration = new NotifierConfiguration();
        private readonly List<Window> windows = new List<Window>();

        public Notifier(Action<NotifierConfiguration> configureAction)
        {
            configureAction(configuration);
        }

        public void Notify<TNotification>(Func<TNotification> createNotification) where TNotification : NotificationBase
        {
            Dispatcher dispatcher = configuration.Dispatcher ?? Dispatcher.CurrentDispatcher;
            dispatcher.Invoke(() =>
            {
                TNotification notification = createNotification();
                var window = new Window
                {
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    ShowInTaskbar = false,
                    SizeToContent = SizeToContent.Height,
                    Topmost = configuration.DisplayOptions.TopMost,
                    Width = configuration.DisplayOptions.Width,
                    Content = notification.DisplayPart
                };
                notification.Closed += (sender, args) => Close(window);

                windows.Add(window);
                window.Show();
                Arrange();

                var lifetime = configuration.LifetimeSupervisor;
                if (lifetime != null)
                {
                    while (windows.Count > lifetime.MaximumNotificationCount.Count)
                    {
                        Close(windows[0]);
                    }

                    var timer = new DispatcherTimer { Interval = lifetime.NotificationLifetime };
                    timer.Tick += (sender, args) => { timer.Stop(); Close(window); };
                    timer.Start();
                }
            });
        }

        public void Dispose()
        {
            foreach (Window window in windows.ToArray())
            {
                window.Dispatcher.Invoke(() => Close(window));
            }
        }

        private void Close(Window window)
        {
            if (windows.Remove(window))
            {
                window.Close();
                Arrange();
            }
        }

        private void Arrange()
        {
            double offset = 0;
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                Point origin = configuration.PositionProvider?.GetPosition(windows[i].ActualWidth, windows[i].ActualHeight, offset) ?? new Point(0, offset);
                windows[i].Left = origin.X;
                windows[i].Top = origin.Y;
                offset += windows[i].ActualHeight;
            }
        }
    }
}

namespace ToastNotifications.Core
{
    public class NotifierConfiguration
    {
        public IPositionProvider PositionProvider { get; set; }

        public INotificationsLifetimeSupervisor LifetimeSupervisor { get; set; }

        public Dispatcher Dispatcher { get; set; }

        public NotifierDisplayOptions DisplayOptions { get; } = new NotifierDisplayOptions();
    }

    public class NotifierDisplayOptions
    {
        public bool TopMost { get; set; }

        public double Width { get; set; } = 300;
    }

    /// <summary>
    /// A notification: its content (the display part) and the way it is closed.
    /// </summary>
    public abstract class NotificationBase
    {
        public abstract NotificationDisplayPart DisplayPart { get; }

        public event EventHandler Closed;

        public void Close()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The content of a notification's window, bound to the notification.
    /// </summary>
    public class NotificationDisplayPart : UserControl
    {
        protected NotificationBase Notification { get; private set; }

        public void Bind<TNotification>(TNotification notification) where TNotification : NotificationBase
        {
            Notification = notification;
            DataContext = notification;
        }

        protected void OnClose()
        {
            Notification?.Close();
        }
    }
}

namespace ToastNotifications.Position
{
    public enum Corner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
    }

    public interface IPositionProvider
    {
        /// <summary>
        /// Where a notice of the given size goes, after the given height of notices already shown.
        /// </summary>
        Point GetPosition(double width, double height, double stackOffset);
    }

    public class PrimaryScreenPositionProvider : IPositionProvider
    {
        private readonly Corner corner;
        private readonly double offsetX;
        private readonly double offsetY;

        public PrimaryScreenPositionProvider(Corner corner, double offsetX, double offsetY)
        {
            this.corner = corner;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        public Point GetPosition(double width, double height, double stackOffset)
        {
            Rect area = SystemParameters.WorkArea;
            double x = corner == Corner.TopLeft || corner == Corner.BottomLeft ? area.Left + offsetX : area.Right - offsetX - width;
            double y = corner == Corner.TopLeft || corner == Corner.TopRight ? area.Top + offsetY + stackOffset : area.Bottom - offsetY - height - stackOffset;
            return new Point(x, y);
        }
    }
}

namespace ToastNotifications.Lifetime
{
    public interface INotificationsLifetimeSupervisor
    {
        TimeSpan NotificationLifetime { get; }

        MaximumNotificationCount MaximumNotificationCount { get; }
    }

    public class MaximumNotificationCount
    {
        private MaximumNotificationCount(int count)
        {
            Count = count;
        }

        public int Count { get; }

        public static MaximumNotificationCount FromCount(int count)
        {
            return new MaximumNotificationCount(count);
        }
    }

    public class TimeAndCountBasedLifetimeSupervisor : INotificationsLifetimeSupervisor
    {
        public TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime, MaximumNotificationCount maximumNotificationCount)
        {
            NotificationLifetime = notificationLifetime;
            MaximumNotificationCount = maximumNotificationCount;
        }

        public TimeSpan NotificationLifetime { get; }

        public MaximumNotificationCount MaximumNotificationCount { get; }
    }
}
