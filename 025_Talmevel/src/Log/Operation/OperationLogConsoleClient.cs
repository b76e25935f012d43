/*
 * Writes each record, after the template merge, to standard output as data-contract JSON; Default
 * is one shared instance.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.Log.Operation
{
    public class OperationLogConsoleClient : OperationLogClientBase
    {
        public static OperationLogConsoleClient Default { get; } = new OperationLogConsoleClient();

        protected override void SendInternal(OperationRecord operationRecord)
        {
            var jsonSerializer = new DataContractJsonSerializer(typeof(OperationRecord));
            using (var memoryStream = new MemoryStream())
            {
                jsonSerializer.WriteObject(memoryStream, operationRecord);
                // The serializer leaves the position at the end of the stream, so the stream is
                // rewound, or ReadToEnd would return an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (var streamReader = new StreamReader(memoryStream))
                {
                    System.Console.WriteLine(streamReader.ReadToEnd());
                }
            }
        }
    }
}
