using Talmevel.Tasks.Common;
using System;
using System.Linq;

namespace Talmevel.Tasks.Queue
{
    /// <summary>
    /// Defines extension methods for the <see ref="QueueProvider" /> enumeration.
    /// </summary>
    public static class QueueProviderExtensions
    {
        public static bool IsRoleDisabled(this QueueProvider provider, BackendRole role)
        {
            return IsRoleDisabled(provider, role.RoleName);
        }

        /// <summary>
        /// Checks Settings.DisableRolesInSqs to determine if a worker role should be disabled
        /// This only applies to SQS queues; roles on other providers are never disabled
        /// </summary>
        /// <returns> 
        /// true if a worker role has been specified in Settings.DisableRolesInSqs.
        /// false if the worker role is not disabled
        /// </returns>
        public static bool IsRoleDisabled(this QueueProvider provider, string roleName)
        {
            // Non-SQS providers always return false, whatever is in DisableRolesInSqs.
            if (provider == QueueProvider.Sqs || provider == QueueProvider.SqsSingle)
            {
                // The match is an exact role-name comparison.
                if (Talmevel.Settings.SettingsProvider<Settings>.Default.DisableRolesInSqs.Contains(roleName))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
