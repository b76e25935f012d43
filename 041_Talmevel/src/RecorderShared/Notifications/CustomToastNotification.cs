/*
 * Toast model for the ToastNotifications library that holds a title and message for its display
 * part to bind to. Changing either one raises PropertyChanged, so a shown toast updates in place.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ToastNotifications.Core;

namespace Talmevel.RecorderShared.Notifications
{
    public class CustomToastNotification : NotificationBase, INotifyPropertyChanged
    {
        private CustomDisplayPart displayPart;

        public override NotificationDisplayPart DisplayPart
        {
            // Built the first time it is read and then reused, so every read returns the same
            // display part bound to this toast and the window given to the constructor.
            get { return displayPart ?? (displayPart = new CustomDisplayPart(this, mainWindow)); }
        }

        private Window mainWindow;

        private string title;

        private string message;

        public CustomToastNotification(string message, Window currentWindow, string title)
        {
            // Uses the setters, which raise PropertyChanged, but no one can be subscribed yet, so
            // the handler check skips the call.
            Title = title;
            Message = message;
            mainWindow = currentWindow;
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate first means a subscriber removed after the null check cannot
            // make the call fail.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
