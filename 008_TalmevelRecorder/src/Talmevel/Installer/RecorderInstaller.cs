/*
 * Windows Installer custom actions for setting up the recorder. ScrapeSettings recovers a folder
 * from an earlier install, and GetIEVersion publishes the IE major version as a property.
 * TransmitRecorderConfig packs the chosen folders and server into CustomActionData and runs
 * ApplyRecorderConfig. ApplyRecorderConfig stops running recorders, registers an event log source,
 * writes the server, upload and recording-folder settings, and grants Everyone read and write on
 * the settings registry key. Most steps catch and log their own exceptions, so these actions end
 * with ActionResult.Success instead of aborting setup.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Talmevel.Recorder;
using Talmevel.Shared;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Talmevel.Installer
{
    public class RecorderInstaller : InstallerBase
    {
        private static string serviceTitle = "Talmevel Recorder Upload Service";
        /// <summary>
        /// Also used by ScrapeSettings to look for the installed service's folder.
        /// </summary>
        public static string serviceName = "RecorderService";

        /// <summary>
        /// Computed once at type load from this assembly's location; servicePath below reuses it.
        /// </summary>
        public static string applicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static string applicationName = Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().Location);

        public static string servicePath = applicationPath;

        private const string ieRegKeyPath = @"SOFTWARE\Microsoft\Internet Explorer\";

        /// <summary>
        /// Fills INSTALLLOCATION from an earlier install when one can be found. The product code is
        /// the previous product's if known, else this package's ProductCode. The uninstall entry,
        /// the service's folder and existing session properties are then tried in that order,
        /// stopping at the first that succeeds.
        /// </summary>
        [CustomAction]
        public static ActionResult ScrapeSettings(Session session)
        {
            InstallerBase.ScrapeProductVersion(session);
            InstallerBase._currentSession = session;

            string installLocation = null;

            // Find the product id
            string productId = InstallerBase.GetPreviousProductId(session);
            if (string.IsNullOrEmpty(productId))
            {
                productId = session["ProductCode"];
            }

            InstallerBase.LogMessage("Attempting to find the previous InstallLocation using multiple methods");
            if (InstallerBase.TryGetInstallLocationFromARP(productId, out installLocation) || InstallerBase.TryGetDirectoryOfService(session, serviceName, out installLocation) || InstallerBase.TryGetExistingInstallLocationFromSessionProperties(session, out installLocation))
            {
                // A found folder is rejected when it lies in the other architecture's Program
                // Files: for an x86 package under ProgramFiles64Folder, for an x64 package under
                // ProgramFilesFolder. Any other TARGETPLATFORM accepts the folder as found.
                bool invalidInstallLocation = false;
                DirectoryInfo installDirectory = new DirectoryInfo(installLocation);
                if (session["TARGETPLATFORM"].Equals("x86"))
                {
                    string programFiles64Folder = session["ProgramFiles64Folder"];
                    if (!string.IsNullOrEmpty(programFiles64Folder))
                    {
                        DirectoryInfo programFiles64DirectoryInfo = new DirectoryInfo(programFiles64Folder);
                        invalidInstallLocation = installDirectory.FullName.StartsWith(programFiles64DirectoryInfo.FullName);
                    }
                }
                else if (session["TARGETPLATFORM"].Equals("x64"))
                {
                    DirectoryInfo programFiles32DirectoryInfo = new DirectoryInfo(session["ProgramFilesFolder"]);
                    invalidInstallLocation = installDirectory.FullName.StartsWith(programFiles32DirectoryInfo.FullName);
                }

                if (invalidInstallLocation)
                {
                    InstallerBase.LogMessage("Existing InstallLocation does not match target platform");
                }
                else
                {
                    InstallerBase.SetInstallLocation(session, installLocation);
                }
            }
            else
            {
                InstallerBase.LogMessage("Couldn't find existing InstallLocation");
            }

            // Returns Success whether or not a location was applied; without a usable match
            // INSTALLLOCATION is left untouched.
            return ActionResult.Success;
        }

        /// <summary>
        /// A deferred action can read only CustomActionData, not session properties, so the install
        /// folder, recording folder and server are copied into it. DoAction then passes that data
        /// to ApplyRecorderConfig.
        /// </summary>
        [CustomAction]
        public static ActionResult TransmitRecorderConfig(Session session)
        {
            InstallerBase._currentSession = session;

            //move variables we want to be able to modify in DeferredCustomActions to CustomActionData, which are shared with DeferredCustomActions
            InstallerBase._currentSession.CustomActionData["INSTALLLOCATION"] = InstallerBase._currentSession["INSTALLLOCATION"];
            InstallerBase._currentSession.CustomActionData["RECORDINGFOLDER"] = InstallerBase._currentSession["RECORDINGFOLDER"];
            InstallerBase._currentSession.CustomActionData["TALMEVEL_SERVER"] = InstallerBase._currentSession["TALMEVEL_SERVER"];

            session.DoAction("ApplyRecorderConfig", session.CustomActionData);

            return ActionResult.Success;
        }

        /// <summary>
        /// Each stage sits in its own try block, so a failure is logged and the remaining stages
        /// still run in order: stopping recorders, event source, server, upload and folder
        /// settings, then registry permissions.
        /// </summary>
        [CustomAction]
        public static ActionResult ApplyRecorderConfig(Session session)
        {
            InstallerBase.LogMessage("ApplyRecorderConfig started");

            InstallerBase._currentSession = session;

            try
            {
                InstallerBase.LogMessage("Killing any existing Recorder processes");
                Win32Framework.KillAllProcessesByName("Recorder", false);
            }
            catch (Exception e)
            {
                InstallerBase.LogMessage("Exception when trying to kill running Recorders: " + e.Message);
            }

            try
            {
                InstallerBase.LogMessage("Setting up TalmevelRecorder event category in event log.");
                // CreateEventSource throws if the source is already registered, so it is called
                // only when SourceExists is false.
                if (!EventLog.SourceExists("TalmevelRecorder"))
                {
                    EventLog.CreateEventSource("TalmevelRecorder", "Application");
                }
            }
            catch (Exception e)
            {
                InstallerBase.LogMessage("Exception when setting up TalmevelRecorder event category in event log: " + e.Message);
            }

            try
            {
                // Written only when the server was supplied and non-empty; otherwise any server
                // already saved is kept.
                if (session.CustomActionData.ContainsKey("TALMEVEL_SERVER") && !string.IsNullOrEmpty(session.CustomActionData["TALMEVEL_SERVER"]))
                {
                    InstallerBase.LogMessage("Setting registry entry: Server = " + session.CustomActionData["TALMEVEL_SERVER"]);
                    // Stored in lowercase, in line with App comparing servers without regard to
                    // case.
                    Recorder.Properties.SystemSettings.Default.Server = session.CustomActionData["TALMEVEL_SERVER"]?.ToLowerInvariant();
                    Recorder.Properties.SystemSettings.Default.Save();
                }
            }
            catch (Exception e)
            {
                InstallerBase.LogMessage("Failed to set Server registry key: " + e.Message);
            }

            try
            {
                bool saveSettings = false;

                // Apply the BackgroundUpload to the Registry ONLY if it's not already set to something different by the user.
                System.Configuration.SettingsProperty propertyBackgroundUpload = Recorder.Properties.SystemSettings.Default.Properties["BackgroundUpload"];
                // The default is parsed from the setting's declared DefaultValue; a missing or
                // unparsable default skips this step. When the current value equals that default,
                // it is assigned again and a save is requested; a value that differs is left
                // alone.
                if (
                    propertyBackgroundUpload != null &&
                    propertyBackgroundUpload.DefaultValue != null &&
                    Boolean.TryParse(propertyBackgroundUpload.DefaultValue.ToString(), out bool defaultBackgroundUpload) &&
                    Recorder.Properties.SystemSettings.Default.BackgroundUpload == defaultBackgroundUpload)
                {
                    InstallerBase.LogMessage("Setting registry entry: BackgroundUpload = True");
                    Recorder.Properties.SystemSettings.Default.BackgroundUpload = defaultBackgroundUpload;
                    saveSettings = true;
                }

                // This call to PropertyValues avoids triggering a deadlock. We really only care if it's there in the CurrentValue. There is a known bug with FileIOPermission and deserialization of objects during the the Default getter property that can trigger a deadlock.
                if (string.IsNullOrEmpty(Recorder.Properties.SystemSettings.Default.PropertyValues["RecordingFolder"]?.PropertyValue as string))
                {
                    // Applied only when no folder is stored yet, so an existing recording folder
                    // is kept.
                    InstallerBase.LogMessage("Setting registry entry: RecordingFolder = " + session.CustomActionData["RECORDINGFOLDER"]);
                    Recorder.Properties.SystemSettings.Default.RecordingFolder = session.CustomActionData["RECORDINGFOLDER"];
                    saveSettings = true;
                }

                if (saveSettings)
                {
                    Recorder.Properties.SystemSettings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                InstallerBase.LogMessage("Failed to apply Registry settings from session object");
                InstallerBase.LogMessage(ex.Message);
                InstallerBase.LogMessage(ex.StackTrace);
            }

            InstallerBase.LogMessage("ApplyRecorderConfig completed");

            // pathKey is the app subkey under SOFTWARE with a trailing backslash.
            try
            {
                // This must match the path in SystemSettings.cs
                string pathRoot = @"SOFTWARE\Talmevel\";
                string pathApp = $"{pathRoot}Talmevel Recorder";
                string pathKey = $@"{pathApp}\";

                // NOTE: These need to be the same flags as SystemSettings.cs
                if (Environment.Is64BitProcess)
                {
                    // The 64-bit view is handled only from a 64-bit process; the 32-bit view is
                    // handled in every case.
                    SetRegistryKeyPermissions(RegistryHive.LocalMachine, RegistryView.Registry64, pathKey);
                }

                SetRegistryKeyPermissions(RegistryHive.LocalMachine, RegistryView.Registry32, pathKey);
            }
            catch (Exception ex)
            {
                InstallerBase.LogMessage("Failed to open up the TalmevelRecorder reg key to all users");
                InstallerBase.LogMessage(ex.Message);
                InstallerBase.LogMessage(ex.StackTrace);
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Adds an allow rule with ReadKey and WriteKey for the world SID, translated to its local
        /// account name, on one key. The rule is added without inheritance flags. A missing base
        /// key or subkey is logged and the method returns without change.
        /// </summary>
        private static void SetRegistryKeyPermissions(RegistryHive hive, RegistryView view, string keyName)
        {
            InstallerBase.LogMessage($"SetRegistryKeyPermission({hive}, {view}, \"{keyName}\")");

            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, view))
            {
                if (baseKey == null)
                {
                    InstallerBase.LogMessage("SetRegistryKeyPermission: WARNING - Failed to open base key.");
                    return;
                }

                using (RegistryKey appKey = baseKey.OpenSubKey(keyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (appKey == null)
                    {
                        InstallerBase.LogMessage("SetRegistryKeyPermission: WARNING - Failed to open sub key.");
                        return;
                    }

                    NTAccount account = (NTAccount)(new SecurityIdentifier(WellKnownSidType.WorldSid, null).Translate(typeof(NTAccount)));

                    RegistrySecurity accontrol = appKey.GetAccessControl();
                    RegistryAccessRule rule = new RegistryAccessRule(account.ToString(), RegistryRights.ReadKey | RegistryRights.WriteKey, AccessControlType.Allow);
                    // The rule only takes effect once SetAccessControl writes the updated security
                    // back to the key.
                    accontrol.AddAccessRule(rule);
                    appKey.SetAccessControl(accontrol);
                }
            }
        }

        /// <summary>
        /// Publishes IEVERSION as the major version followed by 000, e.g. 11 gives 11000 and 9
        /// gives 9000. If anything throws, IEVERSION is not set, but the action still returns
        /// Success.
        /// </summary>
        [CustomAction]
        public static ActionResult GetIEVersion(Session session)
        {
            try
            {
                // IEVersionNumber is the MAJOR Version of IE, so IE 10.0.x would be 10
                int ieVersionNumber = RecorderInstaller.GetHighestIEVersion();

                // The actual format of the data should 10000, 9000, or 8000 (five character string)
                string ieVersionString = string.Format("{0}000", ieVersionNumber);
                session["IEVERSION"] = ieVersionString;
            }
            catch (Exception ex)
            {
                InstallerBase.LogMessage("Failed to get the IE version number");
                InstallerBase.LogMessage(ex.Message);
                InstallerBase.LogMessage(ex.StackTrace);
            }

            return ActionResult.Success;
        }

        //PP-22572
        public static int GetHighestIEVersion()
        {
            // We default to IE 8 if we can't find it
            int ieVersionNumber = 0;

            // Look at both the svcVersion and Version IE values
            try
            {
                // svcVersion is read first, and its text before the first dot is the major, e.g.
                // 11.0.9600 gives 11. Only if that yields 0 is Version used: a 9.x value takes its
                // second part, floored at 9, so 9.10.9200 gives 10. Any other Version with two or
                // more parts uses its first part. The result is raised to at least 8, so 7.0 also
                // gives 8.
                using (RegistryKey ieKey = Registry.LocalMachine.OpenSubKey(ieRegKeyPath))
                {
                    string svcVersion = ieKey.GetValue("svcVersion") as string;
                    if (!string.IsNullOrEmpty(svcVersion))
                    {
                        // Split the string 
                        string[] versionSplit = svcVersion.Split('.');
                        if (versionSplit.Length > 0)
                        {
                            int.TryParse(versionSplit[0], out ieVersionNumber);
                        }
                    }

                    if (ieVersionNumber == 0)
                    {
                        string version = ieKey.GetValue("Version") as string;
                        if (!string.IsNullOrEmpty(version))
                        {
                            // Split the string 
                            string[] versionSplit = version.Split('.');
                            // A Version without a dot, e.g. 9, is skipped here and ends as 8.
                            if (versionSplit.Length > 1)
                            {
                                if (versionSplit[0] == "9")
                                {
                                    if (int.TryParse(versionSplit[1], out ieVersionNumber))
                                    {
                                        ieVersionNumber = Math.Max(ieVersionNumber, 9);
                                    }
                                }
                                else
                                {
                                    // Just Parse whatever we can find
                                    int.TryParse(versionSplit[0], out ieVersionNumber);
                                }
                            }
                        }
                    }

                    // Set the value equal to 8, if we could not find anything
                    ieVersionNumber = Math.Max(ieVersionNumber, 8);
                }
            }
            catch (Exception ex)
            {
                InstallerBase.LogMessage("Failed to read the IE version from the registry, falling back to IE8");
                InstallerBase.LogMessage(ex.Message);
                InstallerBase.LogMessage(ex.StackTrace);

                // Any failure, including a missing key that leaves ieKey null, returns 8.
                ieVersionNumber = 8;
            }

            return ieVersionNumber;
        }

        /// <summary>
        /// Starts recorder.exe from INSTALLLOCATION through explorer.exe with the path quoted. If
        /// that throws, the file is started directly, and a second failure is ignored. Nothing
        /// starts when the file is absent, and the result is always Success.
        /// </summary>
        [CustomAction]
        public static ActionResult LaunchRecorder(Session session)
        {
            string recorderPath = Path.Combine(session["INSTALLLOCATION"], "recorder.exe");
            try
            {
                if (File.Exists(recorderPath))
                {
                    Process p = Process.Start(Path.Combine(Environment.GetEnvironmentVariable("windir"), "explorer.exe"), "\"" + recorderPath + "\"");
                }
            }
            catch
            {
                try
                {
                    // fall back just call process.start on the file
                    if (File.Exists(recorderPath))
                    {
                        Process.Start(recorderPath);
                    }
                }
                catch
                {
                }
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Stops Recorder processes with the non-logging variant and writes any exception straight
        /// to the installer log; the action returns Success either way.
        /// </summary>
        [CustomAction]
        public static ActionResult KillRecorderProcesses(Session session)
        {
            InstallerBase._currentSession = session;

            try
            {
                Win32Framework.KillAllProcessesByNameWithoutLogging("Recorder");
            }
            catch (Exception ex)
            {
                InstallerBase._currentSession.Log("Failed to terminate recorder process. Exception: {0}", ex.ToString());
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Uses the same name, folder and title as InstallService, so the pair addresses one
        /// service.
        /// </summary>
        internal static void UnInstallService()
        {
            ServiceWrapper.UnInstallService(serviceName, servicePath, serviceTitle);
        }

        internal static void InstallService()
        {
            ServiceWrapper.InstallService(serviceName, servicePath, serviceTitle);
        }
    }
}
