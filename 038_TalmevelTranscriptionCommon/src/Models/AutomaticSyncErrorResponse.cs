/*
 * Holds an error code and its description from a failed provider call.
 */
namespace Talmevel.Transcription.Common.Models
{
    internal class AutomaticSyncErrorResponse
    {
        public string error;
        public string error_description;
    }
}
