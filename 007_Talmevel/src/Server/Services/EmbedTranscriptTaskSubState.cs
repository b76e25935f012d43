/*
 * Enumerates two numbered sub-states, with explicit values starting at one.
 */
using System.ServiceModel;

namespace Talmevel.Server.Services
{
    public enum EmbedTranscriptTaskSubState
    {
        /// <summary>
        /// No member has value 0, so a default-initialized value matches none.
        /// </summary>
        CreateRequested = 1,
        EmbedFailure = 2
    }
}
