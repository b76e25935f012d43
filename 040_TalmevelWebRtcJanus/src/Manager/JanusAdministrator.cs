namespace Talmevel.WebRtc.Janus.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;

    using Newtonsoft.Json.Linq;
    using RestSharp;

    using Common;
    using Log.Application;
    using Talmevel.WebRtc.Janus.Api;
    using Talmevel.WebRtc.Janus.Api.Messages;

    /// <summary>
    /// Janus adminstrator.
    /// </summary>
    public class JanusAdministrator
    {
        /// <summary>
        /// Result of AddToken.
        /// </summary>
        public class AddTokenResult
        {
            /// <summary>
            /// Gets a value indicating whether AddToken is success.
            /// </summary>
            public bool Success { get; private set; }

            /// <summary>
            /// Gets the error information.
            /// </summary>
            public string ErrorMessage { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="JanusAdministrator.AddTokenResult"/> class.
            /// </summary>
            /// <param name="success">This indicates AddToken is success.</param>
            /// <param name="errorMessage">This indicates the error information.</param>
            public AddTokenResult(bool success, string errorMessage)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
            }
        }

        /// <summary>
        /// Result of ListTokens.
        /// </summary>
        public class ListTokensResult
        {
            /// <summary>
            /// Gets a value indicating whether ListTokens is success.
            /// </summary>
            public bool Success { get; private set; }

            /// <summary>
            /// Gets the error information.
            /// </summary>
            public string ErrorMessage { get; private set; }

            /// <summary>
            /// Gets the tokens.
            /// </summary>
            public IList<string> Tokens { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="JanusAdministrator.ListTokensResult"/> class.
            /// </summary>
            /// <param name="success">This indicates ListTokens is success.</param>
            /// <param name="errorMessage">This indicates the error information.</param>
            /// <param name="tokens">This indicates the tokens.</param>
            public ListTokensResult(bool success, string errorMessage, IList<string> tokens)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
                this.Tokens = tokens;
            }
        }
        /// <summary>
        /// Result of RemoveToken.
        /// </summary>
        public class RemoveTokenResult
        {
            /// <summary>
            /// Gets a value indicating whether RemoveToken is success.
            /// </summary>
            public bool Success { get; private set; }

            /// <summary>
            /// Gets the error information.
            /// </summary>
            public string ErrorMessage { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="JanusAdministrator.RemoveTokenResult"/> class.
            /// </summary>
            /// <param name="success">This indicates RemoveToken is success.</param>
            /// <param name="errorMessage">This indicates the error information.</param>
            public RemoveTokenResult(bool success, string errorMessage)
            {
                this.Success = success;
                this.ErrorMessage = errorMessage;
            }
        }

        /// <summary>
        /// Logged in place of the real token so failure logs never contain the token value.
        /// </summary>
        private const string RedactedToken = "<redacted>";

        private JanusAdminApiClient apiClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusAdministrator" /> class.
        /// </summary>
        public JanusAdministrator(JanusAdminApiClient apiClient)
        {
            ChkArg.IsNotNull(apiClient, "apiClient cannot be null");

            this.apiClient = apiClient;
        }

        /// <summary>
        /// Adds new token for janus servers.
        /// </summary>
        /// <param name="token">This indicates the token to add.</param>
        /// <returns>This returns the result.</returns>
        public JanusAdministrator.AddTokenResult AddToken(string token)
        {
            // Every failure, whether from transport, status, parsing or a server error, is caught
            // below and turned into a result with Success false, so this method does not throw to
            // callers.
            try
            {
                IRestResponse<IJanusMessage> response = this.apiClient.AddToken(token);
                // A non-200 status fails first, using RestSharp's transport error text when there
                // is one.
                ChkExpect.AreEqual<HttpStatusCode>(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to add a token.");
                // A 200 whose body could not be deserialized is reported along with the raw
                // content, so the payload can be inspected.
                ChkExpect.IsNotNull<IJanusMessage>(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                // The server can report an error inside a 200 response, so the message type is
                // checked after the status.
                ErrorMessage errorMessage = response.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                else if (!(response.Data is SuccessMessage))
                {
                    throw new InvalidDataException(string.Format("Unexpected response data type: {0}", response.Data.GetType()));
                }

                return new JanusAdministrator.AddTokenResult(true, null);
            }
            catch (Exception e)
            {
                // Ignore failure. This is no critical side.
                ApplicationLogger.LogSafe(EventDefinition.JanusAdmin_AddToken_Failed, this.apiClient.ToString(), RedactedToken, e);
                // ErrorMessage on the result carries the full exception text, including the stack
                // trace.
                return new JanusAdministrator.AddTokenResult(false, e.ToString());
            }
        }

        /// <summary>
        /// Lists collection of currently defined tokens.
        /// </summary>
        /// <returns>This returns the result.</returns>
        public JanusAdministrator.ListTokensResult ListTokens()
        {
            try
            {
                IRestResponse<IJanusMessage> response = this.apiClient.ListTokens();
                // The checks follow the same order as in AddToken: HTTP status, then parsed body,
                // then message type.
                ChkExpect.AreEqual<HttpStatusCode>(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to list a tokens.");
                ChkExpect.IsNotNull<IJanusMessage>(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                ErrorMessage errorMessage = response.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }

                SuccessMessage message = response.Data as SuccessMessage;
                if (message == null)
                {
                    throw new InvalidDataException(string.Format("Unexpected response data type: {0}", response.Data.GetType()));
                }

                List<string> tokens = new List<string>();
                // This expects data.tokens to be an array of objects that each have a "token"
                // field. If the array is missing or a field is absent, an exception is thrown,
                // which the catch below turns into a failure result.
                foreach (var item in message.Data.GetValue("tokens") as JArray)
                {
                    tokens.Add(item["token"].ToObject<string>());
                }

                // An empty token array gives Success true with an empty list; on failure, Tokens
                // is null.
                return new JanusAdministrator.ListTokensResult(true, null, tokens);
            }
            catch (Exception e)
            {
                // Ignore failure. This is no critical side.
                ApplicationLogger.LogSafe(EventDefinition.JanusAdmin_ListTokens_Failed, this.apiClient.ToString(), e);
                return new JanusAdministrator.ListTokensResult(false, e.ToString(), null);
            }
        }

        /// <summary>
        /// Removes token for janus servers.
        /// </summary>
        /// <param name="token">This indicates the token to remove.</param>
        /// <returns>This returns the result.</returns>
        public JanusAdministrator.RemoveTokenResult RemoveToken(string token)
        {
            try
            {
                IRestResponse<IJanusMessage> response = this.apiClient.RemoveToken(token);
                // The validation sequence matches AddToken, so a 200 that carries an error body
                // still counts as a failure.
                ChkExpect.AreEqual<HttpStatusCode>(HttpStatusCode.OK, response.StatusCode, response.ErrorMessage ?? "Failed to remove a token.");
                ChkExpect.IsNotNull<IJanusMessage>(response.Data, "The JSON response was not parsed into an object.\n{0}", response.Content);

                ErrorMessage errorMessage = response.Data as ErrorMessage;
                if (errorMessage != null)
                {
                    throw new InvalidOperationException(errorMessage.ToString());
                }
                else if (!(response.Data is SuccessMessage))
                {
                    throw new InvalidDataException(string.Format("Unexpected response data type: {0}", response.Data.GetType()));
                }

                return new JanusAdministrator.RemoveTokenResult(true, null);
            }
            catch (Exception e)
            {
                // Ignore failure. This is no critical side.
                ApplicationLogger.LogSafe(EventDefinition.JanusAdmin_RemoveToken_Failed, this.apiClient.ToString(), RedactedToken, e);
                // A failed removal is reported only through the result, so callers must check
                // Success to know whether the token is still valid.
                return new JanusAdministrator.RemoveTokenResult(false, e.ToString());
            }
        }
    }
}
