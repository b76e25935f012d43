using System.Collections.Generic;

namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// Response Fields. See AutomaticSyncSubmissionDetails for details.
	/// </summary>
	internal class AutomaticSyncGetDetailsResponse
	{
        /// <summary>
        /// List of jobs and their details.
        /// </summary>
        public List<AutomaticSyncSubmissionDetails> submission;
    }
}
