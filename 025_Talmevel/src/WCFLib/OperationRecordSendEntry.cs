/*
 * Records one operation's timing and outcome and submits itself to an IOperationRecordSender when
 * disposed. The constructors fill the operation details, then Initialize stamps a new ID and UTC
 * start time and copies the sender's Template* values. Succeeded and Failed stamp the end and call
 * Dispose, whose cleanup hands the entry to sender.AsyncSend and clears the sender. With a null
 * sender every step does nothing, except that the three-argument constructor still sets Operation.
 */
using System;

using Talmevel.Common;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Shared;

namespace Talmevel.WCFLib
{
    public class OperationRecordSendEntry : SafeDisposable
    {
        public const int NotCompleteFailureCode = -999999;

        /// <summary>
        /// Null both when no sender was given and after the entry has been sent; every method
        /// checks it before acting.
        /// </summary>
        IOperationRecordSender sender;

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
        public int AffiliationId { get; set; }

        public OperationRecordSendEntry(IOperationRecordSender sender, OperationType operation, Guid? streamPublicId, double? targetDuration = null, int? targetBitrate = null)
        {
            this.sender = sender;
            if (this.sender != null)
            {
                Operation = operation;
                StreamPublicId = streamPublicId;
                TargetDuration = targetDuration;
                TargetBitrate = targetBitrate;
            }

            Initialize();
        }

        /// <summary>
        /// ObjectKey keeps only its last 255 characters, and the content store type defaults to
        /// default(PreferredContentStoreType).
        /// </summary>
        public OperationRecordSendEntry(IOperationRecordSender sender, OperationType operation, string objectKey, long? sizeInBytes = null, PreferredContentStoreType preferredContentStore = default)
        {
            this.sender = sender;
            // only set these values if we have a valid sender
            if (this.sender != null)
            {
                ContentStoreType = preferredContentStore;
                Operation = operation;
                SizeInBytes = sizeInBytes;
                ObjectKey = objectKey;

                // Example: a 300-character key is cut with Substring(45), leaving its final 255
                // characters.
                if (objectKey.Length > 255)
                {
                    ObjectKey = objectKey.Substring(objectKey.Length - 255);
                }
            }

            Initialize();
        }

        public OperationRecordSendEntry(IOperationRecordSender sender, OperationType operation)
        {
            this.sender = sender;
            Operation = operation;

            Initialize();
        }

        /// <summary>
        /// Runs last in every constructor, so template values are those the sender held at
        /// creation; later template changes do not reach this entry.
        /// </summary>
        private void Initialize()
        {
            if (sender != null)
            {
                ID = TalmevelGuid.NewGuid();
                StartTime = DateTime.UtcNow;
                Success = false;

                JobPublicId = sender.TemplateJobId;
                ServiceId = sender.TemplateServiceId;
                SessionPublicId = sender.TemplateSessionId;
                MachineName = sender.TemplateMachineName;
                Version = sender.TemplateVersion;
                AffiliationId = sender.TemplateAffiliationId;
            }
        }

        /// <summary>
        /// Dispose is what actually sends; because cleanup clears sender, calling Succeeded or
        /// Failed after a send does nothing.
        /// </summary>
        public void Succeeded()
        {
            if (sender != null)
            {
                Success = true;
                FailureCode = null;
                EndTime = DateTime.UtcNow;
                Dispose();
            }
        }

        public void Failed(int? failureCode)
        {
            if (sender != null)
            {
                Success = false;
                FailureCode = failureCode;
                EndTime = DateTime.UtcNow;
                Dispose();
            }
        }

        /// <summary>
        /// A missing EndTime means neither Succeeded nor Failed ran, so the entry is marked as an
        /// incomplete failure. Clearing sender after AsyncSend stops a repeated cleanup from
        /// sending twice.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            if (sender != null)
            {
                if (!EndTime.HasValue)
                {
                    EndTime = DateTime.UtcNow;
                    Success = false;
                    FailureCode = NotCompleteFailureCode;
                }

                sender.AsyncSend(this);
                sender = null;
            }
        }

        protected override void CleanupUnmanagedResources() { }
    }
}
