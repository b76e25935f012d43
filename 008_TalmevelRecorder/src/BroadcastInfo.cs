/*
 * Holds the live state of a session broadcast for data binding: the viewing and share URLs, a
 * formatted viewer count and the list of audience questions. SetupBroadcast must come first, since
 * it stores the recording info whose session ID each poll uses. BeginBroadcastTimers then starts a
 * SafeTimer that calls QuestionsUpdate_Tick at the configured interval until EndBroadcastTimers
 * disposes it. Each tick asks the server for data newer than the last question held. It then
 * appends the new questions and sets the viewer count on the UI thread, raising PropertyChanged
 * and QuestionsUpdated for listeners.
 */
using Talmevel.Common.SafeTimer;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.Shared.Helpers;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    public class BroadcastInfo : INotifyPropertyChanged
    {
        private int _broadcastViewerCount;
        private string m_broadcastURL;
        private string m_broadcastShareURL;
        private RecordingInfoExt m_recordingInfo;
        private SafeTimer m_questionsUpdateTimer;
        /// <summary>
        /// Each of these flags limits one kind of failure to a single log entry. The SOAP flag is
        /// cleared by the next successful call, while the web flag stays set for the life of the
        /// object.
        /// </summary>
        private bool m_getBroadcastDataFailureLogged;
        private bool m_webExceptionLogged;

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<int, string, string> QuestionsUpdated;

        /// <summary>
        /// Resolved through App.Instance on every use, so each poll goes through the login
        /// manager's current client.
        /// </summary>
        private RecorderService.Recorder RecorderService => App.Instance.LoginManager.CourseCastClient;

        public string BroadcastURL
        {
            get
            {
                return m_broadcastURL;
            }

            private set
            {
                if (value != m_broadcastURL)
                {
                    m_broadcastURL = value;
                    FirePropertyChanged(BroadcastURLPropertyName);
                }
            }
        }
        public string BroadcastShareURL
        {
            get
            {
                return m_broadcastShareURL;
            }

            private set
            {
                if (value != m_broadcastShareURL)
                {
                    m_broadcastShareURL = value;
                    FirePropertyChanged(BroadcastShareURLPropertyName);
                }
            }
        }

        /// <summary>
        /// Derived from the private count; the count setter raises PropertyChanged under this
        /// property's name so that bound text refreshes.
        /// </summary>
        public string BroadcastViewerCountContent
        {
            get
            {
                return string.Format(Resources.BroadcastViewerCountFormat, BroadcastViewerCount);
            }
        }

        private int BroadcastViewerCount
        {
            get
            {
                return _broadcastViewerCount;
            }
            set
            {
                if (_broadcastViewerCount != value)
                {
                    _broadcastViewerCount = value;
                    FirePropertyChanged(BroadcastViewerCountContentPropertyName);
                }
            }
        }

        public ObservableCollection<Question> Questions { get; private set; }

        public BroadcastInfo()
        {
            Questions = new ObservableCollection<Question>();
        }

        public void SetupBroadcast(SimpleSession session, RecordingInfoExt recordingInfo)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (recordingInfo == null)
            {
                throw new ArgumentNullException("recordingInfo");
            }

            this.m_recordingInfo = recordingInfo;
            // Only the first delivery is used; with no deliveries the URLs keep whatever they held
            // before.
            if (session.deliveries != null && session.deliveries.Length > 0)
            {
                this.BroadcastURL = session.deliveries[0].Url;
                this.BroadcastShareURL = session.deliveries[0].ShareUrl;
            }
            // Resetting to 0 raises a change only if the count was non-zero.
            this.BroadcastViewerCount = 0;
        }

        public void BeginBroadcastTimers()
        {
            m_questionsUpdateTimer = new SafeTimer(QuestionsUpdate_Tick, Settings.Default.QuestionsUpdateInterval);
        }

        public void EndBroadcastTimers()
        {
            if (m_questionsUpdateTimer != null)
            {
                m_questionsUpdateTimer.Dispose();
                m_questionsUpdateTimer = null;
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void QuestionsUpdate_Tick()
        {
            try
            {
                // get the time to fetch questions
                DateTime lastQuestionTime = DateTime.MinValue;
                // An empty list polls from DateTime.MinValue, so the first tick asks for every
                // question; after that, the newest held question's CreationTime is the lower
                // bound.
                if (Questions.Count() > 0)
                {
                    lastQuestionTime = Questions.Last().CreationTime;
                }

                string firstUser = String.Empty;
                string notificationText = String.Empty;
                // if question is retrieved, add to list
                RecorderBroadcastData qData = null;
                try
                {
                    // A SoapException leaves qData null, so the tick ends without touching the UI;
                    // other exceptions from this call, such as WebException, go to the outer
                    // handlers.
                    qData = RecorderService.GetBroadcastData(m_recordingInfo.SessionID, lastQuestionTime);
                    m_getBroadcastDataFailureLogged = false;
                }
                catch (SoapException ex)
                {
                    if (!m_getBroadcastDataFailureLogged)
                    {
                        Logger.Log(EventDefinition.BroadcastInfo_GetBroadcastData_SoapException, ex, m_recordingInfo.SessionID);
                        m_getBroadcastDataFailureLogged = true;
                    }
                }

                if (qData != null)
                {
                    // The collection and the viewer count are changed through PerformOnUIThread;
                    // firstUser and notificationText are filled inside this delegate before
                    // QuestionsUpdated is raised.
                    Common.PerformOnUIThread(delegate (object args)
                    {
                        if (qData.Questions.Length > 0)
                        {
                            foreach (SimpleTimestamp questionObj in qData.Questions)
                            {
                                DateTime dt = TimeHelpers.UtcSecondsToDateTime(questionObj.Time);
                                Question q = new Question() { QuestionText = questionObj.Data, TimeString = dt.ToLocalTime().ToLongTimeString(), User = questionObj.UserName, CreationTime = questionObj.CreationDateTime };
                                Questions.Add(q);

                                // firstUser and notificationText keep the first question's user
                                // name and text, moving on to later questions only while the value
                                // is still an empty string; e.g. three new questions raise
                                // QuestionsUpdated(3, first user, first text).
                                if (String.Empty == firstUser)
                                {
                                    firstUser = questionObj.UserName;
                                }

                                if (String.Empty == notificationText)
                                {
                                    notificationText = questionObj.Data;
                                }
                            }
                            if (QuestionsUpdated != null) { QuestionsUpdated(qData.Questions.Length, firstUser, notificationText); }
                        }

                        // The viewer count is updated on every successful reply, even one with no
                        // new questions.
                        BroadcastViewerCount = qData.ViewerCount;

                        return null;
                    }, null);
                }
            }
            catch (WebException ex)
            {
                if (!m_webExceptionLogged)
                {
                    Logger.Log(EventDefinition.BroadcastInfo_QuestionsUpdate_WebException, ex);
                    m_webExceptionLogged = true;
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are logged on every tick, not just once.
                Logger.Log(EventDefinition.BroadcastInfo_QuestionsUpdate_Unexpected, ex);
            }
        }

        /// <summary>
        /// These strings must match the property names above, since bindings look properties up by
        /// the name given in PropertyChanged.
        /// </summary>
        public static readonly string BroadcastURLPropertyName = "BroadcastURL";
        public static readonly string BroadcastShareURLPropertyName = "BroadcastShareURL";
        public static readonly string BroadcastViewerCountContentPropertyName = "BroadcastViewerCountContent";
    }
}
