namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// finish_in is always sent, as 0 when not configured.
	/// </summary>
	internal class VerbitPerformTranscription : VerbitBaseRequest
	{
        /// <summary>
        /// Verbit's provider job Id, as in the AddMedia request.
        /// </summary>
        public string job_id;
        /// <summary>
        /// In seconds.
        /// </summary>
        public int finish_in;
	}
}
