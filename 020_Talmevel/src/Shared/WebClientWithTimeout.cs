using System;
using System.Net;

namespace Talmevel.Shared
{
    /// <summary>
    /// Decorated WebClient object with a timeout property
    /// </summary>
    public class WebClientWithTimeout : WebClient
    {
        /// <summary>
        /// Web request timeout
        /// </summary>
        private TimeSpan timeout;

        /// <summary>
        /// To store the login cookie in before issuing the web request
        /// </summary>
        private Cookie authLoginCookie;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="timeout">The request timeout</param>
        public WebClientWithTimeout(TimeSpan timeout, Cookie authLoginCookie)
        {
            this.timeout = timeout;
            this.authLoginCookie = authLoginCookie;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            // Override the WebClient.GetWebRequest ie used to create a
            // web request to an HTTP URL and set/bypass the System.Net.WebRequest.Timeout property and add the login cookie.
            WebRequest request = base.GetWebRequest(address);

            // The span must stay below int.MaxValue milliseconds, about 24.8 days, to fit the int
            // Timeout. For example, 30 seconds becomes 30000.
            request.Timeout = (int)timeout.TotalMilliseconds;
            if (authLoginCookie != null)
            {
                HttpWebRequest httpRequest = request as HttpWebRequest;
                if (httpRequest != null)
                {
                    // A new container per request means only the login cookie is sent, and
                    // response cookies are not kept between requests. Non-HTTP requests get the
                    // timeout only.
                    httpRequest.CookieContainer = new CookieContainer();
                    httpRequest.CookieContainer.Add(authLoginCookie);
                }
            }

            return request;
        }
    }
}
