/*
 * Declares the two warning events of the operation record client. One covers a record the service
 * refused, with the operation id, HTTP status code and status text; the other covers a post that
 * failed.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the operation records client (025).
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// Both ints are numbers: the operation in {0} and the HTTP status code in {1}. {2} is the
        /// status text.
        /// </summary>
        public static readonly EventDefinition<int, int, string> OperationLogServiceClient_SendFailed =
            new EventDefinition<int, int, string>(25001, "The operation record service did not take a record of operation {0}: HTTP {1} {2}", Severity.Warning);

        public static readonly EventDefinition OperationRecordSender_APIFailed =
            new EventDefinition(25002, "Could not post an operation record to {0}.", Severity.Warning);
    }
}
