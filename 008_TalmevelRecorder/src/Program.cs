using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows;
using Talmevel.Common;
using Talmevel.Installer;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using Talmevel.Network;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using SystemSettings = Talmevel.Recorder.Properties.SystemSettings;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Severity = Talmevel.LoggerLib.Severity;

namespace Talmevel.Recorder
{
    static class Program
    {
        static AppMutex m_pApplicationMutex;
        public enum ExitCode
        {
            Success = 0,
            ApplicationMutexNotOwned = 1,
            AMDDriverUpdateRequired = 2,
            UnhandledException = 3,
            RestartAfterConfigRepair = 4,
            UserChoseToNotRepairUserConfig = 5,
        }

        public static class CommandLineSwitch
        {
            /// <summary>
            /// A command line switch that, when present, ensures that the user configuration file will not be repaired upon loading
            /// failure.
            /// </summary>
            public static readonly string DisableUserConfigRepair = "-noUserConfigRepair";
            /// <summary>
            /// Matched with Environment.CommandLine.Contains, a plain substring test, so "-service"
            /// is also found inside "-noservice"; the uninstall branch is therefore tested first.
            /// </summary>
            public static readonly string InstallService = "-service";
            public static readonly string UninstallService = "-noservice";
            public static readonly string RunUploadService = "-run";
            public static readonly string RunUploadInteractively = "-upload";
            public static readonly string WebLaunch = "-weblaunch";
            public static readonly string ServerUrl = "-serverUrl";
            public static readonly string RunAsAdmin = "-adminRequest";
            public static readonly string ConfigureSystemSettings = "-configSystemSettings";
        }

        private static readonly string EventLogSource = "TalmevelRecorder";
        private static readonly string EventLogName = "Application";
      
