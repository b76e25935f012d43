/*
 * Measures one operation and reports it as an OperationRecord. An OperationRecordSendEntry stamps
 * its Id, start time and template fields from its sender when it is built. It ends through
 * Succeeded, Failed or Dispose, and its cleanup override hands it to the sender exactly once. With
 * no endpoint, OperationRecordSender.AsyncSend copies the entry and prints it synchronously as
 * XML. Otherwise it bumps an outstanding-request counter and queues PostOperationRecord on the
 * thread pool, which POSTs JSON and counts down. The Complete event is signaled only while no
 * posts are in flight, so waiting on it flushes pending records.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Threading;

using Talmevel.LoggerLib;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Shared;

namespace Talmevel.WCFLib
{
    /// <summary>
    /// Succeeded and Failed both end by calling Dispose. The CleanupDisposableObjects override is
    /// where the finished entry reaches the sender.
    /// </summary>
    public class OperationRecordSendEntry : SafeDisposable
    {
        /// <summary>
        /// Parsable failure code for if the operation was never explicitly ended.
        /// </summary>
        public const int NotCompleteFailureCode = -999999;

        /// <summary>
        /// A null sender makes the entry inert: Succeeded, Failed and cleanup do nothing, and no
        /// record is sent. Cleanup also clears it, so an entry is sent at most once.
        /// </summary>
        private OperationRecordSender sender;

        #region public properties

        public Guid ID { get; set; }

        public OperationType Operation { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public bool Success { get; set; }

        public int? FailureCode { get; set; }

        public Guid? JobPublicId { get; set; }

        public Guid? ServiceId { get; set; }

        public Guid? SessionPublicId { get; set; }

        public Guid? StreamPublicId { get; set; }

        public double? TargetDuration { get; set; }

        public int? TargetBitrate { get; set; }

        public string MachineName { get; set; }

        public string Version { get; set; }

        public string ObjectKey { get; set; }

        public long? SizeInBytes { get; set; }

        public int? FailureCount { get; set; }

        public int? TimeFailedAttempts { get; set; }

        public PreferredContentStoreType? ContentStoreType { get; set; }

        #endregion

        #region constructor and initialization

        /// <summary>
        /// Create an OperationRecordSendEntry for an media processing (Encoding, Compliance) operation.
        /// </summary>
        /// <param name="sender">The caller which takes the ownership of the OperationRecordSendEntry</param>
        public OperationRecordSendEntry(OperationRecordSender sender, OperationType operation, Guid? streamPublicId, double? targetDuration, int? targetBitrate)
        {
            // With a null sender only the sender is stored, and every optional field stays null.
            this.sender = sender;
            if (this.sender != null)
            {
                // V2 specific field
                this.Operation = operation;
                this.StreamPublicId = streamPublicId;
                this.TargetDuration = targetDuration;
                this.TargetBitrate = targetBitrate;
            }

            this.Initialize();
        }

        /// <summary>
        /// Create an OperationRecordSendEntry for an CDN (Graph) operation.
        /// </summary>
        /// <param name="sender">The caller which takes the ownership of the OperationRecordSendEntry</param>
        public OperationRecordSendEntry(OperationRecordSender sender, OperationType operation, string objectKey, long? sizeInBytes, PreferredContentStoreType contentStoreType)
        {
            this.sender = sender;
            if (this.sender != null)
            {
                // V2 specific field
                this.ContentStoreType = contentStoreType;
                this.Operation = operation;
                this.SizeInBytes = sizeInBytes;
                this.ObjectKey = objectKey;
                // Save last n chars in the objectKey.
                const int MaxObjectKeyCharCountInBytes = 255;
                // When sender is non-null, objectKey must not be null, because its Length is read
                // here. Example: a 300-character key keeps Substring(45), its last 255 characters.
                if (objectKey.Length > MaxObjectKeyCharCountInBytes)
                {
                    this.ObjectKey = objectKey.Substring(objectKey.Length - MaxObjectKeyCharCountInBytes);
                }
            }

            this.Initialize();
        }

        /// <summary>
        /// Create an OperationRecordSendEntry with minimum contents
        /// </summary>
        public OperationRecordSendEntry(OperationRecordSender sender, OperationType operation)
        {
            this.sender = sender;
            // Unlike the other constructors, Operation is set even when sender is null.
            this.Operation = operation;
            this.Initialize();
        }

        /// <summary>
        /// Template values are copied from the sender now. Changing the sender's Template
        /// properties later does not affect entries already created.
        /// </summary>
        private void Initialize()
        {
            if (this.sender != null)
            {
                // V1 specific fields
                this.ID = TalmevelGuid.NewGuid();
                this.StartTime = DateTime.UtcNow;
                this.Success = false;
                this.JobPublicId = this.sender.TemplateJobId;
                this.ServiceId = this.sender.TemplateServiceId;
                this.SessionPublicId = this.sender.TemplateSessionId;

                // V2 specific fields
                this.MachineName = this.sender.TemplateMachineName;
                this.Version = this.sender.TemplateVersion;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Setting EndTime here stops cleanup from marking the record incomplete. Calling this
        /// again after disposal is a no-op, because sender is then null.
        /// </summary>
        public void Succeeded()
        {
            if (this.sender != null)
            {
                this.Success = true;
                this.FailureCode = null;
                this.EndTime = DateTime.UtcNow;

                this.Dispose();
            }
        }

        /// <summary>
        /// A null failureCode is kept as null. EndTime is still set, so cleanup does not replace it
        /// with NotCompleteFailureCode.
        /// </summary>
        public void Failed(int? failureCode)
        {
            if (this.sender != null)
            {
                this.Success = false;
                this.FailureCode = failureCode;
                this.EndTime = DateTime.UtcNow;

                this.Dispose();
            }
        }

        #endregion

        #region CleanupDisposableObjects

        protected override void CleanupDisposableObjects()
        {
            if (this.sender != null)
            {
                // If the operation ends by none of above two methods, the operation record shows
                // the operation is not completed.
                if (!this.EndTime.HasValue)
                {
                    this.EndTime = DateTime.UtcNow;
                    this.Success = false;
                    this.FailureCode = NotCompleteFailureCode;
                }

                // AsyncSend copies every field into a new OperationRecord before it returns. Later
                // changes to this entry are not sent.
                this.sender.AsyncSend(this);

                this.sender = null;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }

        #endregion
    }

    /// <summary>
    /// Shared by all entries built with it. The lock-guarded counter and the Complete event track
    /// posts that are still running on the thread pool.
    /// </summary>
    public class OperationRecordSender
    {
        #region private members

        private string endPoint;
        /// <summary>
        /// Count of queued PostOperationRecord calls not yet finished. It is read and written only
        /// under lockOutstandingRequests.
        /// </summary>
        private int outstandingRequets;
        private object lockOutstandingRequests;
        private static readonly TimeSpan timeoutDefault = TimeSpan.FromSeconds(60);  // a reasonable value safely beyond latency

        #endregion

        #region public properties

        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// A ManualResetEvent that starts signaled. It is reset on the first queued post and set
        /// again when the count returns to zero. The console path never touches it.
        /// </summary>
        public EventWaitHandle Complete { get; private set; }

        public Guid? TemplateJobId { get; set; }

        public Guid? TemplateServiceId { get; set; }

        public Guid? TemplateSessionId { get; set; }

        public string TemplateMachineName { get; set; }

        public string TemplateVersion { get; set; }

        #endregion

        #region constructor and initialization

        public OperationRecordSender(string endPoint, string machineName, string version)
        {
            this.Initialize(endPoint);
            this.TemplateMachineName = machineName;
            this.TemplateVersion = version;
        }

        /// <summary>
        /// An empty endpoint puts the sender in console mode, so no HTTP requests are made.
        /// </summary>
        public OperationRecordSender(string machineName, string version)
        {
            this.Initialize(string.Empty);
            this.TemplateMachineName = machineName;
            this.TemplateVersion = version;
        }

        private void Initialize(string endPoint)
        {
            this.endPoint = endPoint;
            this.outstandingRequets = 0;
            this.lockOutstandingRequests = new Object();
            this.Complete = new ManualResetEvent(true);
            this.Timeout = timeoutDefault;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Send an OperationRecordSendEntry in an asynchronous manner.
        /// </summary>
        /// <param name="entry"></param>
        public void AsyncSend(OperationRecordSendEntry entry)
        {
            OperationRecord operationRecord = new OperationRecord();
            operationRecord.Id = entry.ID;
            operationRecord.OperationType = (int)entry.Operation;
            operationRecord.StartTime = entry.StartTime;
            operationRecord.EndTime = entry.EndTime;
            operationRecord.Success = entry.Success;
            operationRecord.FailureCode = entry.FailureCode;
            operationRecord.JobId = entry.JobPublicId;
            operationRecord.ServiceId = entry.ServiceId;
            operationRecord.SessionId = entry.SessionPublicId;
            operationRecord.StreamId = entry.StreamPublicId;
            operationRecord.TargetDuration = entry.TargetDuration;
            operationRecord.TargetBitrate = entry.TargetBitrate;
            // Empty strings become null, so EmitDefaultValue leaves them out of the output instead
            // of emitting an empty value.
            operationRecord.MachineName = string.IsNullOrEmpty(entry.MachineName) ? null : entry.MachineName;
            operationRecord.Version = string.IsNullOrEmpty(entry.Version) ? null : entry.Version;
            operationRecord.ObjectKey = entry.ObjectKey;
            operationRecord.SizeInBytes = entry.SizeInBytes;
            operationRecord.FailureCount = entry.FailureCount;
            operationRecord.TimeFailedAttempts = entry.TimeFailedAttempts;
            operationRecord.ContentStoreType = entry.ContentStoreType;

            // The console path runs synchronously, uses XML rather than JSON, and leaves the
            // counter unchanged.
            if (string.IsNullOrEmpty(endPoint))
            {
                Console.WriteLine("[OperationRecordSender.SendAsync]: No endpoint configured outputting OperationRecord to console.");
                var serializer = new DataContractSerializer(operationRecord.GetType());
                using (var stream = new MemoryStream())
                {
                    serializer.WriteObject(stream, operationRecord);
                    // Rewind so the reader starts at the beginning of the serialized bytes.
                    stream.Position = 0;
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        Console.WriteLine(reader.ReadToEnd());
                    }
                }
                return;
            }

            // Reset happens only on the 0 to 1 transition, inside the same lock as the decrement.
            // With two sends, the count goes 0→1 (reset), then 1→2, and when the posts finish 2→1,
            // then 1→0 (set).
            lock (this.lockOutstandingRequests)
            {
                if (this.outstandingRequets == 0)
                {
                    this.Complete.Reset();
                }
                this.outstandingRequets++;
            }

            // AsyncSend returns immediately; the POST happens on a thread-pool thread.
            ThreadPool.QueueUserWorkItem(this.PostOperationRecord, operationRecord);
        }

        /// <summary>
        /// The state argument must be an OperationRecord; this matches what AsyncSend queues.
        /// </summary>
        public void PostOperationRecord(object state)
        {
            OperationRecord operationRecord = state as OperationRecord;
            ChkExpect.IsNotNull(operationRecord, "Parameters are not retrieved from thread function parameter.");

            // The endpoint is used as given, with "/records" appended, so an endpoint "X" posts to
            // "X/records".
            string baseAPI = string.Format("{0}/records", this.endPoint);

            try
            {
                // Build the data we will send to API.
                var serializer = new DataContractJsonSerializer(typeof(OperationRecord));
                MemoryStream memoryStream = new MemoryStream();
                serializer.WriteObject(memoryStream, operationRecord);

                // POST the JSON to the API.
                WebClient client = new WebClientWithTimeout(this.Timeout);
                client.Headers["Content-type"] = "application/json";
                // The request body is the JSON bytes written above, sent with the sender's Timeout
                // applied to the client.
                client.UploadData(baseAPI, "POST", memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                // Failures are logged with the target URL and not rethrown. The record is dropped
                // and never retried.
                Logger.Log(EventDefinition.OperationRecordSender_APIFailed, ex, baseAPI);
            }
            finally
            {
                // The decrement runs on success and failure alike, so Complete is always set once
                // the last post ends.
                lock (this.lockOutstandingRequests)
                {
                    this.outstandingRequets--;
                    ChkExpect.IsTrue(this.outstandingRequets >= 0, "outstanding request becomes negative.");
                    if (this.outstandingRequets == 0)
                    {
                        this.Complete.Set();
                    }
                }
            }
        }

        #endregion
    }
}
