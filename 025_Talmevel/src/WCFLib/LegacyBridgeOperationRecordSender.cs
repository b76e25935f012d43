/*
 * Adapts the older IOperationRecordSender interface onto an IOperationLogClient, so code built
 * around OperationRecordSendEntry sends through the newer clients. Template properties read and
 * write straight through to the client's TemplateRecord. AsyncSend converts an entry into an
 * OperationRecord and passes it to SendAsync without waiting. The constructor replaces the
 * client's template, so this state is shared with every other user of the same client instance.
 */
using Talmevel.Shared;
using System;
using System.Threading;
using Talmevel.Data.Server.Services.OperationRecord.API;
using Talmevel.Common;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Common.Enums;
using Talmevel.Log.Operation;

namespace Talmevel.WCFLib
{
    public class LegacyBridgeOperationRecordSender : IOperationRecordSender
    {
        private readonly IOperationLogClient operationLogClient;

        public EventWaitHandle Complete { get; }

        /// <summary>
        /// Entries copy this value when created, and the client copies any non-default template
        /// value over each record again at send time.
        /// </summary>
        public Guid? TemplateJobId
        {
            get { return operationLogClient.TemplateRecord.JobId; }
            set { operationLogClient.TemplateRecord.JobId = value; }
        }

        public Guid? TemplateServiceId
        {
            get { return operationLogClient.TemplateRecord.ServiceId; }
            set { operationLogClient.TemplateRecord.ServiceId = value; }
        }

        public Guid? TemplateSessionId
        {
            get { return operationLogClient.TemplateRecord.SessionId; }
            set { operationLogClient.TemplateRecord.SessionId = value; }
        }

        public string TemplateMachineName
        {
            get { return operationLogClient.TemplateRecord.MachineName; }
            set { operationLogClient.TemplateRecord.MachineName = value; }
        }

        public string TemplateVersion
        {
            get { return operationLogClient.TemplateRecord.Version; }
            set { operationLogClient.TemplateRecord.Version = value; }
        }

        public int TemplateAffiliationId
        {
            get { return operationLogClient.TemplateRecord.AffiliationId; }
            set { operationLogClient.TemplateRecord.AffiliationId = value; }
        }

        /// <summary>
        /// The empty replacement template drops CreateDefaultTemplate's MachineName and Version, so
        /// those come only from the entry, or from the template once TemplateMachineName and
        /// TemplateVersion are set.
        /// </summary>
        public LegacyBridgeOperationRecordSender(IOperationLogClient client)
        {
            operationLogClient = client;
            operationLogClient.TemplateRecord = new OperationRecord();
        }

        public void AsyncSend(OperationRecordSendEntry entry)
        {
            // Empty MachineName and Version become null so they are left out of the output.
            // InstanceType is null because entries carry none.
            var newEntry = new OperationRecord(
                entry.ID,
                entry.Operation,
                entry.StartTime,
                entry.EndTime,
                entry.Success,
                entry.FailureCode,
                entry.JobPublicId,
                entry.ServiceId,
                entry.SessionPublicId,
                entry.StreamPublicId,
                entry.TargetDuration,
                entry.TargetBitrate,
                string.IsNullOrEmpty(entry.MachineName) ? null : entry.MachineName,
                string.IsNullOrEmpty(entry.Version) ? null : entry.Version,
                entry.ObjectKey,
                entry.SizeInBytes,
                entry.FailureCount,
                entry.TimeFailedAttempts,
                entry.ContentStoreType,
                null,
                entry.AffiliationId);
            // The returned task is not awaited; the base class runs the merge and the send on a
            // pool thread.
            operationLogClient.SendAsync(newEntry);
        }
    }
}
