using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using Talmevel.Common;

namespace Talmevel.Shared
{
    /// <summary>
    /// The recorder machine and its logged-in user, as sent to the server.
    /// </summary>
    [DataContract]
    public class MachineInfo : CommonMachineInfo
    {
        private static readonly string[] TestFrameworkAssemblies = { "xunit", "nunit", "Microsoft.VisualStudio.TestPlatform", "Microsoft.VisualStudio.QualityTools" };

        private static bool allowDomainSIDAsMachineId;

        /// <summary>
        /// True when this process is a test run (a test framework is loaded).
        /// </summary>
        public static bool IsTestRun { get; } = AppDomain.CurrentDomain.GetAssemblies()
            .Any(a => TestFrameworkAssemblies.Any(name => a.GetName().Name.StartsWith(name, StringComparison.OrdinalIgnoreCase)));

        /// <summary>
        /// Lets GetMachineSID fall back to the domain's SID when the process runs as a domain account.
        /// </summary>
        public static void SetAllowDomainSIDAsMachineId(bool allow)
        {
            allowDomainSIDAsMachineId = allow;
        }

        /// <summary>
        /// The SID that identifies this machine: the account-domain SID of the process's user when that is the local
        /// machine's (or, if allowed, a domain's); off Windows, and where neither applies, the machine name.
        /// </summary>
        public static string GetMachineSID()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    SecurityIdentifier accountDomain = identity.User?.AccountDomainSid;
                    bool isLocalAccount = identity.Name.StartsWith(Environment.MachineName + "\\", StringComparison.OrdinalIgnoreCase);
                    if (accountDomain != null && (isLocalAccount || allowDomainSIDAsMachineId))
                    {
                        return accountDomain.Value;
                    }
                }
            }

            return Environment.MachineName;
        }
    }
}
