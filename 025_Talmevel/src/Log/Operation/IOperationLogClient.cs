using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;
using System.Threading.Tasks;

namespace Talmevel.Log.Operation
{
    /// <summary>
    /// Generic interface for submitting an OperationRecord. Implementations either send the request to the OperationRecord service,
    /// write the record to a log, or respond to send requests in some alternate way... but either way, none of these methods are
    /// *ever* expected to throw an exception if something goes wrong on the service end or as they are manipulating the log.
    /// </summary>
    public interface IOperationLogClient
    {
        OperationRecord TemplateRecord { get; set; }
        void Send(OperationRecord operationRecord);
        Task SendAsync(OperationRecord operationRecord);
    }
}
