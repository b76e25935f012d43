/*
 * Converts between TaskServiceResult values and HTTP status codes through two fixed static tables,
 * one for each direction. The tables are not inverses: several results share one code, and the
 * reverse table picks a single result for it, so a round trip can change the value. Either
 * direction throws ArgumentException for an input missing from its table.
 */
namespace Talmevel.Tasks.Common
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    /// <summary>
    /// TaskServiceResultTranslator is a static class
    /// intended for *internal* use in translating between
    /// TaskServiceResults and the http status codes that are
    /// sent accros the wire.  This enables consumers to use
    /// friendly TaskServiceResults yet maintain a level of
    /// decoupling with respect to status codes used.
    /// </summary>
    public static class TaskServiceResultTranslator
    {
        /// <summary>
        /// Eleven results map onto six codes. For example, DbRetryableFailure goes to 409 Conflict,
        /// which the reverse table turns into SqlTransientFailure.
        /// </summary>
        private static Dictionary<TaskServiceResult, HttpStatusCode> TaskServiceResultToHttpCode = new Dictionary<TaskServiceResult, HttpStatusCode>() 
        { 
            { TaskServiceResult.Unknown, HttpStatusCode.InternalServerError },
            { TaskServiceResult.InternalServerError, HttpStatusCode.InternalServerError },
            { TaskServiceResult.SqlTransientFailure, HttpStatusCode.Conflict },
            { TaskServiceResult.DbRetryableFailure, HttpStatusCode.Conflict },
            { TaskServiceResult.NotImplemented, HttpStatusCode.NotImplemented },  
            { TaskServiceResult.Success, HttpStatusCode.OK },   
            { TaskServiceResult.NotFound, HttpStatusCode.NotFound },   
            { TaskServiceResult.NameConflict, HttpStatusCode.BadRequest },   
            { TaskServiceResult.InvalidParameter, HttpStatusCode.BadRequest },   
            { TaskServiceResult.InvalidApp, HttpStatusCode.BadRequest },   
            { TaskServiceResult.InvalidCredentials, HttpStatusCode.BadRequest }
        };

        /// <summary>
        /// Only these six codes are accepted on the way back. Any other code, such as 401
        /// Unauthorized, makes ToTaskServiceResult throw, and 400 always becomes InvalidParameter,
        /// even when it came from NameConflict or InvalidCredentials.
        /// </summary>
        private static Dictionary<HttpStatusCode, TaskServiceResult> HttpCodeToTaskServiceResult = new Dictionary<HttpStatusCode, TaskServiceResult>() 
        { 
            { HttpStatusCode.InternalServerError, TaskServiceResult.InternalServerError },
            { HttpStatusCode.Conflict, TaskServiceResult.SqlTransientFailure },
            { HttpStatusCode.NotImplemented, TaskServiceResult.NotImplemented },  
            { HttpStatusCode.OK, TaskServiceResult.Success },   
            { HttpStatusCode.NotFound, TaskServiceResult.NotFound },   
            { HttpStatusCode.BadRequest, TaskServiceResult.InvalidParameter },   
        };


        /// <summary>
        /// Translates http status code (e.g. 200) into
        /// TaskServiceResult.
        /// </summary>
        public static TaskServiceResult ToTaskServiceResult(this HttpStatusCode statusCode)
        {
            // This is an extension method called as statusCode.ToTaskServiceResult(). The initial
            // Unknown is never returned, since the code either finds a mapping or throws.
            var taskServiceResult = TaskServiceResult.Unknown;
            if(HttpCodeToTaskServiceResult.ContainsKey(statusCode))
            {
                taskServiceResult = HttpCodeToTaskServiceResult[statusCode];
            }
            else
            {
                throw new ArgumentException(String.Format((String.Format("Input HttpStatusCode({0}) has no defined mapping to TaskServiceResult.", statusCode))));
            }

            return taskServiceResult;
        }

        /// <summary>
        /// Translates TaskServiceResult into http status code (e.g. 200).
        /// </summary>
        public static HttpStatusCode ToHttpStatusCode(TaskServiceResult taskServiceResult)
        {
            // The initial OK is never returned: any enum member without an entry in the table
            // throws instead.
            var statusCode = HttpStatusCode.OK;
            if(TaskServiceResultToHttpCode.ContainsKey(taskServiceResult))
            {
                statusCode = TaskServiceResultToHttpCode[taskServiceResult];
            }
            else
            {
                throw new ArgumentException(String.Format("Input TaskServiceResult ({0}) has no defined mapping to HttpStatusCode.", taskServiceResult));
            }

            return statusCode;
        }
    }
}
