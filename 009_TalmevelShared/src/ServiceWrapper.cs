using System;
using System.Threading;
using System.ComponentModel;
using System.ServiceProcess;
using System.Reflection;
using System.IO;
using Talmevel.LoggerLib;

namespace Talmevel.Shared
{
    /// <summary>
    /// All Talmevel Service should derive from this abstract class and implement all the methods
    /// </summary>
    public abstract class TalmevelService
    {
        /// <summary>
        /// Services should implement this function to begin executing work on a separate thread.
        /// The function should exit before the service timeout.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// End work and free all resources used by the service.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Main function on the worker thread.
        /// </summary>
        public abstract void WorkerThreadStart();

        /// <summary>
        /// Called when a Suspend event arrives.
        /// Can be used to pause work if desired.
        /// </summary>
        public virtual void Suspend()
        {
        }

        /// <summary>
        /// Called when a Resume event arrives.
        /// Can be used to resume paused work if desired.
        /// </summary>
        public virtual void Resume()
        {
        }

        /// <summary>
        /// True if we are running under the service control manager.
        /// </summary>
        public bool RunningAsService
        {
            get { return m_bRunningAsService; }
            set { m_bRunningAsService = value; }
        }

        /// <summary>
        /// Event signals the worker thread that
        /// service is about to close the service
        /// </summary>
        public EventWaitHandle WorkerThreadExitSignal = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// A cancelled source cannot be reset, so one instance serves a single run of this object.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Stays false under ConsoleRun. It becomes true only in OnStart.
        /// </summary>
        private bool m_bRunningAsService = false;
    }

    /// <summary>
    /// Windows service that hosts an implementation of TalmevelService.
    /// Start, stop, shutdown, pause, continue and power events are passed on to the
    /// hosted object. The service can be run under the service control manager
    /// (ServiceRun) or directly from a console (ConsoleRun).
    /// </summary>
    /// <typeparam name="TalmevelServiceImplementation">Type of the hosted service object</typeparam>
    public class ServiceWrapper<TalmevelServiceImplementation> : ServiceWrapper
        where TalmevelServiceImplementation : TalmevelService, new()
    {
        /// <summary>
        /// Created once in the constructor, and every control callback goes to this same object.
        /// </summary>
        private TalmevelServiceImplementation m_pTalmevelServiceObject;

        /// <summary>
        /// Accessor to get the encapsulated object
        /// </summary>
        public TalmevelServiceImplementation TalmevelServiceObject
        {
            get { return m_pTalmevelServiceObject; }
        }

        /// <summary>
        /// Constructor setups up service interface but defers to the path of the normal
        /// .net windows service startup, requires implementations of the onstart() 
        /// and the onstop () functions.
        /// </summary>
        public ServiceWrapper()
        {
            // Create the exe loaded in memory
            m_pTalmevelServiceObject = new TalmevelServiceImplementation();
            // These flags tell the service control manager which controls to send. A control that
            // is not advertised never reaches OnStop, OnShutdown, OnPause, OnContinue or
            // OnPowerEvent.
            this.CanStop = true;
            this.CanShutdown = true;
            this.CanHandlePowerEvent = true;
            this.CanPauseAndContinue = true;
            // AutoLog writes start, stop, pause and continue entries to the Application event log.
            this.AutoLog = true;
        }

        /// <summary>
        /// Windows service onstart method, overrides ServiceBase which is the grand parent of ServiceWrapper.
        /// This function should exit immediately and start the function on another thread,
        /// otherwise, the service might time out.
        /// </summary>
        /// <param name="args">From the emum windows service structure</param>
        protected override void OnStart(string[] args)
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnStart()"))
            {
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                // Open worker thread on start
                m_pTalmevelServiceObject.RunningAsService = true;
                // The service control manager waits for OnStart to return, so Start must hand long
                // work to another thread.
                m_pTalmevelServiceObject.Start();
            }
        }

