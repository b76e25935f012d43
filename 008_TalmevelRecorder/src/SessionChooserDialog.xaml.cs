/*
 * Runs a modal window that combines a folder picker and a session picker, and ends with
 * DialogResult true once a session is chosen. The window is its own DataContext, so its XAML
 * bindings read RecordingInfo and ValidSelection. ValidSelection is computed on each read. Its
 * change notification fires whenever the RecordingInfoExt reports any property change or the
 * session picker's text changes. The RecordingInfo setter moves that subscription to each newly
 * assigned object.
 */
using System;
using System.ComponentModel;
using System.Windows;

using Talmevel.LoggerLib;
using Talmevel.Log.Application;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Plain data holder; TimeString is a separate display string and is not derived from
    /// CreationTime here.
    /// </summary>
    public class Question
    {
        public string TimeString { get; set; }
        public string User { get; set; }
        public string QuestionText { get; set; }

        public DateTime CreationTime { get; set; }
    }

    /// <summary>
    /// Interaction logic for SessionChooserDialog.xaml
    /// </summary>
    public partial class SessionChooserDialog : System.Windows.Window, INotifyPropertyChanged
    {
        #region PropertyNotification
        /// <summary>
        /// PropertyChanged event, called when the value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Members

        /// <summary>
        /// Created up front so the constructor can subscribe to it before any caller assigns
        /// RecordingInfo; the setter unsubscribes from this instance when it is replaced.
        /// </summary>
        private RecordingInfoExt recordingInfo = new RecordingInfoExt();

        #endregion

        #region Properties
        /// <summary>
        /// Gets/sets the recording info being used to send this recording to the server.
        /// </summary>
        public RecordingInfoExt RecordingInfo { 
            get { return recordingInfo; } 
            set {
                if (recordingInfo != value)
                {
                    if (recordingInfo != null)
                    {
                        recordingInfo.PropertyChanged -= new PropertyChangedEventHandler(this.OnRecordingInfoChanged);
                    }

                    recordingInfo = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("RecordingInfo"));
                    }
                    if(recordingInfo != null)
                    {
                        recordingInfo.PropertyChanged += new PropertyChangedEventHandler(this.OnRecordingInfoChanged);
                    }
                }
            }
        }
            
        public bool ValidSelection
        {
            get
            {
                // Valid if the user either a) selects a valid session or b) supplies a new session label for an existing session group
                bool validSession = RecordingInfo.SessionID != Guid.Empty || !string.IsNullOrEmpty(SessionPicker.TextBoxElement.Text);
                return (RecordingInfo.SessionGroupID != Guid.Empty) && validSession;
            }
        }
    
        #endregion
    
        #region Constructors
        /// <summary>
        /// Creates a new SessionChooserDialog
        /// </summary>
        public SessionChooserDialog()
        {
            // Any exception during setup is logged and swallowed, so the constructor still returns
            // even if some of the wiring below did not run.
            try
            {
                this.Owner = App.Instance.MainWindow;
                InitializeComponent();
                DataContext = this;

                this.FolderPicker.OfflineRecordingButton.Visibility = Visibility.Hidden;

                // Registering with this dialog makes the session picker re-anchor its popup when
                // the dialog moves and close it when the dialog deactivates, on top of the main
                // window it registers with in its own constructor.
                this.FolderPicker.RegisterListenersWithParentWindow(this);
                this.SessionPicker.RegisterListenersWithParentWindow(this);
                this.SessionPicker.JoinButtonTextBlock.Text = Properties.Resources.SessionChooserDialog_AddToSession;
                this.Title = Properties.Resources.ManageRecordings_Button_Upload;

                this.recordingInfo.PropertyChanged += new PropertyChangedEventHandler(OnRecordingInfoChanged);
                this.SessionPicker.TextBoxElement.TextChanged += new System.Windows.Controls.TextChangedEventHandler(OnSessionLabelChanged);
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_CreatingSessionChooserDialog, ex);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The text box content is one of ValidSelection's inputs, so each edit asks bindings to
        /// re-read it.
        /// </summary>
        public void OnSessionLabelChanged(object sender, System.Windows.Controls.TextChangedEventArgs textChanged)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ValidSelection"));
            }
        }
        
        /// <summary>
        /// Any property change, not only SessionID or SessionGroupID, triggers a re-read of
        /// ValidSelection.
        /// </summary>
        public void OnRecordingInfoChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ValidSelection"));
            }
        }

        public void OnSessionChosen(object sender, RoutedEventArgs e)
        {
            // This is the value a ShowDialog caller receives; setting DialogResult throws
            // InvalidOperationException if the window was not opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The HwndSource only exists once the native window has been created, so the
            // software-only render mode is set here rather than in the constructor.
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                source.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            }
            base.OnSourceInitialized(e);
        }
        #endregion
    }
}
