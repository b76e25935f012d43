/*
 * Plain error record with an optional numeric code, customer and developer messages, and a stack
 * trace.
 */
namespace Talmevel.Media.Composition.NativeJob {
    public class JobError {
        public int? Code;
        public string MessageCustomer;
        public string MessageDev;
        public string StackTrace;
    }
}
