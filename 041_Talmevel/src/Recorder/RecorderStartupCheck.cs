using System;
using System.Management;
using System.Text.RegularExpressions;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Recorder.Properties;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Performs startup check and returns enum result.
    /// </summary>
    public static class RecorderStartupCheck
    {
        /// <summary>
        /// Checks the startup prerequisites.
        /// </summary>
        public static StartupCheckResult CheckPrerequisitions()
        {
            if (FindOldAMDDisplayDriver()) { return StartupCheckResult.OldAMDDisplayDriverFound; }
            return StartupCheckResult.Good;
        }

        /// <summary>
        /// Checks whether an old version of the AMD driver is being used.  The specified driver causes serious
        /// issues with the Talmevel recorder windows.
        /// </summary>
        private static bool FindOldAMDDisplayDriver()
        {
            try
            {
                // Any WMI failure is logged and treated as no old driver found, so startup
                // continues.
                var searcher = new ManagementObjectSearcher("select * from Win32_VideoController");

                foreach (ManagementObject videoController in searcher.Get())
                {
                    var name = videoController.Properties["Name"];
                    var driverVersion = videoController.Properties["DriverVersion"];
                    // Controllers without a name or driver version are skipped and not logged.
                    if ((name != null) && (name.Value != null) && (driverVersion != null) && (driverVersion.Value != null))
                    {
                        var vcName = name.Value.ToString();
                        var vcDriverVersion = driverVersion.Value.ToString();
                    
                        Logger.Log(EventDefinition.RecorderShared_RecorderStartupCheck_FindOldAMDDisplayDriver, vcName, vcDriverVersion);

                        // Only names starting with ATI, in any case, are checked; the version must
                        // match the configured pattern. The first match ends the search.
                        if (vcName != null && vcName.StartsWith("ATI", StringComparison.OrdinalIgnoreCase) && vcDriverVersion != null && Regex.IsMatch(vcDriverVersion, Properties.Common.Default.OldAMDDisplayDriverVersionPattern))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_FindOldAMDDisplayDriver_Exception, ex);
            }

            return false;
        }


    } // End of RecorderStartupCheck class

} // End of Talmevel.Recorder namespace
