/*
 * Toast content that binds a custom notification and closes itself when clicked; clicking the
 * toast body also restores the window passed to the constructor to its normal state, while
 * clicking the close element only closes the toast.
 */
using Talmevel.RecorderShared.Notifications;
using ToastNotifications.Core;
using System.Windows;

namespace Talmevel.RecorderShared.Notifications
{
    public partial class CustomDisplayPart : NotificationDisplayPart
    {
        private Window mainWindow;
        public CustomDisplayPart(CustomToastNotification customNotification, Window cur)
        {
            InitializeComponent();
            Bind(customNotification);
            this.mainWindow = cur;
            ToastNotification.MouseLeftButtonDown += ShowRecorderWindow;
            CloseToastNotification.MouseLeftButtonDown += CloseToastNotifications;
        }

        private void ShowRecorderWindow(object sender, RoutedEventArgs e)
        {
            // Setting Normal brings the window back from minimized or maximized before the toast
            // is dismissed.
            this.mainWindow.WindowState = WindowState.Normal;
            OnClose();
        }
        private void CloseToastNotifications(object sender, RoutedEventArgs e) {
            OnClose();
        }
    }
}
