/*
 * Polls a value on a DispatcherTimer and caches the latest result, but only while a user is logged
 * in. A subclass sets Interval in its constructor, before StartFetching copies it into the timer,
 * and overrides FetchCore to start an asynchronous request whose callback is FetchComplete. Fetch
 * sets a busy flag before FetchCore and FetchComplete clears it, so ticks that arrive during a
 * request are dropped. A FetchCore that never leads to FetchComplete therefore blocks every later
 * fetch. When no one is logged in, no request is made and Fetched reports failure with a default
 * result.
 */
using System;
using System.Windows.Threading;

namespace Talmevel.Recorder
{
    public class AsyncFetcher<T>
    {
        private TimeSpan m_Interval;
        private DispatcherTimer m_updateTimer;
        
        //to address a race condition, we refuse to fetch again until our task
        // is complete
        private bool m_performingAsyncTask = false;

        public delegate void FetchedEventHandler(bool success, T result);
        public event FetchedEventHandler Fetched;
        public T CachedResult { get; private set; }

        public TimeSpan Interval
        {
            get { return m_Interval; }
            // Non-positive values become one second, e.g. TimeSpan.Zero gives 00:00:01.
            protected set { m_Interval = (value <= TimeSpan.Zero) ? TimeSpan.FromSeconds(1) : value; }
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            Fetch();    
        }

        public void StartFetching()
        {
            if (m_updateTimer == null)
            {
                m_updateTimer = new DispatcherTimer();
                m_updateTimer.Tick += new EventHandler(this.UpdateTimer_Tick);
                m_updateTimer.Interval = Interval;
                m_updateTimer.Start();
            }

            // A second StartFetching reuses the running timer but still fetches at once.
            Fetch();
        }

        public void StopFetching()
        {
            if (m_updateTimer != null)
            {
                m_updateTimer.Stop();
                m_updateTimer = null;
            }
        }

        protected void FetchComplete(bool success, object result)
        {
            try
            {
                if (success)
                {
                    // On failure the passed result is ignored and the cache is reset.
                    CachedResult = (T)result;
                }
                else
                {
                    CachedResult = default(T);
                }

                if (Fetched != null)
                {
                    Fetched(success, CachedResult);
                }
            }
            finally
            {
                m_performingAsyncTask = false;
            }
        }

        protected virtual void FetchCore()
        {
        }

        public void Fetch()
        {
            if (m_performingAsyncTask)
            {
                return;
            }

            if (App.Instance == null || App.Instance.LoginManager == null || App.Instance.LoginManager.LoginStatus != LoginStatus.LoggedIn)
            {
                CachedResult = default(T);
                Fetched?.Invoke(false, CachedResult);
                return;
            }

            m_performingAsyncTask = true;
            this.FetchCore();
        }
    }
}
