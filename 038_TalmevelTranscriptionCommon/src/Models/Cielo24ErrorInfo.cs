/*
 * Holds an error type and its comment text for a failed call.
 */
namespace Talmevel.Transcription.Common.Models
{
    public class Cielo24ErrorInfo
    {
        public string ErrorType;
        public string ErrorComment;
    }
}
