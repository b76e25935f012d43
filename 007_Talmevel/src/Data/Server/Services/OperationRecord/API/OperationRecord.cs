/*
 * Data contract for one operation record, filled by OperationRecordSender.AsyncSend from an
 * OperationRecordSendEntry. It is then either posted as JSON or written to the console as XML.
 * Every member has EmitDefaultValue set to false, so members holding their default are left out of
 * the output. That covers nulls, Guid.Empty and a false Success. The two IsRequired members must
 * be present in any payload that is deserialized into this type.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared;


namespace Talmevel.Data.Server.Services.OperationRecord.API
{
    [DataContract]
    public class OperationRecord
    {

        /// <summary>
        /// A Guid.Empty Id is omitted; entries created with a sender always get a fresh Id.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Holds the integer value of the sender's OperationType enum, cast in AsyncSend.
        /// </summary>
        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public int OperationType { get; set; }

        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public DateTime StartTime { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// False is the default, so a failed record is serialized with no Success member at all.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public bool Success { get; set; }

        /// <summary>
        /// May hold OperationRecordSendEntry.NotCompleteFailureCode when the operation was never
        /// ended explicitly.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? FailureCode { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? JobId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? ServiceId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? SessionId { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public Guid? StreamId { get; set; }

        // This is the original target duration of the source video recorded in the software.
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public double? TargetDuration { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public int? TargetBitrate { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string MachineName { get; set; }

        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Version { get; set; }

        /// <summary>
        /// Holds at most the last 255 characters of the key when built by the CDN constructor of
        /// OperationRecordSendEntry.
        /// </summary>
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

    }
}
