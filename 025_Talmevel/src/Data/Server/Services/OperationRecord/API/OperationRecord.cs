/*
 * Defines the data contract for one operation record: when an operation started and ended, whether
 * it succeeded, which job, service, session, stream or stored object it touched, and the machine
 * and version that ran it. OperationLogBuilder fills one in place. The WCFLib senders copy an
 * OperationRecordSendEntry into one. The clients then serialize it to JSON or XML. Because most
 * members set EmitDefaultValue to false, members left at null, zero or false are dropped from
 * data-contract output, so a failed record simply carries no Success member.
 */
using Talmevel.Common.Enums;
using Talmevel.Common.Utilities;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Talmevel.Data.Server.Services.OperationRecord.API
{
    [DataContract]
    public class OperationRecord
    {
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Kept as a plain int on the wire; the full constructor and every builder cast the
        /// OperationType enum into it.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public int OperationType { get; set; }

        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public DateTime StartTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// False is the default, so with EmitDefaultValue false a failed operation's Success is not
        /// written at all.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool Success { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? FailureCode { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? JobId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? ServiceId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? SessionId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? StreamId { get; set;  }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public double? TargetDuration { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? TargetBitrate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string MachineName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Version { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string ObjectKey { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public long? SizeInBytes { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? FailureCount { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? TimeFailedAttempts { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public PreferredContentStoreType? ContentStoreType { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public AwsInstanceType? InstanceType { get; set; }

        /// <summary>
        /// The only member with EmitDefaultValue true, so an AffiliationId of 0 is still written
        /// out.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = true)]
        public int AffiliationId { get; set; }

        public OperationRecord()
        {
        }

        /// <summary>
        /// Field-by-field constructor used by LegacyBridgeOperationRecordSender; the operationType
        /// enum is cast to int for storage.
        /// </summary>
        public OperationRecord(
            Guid id,
            OperationType operationType,
            DateTime startTime,
            DateTime? endTime,
            bool success,
            int? failureCode,
            Guid? jobId,
            Guid? serviceId,
            Guid? sessionId,
            Guid? streamId,
            double? targetDuration,
            int? targetBitrate,
            string machineName,
            string version,
            string objectKey,
            long? sizeInBytes,
            int? failureCount,
            int? timeFailedAttempts,
            PreferredContentStoreType? contentStoreType,
            AwsInstanceType? instanceType,
            int affiliationId)
        {
            Id = id;
            OperationType = (int)operationType;
            StartTime = startTime;
            EndTime = endTime;
            Success = success;
            FailureCode = failureCode;
            JobId = jobId;
            ServiceId = serviceId;
            SessionId = sessionId;
            StreamId = streamId;
            TargetDuration = targetDuration;
            TargetBitrate = targetBitrate;
            MachineName = machineName;
            Version = version;
            ObjectKey = objectKey;
            SizeInBytes = sizeInBytes;
            FailureCount = failureCount;
            TimeFailedAttempts = timeFailedAttempts;
            ContentStoreType = contentStoreType;
            InstanceType = instanceType;
            AffiliationId = affiliationId;
        }

        /// <summary>
        /// Builds a template carrying only MachineName and the version of the assembly whose code
        /// called this method. OperationLogClientBase copies non-default template values onto each
        /// outgoing record, so these two values reach every record sent through a client that keeps
        /// this template.
        /// </summary>
        public static OperationRecord CreateDefaultTemplate()
        {
            return new OperationRecord
            {
                MachineName = EnvironmentUtil.MachineName,
                Version = Assembly.GetCallingAssembly().GetName().Version.ToString()
            };
        }
    }
}
