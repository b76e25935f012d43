/*
 * Serializes the activity-log contracts and checks that their XML element names and data-contract
 * namespaces stay as the wire expects them. The parameters must keep their member order, and both
 * the parameters and the action must deserialize back.
 */
using System.Linq;
using System.Xml.Linq;
using Talmevel.Data.Core.Models;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class ActivityLogContractTests
    {
        [Fact]
        public void ActivityLogContracts_SerializeUnderTheirLegacyWireNames()
        {
            const string services = "http://schemas.datacontract.org/2004/07/Talmevel.Server.Services";
            XElement action = XElement.Parse(TalmevelSerializer.StringSerialize(ActivityAction.Object_Deleted, false));
            // ActivityAction is written under the Talmevel.Data namespace, while the other two
            // types use Talmevel.Server.Services, so each type keeps its own namespace.
            Assert.Equal(XName.Get("ActivityAction", "http://schemas.datacontract.org/2004/07/Talmevel.Data"), action.Name);
            Assert.Equal("Object_Deleted", action.Value);

            XElement objectType = XElement.Parse(TalmevelSerializer.StringSerialize(LoggableObjectType.ExternalProvider, false));
            Assert.Equal(XName.Get("LoggableObjectType", services), objectType.Name);

            var parameters = new LogEntryParameters { Action = "Object_Deleted", Argument = "session", Machine = "rec-01", UserId = "42" };
            string text = TalmevelSerializer.StringSerialize(parameters, false);
            XElement entry = XElement.Parse(text);
            Assert.Equal(XName.Get("LogEntryParameters", services), entry.Name);
            // Element names and their order are both checked, so a renamed or reordered member
            // fails here.
            Assert.Equal(new[] { "Action", "Argument", "Machine", "UserId" }, entry.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("rec-01", TalmevelSerializer.Deserialize<LogEntryParameters>(text, false).Machine);
            // The action parses back from the XML it was written as.
            Assert.Equal(ActivityAction.Object_Deleted, TalmevelSerializer.Deserialize<ActivityAction>(action.ToString(), false));
        }
    }
}
