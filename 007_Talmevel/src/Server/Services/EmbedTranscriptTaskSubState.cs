using System.ServiceModel;
using Talmevel.Data.Core.Concrete.TranscriptionProcessing;
using Talmevel.Data.Public.Concrete;
using Talmevel.Data.Public.Concrete.TranscriptionProcessing;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Members start at 1, so a default value of 0 matches no named state.
    /// </summary>
    public enum EmbedTranscriptTaskSubState
    {
        CreateRequested = 1,
        EmbedFailure = 2
    }
}
