using System.Collections.Generic;

namespace Talmevel.Transcription.Common.Models
{
	/// <summary>
	/// Parameters identifying one or several jobs.
	/// </summary>
    internal class AutomaticSyncJobIdParams : AutomaticSyncParams
    {
        /// <summary>
        /// List of job Ids separated by commas.
        /// </summary>
        public string ASTid;
    }
}
