/*
 * Wraps a content store call's HTTP status together with either a typed result or an Error, and
 * can render that error as JSON.
 */
using Newtonsoft.Json;
using System.Net;

namespace Talmevel.Data.Public.Models.UploadAPI
{
    public class ContentStoreResponse<TResult>
    {
        public HttpStatusCode HttpStatusCode { get; set; }

        public TResult Result { get; set; }

        public Error Error { get; set; }

        /// <summary>
        /// Both conditions must hold for success. For example, a 204 with no Error is success, but
        /// a 200 that carries an Error is not.
        /// </summary>
        public bool IsSuccess => Error == null && (int)HttpStatusCode <= 299 && (int)HttpStatusCode >= 200;

        public ContentStoreResponse()
        {
        }

        public ContentStoreResponse(HttpStatusCode httpStatusCode, TResult result)
        {
            HttpStatusCode = httpStatusCode;
            Result = result;
        }

        public ContentStoreResponse(HttpStatusCode httpStatusCode, Error error)
        {
            HttpStatusCode = httpStatusCode;
            Error = error;
        }

        public string GetErrorJson()
        {
            // This is the default used when Error is null. The status is written by its enum name,
            // so a 404 becomes "NotFound".
            var errorJson = $"{{\"Message\":\"Unknown Error\",\"StatusCode\":\"{HttpStatusCode}\"}}";
            if (Error != null)
            {
                try
                {
                    errorJson = JsonConvert.SerializeObject(Error);
                }
                catch
                {
                    // This runs only if serialization throws. It joins Message and Code into the
                    // text as they are.
                    errorJson = "{\"Message\":\"" + Error.Message + "\",\"Code\":\"" + Error.Code + "\"}";
                }
            }

            return errorJson;
        }
    }
}
