/*
 * Checks that GetWCFBinding picks a binding by URI scheme. It also checks that
 * RemoteActivityLogger and UniDirectionalServiceProxy reach a local ProductServer through a URL.
 * The server starts inside a using block, records each activity log entry as named string fields,
 * and is disposed at the end.
 */
using System;
using System.ServiceModel;
using Talmevel.Data.Core.Models;
using Talmevel.Network;
using Talmevel.Server.Services;
using StandInServers;
using Xunit;

namespace Talmevel.Tests.Contracts
{
    public class WcfClientTests
    {
        [Fact]
        public void GetWCFBinding_PicksTheBindingByScheme()
        {
            var http = Assert.IsType<BasicHttpBinding>(new Uri("http://127.0.0.1/Talmevel/Services/ServiceTasks.svc").GetWCFBinding());
            Assert.Equal(BasicHttpSecurityMode.None, http.Security.Mode);
            // This is the default message size limit when none is passed; the https case below
            // passes 1024 explicitly.
            Assert.Equal(67108864, http.MaxReceivedMessageSize);
            var https = Assert.IsType<BasicHttpBinding>(new Uri("https://127.0.0.1/Talmevel/Services/ServiceTasks.svc").GetWCFBinding(1024));
            // https switches security to Transport, while plain http uses none.
            Assert.Equal(BasicHttpSecurityMode.Transport, https.Security.Mode);
            Assert.Equal(1024, https.MaxReceivedMessageSize);
            var pipe = Assert.IsType<NetNamedPipeBinding>(new Uri("net.pipe://localhost/recorder").GetWCFBinding());
            // The named pipe binding takes its receive timeout from settings.
            Assert.Equal(Talmevel.Shared.Settings.Default.NamedPipeIdleTimeout, pipe.ReceiveTimeout);
            Assert.IsType<NetTcpBinding>(new Uri("net.tcp://127.0.0.1:8523/recorder").GetWCFBinding());
            // An unsupported scheme such as ftp throws ArgumentException instead of falling back
            // to a default binding.
            Assert.Throws<ArgumentException>(() => new Uri("ftp://127.0.0.1/recorder").GetWCFBinding());
        }

        [Fact]
        public void RemoteActivityLogger_SendsTheEntryThroughAProxyMadeFromTheUrl()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                Guid sessionId = Guid.NewGuid();
                Guid? entryId = RemoteActivityLogger.Log(12, server.BaseUrl, sessionId, LoggableObjectType.Session, ActivityAction.Object_Deleted, "moved", "rec-01");

                var entry = Assert.Single(server.ActivityLogEntries);
                // The entry id returned to the caller must match the one the server received.
                Assert.Equal(entryId.ToString(), entry["id"]);
                // Every argument arrives as a string field on the server side, with enum values
                // sent by name.
                Assert.Equal(("12", sessionId.ToString(), "Session", "Object_Deleted", "moved", "rec-01"),
                    (entry["affiliationId"], entry["objectId"], entry["objectType"], entry["action"], entry["argument"], entry["machine"]));

                using (var proxy = UniDirectionalServiceProxy<IServiceTasksService>.CreateUsingUrl(server.BaseUrl + "Talmevel/Services/ServiceTasks.svc", TimeSpan.FromSeconds(5)))
                {
                    // The timeout passed at creation becomes the binding's send timeout.
                    Assert.Equal(TimeSpan.FromSeconds(5), proxy.Endpoint.Binding.SendTimeout);
                    // The server answers this call with a fault, which surfaces through the
                    // channel as FaultException.
                    Assert.Throws<FaultException>(() => proxy.Channel.GetQueue2ParameterSet());
                }
            }
        }
    }
}
