/*
 * Declares the log events of the transcription providers and the transcription-service client, ids
 * 38001 to 38015. Several plain EventDefinitions here still have {0}, {1} or {2} in their
 * templates, so the field does not fix the types of those arguments. The generic ones type their
 * arguments by placeholder index.
 */
using System;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the transcription provider clients and the transcription-service client (038).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition TranscriptionService_RequestFailed =
            new EventDefinition(38001, "Transcription request {0} failed: {1}", Severity.Error);

        /// <summary>
        /// Three placeholders: the status, the request and the party that answered.
        /// </summary>
        public static readonly EventDefinition TranscriptionService_BadResponse =
            new EventDefinition(38002, "Unexpected status {0} for transcription request {1} from {2}.", Severity.Warning);

        public static readonly EventDefinition<string> TranscriptionProviderClient_JobStatus =
            new EventDefinition<string>(38003, "Provider job status: {0}", Severity.Info);

        public static readonly EventDefinition TranscriptionProvider_NoNewJobIdReturned =
            new EventDefinition(38004, "{0} created no job id for the new job.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_DeleteJob_Warning =
            new EventDefinition(38005, "Could not cancel the orphaned job {0} at {1}.", Severity.Warning);

        /// <summary>
        /// A Warning, because, as the message says, the job is asked about again later.
        /// </summary>
        public static readonly EventDefinition TranscriptionService_JobInfo_Status_ParseFailure =
            new EventDefinition(38006, "Unknown job status '{0}' from {1}; the job is asked about again later.", Severity.Warning);

        /// <summary>
        /// The placeholders print out of index order: arguments (request id, provider, job id) read
        /// "&lt;provider&gt; gave no upload URL for job &lt;job id&gt; of request &lt;request
        /// id&gt;", so the Guid {0} comes last.
        /// </summary>
        public static readonly EventDefinition<Guid, string, string> TranscriptionService_GetPresignedUrlError =
            new EventDefinition<Guid, string, string>(38007, "{1} gave no upload URL for job {2} of request {0}; the media goes through its API instead.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_Cielo24_Logout_Warning =
            new EventDefinition(38008, "Signing out of Cielo24 failed.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_Cielo24_DeleteJob_Warning =
            new EventDefinition(38009, "Could not delete the orphaned Cielo24 job {0}.", Severity.Warning);

        /// <summary>
        /// The arguments are the job id, the request Guid and the status text, in that order; 38011
        /// below uses the same shape.
        /// </summary>
        public static readonly EventDefinition<string, Guid, string> TranscriptionService_Cielo24_InvalidJobStatus =
            new EventDefinition<string, Guid, string>(38010, "Unknown status of Cielo24 job {0} (request {1}): {2}", Severity.Warning);

        /// <summary>
        /// Only Info, since the delete task is reported as not yet complete rather than failed.
        /// </summary>
        public static readonly EventDefinition<string, Guid, string> Cielo24Provider_JobDeleteStatusNotComplete =
            new EventDefinition<string, Guid, string>(38011, "Cielo24 job {0} (request {1}) has a delete task that is not complete: {2}", Severity.Info);

        /// <summary>
        /// 38012 and 38014 name in their text the value the unreadable field is read as (queued,
        /// transcription); 38013 names none.
        /// </summary>
        public static readonly EventDefinition TranscriptionService_Cielo24TaskInfo_Status_ParseFailure =
            new EventDefinition(38012, "Unknown Cielo24 task status '{0}'; read as queued.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_Cielo24TaskInfo_RequestTime_ParseFailure =
            new EventDefinition(38013, "Unreadable Cielo24 task request time '{0}'.", Severity.Warning);

        public static readonly EventDefinition TranscriptionService_Cielo24TaskInfo_Type_ParseFailure =
            new EventDefinition(38014, "Unknown Cielo24 task type '{0}'; read as transcription.", Severity.Warning);

        /// <summary>
        /// The arguments are the sender of the answer, then the type it was expected to read as.
        /// </summary>
        public static readonly EventDefinition<string, string> TranscriptionProviderClient_ParseContent_Failure =
            new EventDefinition<string, string>(38015, "An answer from {0} does not read as {1}.", Severity.Warning);
    }
}
