// Operation records area of the product-server stand-in: the OperationRecord service's `records` endpoint that 025's
// OperationLogServiceClient (JSON.NET) and legacy OperationRecordSender (data-contract JSON) post to. It keeps each
// record it takes, and refuses one that lacks a member the record contract marks required, as the service would.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        private static readonly string[] RequiredOperationRecordMembers = { "OperationType", "StartTime", "AffiliationId" };

        /// <summary>Every operation record taken, in the order it came.</summary>
        public List<JObject> OperationRecords { get; } = new List<JObject>();

        [Route("POST", @"/Talmevel/Services/OperationRecord\.svc/records")]
        private StandInResponse PostOperationRecord(StandInRequest request)
        {
            var record = JObject.Parse(request.BodyText);
            foreach (var member in RequiredOperationRecordMembers)
            {
                if (record[member] == null)
                {
                    return StandInResponse.WithStatus(400, $"The operation record lacks {member}.");
                }
            }
            lock (OperationRecords)
            {
                OperationRecords.Add(record);
            }
            return StandInResponse.WithStatus(200);
        }
    }
}