        /// <summary>
        /// Windows service onstop overrides module, overrides ServiceBase which is the grand parent of ServiceWrapper
        /// </summary>
        protected override void OnStop()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnStop()"))
            {
                m_pTalmevelServiceObject.Close();
            }
        }

        /// <summary>
        /// Windows service OnShutdown overrides module, overrides ServiceBase which is the grand parent of ServiceWrapper
        /// </summary>
        protected override void OnShutdown()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnShutdown()"))
            {
                // Shutdown ends work the same way as stop.
                m_pTalmevelServiceObject.Close();
            }
        }

        /// <summary>
        /// Windows service OnPause overrides module, overrides ServiceBase which is the grand parent of ServiceWrapper
        /// </summary>
        protected override void OnPause()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnPause()"))
            {
                m_pTalmevelServiceObject.Suspend();
            }
        }

        /// <summary>
        /// Windows service OnContinue overrides module, overrides ServiceBase which is the grand parent of ServiceWrapper
        /// </summary>
        protected override void OnContinue()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnContinue()"))
            {
                m_pTalmevelServiceObject.Resume();
            }
        }

        /// <summary>
        /// Windows service OnPowerEvent overrides module, overrides ServiceBase which is the grand parent of ServiceWrapper
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            using (ScopeLogger logger = new ScopeLogger(String.Format("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.OnPowerEvent({0})", powerStatus)))
            {
                // QuerySuspend and Suspend both call Suspend, and resume events may also arrive in
                // sequence. Suspend and Resume must therefore tolerate being called twice in a
                // row.
                switch (powerStatus)
                {
                    case PowerBroadcastStatus.QuerySuspend:
                        m_pTalmevelServiceObject.Suspend();
                        break;

                    case PowerBroadcastStatus.QuerySuspendFailed:
                        m_pTalmevelServiceObject.Resume();
                        break;

                    case PowerBroadcastStatus.Suspend:
                        m_pTalmevelServiceObject.Suspend();
                        break;

                    case PowerBroadcastStatus.ResumeCritical:
                        m_pTalmevelServiceObject.Resume();
                        break;

                    case PowerBroadcastStatus.ResumeAutomatic:
                        m_pTalmevelServiceObject.Resume();
                        break;

                    case PowerBroadcastStatus.ResumeSuspend:
                        m_pTalmevelServiceObject.Resume();
                        break;

                    case PowerBroadcastStatus.BatteryLow:
                        // NOOP
                        break;

                    case PowerBroadcastStatus.PowerStatusChange:
                        // NOOP
                        break;

                    case PowerBroadcastStatus.OemEvent:
                        // NOOP
                        break;

                    default:
                        break;
                }

                // Returning true accepts every power event, including a request to suspend.
                return true;
            }
        }

        /// <summary>
        /// Runs the service under the service control manager on a separate thread
        /// and runs the service object's work on the calling thread.
        /// Note that the TalmevelServiceImplementation needs to have a WorkerThreadStart() function.
        /// </summary>
        public void ServiceRun()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.ServiceRun()"))
            {
                // Run a worker thread to run the windows service object
                Thread tThread = new Thread(delegate () { ServiceBase.Run(this); });
                // New threads are foreground by default, so the process stays alive until
                // ServiceBase.Run returns, even after WorkerThreadStart has returned.
                tThread.Start();

                // Run our service code in our worker thread so that
                // the onstart and onstop calls are unhindered
                TalmevelServiceObject.WorkerThreadStart();
            }
        }

        /// <summary>
        /// Starts the service object from the console and runs its work on the calling thread.
        /// </summary>
        public void ConsoleRun()
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper<TalmevelServiceImplementation>.ConsoleRun()"))
            {
                // Start a thread as if the service was started
                // the difference is that it would be our thread
                // Not the SCM in this case
                TalmevelServiceObject.Start();
                TalmevelServiceObject.WorkerThreadStart();
            }
        }
    }

    /// <summary>
    /// Base windows service with the install, uninstall and lookup helpers
    /// </summary>
    public class ServiceWrapper : ServiceBase
    {
        /// <summary>
        /// Constructor only calls InitializeComponent()
        /// </summary>
        public ServiceWrapper()
        {
            // ServiceName is set to a fixed value here. The name under which the service is
            // registered is the one passed to CreateService.
            InitializeComponent();
        }

        /// <summary>
        /// Installs and starts the service; if installing does not succeed,
        /// waits for the service to be running
        /// </summary>
        public static void InstallService(string applicationName, string applicationPath, string applicationTitle)
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper.InstallService()"))
            {
                // Service API returns true on success; if it did not succeed, wait for the service to run
                if (!ServiceCheck(true, applicationName, applicationPath, applicationTitle))
                {
                    ServiceController sc = new ServiceController(applicationName);

                    // wait for the service to be running
                    try
                    {
                        // Waits up to StartTimeout, which defaults to 30 seconds. A timeout, or a
                        // service that does not exist, throws, and the catch ends the method
                        // quietly.
                        sc.WaitForStatus(ServiceControllerStatus.Running, Shared.Properties.Settings.Default.StartTimeout);
                    }
                    catch
                    {
                        // Some other error, just leave
                    }
                }
            }
        }

        /// <summary>
        /// Uninstall the service
        /// </summary>
        public static void UnInstallService(string applicationName, string applicationPath, string applicationTitle)
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper.UnInstallService()"))
            {
                // With autoInstall false, ServiceCheck is a lookup only.
                if (ServiceCheck(false, applicationName, applicationPath, applicationTitle))
                {
                    ServiceController sc = new ServiceController(applicationName);
                    ServiceInstaller.GetServicePID(applicationName);

                    // try and stop the service
                    try
                    {
                        // Only a Running service is stopped. A paused or pending service is
                        // deleted as it is.
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            sc.Stop();
                            // Waits up to StopTimeout, which defaults to 10 seconds. A timeout
                            // throws and is swallowed, so deletion still goes ahead.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, Shared.Properties.Settings.Default.StopTimeout);
                        }
                    }
                    catch
                    {
                        // Can't stop it, uninstall anyway
                    }

                    // Using service API
                    ServiceInstaller.UnInstallService(applicationName);
                }
                else
                {
                    Console.WriteLine("Service {0} not found", applicationName);
                }
            }
        }

        /// <summary>
        /// Checks whether the service is installed; when autoInstall is set, installs
        /// and starts it and returns whether that succeeded
        /// </summary>
        public static bool ServiceCheck(bool autoInstall, string applicationName, string applicationPath, string applicationTitle)
        {
            using (ScopeLogger logger = new ScopeLogger("Talmevel.Shared.ServiceWrapper.ServiceCheck()"))
            {
                bool foundService = false;

                // Look for the service among the installed ones
                ServiceController[] services = ServiceController.GetServices();
                foreach (ServiceController s in services)
                {
                    // The comparison is ordinal and case-sensitive, so a name that differs only in
                    // case is not matched.
                    if (s.ServiceName == applicationName)
                    {
                        foundService = true;
                        break;
                    }
                }

                // Try and install once, then fail.
                if (autoInstall)
                {
                    // Install ourselves (the executable this process runs, which handles -run),
                    // passing on what follows "-service" on our command line
                    string[] option = Environment.CommandLine.Split(new string[] { "-service" }, StringSplitOptions.None);
                    // Split always returns at least one element, so the last element is always
                    // taken.
                    string pathParameter = (option.Length > 0) ? option[option.Length - 1] : "";
                    string executableName = Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location);
                    foundService = ServiceInstaller.InstallService(
                        "\"" + applicationPath + "\\" + executableName + "\" -run " + pathParameter,
                        applicationName,
                        applicationTitle,
                        true,
                        true);

                    if (!foundService)
                    {
                        Logger.Error("Failed to install service.  Please check that you have administrator rights.");
                    }
                }

                return foundService;
            }
        }

        /// <summary>
        /// Cleanup function
        /// </summary>
        /// <param name="disposing">True when called from Dispose()</param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the service component
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        /// <summary>
        /// Service components (variables)
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
