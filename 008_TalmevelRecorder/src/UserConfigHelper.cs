using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Static class for accessing user.config information for clean up and upgrades 
    /// </summary>
    public static class UserConfigHelper
    {
        /// <summary>
        /// The max length we want the Assembly name to be
        /// </summary>
        public static readonly int MaximumAssemblyNameLength = 25;

        /// <summary>
        /// The length of the hash digest.
        /// </summary>
        public static readonly int DigestLength = 32;

        /// <summary>
        /// The default configuration file name
        /// </summary>
        public static readonly string DefaultUserConfigFileName = "user.config";

        /// <summary>
        /// Name of the company file as it exists in local app data. Accounts for earlier version of installer naming file with underscores
        /// </summary>
        public static readonly string[] DefaultCompanyDirectoryNames = new string[] { "Talmevel, Inc.", "Talmevel,_Inc." };

        /// <summary>
        /// Gets the default roaming application data path.
        /// </summary>
        /// <returns>Configuration Path as a string</returns> 
        public static string GetDefaultRoamingApplicationDataPath()
        {
            // Roaming data follows the user between machines.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Gets the default local application data path.
        /// </summary>
        /// <returns>Configuration Path as a string</returns> 
        public static string GetDefaultLocalApplicationDataPath()
        {
            // Local data stays on this machine.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }
    }
}
