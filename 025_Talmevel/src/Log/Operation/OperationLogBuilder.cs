/*
 * Tracks one operation and reports it through an IOperationLogClient. A BeginOperation overload
 * creates the record with a fresh Id, a UTC start time and Success false. The caller then calls
 * SucceededAsync or FailedAsync, which stamp EndTime and pass the record to SendAsync. If the
 * builder is disposed without either call, disposal sends the record itself, marked failed with
 * NotCompleteFailureCode. Template values such as machine name are merged by the client at send
 * time, not here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Talmevel.Common;
using Talmevel.Common.Enums;
using Talmevel.Common.Utilities;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.Log.Operation
{
    /// <summary>
    /// A class to build an operation record, intended to function as an analog to OperationRecordSender for callers that have been migrated to use
    /// the client/record scheme.
    /// </summary>
    public class OperationLogBuilder : SafeDisposable
    {
        /// <summary>
        /// Written when disposal finds the operation never ended; it has the same value as
        /// OperationRecordSendEntry.NotCompleteFailureCode.
        /// </summary>
        public const int NotCompleteFailureCode = -999999;

        public OperationRecord OperationRecord { get; }
        internal IOperationLogClient OperationLogClient { get; }

        /// <summary>
        /// Set once SucceededAsync or FailedAsync has handed the record to the client; disposal
        /// checks it so the record is not sent again.
        /// </summary>
        private bool sent;

        /// <summary>
        /// Internal, so callers go through BeginOperation; both arguments are checked with ChkArg
        /// before they are stored.
        /// </summary>
        internal OperationLogBuilder(IOperationLogClient operationLogClient,OperationRecord operationRecord)
        {
            ChkArg.IsNotNull(operationLogClient, nameof(operationLogClient));
            ChkArg.IsNotNull(operationRecord, nameof(operationRecord));

            OperationLogClient = operationLogClient;
            OperationRecord = operationRecord;
            sent = false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "These aren't literally longs")]
        public static OperationLogBuilder BeginOperation(IOperationLogClient client, OperationType operation, Guid? streamPublicId, double? targetDuration, int? targetBitrate)
        {
            return new OperationLogBuilder(client, new OperationRecord
            {
                Id = TalmevelGuid.NewGuid(),
                StartTime = DateTime.UtcNow,
                Success = false,
                OperationType = (int)operation,
                StreamId = streamPublicId,
                TargetDuration = targetDuration,
                TargetBitrate = targetBitrate
            });
        }

        /// <summary>
        /// ObjectKey keeps only its last 255 characters: a 300-character key becomes Substring(45).
        /// A null key stays null, because the null-conditional length compares as false.
        /// </summary>
        public static OperationLogBuilder BeginOperation(IOperationLogClient client, OperationType operation, string objectKey, long? sizeInBytes, PreferredContentStoreType contentStoreType)
        {
            return new OperationLogBuilder(client, new OperationRecord
            {
                Id = TalmevelGuid.NewGuid(),
                StartTime = DateTime.UtcNow,
                Success = false,
                OperationType = (int)operation,
                ObjectKey = (objectKey?.Length > 255)
                        ? objectKey.Substring(objectKey.Length - 255)
                        : objectKey,
                SizeInBytes = sizeInBytes,
                ContentStoreType = contentStoreType
            });
        }

        public static OperationLogBuilder BeginOperation(IOperationLogClient client, OperationType operation)
        {
            return new OperationLogBuilder(client, new OperationRecord
            {
                Id = TalmevelGuid.NewGuid(),
                StartTime = DateTime.UtcNow,
                Success = false,
                OperationType = (int)operation
            });
        }

        /// <summary>
        /// Clears any earlier failure code before sending. sent is set as soon as SendAsync returns
        /// its task, not when the send finishes.
        /// </summary>
        public Task SucceededAsync()
        {
            OperationRecord.Success = true;
            OperationRecord.FailureCode = null;
            OperationRecord.EndTime = DateTime.UtcNow;

            Task sendTask = OperationLogClient.SendAsync(OperationRecord);
            sent = true;
            return sendTask;
        }

        /// <summary>
        /// failureCode may be null; it is stored as given.
        /// </summary>
        public Task FailedAsync(int? failureCode)
        {
            OperationRecord.Success = false;
            OperationRecord.FailureCode = failureCode;
            OperationRecord.EndTime = DateTime.UtcNow;

            Task sendTask = OperationLogClient.SendAsync(OperationRecord);
            sent = true;
            return sendTask;
        }

        /// <summary>
        /// Only a record never handed off is sent here. When EndTime is already set, because a
        /// caller stamped it directly on OperationRecord, its own Success and FailureCode are kept.
        /// The SendAsync task is not awaited, so disposal returns before the send completes.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            if (!sent)
            {
                if (!OperationRecord.EndTime.HasValue)
                {
                    OperationRecord.EndTime = DateTime.UtcNow;
                    OperationRecord.Success = false;
                    OperationRecord.FailureCode = NotCompleteFailureCode;
                }
                OperationLogClient.SendAsync(OperationRecord);
            }
        }

        protected override void CleanupUnmanagedResources()
        {}
    }
}
