/*
 * Accepts entries and drops them. The template properties are plain storage whose only effect is
 * to be copied into entries created with this sender.
 */
using Talmevel.Common.Enums;
using Talmevel.Common.Utilities;
using Talmevel.Log.Application;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Runtime.Serialization.Json;
using System.Threading;
using AwsInstanceType = Talmevel.Common.Enums.AwsInstanceType;

namespace Talmevel.WCFLib
{
    public class NullOperationRecordSender : IOperationRecordSender
    {
        public EventWaitHandle Complete { get; }

        public Guid? TemplateJobId { get; set; }

        public Guid? TemplateServiceId { get; set; }

        public Guid? TemplateSessionId { get; set; }

        public string TemplateMachineName { get; set; }

        public string TemplateVersion { get; set; }

        public int TemplateAffiliationId { get; set; }

        /// <summary>
        /// Nothing is sent, though each entry's disposal still calls this.
        /// </summary>
        public void AsyncSend(OperationRecordSendEntry entry)
        {
        }
    }
}
