/*
 * Carries an error type and its comment text for a failed provider call.
 */
using Talmevel.Log.Application;

namespace Talmevel.Transcription.Common.Models
{
    public class ThreePlayMediaErrorInfo
    {
        public string ErrorType;
        public string ErrorComment;
    }
}
