using System.Net;

using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Shared.Security
{
    public class SecurityProtocols
    {
        /// <summary>
        /// Sets default SecurityProtocol for all encrypted communication
        /// to the operating system's default.
        /// </summary>
        public static void SetDefaultSecurityProtocols()
        {
            // This is process-wide and replaces any protocol set earlier, so it affects every
            // later connection.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;

            Logger.LogSafe(EventDefinition.Security_SystemDefault_Enabled);
        }
    }
}
