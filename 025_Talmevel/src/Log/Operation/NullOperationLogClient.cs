/*
 * Discards records: the base class still merges the template into each record, then SendInternal
 * does nothing; Default is one shared instance.
 */
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.Log.Operation
{
    public class NullOperationLogClient : OperationLogClientBase
    {
        public static NullOperationLogClient Default { get; } = new NullOperationLogClient();

        protected override void SendInternal(OperationRecord operationRecord)
        {
            // Deliberate no-op
        }
    }
}
