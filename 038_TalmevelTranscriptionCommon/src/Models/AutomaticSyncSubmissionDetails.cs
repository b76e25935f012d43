namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// Submission details of a single job.
	/// </summary>
	internal class AutomaticSyncSubmissionDetails
    {
        /// <summary>
        /// The unique ID for the job.
        /// </summary>
        public string id;
        /// <summary>
        /// The customer ID for the job.
        /// </summary>
        public string original_id;
        /// <summary>
        /// The description of the media or service requested for this job.
        /// </summary>
        public string description;
        /// <summary>
        /// The file name of the original media file.
        /// </summary>
        public string media_file;
        /// <summary>
        /// The filename of the reference transcript provided at time of submission.
        /// </summary>
        public string transcript_file;
        /// <summary>
        /// The language specified when submitting this job.
        /// </summary>
        public string language;
        /// <summary>
        /// The batch account number.
        /// </summary>
        public string batch_id;
        /// <summary>
        /// The tracking number/purchase order description submitted.
        /// </summary>
        public string purchase_order;
        /// <summary>
        /// The transcription priority.
        /// </summary>
        public string trans_priority;
        /// <summary>
        /// The media duration in seconds.
        /// </summary>
        public string duration;
        /// <summary>
        /// The video encoding type.
        /// </summary>
        public string video_encoding_type;
        /// <summary>
        /// The list item ID in the Item Management system.
        /// </summary>
        public string list_item_id;
        /// <summary>
        /// The callback URL that is sent job information.
        /// </summary>
        public string callback_url;
        /// <summary>
        /// The callback notification result.
        /// </summary>
        public string callback_result;
        /// <summary>
        /// The application through which the job was submitted.
        /// </summary>
        public string app;
        /// <summary>
        /// The job status.
        /// </summary>
        public string status;
        /// <summary>
        /// Captions billable.
        /// </summary>
        public string captions_billable;
        /// <summary>
        /// Transcription billable.
        /// </summary>
        public string transcription_billable;
        /// <summary>
        /// Video encoding billable.
        /// </summary>
        public string video_encoding_billable;
        /// <summary>
        /// The result description.
        /// </summary>
        public string result_desc;
        /// <summary>
        /// Any additional instructions related to the processing of this job.
        /// </summary>
        public string notes_to_transcriber;
        /// <summary>
        /// The date and time that the job was created. 
        /// </summary>
        public string when_created;
        /// <summary>
        /// The date and time that the job was last updated.
        /// </summary>
        public string when_updated;
        /// <summary>
        /// The date and time that the first transcript was produced.
        /// </summary>
        public string when_transcribed;
        /// <summary>
        /// Result files requested (comma separated list).
        /// </summary>
        public string result_files_requested;
    }
}
