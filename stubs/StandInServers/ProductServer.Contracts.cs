// Service tasks SOAP area of the product-server stand-in: ServiceTasks.svc's CreateLogEntry, which 007's
// RemoteActivityLogger calls through its WCF client (basic HTTP binding). It keeps each activity-log entry it takes
// (the operation's parameters by name) and answers with the id it gives the entry; another operation gets a SOAP fault.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandInServers
{
    public partial class ProductServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>Every activity-log entry taken, its parameters by name and the "id" it was given.</summary>
        public List<Dictionary<string, string>> ActivityLogEntries { get; } = new List<Dictionary<string, string>>();

        [Route("POST", @"/Talmevel/Services/ServiceTasks\.svc")]
        private StandInResponse ServiceTasksSoap(StandInRequest request)
        {
            XElement operation = XElement.Parse(request.BodyText).Element(Soap + "Body").Elements().First();
            XNamespace ns = operation.Name.Namespace;
            if (operation.Name.LocalName != "CreateLogEntry")
            {
                return SoapFault("s:Client", $"The stand-in does not serve {operation.Name.LocalName}.");
            }

            var entry = operation.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            Guid id = Guid.NewGuid();
            entry["id"] = id.ToString();
            lock (ActivityLogEntries)
            {
                ActivityLogEntries.Add(entry);
            }
            var response = new XElement(ns + "CreateLogEntryResponse", new XElement(ns + "CreateLogEntryResult", id));
            return StandInResponse.Text(new XElement(Soap + "Envelope", new XElement(Soap + "Body", response)).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
        }
    }
}
