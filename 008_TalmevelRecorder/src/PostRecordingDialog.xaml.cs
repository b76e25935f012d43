using System;
using System.Linq;
using System.Windows;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Shown when a recording ends: tells whether it completed or was interrupted (ErrorMessage), names its session
    /// and folder, and lets the user finish (DialogResult true: on to the uploads), delete it or resume it (false,
    /// with DeleteSelected or ResumeSelected).
    /// </summary>
    public partial class PostRecordingDialog : Window
    {
        public PostRecordingDialog()
        {
            this.Owner = App.Instance.MainWindow;
            InitializeComponent();
            this.Loaded += (s, e) => ShowRecording();
        }

        /// <summary>
        /// The same dialog again, for the same recording (after the user did not confirm a delete).
        /// </summary>
        public PostRecordingDialog(PostRecordingDialog dialog)
            : this()
        {
            this.RecordingInfo = dialog.RecordingInfo;
            this.ErrorMessage = dialog.ErrorMessage;
        }

        public RecordingInfoExt RecordingInfo { get; set; }

        /// <summary>
        /// Why the recording was interrupted; null when it completed.
        /// </summary>
        public string ErrorMessage { get; set; }

        public bool DeleteSelected { get; private set; }

        public bool ResumeSelected { get; private set; }

        private void ShowRecording()
        {
            bool interrupted = !string.IsNullOrEmpty(this.ErrorMessage);
            bool offline = this.RecordingInfo == null || this.RecordingInfo.SessionGroupID == Guid.Empty;
            bool webcast = this.RecordingInfo != null && this.RecordingInfo.Streams.Any(s => s.IsBroadcast);

            if (webcast)
            {
                this.HeadingText.Text = interrupted ? Properties.Resources.PostRecordingDialog_WebcastInterrupted : Properties.Resources.PostRecordingDialog_WebcastComplete;
            }
            else if (offline)
            {
                this.HeadingText.Text = interrupted ? Properties.Resources.PostRecordingDialog_OfflineInterrupted : Properties.Resources.PostRecordingDialog_OfflineSuccessful;
            }
            else
            {
                this.HeadingText.Text = interrupted ? Properties.Resources.PostRecordingDialog_RecordingInterrupted : Properties.Resources.PostRecordingDialog_RecordingSuccessful;
            }

            this.ErrorText.Text = this.ErrorMessage ?? string.Empty;
            this.ErrorText.Visibility = interrupted ? Visibility.Visible : Visibility.Collapsed;
            this.SessionNameText.Text = this.RecordingInfo?.SessionLabel ?? string.Empty;
            this.FolderNameText.Text = this.RecordingInfo?.SessionGroupLabel ?? string.Empty;
            this.UploadText.Text = offline ? Properties.Resources.PostRecordingDialog_OfflineMessage : Properties.Resources.PostRecordingDialog_AutomaticUpload;
            this.DoneButton.Content = offline ? Properties.Resources.PostRecordingDialog_DoneButton : Properties.Resources.PostRecordingDialog_UploadButton;
        }

        private void DoneButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            this.DeleteSelected = true;
            this.DialogResult = false;
        }

        private void ResumeButton_Click(object sender, RoutedEventArgs e)
        {
            this.ResumeSelected = true;
            this.DialogResult = false;
        }
    }
}
