/*
 * Declares the log events of the offline task client, the task contracts and the task queues as
 * static readonly fields of the partial EventDefinition class. Each field pairs a numeric id, a
 * message template and a severity. The id is the section number times 1000 plus a serial, so 37009
 * is the ninth entry of section 037. The generic type arguments match the template's {0}, {1}...
 * placeholders in number and order, and in this file a plain EventDefinition has no placeholders.
 * System.Net is imported here only for HttpStatusCode, the first argument of several SQS failures.
 */
using System;
using System.Net;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the task client (035), the task contracts (036) and the task queues (037).
    /// </summary>
    public partial class EventDefinition
    {
        // 035 Tasks.Client: the offline (manifest file) task client

        public static readonly EventDefinition<string> TaskFileClient_Checkout =
            new EventDefinition<string>(35001, "Offline task client: checked out {0} from the task manifest.", Severity.Info);

        /// <summary>
        /// The percentage is nullable, so a heartbeat can be logged even when it carries no
        /// progress figure.
        /// </summary>
        public static readonly EventDefinition<string, float?> TaskFileClient_Heartbeat =
            new EventDefinition<string, float?>(35002, "Offline task client: heartbeat for {0}, {1} percent complete.", Severity.Info);

        /// <summary>
        /// The scheduled start is nullable, for a release that names no start time.
        /// </summary>
        public static readonly EventDefinition<string, DateTime?> TaskFileClient_Release =
            new EventDefinition<string, DateTime?>(35003, "Offline task client: released {0} (scheduled start {1}).", Severity.Info);

        /// <summary>
        /// A Warning, not an Error; the bool says whether the failure is permanent, and the
        /// sub-state is nullable for a failure that names none.
        /// </summary>
        public static readonly EventDefinition<string, bool, int?> TaskFileClient_Fail =
            new EventDefinition<string, bool, int?>(35004, "Offline task client: {0} failed (permanent: {1}, sub-state {2}).", Severity.Warning);

        public static readonly EventDefinition<string> TaskFileClient_Complete =
            new EventDefinition<string>(35005, "Offline task client: completed {0}.", Severity.Info);

        /// <summary>
        /// The second argument is the destination, which the template prints in single quotes.
        /// </summary>
        public static readonly EventDefinition<string, string> TaskFileClient_PublishResults =
            new EventDefinition<string, string>(35006, "Offline task client: results of {0} published to '{1}'.", Severity.Info);

        public static readonly EventDefinition<string> TaskFileClient_DownloadMetadata =
            new EventDefinition<string>(35007, "Offline task client: metadata of {0} read from the task manifest.", Severity.Info);

        // 036 task contracts

        public static readonly EventDefinition<int, string, string> BackendTaskManifest_WriteAsync_Failure =
            new EventDefinition<int, string, string>(36001, "Could not write the manifest of task {0} ({1}): {2}", Severity.Error);

        /// <summary>
        /// Takes no arguments and is a Warning, while the manifest write failure 36001 above it is
        /// an Error.
        /// </summary>
        public static readonly EventDefinition MediaImportFastpathDetector_FastpathConfigurationOverrideFailed =
            new EventDefinition(36002, "The media import fastpath configuration override could not be read; the defaults are used.", Severity.Warning);

        // 037 Tasks.Queue

        public static readonly EventDefinition BackendTaskWorker_StartSqsQueueInitialization =
            new EventDefinition(37001, "Starting SQS queue initialization.", Severity.Verbose);

        /// <summary>
        /// Events 37001 to 37005 are all Verbose and are numbered in the order of the steps their
        /// messages name: start, region endpoint, instance credentials, client and completion.
        /// </summary>
        public static readonly EventDefinition BackendTaskWorker_InitializedRegionEndpoint =
            new EventDefinition(37002, "SQS region endpoint initialized.", Severity.Verbose);

        public static readonly EventDefinition BackendTaskWorker_InitializedInstanceCredentials =
            new EventDefinition(37003, "SQS instance profile credentials initialized.", Severity.Verbose);

        public static readonly EventDefinition BackendTaskWorker_InitializedAWSSqsClient =
            new EventDefinition(37004, "SQS client initialized.", Severity.Verbose);

        public static readonly EventDefinition BackendTaskWorker_CompletedSqsQueueInitialization =
            new EventDefinition(37005, "SQS queue initialization completed.", Severity.Verbose);

        /// <summary>
        /// Carries only the queue name; the one message covers both a queue that was not found and
        /// one that could not be opened.
        /// </summary>
        public static readonly EventDefinition<string> QueueTaskSender_Open_Failure =
            new EventDefinition<string>(37006, "Queue {0} was not found or could not be opened.", Severity.Error);

        /// <summary>
        /// The second argument is the failure text, printed after the queue.
        /// </summary>
        public static readonly EventDefinition<string, string> QueueTaskSender_Send_Failure =
            new EventDefinition<string, string>(37007, "Could not send a task to {0}: {1}", Severity.Error);

        public static readonly EventDefinition<string> Queue_ReceiveDlq_Exception =
            new EventDefinition<string>(37008, "Could not receive from the dead-letter queue of {0}.", Severity.Error);

        /// <summary>
        /// {0}:{1} joins host and port with a colon: arguments ("broker", 5671, true, "tasks") read
        /// "Opened RabbitMQ server broker:5671 (SSL: ...), queue tasks."
        /// </summary>
        public static readonly EventDefinition<string, int, bool, string> RabbitMQ_OpenSuccess =
            new EventDefinition<string, int, bool, string>(37009, "Opened RabbitMQ server {0}:{1} (SSL: {2}), queue {3}.", Severity.Info);

        public static readonly EventDefinition<string> RabbitMQ_SendFailure =
            new EventDefinition<string>(37010, "Could not send a message to {0}.", Severity.Error);

        /// <summary>
        /// Carries only the status, with no queue name, since it reports the listing of all queues.
        /// </summary>
        public static readonly EventDefinition<HttpStatusCode> SQS_ListQueueFailure =
            new EventDefinition<HttpStatusCode>(37011, "Listing the SQS queues failed with status {0}.", Severity.Error);

        /// <summary>
        /// For the same prefix, finding no queue is a Warning, while finding more than one (37013)
        /// is an Error.
        /// </summary>
        public static readonly EventDefinition<string> SQS_NotFound =
            new EventDefinition<string>(37012, "No SQS queue found with prefix {0}.", Severity.Warning);

        public static readonly EventDefinition<string> SQS_Ambiguous =
            new EventDefinition<string>(37013, "More than one SQS queue found with prefix {0}.", Severity.Error);

        public static readonly EventDefinition<string> SQS_ReceivePeekFailure =
            new EventDefinition<string>(37014, "Receiving from {0} failed.", Severity.Error);

        /// <summary>
        /// The SQS status failures from here on take (HttpStatusCode, string), status first and
        /// queue second. Receive and send failures are Errors, while visibility change, delete and
        /// purge failures are Warnings.
        /// </summary>
        public static readonly EventDefinition<HttpStatusCode, string> SQS_ReceiveMessageFailure =
            new EventDefinition<HttpStatusCode, string>(37015, "Receiving a message failed with status {0} on {1}.", Severity.Error);

        public static readonly EventDefinition<HttpStatusCode, string> SQS_ChangeMessageVisibilityFailure =
            new EventDefinition<HttpStatusCode, string>(37016, "Changing a message's visibility failed with status {0} on {1}.", Severity.Warning);

        /// <summary>
        /// The counterpart of 37016 with two strings, queue and a second detail, instead of a
        /// status.
        /// </summary>
        public static readonly EventDefinition<string, string> SQS_ChangeMessageVisibility_Exception =
            new EventDefinition<string, string>(37017, "Changing a message's visibility on {0} ({1}) failed.", Severity.Error);

        public static readonly EventDefinition<HttpStatusCode, string> SQS_DeleteFailure =
            new EventDefinition<HttpStatusCode, string>(37018, "Deleting a message failed with status {0} on {1}.", Severity.Warning);

        public static readonly EventDefinition<HttpStatusCode, string> SQS_SendFailure =
            new EventDefinition<HttpStatusCode, string>(37019, "Sending a message failed with status {0} on {1}.", Severity.Error);

        /// <summary>
        /// The string-only counterpart of 37019, carrying just the queue.
        /// </summary>
        public static readonly EventDefinition<string> SQS_SendClientFailure =
            new EventDefinition<string>(37020, "Sending a message to {0} failed.", Severity.Error);

        /// <summary>
        /// Reports a failed batch send, which is separate from the single-message send failures
        /// 37019 and 37020.
        /// </summary>
        public static readonly EventDefinition<string> SqsQueue_SendBatchAsync_Failure =
            new EventDefinition<string>(37021, "Sending a batch of messages to {0} failed.", Severity.Error);

        public static readonly EventDefinition<HttpStatusCode, string> SQS_PurgeFailure =
            new EventDefinition<HttpStatusCode, string>(37022, "Purging failed with status {0} on {1}.", Severity.Warning);

        public static readonly EventDefinition<string> SQS_PurgeClientFailure =
            new EventDefinition<string>(37023, "Purging {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> SQS_QueueCreated =
            new EventDefinition<string>(37024, "Created SQS queue {0}.", Severity.Info);

        public static readonly EventDefinition<string> SQS_CreateQueuesIfNeeded_Exception =
            new EventDefinition<string>(37025, "Creating the queues of {0} failed.", Severity.Error);

        /// <summary>
        /// 37025 covers all queues of {0}, 37026 a single priority queue, and 37027 the dead-letter
        /// queue.
        /// </summary>
        public static readonly EventDefinition<string> SQS_CreateQueueIfNeeded_Exception =
            new EventDefinition<string>(37026, "Creating a priority queue of {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> SQS_CreateDlqIfNeeded_Exception =
            new EventDefinition<string>(37027, "Creating the dead-letter queue of {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> SQS_CheckQueueExists_Exception =
            new EventDefinition<string>(37028, "Checking whether a queue of {0} exists failed.", Severity.Error);

        /// <summary>
        /// 37029 names the single queue polled as {1}, while 37030 reports the poll over all queues
        /// of {0} ending with no message.
        /// </summary>
        public static readonly EventDefinition<string, string> SQS_GetMessageFromQueue_Exception =
            new EventDefinition<string, string>(37029, "Could not poll a message from {0} ({1}).", Severity.Error);

        public static readonly EventDefinition<string> SQS_GetMessageFromQueues_Exception =
            new EventDefinition<string>(37030, "Polling the queues of {0} failed and no message was returned.", Severity.Error);

        public static readonly EventDefinition<string> SQS_DestroyQueueAsync_Exception =
            new EventDefinition<string>(37031, "Destroying the queues of {0} failed.", Severity.Error);

        public static readonly EventDefinition<string> SQS_DestoryQueue_Complete =
            new EventDefinition<string>(37032, "Deleted SQS queue {0}.", Severity.Info);

        /// <summary>
        /// Unlike the other SQS status failures, the status here is a string, and the error text
        /// follows as {2}.
        /// </summary>
        public static readonly EventDefinition<string, string, string> SQS_DestoryQueue_Failure =
            new EventDefinition<string, string, string>(37033, "Deleting SQS queue {0} failed with status {1}: {2}", Severity.Error);

        public static readonly EventDefinition<string> SQS_DestoryQueue_Exception =
            new EventDefinition<string>(37034, "Deleting SQS queue {0} failed.", Severity.Error);
    }
}
