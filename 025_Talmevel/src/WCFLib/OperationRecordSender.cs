/*
 * Converts each OperationRecordSendEntry into an OperationRecord and, when an endpoint is set,
 * posts it as JSON on a thread-pool work item. Without an endpoint it prints the record as
 * data-contract XML to the console and returns. A locked counter of outstanding posts drives
 * Complete, which is reset when the first post starts and set again when the count returns to
 * zero. Callers can therefore wait on Complete for in-flight posts to finish. Exceptions raised
 * while posting are logged through ApplicationLogger.
 */
using Talmevel.Common;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Log.Application;
using Talmevel.Settings;
using Talmevel.Shared;
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;

using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.WCFLib
{
    public class OperationRecordSender : IOperationRecordSender
    {
        /// <summary>
        /// Default WebClient timeout; Timeout is read at each post, so a change applies only to
        /// later posts.
        /// </summary>
        private static readonly TimeSpan timeoutDefault = TimeSpan.FromSeconds(60.0);

        /// <summary>
        /// Base URL for posts; an empty value selects console output instead.
        /// </summary>
        private string endPoint;
        /// <summary>
        /// Number of queued posts not yet finished, guarded by lockOutstandingRequests.
        /// </summary>
        private int outstandingRequets;
        private object lockOutstandingRequests;

        public TimeSpan Timeout { get; set; }
        public EventWaitHandle Complete { get; private set; }

        public Guid? TemplateJobId { get; set; }

        public Guid? TemplateServiceId { get; set; }

        public Guid? TemplateSessionId { get; set; }

        public string TemplateMachineName { get; set; }

        public string TemplateVersion { get; set; }

        public int TemplateAffiliationId { get; set; }

        public OperationRecordSender(string endPoint, string machineName, string version)
        {
            Initialize(endPoint);
            TemplateMachineName = machineName;
            TemplateVersion = version;
        }

        /// <summary>
        /// No endpoint is stored, so every AsyncSend prints to the console.
        /// </summary>
        public OperationRecordSender(string machineName, string version)
        {
            Initialize(string.Empty);
            TemplateMachineName = machineName;
            TemplateVersion = version;
        }

        private void Initialize(string endPoint)
        {
            this.endPoint = endPoint;
            outstandingRequets = 0;
            lockOutstandingRequests = new object();
            // Starts set because nothing is outstanding; a ManualResetEvent stays set until Reset,
            // releasing every waiter.
            Complete = new ManualResetEvent(true);
            Timeout = timeoutDefault;
        }

        public void AsyncSend(OperationRecordSendEntry entry)
        {

            // Copies field by field; empty MachineName and Version become null so they are omitted
            // from the output.
            OperationRecord record = new OperationRecord();
            record.Id = entry.ID;
            record.OperationType = (int) entry.Operation;
            record.StartTime = entry.StartTime;
            record.EndTime = entry.EndTime;
            record.Success = entry.Success;
            record.FailureCode = entry.FailureCode;
            record.JobId = entry.JobPublicId;
            record.ServiceId = entry.ServiceId;
            record.SessionId = entry.SessionPublicId;
            record.StreamId = entry.StreamPublicId;
            record.TargetDuration = entry.TargetDuration;
            record.TargetBitrate = entry.TargetBitrate;
            record.MachineName = string.IsNullOrEmpty(entry.MachineName) ? null : entry.MachineName;
            record.Version = string.IsNullOrEmpty(entry.Version) ? null : entry.Version;
            record.ObjectKey = entry.ObjectKey;
            record.SizeInBytes = entry.SizeInBytes;
            record.FailureCount = entry.FailureCount;
            record.TimeFailedAttempts = entry.TimeFailedAttempts;
            record.ContentStoreType = entry.ContentStoreType;
            record.AffiliationId = entry.AffiliationId;

            // The console branch returns before the counter is touched, so Complete is left as it
            // was.
            if (string.IsNullOrEmpty(endPoint))
            {
                // output operation record to console if we have no endpoint
                Console.WriteLine("[OperationRecordSender.SendAsync]: No endpoint configured outputting OperationRecord to console.");
                // This is the XML data-contract serializer, so console output is XML.
                DataContractSerializer xmlSer = new DataContractSerializer(record.GetType());
                using (var stream = new MemoryStream())
                {
                    xmlSer.WriteObject(stream, record);
                    stream.Seek(0, SeekOrigin.Begin);
                    using (var reader = new StreamReader(stream))
                    {
                        Console.WriteLine(reader.ReadToEnd());
                    }
                }
                return;
            }

            // The count rises before the work item is queued, so a post cannot finish and set
            // Complete before it is counted. Two sends go 0→1 (reset) and 1→2; their posts go 2→1,
            // then 1→0 (set).
            lock (lockOutstandingRequests)
            {
                if (outstandingRequets == 0)
                {
                    Complete.Reset();
                }
                outstandingRequets++;
            }
            ThreadPool.QueueUserWorkItem(PostOperationRecord, record);
        }

        /// <summary>
        /// Runs on a pool thread with the record as its state object.
        /// </summary>
        public void PostOperationRecord( object state )
        {
            OperationRecord operationRecord = state as OperationRecord;
            ChkExpect.IsNotNull(operationRecord, "Parameters are not retrieved from thread function parameter.");

            string url = string.Format("{0}/records", endPoint);

            // The try covers both serialization and upload, and any failure in either is logged
            // along with the URL.
            try
            {
                MemoryStream operationStream = new MemoryStream();
                DataContractJsonSerializer jsonSer = new DataContractJsonSerializer(typeof(OperationRecord));
                jsonSer.WriteObject(operationStream, operationRecord);

                WebClient webClient = new WebClientWithTimeout(Timeout, null);
                webClient.Headers["Content-type"] = "application/json";
                // UploadData blocks this pool thread until the response arrives, the timeout
                // passes or an error occurs.
                webClient.UploadData(url, "POST", operationStream.ToArray());
            }
            catch (Exception ex)
            {
                ApplicationLogger.Log(EventDefinition.OperationRecordSender_APIFailed, ex, url);
            }
            finally
            {
                // Runs whether the upload succeeded or threw, so a post that reached the try
                // always decrements the counter and may set Complete.
                lock (lockOutstandingRequests)
                {
                    outstandingRequets--;
                    ChkExpect.IsTrue(outstandingRequets >= 0, "outstanding request becomes negative.");
                    if (outstandingRequets == 0)
                    {
                        Complete.Set();
                    }
                }
            }
        }
    }
}
