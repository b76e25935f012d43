/*
 * Contract for WCFLib senders. OperationRecordSendEntry copies the Template* values when it is
 * created and calls AsyncSend when it finishes. OperationRecordSender keeps Complete set while no
 * posts are outstanding.
 */
using Talmevel.Common.Enums;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Threading;

namespace Talmevel.WCFLib
{
    public interface IOperationRecordSender
    {
        EventWaitHandle Complete { get; }

        Guid? TemplateJobId { get; set; }

        Guid? TemplateServiceId { get; set; }

        Guid? TemplateSessionId { get; set; }

        string TemplateMachineName { get; set; }

        string TemplateVersion { get; set; }

        int TemplateAffiliationId { get; set; }

        void AsyncSend(OperationRecordSendEntry entry);
    }
}
