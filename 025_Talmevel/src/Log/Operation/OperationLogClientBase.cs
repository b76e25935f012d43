/*
 * Shared send path for the clients here. Send runs it on the caller's thread and SendAsync on a
 * Task.Run pool thread. Both merge TemplateRecord into the record, which is changed in place,
 * before calling the subclass's SendInternal.
 */
using System.Reflection;
using System.Threading.Tasks;
using Talmevel.Common.Helpers;
using OperationRecord = Talmevel.Data.Server.Services.OperationRecord.API.OperationRecord;

namespace Talmevel.Log.Operation
{
    // DOES NOT THROW
    public abstract class OperationLogClientBase : IOperationLogClient
    {
        protected abstract void SendInternal(OperationRecord operationRecord);

        public void Send(OperationRecord operationRecord)
        {
            this.ApplyTemplateAndSend(operationRecord);
        }

        public Task SendAsync(OperationRecord operationRecord)
        {
            return Task.Run(() =>
            {
                this.ApplyTemplateAndSend(operationRecord);
            });
        }

        /// <summary>
        /// For each public OperationRecord property, a template value that
        /// LanguageHelpers.IsNullOrDefault does not flag overwrites the record's own value, so the
        /// template wins where both are set. Example: template MachineName "a" and record
        /// MachineName "b" are sent as "a".
        /// </summary>
        private void ApplyTemplateAndSend(OperationRecord operationRecord)
        {
            if (this.TemplateRecord != null)
            {
                foreach (PropertyInfo pi in typeof(OperationRecord).GetProperties())
                {
                    object templatePropertyValue = pi.GetValue(TemplateRecord);
                    if (!LanguageHelpers.IsNullOrDefault(templatePropertyValue))
                    {
                        pi.SetValue(operationRecord, templatePropertyValue);
                    }
                }
            }

            this.SendInternal(operationRecord);
        }

        /// <summary>
        /// Starts from CreateDefaultTemplate; setting it to null skips the merge entirely.
        /// </summary>
        public OperationRecord TemplateRecord { get; set; } = OperationRecord.CreateDefaultTemplate();
    }
}
