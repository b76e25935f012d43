using System.ServiceModel;


namespace Talmevel.Server.Services
{

    /// <summary>
    /// Service exposing administrative features.
    /// </summary>
    [ServiceContract]
    public interface IAdministrationService
    {
        /// <summary>
        /// Sends an email using the mailing capabilities of the WCF service.
        /// </summary>
        /// <param name="from">The from field of the email.</param>
        /// <param name="recipients">The comma separated list of email recepients.</param>
        /// <param name="subject">The subject of the email.</param>
        /// <param name="body">The body of the email.</param>
        [OperationContract]
        void SendAdminEmail(string from, string recipients, string subject, string body);

        /// <summary>
        /// Sends an email using the mailing capabilities of the WCF service.
        /// </summary>
        /// <param name="from">The from field of the email.</param>
        /// <param name="recipients">The comma separated list of email recepients.</param>
        /// <param name="cc">The comma separated list of carbon copy recepients.</param>
        /// <param name="subject">The subject of the email.</param>
        /// <param name="body">The body of the email.</param>
        [OperationContract]
        void SendAdminEmailWithCC(string from, string recipients, string cc, string subject, string body);
    }
}
