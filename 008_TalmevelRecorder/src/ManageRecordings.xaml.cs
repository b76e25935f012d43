using Talmevel.Common;
using Talmevel.Log.Application;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.LoggerLib;
using Talmevel.Shared.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Interaction logic for ManageRecordings.xaml
    /// </summary>
    public partial class ManageRecordings : System.Windows.Controls.UserControl
    {
        private DispatcherTimer m_uploadProgressTimer;
        private SessionInfoFetcher m_sessionInfoFetcher;

        public delegate void DeleteStreamsFromServerDelegate(RecordingInfoExt info, bool deleteLocal);

        public ManageRecordings()
        {
            InitializeComponent();
            m_sessionInfoFetcher = new SessionInfoFetcher(GetUploadedSessionIDs);
            m_sessionInfoFetcher.Fetched += OnSessionsFetched;
            
            Loaded += ManageRecordings_Loaded;
            Unloaded += ManageRecordings_Unloaded;
            // Each list is registered with handledEventsToo set to true, because a ListView's own
            // ScrollViewer marks wheel events handled. Without this the outer ScrollViewer would
            // not scroll while the pointer is over a list.
            CompletedRecordingsList.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
            UploadingRecordingsList.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
            OfflineRecordingsList.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
            FaultedRecordingsList.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnMouseWheel), true);
        }

        void ManageRecordings_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty UserID is the offline state. In that state no timer is created and no
            // session fetch starts, so Unloaded has to allow for a null timer.
            if (Properties.Settings.Default.UserID != Guid.Empty)
            {
                // make sure that this timer starts on the main UI thread
                m_uploadProgressTimer = new DispatcherTimer();
                m_uploadProgressTimer.Tick += m_uploadProgress_Elapsed;
                m_uploadProgressTimer.Interval = TimeSpan.FromSeconds(1);
                m_uploadProgressTimer.Start();
                m_sessionInfoFetcher.StartFetching();
                ManageRecordingsButton.Visibility = Visibility.Visible;
                OfflineMessage.Visibility = Visibility.Collapsed;
            }
            else
            {
                ManageRecordingsButton.Visibility = Visibility.Collapsed;
                OfflineMessage.Visibility = Visibility.Visible;
                foreach (RecordingInfoExt info in CompletedRecordingsList.ItemsSource)
                {
                    // Offline, every uploaded recording gets an empty delivery collection, so it
                    // shows no delivery buttons. Null is used elsewhere for a recording whose
                    // session was not found on the server.
                    info.Deliveries = new Collection<object>();
                }
            }
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // e.Delta is positive when the wheel turns away from the user. For example, a delta of
            // 120 at offset 300 moves the view up to offset 180.
            RecordingsScrollViewer.ScrollToVerticalOffset(RecordingsScrollViewer.VerticalOffset - e.Delta);
        }

        private Guid[] GetUploadedSessionIDs()
        {
            List<Guid> sessionIDs = new List<Guid>();
            // ItemsSource is read directly. A null source would throw here, and so would an item
            // that is not a RecordingInfoExt.
            foreach (RecordingInfoExt info in CompletedRecordingsList.ItemsSource)
            {
                // Recordings that were never tied to a session are skipped, so the fetcher only
                // asks about real sessions.
                if (info.SessionID != Guid.Empty)
                {
                    sessionIDs.Add(info.SessionID);
                }
            }
            return sessionIDs.ToArray();
        }

        private void OnSessionsFetched(bool success, SimpleSession[] sessions)
        {
            // A failed fetch leaves every recording's deliveries as they were.
            if (success)
            {
                List<SimpleSession> sessionList = new List<SimpleSession>(sessions);
                foreach (RecordingInfoExt info in CompletedRecordingsList.ItemsSource)
                {
                    // The lookup is a linear Find for each recording. With n recordings and m
                    // sessions this costs n×m comparisons.
                    SimpleSession match = sessionList.Find(s => info.SessionID == s.publicID);
                    if (match != null)
                    {
                        // throw out all but one delivery
                        Collection<object> deliveries = new Collection<object>();
                        if (match.deliveries != null && match.deliveries.Any())
                        {
                            // Only the first delivery is kept, even if the server returns several,
                            // so the delivery template shows at most one set of buttons.
                            deliveries.Add(match.deliveries.First());
                        }
                        info.Deliveries = deliveries;

                        // throw out edit url if unpackaged, since we can't edit unpackaged sessions
                        if (!match.isPackaged)
                        {
                            // This loop iterates info.Deliveries, which is the collection just
                            // assigned, so it touches at most the one delivery kept above.
                            foreach (SimpleDeliveryInfo delivery in info.Deliveries)
                            {
                                delivery.EditUrl = null;
                            }
                        }

                        // Update the session name
                        if ( !string.Equals(match.longName, info.SessionLabel) )
                        {
                            info.SessionLabel = match.longName;
                            // Save runs only when the name really changed, so an unchanged label
                            // causes no disk write on each fetch.
                            info.Save();
                        }
                    }
                    else
                    {
                        // A recording whose session is missing from a successful fetch gets null
                        // deliveries, which GetRecordingInfo treats as "no deliveries".
                        info.Deliveries = null;
                    }
                }
                // The column widths are reset after the delivery contents change, so the cells can
                // grow or shrink to fit.
                ListViewLayout.GetListViewLayout(CompletedRecordingsList).ResetWidths();
            }
        }

        void ManageRecordings_Unloaded(object sender, RoutedEventArgs e)
        {
            // StopFetching is always called, but the timer exists only if Loaded ran with a
            // non-empty UserID.
            m_sessionInfoFetcher.StopFetching();
            if (m_uploadProgressTimer != null)
            {
                m_uploadProgressTimer.Stop();
            }
        }

        private void m_uploadProgress_Elapsed(object sender, EventArgs e)
        {
            double uploadPercentage, validatedPercentage;

            if (UploadingRecordingsList != null)
            {
                // This runs once a second on the UI thread. It copies the transfer percentages
                // into bound properties, so the progress bars (0–100) update.
                foreach (RecordingInfoExt info in UploadingRecordingsList.ItemsSource)
                {
                    info.GetTransferPercents(out uploadPercentage, out validatedPercentage);
                    info.TransferPercent = uploadPercentage;
                    info.ValidatedPercent = validatedPercentage;
                }
            }
        }

        /// <summary>
        /// A user has clicked the start/pause button, either to start or pause the upload of a recording.
        /// </summary>
        /// <param name="sender">The object passing the event.  Should be a Button with data context set to a RecordingInfoExt object.</param>
        /// <param name="e">The event arguments.</param>
        private void StartPauseUpload_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            RecordingInfoExt info = button.DataContext as RecordingInfoExt;

            // Statuses other than Uploading and Paused are ignored, so a click in any other state
            // does nothing.
            if (info.UploadStatus == RecordingUploadStatus.Uploading)
            {
                App.Instance.UploadManager.PauseRecording(info);
            }
            else if (info.UploadStatus == RecordingUploadStatus.Paused)
            {
                App.Instance.UploadManager.UploadRecording(info);
            }
        }

        /// <summary>
        /// A user has clicked the delete button and it's time to delete a recording.
        /// </summary>
        /// <param name="sender">The object that raised this event.  Should be a Button with data context set to a RecordingInfoExt object.</param>
        /// <param name="e">The event arguments.</param>
        private void DeleteRecording_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            RecordingInfoExt info = button.DataContext as RecordingInfoExt;

            // confirm that the user wants to delete the recording.
            bool deleteRecording = true;
            // if it's completed, don't confirm they want to delete it.
            if (info.UploadStatus != RecordingUploadStatus.Offline)
            {
                deleteRecording = CommandDialog.ShowDeleteDialog();
            }
            if (deleteRecording)
            {
                // delete the recording from disk.
                if (!App.Instance.UploadManager.RecycleRecording(info))
                {
                    System.Windows.MessageBox.Show(Properties.Resources.ManageRecordings_DeleteFailed, Properties.Resources.ManageRecordings_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            }
        }

        private void CancelUpload_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            RecordingInfoExt info = button.DataContext as RecordingInfoExt;

            // confirm that the user wants to cancel the recording.
            bool deleteRecording = true;
            // Any dialog result other than the Cancel Upload choice, including closing the dialog,
            // keeps the upload running.
            if (CommandDialog.Show(Properties.Resources.ManageRecordings_ConfirmCancel,
                    Properties.Resources.ManageRecordings_CancelUploadMessage,
                    new Dictionary<string, int>() { { Properties.Resources.ManageRecordings_CancelUpload, (int)MessageBoxResult.OK }, { Properties.Resources.ManageRecordings_ContinueUpload, (int)MessageBoxResult.Cancel } },
                    CommandDialog.CommandDialogImage.Question
                    ) != (int)MessageBoxResult.OK)
            {
                deleteRecording = false;
            }
            if (deleteRecording)
            {
                DeleteStreamsFromServerDelegate deleteRecordingsFromServer = DeleteStreamsFromServer;
                // BeginInvoke runs the server deletion on a thread-pool thread, so the possible
                // wait in StopUploads and the network calls do not block the UI. Its exceptions
                // and completion are never observed, because no callback or EndInvoke is supplied.
                deleteRecordingsFromServer.BeginInvoke(info, false, null, null);
            }

        }

        /// <summary>
        /// Deletes streams and event stream targets from the hosting server, and optionally deletes
        /// local files.
        /// </summary>
        /// <param name="info">Represents the session to delete streams for</param>
        /// <param name="deleteLocal">
        /// If true, deletes the local files for the session as well.  This should
        /// generally only be done only if the streams were uploaded and no further action
        /// is required on the local files.
        /// </param>
        public static void DeleteStreamsFromServer(RecordingInfoExt info, bool deleteLocal)
        {
            Logger.LogSafe(EventDefinition.Talmevel_Recorder_ManageRecordings_DeleteStreamsFromServer, info.SessionID, deleteLocal, null);

            // Kill upload threads if canceling upload
            if (RecordingUploadStatus.Uploading == info.UploadStatus)
            {
                // Uploads are stopped before the server streams are deleted, so no upload thread
                // keeps writing to streams that are being removed.
                App.Instance.UploadManager.StopUploads(info, true, Properties.SystemSettings.Default.UploadShutdownLongWaitTime);
            }

            // Server failures are only logged. The local step below still runs, so the recording
            // is always recycled or set offline whatever the server did.
            try
            {
                // Empty collections skip their server call. This avoids sending requests that
                // carry no IDs.
                if (info.Streams.Count > 0)
                {
                    IEnumerable<Guid> streamPublicIDs = info.Streams.Select(stream => stream.PublicID);
                    App.Instance.LoginManager.CourseCastClient.DeleteStreams(streamPublicIDs.ToArray());
                }
                if (info.EventStreams.Count > 0)
                {
                    IEnumerable<Guid> eventTargetPublicIDs = info.EventStreams
                        .SelectMany(eventStream => eventStream.EventTargets)
                        .Select(eventTarget => eventTarget.PublicID);
                    App.Instance.LoginManager.CourseCastClient.DeleteEventTargets(eventTargetPublicIDs.ToArray());
                }
                SimpleSession session = new SimpleSession { publicID = info.SessionID, longName = info.SessionLabel};
                // The session is removed only if nothing else is left in it. The name is sent
                // along with the ID.
                App.Instance.LoginManager.CourseCastClient.DeleteSessionIfEmpty(session);
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.Recorder_DeleteStreamsFromServer_UploadCanceled, e);
            }

            if (deleteLocal)
            {
                App.Instance.UploadManager.RecycleRecording(info);
            }
            else
            {
                // set the recording as offline.
                App.Instance.UploadManager.SetRecordingOffline(info,null);
            }
        }

        /// <summary>
        /// A user has clicked the 'Set Offline' button on the ManageRecordings panel.
        /// It's time to archive the recording so that it can be uploaded at a later date.
        /// </summary>
        /// <param name="sender">The object that raised this event.  Should be a Button with data context set to a RecordingInfoExt object.</param>
        /// <param name="e">The event arguments.</param>
        private void SetOffline_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                RecordingInfoExt info = button.DataContext as RecordingInfoExt;

                bool doOffline = true;

                // If this recording is not complete, confirm with the user that we should really set it offline
                if ( info.UploadStatus != RecordingUploadStatus.Offline )
                {
                    // Show a message box to confirm that we want to stop the upload/recording and set the session offline
                    if (CommandDialog.Show(Properties.Resources.ManageRecordings_SetSessionOffline, 
                        Properties.Resources.ManageRecordings_DialogMessage,
                        new Dictionary<string,int>() { {Properties.Resources.ManageRecordings_SetOffline, (int)MessageBoxResult.OK}, {Properties.Resources.ManageRecordings_Cancel, (int)MessageBoxResult.Cancel } },
                        CommandDialog.CommandDialogImage.Question
                        ) != (int)MessageBoxResult.OK)
                    {
                        doOffline = false;
                    }
                }

                // actually do it (stop upload/recording, and re-index)
                if (doOffline)
                {
                    App.Instance.UploadManager.SetRecordingOffline(info, null);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(string.Format(Properties.Resources.ManageRecordings_UnableToSetOffline, ex.Message), Properties.Resources.ManageRecordings_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

        }

        public static RecordingInfoExt GetRecordingInfo(Guid deliveryId)
        {
            RecordingInfoExt match = null;
            foreach (RecordingInfoExt rec in App.Instance.UploadManager.UploadedRecordings)
            {
                // This returns the first uploaded recording with a delivery of that ID, or null if
                // none has one. Recordings with null deliveries are skipped.
                if (rec.Deliveries != null && rec.Deliveries.Cast<SimpleDeliveryInfo>().Any(d => d.PublicID == deliveryId))
                {
                    match = rec;
                    break;
                }
            }
            return match;
        }

        /// <summary>
        /// Resume a single delivery once its upload has been paused.
        private void ResumeRecording_Click(object sender, RoutedEventArgs e)
        {
            SimpleDeliveryInfo delivery = null;
            RecordingInfoExt info = null;
            try
            {
                // get the recording info out of the databound item
                delivery = (sender as Button).DataContext as SimpleDeliveryInfo;
                info = GetRecordingInfo(delivery.PublicID);
                if (info != null)
                {
                    // oldInfo is filled in but never used after this point.
                    RecordingInfo oldInfo = new RecordingInfo();
                    oldInfo.SessionID = info.SessionID;
                    oldInfo.SessionLabel = info.SessionLabel;
                    oldInfo.SessionGroupID = info.SessionGroupID;
                    oldInfo.SessionGroupLabel = info.SessionGroupLabel;
                    bool contains_broadcast_stream = info.Streams.Any(s => s.IsBroadcast);
                    
                    // The recording's session and its broadcast flag are passed to the login
                    // manager before the tab switches, so the Create Recording tab opens already
                    // set up for this session.
                    App.Instance.LoginManager.FireRecordingInfoSet(info);
                    App.Instance.LoginManager.FireIsBroadcastSet(contains_broadcast_stream, info);
                    
                    ((MainWindow)App.Instance.MainWindow).SetTab(ManagerTab.CreateRecording);
                }
            }
            catch (Exception exc)
            {
                Logger.LogSafe(EventDefinition.Recorder_ManageRecordings_ResumeDelivery_Click_Failed, delivery?.PublicID, info?.SessionID, exc);
            }
        }

        /// <summary>
        /// Resume a single delivery once its upload has been faulted (i.e. when web finalization fails)
        private void RetryRecording_Click(object sender, RoutedEventArgs e)
        {
            RecordingInfoExt info = (sender as Button).DataContext as RecordingInfoExt;

            App.Instance.UploadManager.UploadRecording(info);
            // UploadRecording can leave the status Faulted or Pending. The status is checked
            // afterwards to tell the user which kind of failure occurred.
            if (info.UploadStatus == RecordingUploadStatus.Faulted)
            {
                CommandDialog.Show(Properties.Resources.ManageRecordings_UploadFailed,
                    Properties.Resources.ManageRecordings_RetryError + info.FaultMessage,
                    new Dictionary<string, int>() { { Properties.Resources.MainWindow_Dialog_OK, 0 } },
                    CommandDialog.CommandDialogImage.Error);
            }
            else if (info.UploadStatus == RecordingUploadStatus.Waiting)
            {
                CommandDialog.Show(Properties.Resources.ManageRecordings_UploadFailed,
                    Properties.Resources.ManageRecordings_RetryErrorOffline,
                    new Dictionary<string, int>() { { Properties.Resources.MainWindow_Dialog_OK, 0 } },
                    CommandDialog.CommandDialogImage.Error);
            }

        }

        /// <summary>
        /// Launches the selected recording in file explorer.
        /// </summary>
        private void ShowRecordingFiles_Click(object sender, RoutedEventArgs e)
        {
            RecordingInfoExt info = (sender as Button).DataContext as RecordingInfoExt;

            //Local file explorer will be in the windows folder, which can be identified by looking at the environment variable "WINDIR"
            string windowsFolder = Environment.GetEnvironmentVariable("WINDIR");

            //Open up a new process passing in the path of this recording file.
            new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = windowsFolder + "\\explorer.exe",
                    Arguments = info.RecordingDir
                }
            }.Start();
        }

        /// <summary>
        /// View the delivery using the systems default browser
        /// </summary>
        private void ViewDelivery_Click(object sender, RoutedEventArgs e)
        {
            SimpleDeliveryInfo info = (SimpleDeliveryInfo)((FrameworkElement)sender).DataContext;

            try
            {
                // The delivery URL goes through AuthBounceUrl, so the browser opens it already
                // signed in. Any failure is only logged.
                System.Diagnostics.Process.Start(App.Instance.LoginManager.AuthBounceUrl(info.Url));
            }
            catch
            {
                Logger.Log(EventDefinition.Recorder_ManageRecordings_ViewDelivery_Click_Failed, info.Url);
            }
        }

        /// <summary>
        /// Edit the delivery using the systems default browser
        /// </summary>
        private void EditDelivery_Click(object sender, RoutedEventArgs e)
        {
            SimpleDeliveryInfo info = (SimpleDeliveryInfo)((FrameworkElement)sender).DataContext;

            try
            {
                System.Diagnostics.Process.Start(App.Instance.LoginManager.AuthBounceUrl(info.EditUrl));
            }
            catch
            {
                Logger.Log(EventDefinition.Recorder_ManageRecordings_EditDelivery_Click_Failed, info.EditUrl);
            }
        }

        /// <summary>
        /// A user has clicked the 'Associate Recording' button to add a set of streams to a session.
        /// It's time to open up that dialog for them (after a bit of setup).
        /// </summary>
        /// <param name="sender">The object that raised this event.  Should be a Button with data context set to a RecordingInfoExt object.</param>
        /// <param name="e">The event arguments.</param>
        private void AssociateRecording_Click(object sender, RoutedEventArgs e)
        {
            // Open Session chooser dialog
            SessionChooserDialog dlg = new SessionChooserDialog();
            RecordingInfoExt info = (sender as Button).DataContext as RecordingInfoExt;

            // Prepopulate info for dialog
            dlg.RecordingInfo = new RecordingInfoExt
            {
                SessionGroupID = info.SessionGroupID,
                SessionGroupLabel = info.SessionGroupLabel,
                SessionID = info.SessionID,
                SessionLabel = info.SessionLabel,
                DeliveryID = info.DeliveryID
            };

            bool? dialogResult = dlg.ShowDialog();
            if (dialogResult == true)
            {
                try
                {
                    RecorderService.Recorder recorder = App.Instance.LoginManager.CourseCastClient;

                    // If the dialog doesn't have a session ID, create one and add the delivery to it
                    if (dlg.RecordingInfo.SessionID == Guid.Empty)
                    {
                        SimpleSession newSession = null;
                        // Each server call goes through the generic retry policy, with the request
                        // timeout and a context named after the operation.
                        recorder.GetGenericApiRetryPolicy(recorder.RequestTimeout).Execute(context =>
                            {
                                newSession = recorder.AddSession(dlg.RecordingInfo.SessionGroupID, dlg.RecordingInfo.SessionLabel, false);
                            },
                            RecorderService.Recorder.CreateGenericApiContext(nameof(RecorderService.Recorder.AddSession)));
                        ChkExpect.IsNotNull(newSession, "newSession");
                        ChkExpect.IsNotNullOrEmpty(newSession.deliveries, "deliveries");
                        dlg.RecordingInfo.SessionID = newSession.publicID;
                        dlg.RecordingInfo.DeliveryID = newSession.deliveries[0].PublicID;
                    }
                    else if (!dlg.RecordingInfo.DeliveryID.HasValue)
                    {
                        // The dialog did not have a delivery ID, but we want to add more recordings to the session so retrieve the session delivery to create a manifest
                        SimpleSession[] existingSessions = null;
                        recorder.GetGenericApiRetryPolicy(recorder.RequestTimeout).Execute(context =>
                            {
                                existingSessions = recorder.GetSessions(new[] { dlg.RecordingInfo.SessionID });
                            },
                            RecorderService.Recorder.CreateGenericApiContext(nameof(RecorderService.Recorder.GetSessions)));
                        ChkExpect.IsNotNullOrEmpty(existingSessions, "existingSessions");
                        ChkExpect.IsNotNullOrEmpty(existingSessions[0].deliveries, "deliveries");
                        dlg.RecordingInfo.DeliveryID = existingSessions[0].deliveries[0].PublicID;
                    }
                    
                    // Check for time conflicts between this sessions and what is currently on the server
                    bool haveStartEndTimes = false;
                    DateTime sessionStart = DateTime.MinValue;
                    DateTime sessionEnd = DateTime.MinValue;
                    recorder.GetGenericApiRetryPolicy(recorder.RequestTimeout).Execute(
                        context =>
                        {
                            haveStartEndTimes = recorder.GetSessionEndpoints(dlg.RecordingInfo.SessionID, out sessionStart, out sessionEnd);
                        },
                        RecorderService.Recorder.CreateGenericApiContext(nameof(RecorderService.Recorder.GetSessionEndpoints)));
                    // Convert from UTC to Local since the server told us start/end using universal time
                    sessionStart = sessionStart.ToLocalTime();
                    sessionEnd = sessionEnd.ToLocalTime();

                    if (haveStartEndTimes)
                    {
                        // If time overlaps...
                        if (info.EndTime < sessionStart || info.StartTime > sessionEnd)
                        {
                            // ...ask if we should fix the time so that the recording shows up
                            int selection = CommandDialog.Show(Properties.Resources.SessionChooser_UploadOffline_NoOverlapErrorTitle,
                            string.Format(Properties.Resources.SessionChooser_UploadOffline_NoOverlapErrorMessage, sessionStart.ToString("f")),
                            new Dictionary<string, int>() { { Properties.Resources.ManageRecordings_AdjustTime, 0 }, { Properties.Resources.ManageRecordings_Cancel, 1 } },
                            CommandDialog.CommandDialogImage.Question);
                            // Choice 0 moves the recording's start time to the session start. Any
                            // other choice, including closing the dialog, cancels the association.
                            if (selection == 0)
                            {
                                info.AdjustStartTime(sessionStart);
                            }
                            else
                            {
                                dialogResult = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the setup cancels the association. The message is shown to
                    // the user.
                    dialogResult = false;
                    CommandDialog.Show(Properties.Resources.SessionChooser_UploadOffline_UploadErrorTitle, Properties.Resources.SessionChooser_UploadOffline_UploadErrorMessage + ex.Message, new Dictionary<string, int>() { { Properties.Resources.MainWindow_Dialog_OK, (int)MessageBoxResult.OK } }, CommandDialog.CommandDialogImage.Error);
                }
            }

            if (dialogResult == true)
            {
                // If the info has no UserID when a user associates the recording with their session, we know it's their recording from now on
                if (info.UserID == Guid.Empty)
                {
                    info.UserID = Settings.Default.UserID;
                }

                // Record session information to the association recording's RecordingInfo
                info.SetSession(App.Instance.UploadManager.CurrentServer, dlg.RecordingInfo.SessionGroupID, dlg.RecordingInfo.SessionGroupLabel, dlg.RecordingInfo.SessionID, dlg.RecordingInfo.SessionLabel, dlg.RecordingInfo.DeliveryID);

                // Upload this as a new recording
                info.UploadStatus = RecordingUploadStatus.Uploading;
                info.FinalizeFailureCount = 0;
                info.Save();
                App.Instance.UploadManager.UploadRecording(info);

                // Pending after UploadRecording means the upload could not start, which the
                // offline-retry message reports.
                if (info.UploadStatus == RecordingUploadStatus.Waiting)
                {
                    CommandDialog.Show(Properties.Resources.ManageRecordings_UploadFailed, Properties.Resources.ManageRecordings_RetryErrorOffline, new Dictionary<string, int>() { { Properties.Resources.MainWindow_Dialog_OK, 0 } }, CommandDialog.CommandDialogImage.Error);
                }
            }
        }

        // Link to the List.aspx sessions page
        private void ManageLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = WebHelpers.GetFullServerUrlHttp(Properties.SystemSettings.Default.Server, "Pages/Sessions/List.aspx");
                System.Diagnostics.Process.Start(App.Instance.LoginManager.AuthBounceUrl(url));
            }
            catch
            {
            }
        }
    }
}
