/*
 * Polls the server for session groups on the session update interval, handing each reply to the
 * base class's FetchComplete to cache and announce.
 */
using Talmevel.Recorder.Properties;

namespace Talmevel.Recorder
{
    public class UnstartedSessionFetcher : AsyncFetcher<Talmevel.Recorder.RecorderService.SimpleSessionGroup[]>
    {
        public UnstartedSessionFetcher()
        {
            this.Interval = Settings.Default.SessionUpdateInterval;
        }

        protected override void FetchCore()
        {
            App.Instance.LoginManager.CourseCastClient.GetSessionGroupsAsync(new UniqueAsyncDelegate(this.FetchComplete));
        }
    }
}
