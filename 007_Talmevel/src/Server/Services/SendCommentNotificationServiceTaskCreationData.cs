using System.Runtime.Serialization;

namespace Talmevel.Server.Services
{
    /// <summary>
    /// Creations data for SendCommentNotificationTask
    /// </summary>
    [DataContract(IsReference = true)]
    public class SendCommentNotificationServiceTaskCreationData : ServiceTaskCreationData
    {
        /// <summary>
        /// Constructor for getting a SendCommentNotificationTask
        /// </summary>
        public SendCommentNotificationServiceTaskCreationData() : base(false)
        {
        }
    }
}
