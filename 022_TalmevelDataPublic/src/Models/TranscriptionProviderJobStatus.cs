/*
 * Carries a transcription job's job, file and order identifiers and its status, all kept as plain
 * strings under snake_case property names.
 */
namespace Talmevel.Data.Public.Models
{
    public class TranscriptionProviderJobStatus
    {
        public string job_id { get; set; }
        public string file_id { get; set; }
        public string status { get; set; }
        public string order_number { get; set; }
        public string order_id { get; set; }
    }
}
