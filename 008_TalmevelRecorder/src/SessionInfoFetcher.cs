/*
 * Fetches server session details for a caller-supplied set of IDs on the uploaded-session
 * interval, returning them through the base class's FetchComplete.
 */
using Talmevel.Recorder.Properties;
using System;
using Talmevel.Recorder.RecorderService;

namespace Talmevel.Recorder
{
    public class SessionInfoFetcher : AsyncFetcher<SimpleSession[]>
    {
        public delegate Guid[] GetSessionIDsDelegate();

        private GetSessionIDsDelegate m_getIds;

        public SessionInfoFetcher(GetSessionIDsDelegate del)
        {
            m_getIds = del;
            this.Interval = Settings.Default.UploadedSessionUpdateInterval;
        }

        protected override void FetchCore()
        {
            // The ID delegate runs on each fetch, so the set can change between ticks.
            App.Instance.LoginManager.CourseCastClient.GetSessionsAsync(m_getIds(), new UniqueAsyncDelegate(this.FetchComplete));
        }
    }
}
