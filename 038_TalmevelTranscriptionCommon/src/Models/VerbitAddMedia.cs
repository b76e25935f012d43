namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// Second step of the Verbit lifecycle.
	/// </summary>
	internal class VerbitAddMedia : VerbitBaseRequest
	{
        /// <summary>
        /// Verbit's provider job Id, provided by the Verbit new_job endpoint response.
        /// </summary>
        public string job_id;
        /// <summary>
        /// URL to an accessible media file for transcription.
        /// </summary>
        public string media_url;
	}
}
