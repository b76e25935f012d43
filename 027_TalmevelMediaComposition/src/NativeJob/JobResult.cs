/*
 * Plain record that groups a job state, its error details and its output bytes.
 */
namespace Talmevel.Media.Composition.NativeJob {
    public class JobResult {
        public JobError ErrorInfo;
        public JobState JobState;
        public byte[] Output;
    }
}