        [STAThread]
        /// <param name="args">
        /// recorder.exe [command-line switches]
        /// recorder.exe [deeplink-url]
        /// recorder.exe [-weblaunch "deeplink-url"]
        /// recorder.exe [-serverUrl "server-url"]
        /// 
        /// - Command-line switches:
        ///   -service        Request that the Recorder tries to install the Recorder service.
        ///   -noservice      Request that the Recorder tries to uninstall the Recorder service.
        ///   -run            Run the service to attempt to upload any recorder upload and archive folders.
        ///   -upload         Prompt the user to select a folder and then attempt to upload any recordings found in
        ///                   that folder.
        ///   -weblaunch      Positioned before the deeplink URL to handle a specially formatted URL.
        ///   -serverUrl      Positioned before the deeplink URL and signal to load web from server.
        /// </param>
        static int Main(string[] args)
        {
            // Runs before any mode is chosen, so a broken user config is dealt with even for
            // service, upload and settings runs; in an interactive run it may end the process with
            // exit code 4 or 5.
            ValidateUserConfiguration(!Environment.CommandLine.Contains(Program.CommandLineSwitch.DisableUserConfigRepair));
            PowerPointRecorder.JumpStartClickToRunPPT();

            MachineInfo.SetAllowDomainSIDAsMachineId(true);

            // Only the first matching switch in this chain is acted on; the rest of the command
            // line is ignored for mode selection.
            if (Environment.CommandLine.Contains(CommandLineSwitch.UninstallService))
            {
                RecorderInstaller.UnInstallService();
            }
            else if (Environment.CommandLine.Contains(CommandLineSwitch.InstallService))
            {
                RecorderInstaller.InstallService();
            }
            else if (Environment.CommandLine.Contains(CommandLineSwitch.ConfigureSystemSettings))
            {
                // args[1] is taken as the endpoint URL of the elevation dispatcher; with fewer
                // than two arguments the switch does nothing and Main returns 0.
                if(args.Length >= 2)
                {
                    using (UniDirectionalServiceProxy<IElevationDispatch> tasker = UniDirectionalServiceProxy<IElevationDispatch>.CreateUsingUrl(args[1]))
                    {
                        // The task is fetched over the channel and saved before the proxy is
                        // disposed, because the using block closes the channel.
                        RecorderSystemSettings task = tasker.Channel.GetTask();
                        Properties.SystemSettings.Default.SaveFromTask(task);
                    }
                }
            }
            else if (Environment.CommandLine.Contains(CommandLineSwitch.RunUploadService))
            {
                ServiceWrapper<Worker> serviceWrapper = new ServiceWrapper<Worker>();
                serviceWrapper.ServiceRun();
            }
            else if (Environment.CommandLine.Contains(CommandLineSwitch.RunUploadInteractively))
            {
                ServiceWrapper<Worker> serviceWrapper = new ServiceWrapper<Worker>();
                serviceWrapper.ConsoleRun();
            }
            else
            {
                /*
                 * We're starting up the normal recorder case.  Parse the command line to see if we need to handle anything here.
                 * */
                string loginInfo = null;
                string defaultServer = null;

                //interpret infomration passed on command line
                if (Environment.CommandLine.Contains(Program.CommandLineSwitch.WebLaunch))      // "-webLaunch"
                {
                    // With "-weblaunch" the deep link is expected as the second argument; a
                    // missing link is only logged and startup continues with no login info.
                    if (args.Length >= 2)
                        loginInfo = args[1];
                    else
                        Logger.Log(EventDefinition.Recorder_BadWebLaunchArgs);
                }
                else if (Environment.CommandLine.Contains(Program.CommandLineSwitch.ServerUrl))  // "-serverUrl"
                {
                    if (args.Length >= 2)
                        defaultServer = args[1];
                }
                else
                {
                    if (args.Length >= 1 && args[0].StartsWith("talmevel://", StringComparison.InvariantCultureIgnoreCase))
                    {
                        loginInfo = args[0];
                    }
                }

                // The file fallback is used only when neither the saved settings nor the command
                // line supply a server.
                if (string.IsNullOrEmpty(Properties.SystemSettings.Default.Server)
                    && string.IsNullOrEmpty(defaultServer))
                {
                    defaultServer = LoadDefaultServerFile();
                }

                try
                {
                    // A bit of explanation on the two mutex strategy below.
                    //
                    // We want to handle two things
                    // - Restricting multiple instances of Recorder from running at one time. In effect, the most stable machines will only have
                    //   one instance running, and will comprise of most of the machine bases
                    // - Multi instancing Recorder will still be allowed, however it'll be a setting that has to be explicitly enabled
                    //   on a per machine basis. 
                    //
                    // Given these two constraints, we have two mutex strategies, as follows:
                    //
                    // 1. At startup, check if a normal Recorder app mutex is taken. If it is, create a "plus" app mutex.
                    //    If this second mutex fails, bring up a message box stating Recorder is already running.
                    //
                    //    The net effect is that if Recorder is already running, spawning a new version of Recorder1 shows "DuplicateRecorderInstance_Message"
                    //    and exits, signalling in Citrix that the user should use the existing Recorder (and not spawn an extra instance)
                    //
                    // 2. Right before the Recorder RD mutex is locked for BringToFront race condition checks, check if TalmevelRecorder is valid.
                    //    If it is valid, continue with spawning a new Recorder, otherwise exit silently (the BringToFront messagbox has already 
                    //    been displayed).
                    
                    // This code prevents a more than one instance of the Recorder from running at a time. 
                    // If we see two Recorder processes, the one we find will need to get focus and become visible.
                    m_pApplicationMutex = new AppMutex("TalmevelAppMutex_recorder", false);
                    // Not owning the main mutex means another instance holds it; this instance
                    // either hands over to it and exits or replaces it below.
                    if (!m_pApplicationMutex.IsOwned)
                    {
                        // 1. First recorder instance wasn't able to be created.
                        // Check if this instance has the multi instancing override set.
                        AppMutex pMultiInstanceRecorder = new AppMutex("TalmevelAppMutex_recorderplus", false);
                        
                        //true if the "recorderplus" mutex is not owned
                        bool dontCreateRecorder = !pMultiInstanceRecorder.IsOwned;                        

                        //if the "recorderplus" mutex is not owned, we'll show messagebox and close this current instance
                        if (dontCreateRecorder)
                        {
                            // This message is shown whenever the "plus" mutex is already taken,
                            // and that same condition makes the instance exit below.
                            MessageBox.Show(Resources.Program_NewRecorderRunning, Resources.Program_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else 
                        {
                            //close the application mutex if we "created" it!
                            pMultiInstanceRecorder.Release();
                        }

                        // The running instance is located by its window title, so the lookup
                        // depends on that resource string matching the other window exactly.
                        IntPtr currentRecorderHWND = new IntPtr(Talmevel.Common.Win32.API.FindWindow(null, Resources.MainWindow_Title_TalmevelFocus));

                        if (IntPtr.Zero != currentRecorderHWND)
                        {
                            // The 9 passed to ShowWindow is SW_RESTORE, which brings a minimized
                            // window back before it is moved to the foreground.
                            Talmevel.Common.Win32.API.ShowWindow(currentRecorderHWND, 9); //SW_RESTORE
                            Talmevel.Common.Win32.API.SetForegroundWindow(currentRecorderHWND);
                        }

                        //Handle OAuth Login on DeepLink
                        if (!String.IsNullOrEmpty(loginInfo) && !dontCreateRecorder)
                        {
                            try
                            {
                                // The deep-link login is passed to the running instance over a
                                // named pipe; if the call succeeds, this instance still exits
                                // because it never owns the main mutex.
                                ChannelFactory<IOAuthLoginHandler> factory = new ChannelFactory<IOAuthLoginHandler>(new NetNamedPipeBinding(), new EndpointAddress(Talmevel.Recorder.LoginManager.OAuthLoginServiceAddress));
                                factory.CreateChannel().LoginWithOAuthExternal(loginInfo);
                                // The above call did not throw, which means a login manager is listening on the OAuth communication channel.
                            }
                            catch (EndpointNotFoundException)
                            {
                                // No login manager is listening on the OAuth communication channel. We should kill the original recorder.
                                Win32.KillByHWND(currentRecorderHWND);
                                // And create a new instance ourselves.
                                m_pApplicationMutex.Release();
                                // The mutex is created again after the old instance is killed, so
                                // that this instance can take ownership; if it still is not owned,
                                // the check below exits.
                                m_pApplicationMutex = new AppMutex("TalmevelAppMutex_recorder", false);
                            }
                        }

                        // Reached after the hand-off or a failed takeover; the exit code tells the
                        // caller that another instance owns the mutex.
                        if (!m_pApplicationMutex.IsOwned)
                            Environment.Exit((int)ExitCode.ApplicationMutexNotOwned);
                    }

                    //Start the watchdog timer
                    Timer killBackgroundServices = new Timer(KillBackgroundServices, null, Settings.Default.WatchdogTimerShutdownTimeout, TimeSpan.Zero); //Just starts up
                    // The watchdog is started before the prerequisite check and the mutex wait, so
                    // a hang in either runs KillBackgroundServices once after the configured
                    // timeout.
                    StartupCheckResult result = RecorderStartupCheck.CheckPrerequisitions();
                    if (result == StartupCheckResult.OldAMDDisplayDriverFound)
                    {
                        if (MessageBox.Show(Resources.CheckPrerequisitions_OldAMDDisplayDriverFound_Message,
                            Resources.CheckPrerequisitions_OldAMDDisplayDriverFound_Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            Process.Start(Resources.CheckPrerequisitions_OldAMDDisplayDriverFound_DownloadUrl);
                            // The process exits right after opening the driver download page; the
                            // recorder is not started.
                            Environment.Exit((int)ExitCode.AMDDriverUpdateRequired);
                        }
                        else
                        {
                            Logger.Log(EventDefinition.Recorder_LaunchWithOldAMDDisplayDriver);

                            // Fall through and continue to start the recorder.
                        }
                    }

                    // This mutex is used to ensure that we don't start multiple recorders at the
                    // same time.
                    using (AggressiveMutex recorderMutex = new AggressiveMutex("TalmevelRecorder"))
                    {
                        //Trying to run rest of code in "locked" environment
                        recorderMutex.WaitOne(); 
                        // The watchdog is stopped only after the recorder mutex is acquired; the
                        // time spent waiting counts against its timeout.
                        killBackgroundServices.Dispose();

                        // Check admin role
                        bool isAdmin;

                        try
                        {
                            var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                            var principal = new System.Security.Principal.WindowsPrincipal(identity);

                            isAdmin = principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                        }
                        catch (System.Exception adminCheckException)
                        {
                            // If the role check fails, the process is treated as not elevated,
                            // which may trigger the elevated relaunch below.
                            isAdmin = false;
                            Logger.LogSafe(EventDefinition.Recorder_Program_AdminCheckFailed, adminCheckException);
                        }

                        // Relaunch as admin if
                        //  1. We want to run as admin
                        //  2. We haven't already tried running as admin
                        //  3. We aren't already running as admin
                        if (SystemSettings.Default.RunRecorderAsAdmin
                            && !Environment.CommandLine.Contains(CommandLineSwitch.RunAsAdmin)
                            && !isAdmin)
                        {
                            try
                            {
                                // The elevated process is this executable, given this process's
                                // arguments (without the executable's own path, which
                                // Environment.CommandLine starts with) and the admin switch.
                                Process recorderProcess = new Process()
                                {
                                    StartInfo =
                                    {
                                        Verb = "runas",
                                        FileName = Assembly.GetExecutingAssembly().Location,
                                        Arguments = string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")) + " " + Program.CommandLineSwitch.RunAsAdmin
                                    }
                                };
                                // After a successful relaunch this process starts no UI and
                                // returns 0, leaving the recorder to the elevated child.
                                recorderProcess.Start();
                            }
                            catch (Win32Exception)
                            {
                                // We failed to launch as admin, then just launch as normal
                                Logger.LogSafe(EventDefinition.Recorder_Program_AdminDenied, Talmevel.Shared.Constants.RecorderStringVersionForPartnerApi, Talmevel.Shared.Constants.ClientAppsVersion);
                                // A Win32Exception here includes the user declining the elevation
                                // prompt; the recorder then runs unelevated in this process.
                                StartRecorder(loginInfo, defaultServer);
                            }
                        }
                        else
                        {
                            StartRecorder(loginInfo, defaultServer);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception escaping startup is logged, shown to the user and turned into
                    // exit code 3.
                    Logger.Log(EventDefinition.Recorder_Exception, ex);
                    MessageBox.Show(Resources.Program_UnexpectedError, Resources.Program_Error, MessageBoxButton.OK, MessageBoxImage.Hand);

                    Environment.Exit((int)ExitCode.UnhandledException);
                }
            }
            // Every non-exiting path, including all service and settings modes, returns 0 whatever
            // they did.
            return 0;
        }

        /// <summary>
        /// This is for reporting messages to event log that otherwise wouldn't end up anywhere, since no log session is available.
        /// </summary>
        private static void LogToEventLog(int eventId, Severity severity, string formattedMessage)
        {
            // Event log writes can fail, for example creating the source needs admin rights; every
            // failure is swallowed so reporting never stops startup.
            try
            {
                // Severities without a case in the switch are written as Information.
                EventLogEntryType eventLogSeverity = EventLogEntryType.Information;
                switch (severity)
                {
                    case Severity.Error:
                        eventLogSeverity = EventLogEntryType.Error;
                        break;
                    case Severity.Warning:
                        eventLogSeverity = EventLogEntryType.Warning;
                        break;
                    case Severity.Info:
                        eventLogSeverity = EventLogEntryType.Information;
                        break;
                }

                if (!EventLog.SourceExists(EventLogSource))
                {
                    EventLog.CreateEventSource(EventLogSource, EventLogName);
                }
                EventLog.WriteEntry(EventLogSource, formattedMessage, eventLogSeverity, eventId);
            }
            catch
            {
                // Ignore analysis of this code
            }
        }

        private static void ValidateUserConfiguration(bool shouldPerformUserConfigRepair)
        {
            bool isUserConfigValid = UserConfigValidator.ValidateConfiguration(Recorder.Properties.Settings.Default, out Exception validationException);
            if (isUserConfigValid)
                return;

            // A non-interactive process such as the service cannot show the repair prompt, so the
            // invalid config is only recorded and the run continues.
            if (!Environment.UserInteractive)
            {
                LogToEventLog(EventDefinition.Recorder_Program_ValidateUserConfiguration_NonInteractive.Id,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_NonInteractive.Sev,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_NonInteractive.GetFormattedMessage(validationException == null ? "null" : validationException.ToString()));
                return;
            }

            // When repair is disallowed by the command-line switch, the run also continues with
            // the invalid config.
            if (!shouldPerformUserConfigRepair)
            {
                LogToEventLog(EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigRepairDisallowed.Id,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigRepairDisallowed.Sev,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigRepairDisallowed.GetFormattedMessage(validationException == null ? "null" : validationException.ToString()));
                return;
            }

            if (System.Windows.Forms.MessageBox.Show(Resources.Program_ValidateUserConfiguration_FailedToLoadTalmevelConfiguration,
                                                     Resources.Program_ValidateUserConfiguration_DialogCaption,
                                                     System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.OK)
            {
                LogToEventLog(EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigIsInvalid.Id,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigIsInvalid.Sev,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserConfigIsInvalid.GetFormattedMessage(validationException == null ? "null" : validationException.ToString()));

                // After the reset, the config is validated again so the log entry shows whether
                // the repair worked; the process exits either way and needs a restart.
                var repairer = new UserConfigRepairer(AppDomain.CurrentDomain.FriendlyName);
                bool repairSuccess = repairer.ResetConfiguration(out Exception repairException);
                isUserConfigValid = UserConfigValidator.ValidateConfiguration(Recorder.Properties.Settings.Default, out validationException);
                LogToEventLog(EventDefinition.Recorder_Program_ValidateUserConfiguration_RepairedConfiguration.Id,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_RepairedConfiguration.Sev,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_RepairedConfiguration.GetFormattedMessage(repairSuccess, 
                                                                                                                                    repairException == null ? "null" : repairException.ToString(), 
                                                                                                                                    isUserConfigValid, 
                                                                                                                                    validationException == null ? "null" : validationException.ToString()));

                System.Windows.Forms.MessageBox.Show(Resources.Program_ValidateUserConfiguration_Restart,
                                                     Resources.Program_ValidateUserConfiguration_DialogCaption,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Exclamation);
                Environment.Exit((int)ExitCode.RestartAfterConfigRepair);
            }
            else
            {
                LogToEventLog(EventDefinition.Recorder_Program_ValidateUserConfiguration_UserChoseToNotRepairUserConfig.Id,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserChoseToNotRepairUserConfig.Sev,
                              EventDefinition.Recorder_Program_ValidateUserConfiguration_UserChoseToNotRepairUserConfig.GetFormattedMessage(validationException == null ? "null" : validationException.ToString()));
                Environment.Exit((int)ExitCode.UserChoseToNotRepairUserConfig);

            }
        }

        static void StartRecorder(string loginInfo, string defaultServer)
        {
            Logger.Log(EventDefinition.Recorder_Program_MainStarted, Talmevel.Shared.Constants.RecorderStringVersionForPartnerApi, Talmevel.Shared.Constants.ClientAppsVersion);

            App app = new App(loginInfo, defaultServer);
            app.InitializeComponent();
            app.Run();
        }

        /// <summary>
        /// Loads a server url from an optional file located in the same folder as the Recorder. Used when running a script to install the recorder automatically.
        /// </summary>
        /// <returns>The Server url read from the defaultServer.talmevel file. Empty string if file does not exist.</returns>
        private static string LoadDefaultServerFile()
        {
            string exeFolder = Win32.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string defaultServerFile = Win32.PathCombine(exeFolder, "defaultServer.talmevel");

            string defaultServerName = string.Empty;
            if (Win32.FileExists(defaultServerFile))
            {
                using (StreamReader reader = new StreamReader(defaultServerFile))
                {
                    defaultServerName = reader.ReadLine() ?? string.Empty;
                }
            }

            // Names longer than 50 characters are logged and replaced by an empty string; only the
            // first line of the file is read.
            if (defaultServerName.Length > 50)
            {
                Logger.LogSafe(EventDefinition.Recorder_DefaultServerNameInFile_Ignored, defaultServerFile);
                defaultServerName = string.Empty;
            }

            return defaultServerName;
        }

        /// <summary>
        /// Watchdog callback, run when the recorder mutex could not be acquired in time.
        /// Kills hanging Recorder and RemoteRecorder processes and exits the application if that fails.
        /// </summary>
        static void KillBackgroundServices(object param)
        {
            Logger.Log(EventDefinition.Recorder_KillingServices);

            // Kill any hanging Recorder and RemoteRecorder processes.
            bool killedHangingProcesses;
            try
            {
                // The processes named "RemoteRecorder" are killed only if killing the "Recorder"
                // processes succeeded.
                killedHangingProcesses = Win32Framework.KillAllProcessesByName("Recorder", true);

                if (killedHangingProcesses)
                {
                    killedHangingProcesses = Win32Framework.KillAllProcessesByName("RemoteRecorder", true);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Recorder_KillBackgroundServices_Exception, ex);

                killedHangingProcesses = false;
            }

            // If any kill step fails or throws, the user is told and the process exits with the
            // mutex-not-owned code.
            if (!killedHangingProcesses)
            {
                MessageBox.Show(Resources.Program_BackgroundServiceError, Resources.Program_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                Environment.Exit((int)ExitCode.ApplicationMutexNotOwned);
            }
        }
    }
}
