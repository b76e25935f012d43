namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// The permissions and language fields are left null when unset.
	/// </summary>
	internal class VerbitNewJob : VerbitBaseRequest
	{
        /// <summary>
        /// The job name specified by you. This name will appear on Verbit's client portal.
        /// </summary>
        public string job_name;
        /// <summary>
        /// Our own identifier for the job, returned in API responses.
        /// </summary>
        public string external_id;
        /// <summary>
        /// Profile types: Standard, Urgent, Relaxed.
        /// Additional higher volume language/turnaround combinations:
        /// ENGLISH|24H
        /// ENGLISH|48H
        /// ENGLISH|96H
        /// ASR only
        /// </summary>
        public string profile;
        /// <summary>
        /// An optional multi-item array of URLs that are permissible to share media.
        /// </summary>
        public string[] permissions;
        /// <summary>
        /// An optional language tag defining the spoken language of the media file for the job.
        /// </summary>
        public string language;
    }
}
