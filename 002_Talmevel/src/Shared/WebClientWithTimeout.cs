namespace Talmevel.Shared
{
    using System;
    using System.Net;

    /// <summary>
    /// Wrapper for WebClient that adds a configurable timeout option
    /// </summary>
    public class WebClientWithTimeout : WebClient
    {
        private readonly TimeSpan timeout;

        /// <summary>
        /// Initializes an instance of WebClientWithTimeout
        /// </summary>
        /// <param name="timeout">The configured timeout</param>
        public WebClientWithTimeout(TimeSpan timeout)
        {
            this.timeout = timeout;
        }

        /// <summary>
        /// Gets a new web request
        /// </summary>
        /// <param name="address">The requested address</param>
        /// <returns>The web request</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // WebRequest.Timeout is in whole milliseconds. The cast truncates, and spans beyond
            // int.MaxValue ms (about 24.8 days) do not fit. For HTTP it does not limit
            // asynchronous calls.
            request.Timeout = (int)this.timeout.TotalMilliseconds;
            return request;
        }
    }
}
