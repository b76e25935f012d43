/*
 * Holds the task-service client configuration: the host name, the HTTPS flag, and the network
 * retry count and median first retry delay. The constructor chooses the host by operating system,
 * so on non-Windows platforms the "localhost" property default is replaced by
 * "host.docker.internal".
 */
using System;
using System.Runtime.InteropServices;
using Talmevel.Settings;

namespace Talmevel.Tasks.Client
{
    public class Settings : SettingsProvider<Settings>
    {
        public string TaskServiceFqdn { get; set; } = "localhost";
        public int NetworkRetryCount { get; set; } = 4;
        public TimeSpan MedianFirstNetworkRetryDelay { get; set; } = TimeSpan.FromSeconds(1);

        public Settings()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                TaskServiceFqdn = "localhost";
            }
            else
            {
                TaskServiceFqdn = "host.docker.internal";
            }
        }

        public bool UseHttps { get; set; }
    }
}
