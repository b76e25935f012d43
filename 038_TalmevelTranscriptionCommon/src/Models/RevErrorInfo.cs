/*
 * Holds an error code and message text from a failed provider call.
 */
namespace Talmevel.Transcription.Common.Models
{
    public class RevErrorInfo
    {
        public string code;
        public string message;
    }
}
