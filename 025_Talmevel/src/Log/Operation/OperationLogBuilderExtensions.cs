/*
 * Exposes the three OperationLogBuilder.BeginOperation overloads as extension methods on
 * IOperationLogClient, so callers can write client.BeginOperation(...). Each one only forwards its
 * arguments; targetBitrate is optional only in the stream overload.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Talmevel.Common.Enums;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Log.Operation
{
    public static class OperationLogBuilderExtensions
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "It's not actually a long")]
        public static OperationLogBuilder BeginOperation(this IOperationLogClient client, OperationType operation, Guid? publicId, double? expectedDurationSeconds, int? targetBitrate = null)
        {
            // publicId becomes the record's StreamId and expectedDurationSeconds its
            // TargetDuration.
            return OperationLogBuilder.BeginOperation(client, operation, publicId, expectedDurationSeconds, targetBitrate);
        }

        public static OperationLogBuilder BeginOperation(this IOperationLogClient client, OperationType operation, string objectKey, long? sizeInBytes, PreferredContentStoreType contentStoreType)
        {
            return OperationLogBuilder.BeginOperation(client, operation, objectKey, sizeInBytes, contentStoreType);
        }

        public static OperationLogBuilder BeginOperation(this IOperationLogClient client, OperationType operation)
        {
            return OperationLogBuilder.BeginOperation(client, operation);
        }
    }
}
