using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creations data for SendEmailTasks
    /// </summary>
    [DataContract(IsReference = true)]
    public class SendEmailTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for getting a SendEmailTask
        /// </summary>
        public SendEmailTaskCreationData() : base(false)
        {
        }

        /// <summary>
        /// Gets or sets the email information to send a message
        /// </summary>
        [DataMember]
        public SendEmailServiceTask.EmailData EmailMessage { get; set; }
    }
}
