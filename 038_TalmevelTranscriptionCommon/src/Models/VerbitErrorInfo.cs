/*
 * Holds an error type and comment. VerbitClient parses the bodies of 400 and 401 responses into
 * this type.
 */
namespace Talmevel.Transcription.Common.Models
{
    internal class VerbitErrorInfo
    {
        public string ErrorType;
        public string ErrorComment;
    }
}
