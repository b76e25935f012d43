/*
 * Holds the task id and job id pair for a created job.
 */
namespace Talmevel.Transcription.Common.Models
{
    public class Cielo24CreateJob
    {
        public string TaskId;
        public string JobId;
    }
}
