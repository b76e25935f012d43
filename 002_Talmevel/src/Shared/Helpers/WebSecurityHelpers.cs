using System;
using System.Net;
using System.Web;
using System.Linq;

namespace Talmevel.Shared.Helpers
{
    public static class WebSecurityHelpers
    {
        /// <summary>
        /// Checks request csrf tokens to verify that the origin of the request is authentic. 
        /// </summary>
        /// <param name="requestTokenValue">The UrlDecoded value of the Talmevelprotection Post field, if available.</param>
        /// <param name="cookieTokenValue">The CSRF Cookie value, if available.</param>
        /// <param name="currentUserId">The current user requesting the resource.</param>
        /// <param name="isUploadService">Is this service request for the upload service.  Affects token format. </param>
        /// <returns>True if the CSRF values indicate the request is not a forgery.</returns>
        public static bool ValidateCSRFTokenFromRequest(string requestTokenValue, string cookieTokenValue, string authenticationType, Guid? currentUserId, bool isUploadService)
        {
            bool isFormsAuthenticated = false;
            // authenticationType must not be null, and the comparisons are case-sensitive. Forms
            // needs both token values, Bearer, JWT and None pass without tokens, and any other
            // type returns false.
            if (authenticationType.Equals("Forms"))
            {
                if (String.IsNullOrWhiteSpace(cookieTokenValue))
                {
                    isFormsAuthenticated = false;
                }
                else if (!String.IsNullOrWhiteSpace(requestTokenValue))
                {
                    HttpCookie tempCookie = new HttpCookie("csrfToken", cookieTokenValue);
                    try
                    {
                        // Upload service tokens are compared as plain strings. Other tokens are
                        // decrypted and tied to currentUserId, and without a user id the result
                        // stays false.
                        if (isUploadService)
                        {
                            WebHelpers.ValidateCsrfToken(tempCookie, requestTokenValue);
                            isFormsAuthenticated = true;
                        }
                        else
                        {
                            if (currentUserId.HasValue)
                            {
                                isFormsAuthenticated = WebHelpers.ValidateEncryptedCsrfToken(tempCookie, currentUserId.Value, requestTokenValue);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        isFormsAuthenticated = false;
                    }
                }
            }
            else if (authenticationType.Equals("Bearer") || authenticationType.Equals("JWT") || authenticationType.Equals("None"))
            {
                isFormsAuthenticated = true;
            }
            return isFormsAuthenticated;
        }


        /// <summary>
        /// Checks the current context request to see if valid CSRF tokens are passed between client and isn't a forgery request.
        /// If the request can originate in the API, allows for a bypass by checking the Origin and Headers for request data.
        /// </summary>
        /// <param name="currentContext">The context from the active HttpApplications linked to an incoming request.</param>
        /// <param name="userId">The currently logged in user.</param>
        /// <param name="isUploadService">Is the request from the UploadService?  Token formats are differnet for those services.</param>
        /// <returns>True if the request uses a valid CSRF token.</returns>
        public static bool VerifyCSRFTokenFromHttpContext(HttpContext currentContext, Guid? userId, bool isUploadService, string[] allowedOrigins)
        {
            bool verifiedValidToken = false;

            //Ensure Origin is from same domain as site.  No need to use CSRF token if coming from authentic source.
            var originString = !string.IsNullOrWhiteSpace(currentContext.Request.Headers.Get("Origin")) ? currentContext.Request.Headers.Get("Origin") : currentContext.Request.Headers.Get("Referer");
            Uri originUri;
            if (!string.IsNullOrWhiteSpace(originString) && Uri.TryCreate(originString, UriKind.Absolute, out originUri))
            {
                // A matching origin skips the token checks below entirely.
                verifiedValidToken = WebSecurityHelpers.CanOriginSkipCSRF(originUri,HttpContext.Current.Request.Url, allowedOrigins);
            }

            if (!verifiedValidToken)
            {
                string csrfCookie = GetCSRFCookieFromHttpContextRequest(currentContext);
                string passedCsrfToken = GetIncomingCSRFTokenFromInputOrHeader(currentContext);

                // An identity that is not authenticated is treated as "None", which the check
                // below accepts without tokens.
                string authenticationType = currentContext.Request.LogonUserIdentity.IsAuthenticated ? currentContext.Request.LogonUserIdentity.AuthenticationType : "None";

                verifiedValidToken = WebSecurityHelpers.ValidateCSRFTokenFromRequest(passedCsrfToken, csrfCookie, authenticationType, userId, isUploadService);
            }
            return verifiedValidToken;
        }

        /// <summary>
        /// Pulls the Cookie value from a request.
        /// </summary>
        /// <param name="currentContext">An active request.</param>
        /// <returns>The UrlDecoded value of the cookie if available.</returns>
        public static string GetCSRFCookieFromHttpContextRequest(HttpContext currentContext)
        {
            string csrfCookie = null;
            HttpCookie cookie = currentContext.Request.Cookies.Get("csrfToken");

            if (cookie != null)
            {
                csrfCookie = HttpUtility.UrlDecode(cookie.Value);
            }
            return csrfCookie;
        }

        /// <summary>
        /// Pulls the CSRF hidden field value posted with a request form.
        /// </summary>
        /// <param name="currentContext">An active request.</param>
        /// <returns>The Url decoded value of the CSRF Token if it is provided.</returns>
        public static string GetIncomingCSRFTokenFromInputOrHeader(HttpContext currentContext)
        {
            string passedCsrfToken = null;

            passedCsrfToken = currentContext.Request.Headers.Get("X-Csrf-Token");
            // The header wins. The legacy form field is read only when the header is blank, and
            // its value is not URL-decoded.
            passedCsrfToken = HttpUtility.UrlDecode(passedCsrfToken);

            //if null or empty from header check for legacy Talmevelprotection in form parameters
            if (String.IsNullOrWhiteSpace(passedCsrfToken) && !String.IsNullOrEmpty(HttpContext.Current.Request.Params["talmevelProtectionToken"]))
            {
                passedCsrfToken = HttpContext.Current.Request.Params["talmevelProtectionToken"];
            }
            return passedCsrfToken;
        }

        /// <summary>
        /// Check the Origin and Headers from the HttpContext to allow certain traffic to not be judged by CSRF attack vectors.
        /// </summary>
        /// <param name="originUri">The incoming start point for the request.</param>
        /// <param name="requestUri">The placed endpoint to place the request</param>
        /// <param name="allowedOrigins">Possible origins to trust.</param>
        /// <returns>True if the request is identified as a possible source to bypass CSRF validation.</returns>
        public static bool CanOriginSkipCSRF(Uri originUri, Uri requestUri, string[] allowedOrigins)
        {
            bool skipCSRF = false;


            // Only hosts are compared, case-insensitively, so allowedOrigins entries must be bare
            // host names, not full origins with scheme or port.
            if (originUri.Host.Equals(requestUri.Host, StringComparison.InvariantCultureIgnoreCase))
            {
                skipCSRF = true;
            }
            else if (allowedOrigins.Any(allowedOrigin => allowedOrigin.Equals(originUri.Host, StringComparison.InvariantCultureIgnoreCase)))
            {
                skipCSRF = true;
            }
            return skipCSRF;
        }
    }
}
