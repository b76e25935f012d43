using System;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;

namespace Talmevel.Installer
{
    /// <summary>
    /// Helpers of the installer's custom actions: the session they log to, the product version, and the ways an
    /// earlier install's location is found again (its Add/Remove Programs entry, the folder of its service, the
    /// INSTALLLOCATION property) so an upgrade installs over it.
    /// </summary>
    public class InstallerBase
    {
        /// <summary>
        /// The session of the custom action that runs; LogMessage writes to its log.
        /// </summary>
        public static Session _currentSession;

        /// <summary>
        /// The version of the product being installed (ScrapeProductVersion).
        /// </summary>
        public static string ProductVersion { get; private set; }

        public static void LogMessage(string message)
        {
            _currentSession?.Log(message);
        }

        public static void ScrapeProductVersion(Session session)
        {
            ProductVersion = session["ProductVersion"];
            session.Log("ProductVersion: " + ProductVersion);
        }

        /// <summary>
        /// The product code of an installed earlier version of this product (same upgrade code), or null.
        /// </summary>
        public static string GetPreviousProductId(Session session)
        {
            string upgradeCode = session["UpgradeCode"];
            if (string.IsNullOrEmpty(upgradeCode))
            {
                return null;
            }

            return ProductInstallation.GetRelatedProducts(upgradeCode)
                .Select(p => p.ProductCode)
                .FirstOrDefault(code => !string.Equals(code, session["ProductCode"], StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The install location the product's Add/Remove Programs entry records.
        /// </summary>
        public static bool TryGetInstallLocationFromARP(string productId, out string installLocation)
        {
            installLocation = null;
            try
            {
                var product = new ProductInstallation(productId);
                if (product.IsInstalled && !string.IsNullOrEmpty(product.InstallLocation) && Directory.Exists(product.InstallLocation))
                {
                    installLocation = product.InstallLocation;
                }
            }
            catch (Exception ex)
            {
                LogMessage("No install location from Add/Remove Programs: " + ex.Message);
            }

            LogMessage("Install location from Add/Remove Programs: " + installLocation);
            return installLocation != null;
        }

        /// <summary>
        /// The folder of the executable an installed service runs (its ImagePath).
        /// </summary>
        public static bool TryGetDirectoryOfService(Session session, string serviceName, out string installLocation)
        {
            installLocation = null;
            try
            {
                using (RegistryKey service = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + serviceName))
                {
                    string imagePath = service?.GetValue("ImagePath") as string;
                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        // "C:\folder\name.exe" -run ...: the executable is the quoted part, or what comes before the first space.
                        string executable = imagePath.StartsWith("\"")
                            ? imagePath.Substring(1, imagePath.IndexOf('"', 1) - 1)
                            : imagePath.Split(' ')[0];
                        string directory = Path.GetDirectoryName(executable);
                        if (Directory.Exists(directory))
                        {
                            installLocation = directory;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage("No install location from service " + serviceName + ": " + ex.Message);
            }

            LogMessage("Install location from service " + serviceName + ": " + installLocation);
            return installLocation != null;
        }

        /// <summary>
        /// The INSTALLLOCATION the session was given, if that folder exists.
        /// </summary>
        public static bool TryGetExistingInstallLocationFromSessionProperties(Session session, out string installLocation)
        {
            installLocation = session["INSTALLLOCATION"];
            if (string.IsNullOrEmpty(installLocation) || !Directory.Exists(installLocation))
            {
                installLocation = null;
            }

            LogMessage("Install location from the session: " + installLocation);
            return installLocation != null;
        }

        public static void SetInstallLocation(Session session, string installLocation)
        {
            LogMessage("Setting INSTALLLOCATION = " + installLocation);
            session["INSTALLLOCATION"] = installLocation;
        }
    }
}
