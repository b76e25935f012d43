using System.Collections.Generic;

namespace Talmevel.Transcription.Common.Models
{
    /// <summary>
    /// Same ASTid format as AutomaticSyncJobIdParams, plus the result types to return.
    /// </summary>
    internal class AutomaticSyncGetResultsParams : AutomaticSyncParams
    {
        /// <summary>
        /// List of job Ids separated by commas.
        /// </summary>
        public string ASTid;
        /// <summary>
        /// The type of the result files to be returned.
        /// Multiple types can be specified by separating each with a comma.
        /// </summary>
        public string ResultType;
    }
}
