namespace Talmevel.Recorder
{
    using System.ServiceModel;

    /// <summary>
    /// Interface defining service operations for sending login information obtained from external login to the application.
    /// </summary>
    [ServiceContract]
    public interface IOAuthLoginHandler
    {
        /// <summary>
        /// Login information for external login information coming from web.
        /// </summary>
        /// <param name="loginInfo">JSON string containing login information</param>
        [OperationContract]
        void LoginWithOAuthExternal(string loginInfo);
    }
}
