namespace Talmevel.Transcription.Common.Models
{
    internal class VerbitJobInfo
    {
        /// <summary>
        /// One of "Pending", "In Progress", "Completed", "Failure", or "Canceled".
        /// </summary>
        public string job_status;
        /// <summary>
        /// Verbit's job Id, stored as the provider data ("ProviderData") of the transcription request.
        /// </summary>
        public string job_id;
        /// <summary>
        /// Our transcription request's public Id.
        /// </summary>
        public string external_id;
        /// <summary>
        /// Holds the name sent at creation.
        /// </summary>
        public string job_name;
    }
}
