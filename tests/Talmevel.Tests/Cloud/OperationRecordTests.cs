/*
 * Tests the operation-record clients. The first test starts a local ProductServer and sends four
 * records through OperationLogServiceClient: a succeeded one, a failed one, one the service
 * refuses and an unfinished legacy one. It waits until the server holds three records and checks
 * their fields. The second test redirects Console.Out and checks that the console client and a
 * sender without an endpoint write their records there, in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StandInServers;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Log.Operation;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.WCFLib;
using Xunit;

namespace Talmevel.Tests.Cloud
{
    public class OperationRecordTests
    {
        [Fact]
        public async Task OperationLogServiceClient_PostsSucceededFailedAndUnfinishedRecords_ToTheService()
        {
            // The server keeps what it received and, separately, the records it accepted.
            using (var server = new ProductServer().Start<ProductServer>())
            {
                var client = new OperationLogServiceClient("127.0.0.1:" + server.Port, useHttps: false);
                var streamId = Guid.NewGuid();
                // The call form of the media composition code (027).
                using (var operation = client.BeginOperation(OperationType.ViewerEncodePrimaryEncode, publicId: streamId, expectedDurationSeconds: 12.5))
                {
                    await operation.SucceededAsync();
                }
                // The key "sessions/a.mp4" reappears as ObjectKey in the second record.
                using (var operation = client.BeginOperation(OperationType.ServiceTaskWorkerTransferFiles, "sessions/a.mp4", 2048, PreferredContentStoreType.S3ContentStore))
                {
                    // A failure with code 7 leaves Success null on the record and sets FailureCode
                    // to 7.
                    await operation.FailedAsync(7);
                }
                // A record without an operation type leaves out a required member: the service refuses it, the client only logs.
                await client.BeginOperation(OperationType.Unspecified).SucceededAsync();
                // A legacy entry through the bridge, disposed without an outcome.
                new OperationRecordSendEntry(new LegacyBridgeOperationRecordSender(client), OperationType.PodcastEncode).Dispose();
                // Records may arrive after the calls return, so this polls every 50 ms, up to 100
                // times (about 5 s), until three records are held.
                for (var i = 0; i < 100 && server.OperationRecords.Count < 3; i++)
                {
                    Thread.Sleep(50);
                }

                var records = server.OperationRecords;
                // Three records but four requests: the Unspecified record reached the server and
                // was refused, so it counts only in Received.
                Assert.Equal(3, records.Count);
                Assert.Equal(4, server.Received.Count);
                Assert.True((bool)records[0]["Success"]);
                Assert.Equal(streamId, (Guid)records[0]["StreamId"]);
                Assert.Equal(12.5, (double)records[0]["TargetDuration"]);
                Assert.Equal(Environment.MachineName, (string)records[0]["MachineName"]);
                Assert.Null(records[1]["Success"]);
                Assert.Equal(7, (int)records[1]["FailureCode"]);
                Assert.Equal("sessions/a.mp4", (string)records[1]["ObjectKey"]);
                // The third record comes from the legacy entry; disposing it without an outcome
                // gives NotCompleteFailureCode.
                Assert.Equal((int)OperationType.PodcastEncode, (int)records[2]["OperationType"]);
                Assert.Equal(OperationRecordSendEntry.NotCompleteFailureCode, (int)records[2]["FailureCode"]);
            }
        }

        [Fact]
        public void ConsoleClient_AndSenderWithoutEndpoint_WriteTheRecordToTheConsole()
        {
            // Console output goes to a StringWriter, and Console.Out is restored in finally so
            // later tests write to the real console.
            var console = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(console);
            try
            {
                OperationLogConsoleClient.Default.Send(new OperationRecord { OperationType = (int)OperationType.TabletEncode, StartTime = DateTime.UtcNow });
                // The assertions below expect this sender to print a "No endpoint configured" line
                // and then the record, with its first argument as MachineName.
                var sender = new OperationRecordSender("recorder-7", "1.2.3");
                new OperationRecordSendEntry(sender, OperationType.UnisonEncode).Succeeded();
            }
            finally
            {
                Console.SetOut(previous);
            }

            // Other tests' background threads may write to the console meanwhile: find the three lines in order.
            var lines = console.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Each FindIndex starts after the previous match, so the three lines count only in
            // this order; a -1 earlier makes the next search start at 0, and the final check still
            // fails.
            int record = lines.FindIndex(l => l.Contains("\"OperationType\":" + (int)OperationType.TabletEncode));
            int noEndpoint = lines.FindIndex(record + 1, l => l.Contains("No endpoint configured"));
            int sent = lines.FindIndex(noEndpoint + 1, l => l.Contains("<MachineName>recorder-7</MachineName>"));
            // The whole captured output is the failure message, to show what was actually written.
            Assert.True(record >= 0 && noEndpoint > record && sent > noEndpoint, console.ToString());
            // The sent line is XML and must carry Success true from Succeeded().
            Assert.Contains("<Success>true</Success>", lines[sent]);
        }
    }
}
