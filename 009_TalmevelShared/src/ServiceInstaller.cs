using System;
using System.Runtime.InteropServices;

namespace Talmevel.Shared
{
    /// <summary>
    /// Helper class to install and uninstall windows services
    /// </summary>
    public class ServiceInstaller
    {
        /// <summary>
        /// Constants for service installation API
        /// </summary>
        private const int SC_MANAGER_CREATE_SERVICE = 0x00000002;
        private const int SERVICE_WIN32_OWN_PROCESS = 0x00000010;
        private const int SERVICE_AUTO_START = 0x00000002;
        private const int SERVICE_DEMAND_START = 0x00000003;
        private const int SERVICE_ERROR_NORMAL = 0x00000001;
        private const int STANDARD_RIGHTS_REQUIRED = 0xF0000;
        private const int SERVICE_QUERY_CONFIG = 0x00000001;
        private const int SERVICE_CHANGE_CONFIG = 0x00000002;
        private const int SERVICE_QUERY_STATUS = 0x00000004;
        private const int SERVICE_ENUMERATE_DEPENDENTS = 0x00000008;
        private const int SERVICE_START = 0x00000010;
        private const int SERVICE_STOP = 0x00000020;
        private const int SERVICE_PAUSE_CONTINUE = 0x00000040;
        private const int SERVICE_INTERROGATE = 0x00000080;
        private const int SERVICE_USER_DEFINED_CONTROL = 0x00000100;
        /// <summary>
        /// The nine service rights 0x001 through 0x100 combine to 0x1FF, so with
        /// STANDARD_RIGHTS_REQUIRED this is 0xF01FF.
        /// </summary>
        private const int SERVICE_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | SERVICE_QUERY_CONFIG | SERVICE_CHANGE_CONFIG | SERVICE_QUERY_STATUS | SERVICE_ENUMERATE_DEPENDENTS | SERVICE_START | SERVICE_STOP | SERVICE_PAUSE_CONTINUE | SERVICE_INTERROGATE | SERVICE_USER_DEFINED_CONTROL);
        /// <summary>
        /// Used to open the service control manager for lookups and deletion, where the create
        /// right is not needed.
        /// </summary>
        private const int GENERIC_WRITE = 0x40000000;

        /// <summary>
        /// Service interop functions
        /// </summary>
        [DllImport("advapi32.dll")]
        private static extern IntPtr OpenSCManager(string lpMachineName, string lpSCDB, int scParameter);
        /// <summary>
        /// lpdwTagId is passed as 0, which marshals as a null pointer, so no tag is returned.
        /// </summary>
        [DllImport("Advapi32.dll")]
        private static extern IntPtr CreateService(IntPtr SC_HANDLE, string lpSvcName, string lpDisplayName,
            int dwDesiredAccess, int dwServiceType, int dwStartType, int dwErrorControl, string lpPathName,
            string lpLoadOrderGroup, int lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword);
        [DllImport("advapi32.dll")]
        private static extern void CloseServiceHandle(IntPtr SCHANDLE);
        [DllImport("advapi32.dll")]
        private static extern int StartService(IntPtr SVHANDLE, int dwNumServiceArgs, string lpServiceArgVectors);
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern IntPtr OpenService(IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs);
        /// <summary>
        /// The field order and widths must match the native SERVICE_STATUS_PROCESS layout. Its nine
        /// 4-byte fields make 36 bytes, which is the buffer size passed to QueryServiceStatusEx.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SERVICE_STATUS_PROCESS
        {
            public int dwServiceType;
            public int dwCurrentState;
            public int dwControlsAccepted;
            public int dwWin32ExitCode;
            public int dwServiceSpecificExitCode;
            public int dwCheckPoint;
            public int dwWaitHint;
            public int dwProcessId;
            public int dwServiceFlags;
        }

        /// <summary>
        /// Info level 0 is SC_STATUS_PROCESS_INFO, the level that fills SERVICE_STATUS_PROCESS.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceStatusEx(IntPtr SCHANDLE, int INFOLEVEL_PASSZERO,
            out SERVICE_STATUS_PROCESS lpBuffer, int cbBufSize, out int pcbBytesNeeded);

        [DllImport("advapi32.dll")]
        private static extern int DeleteService(IntPtr SVHANDLE);

        [DllImport("kernel32.dll")]
        private static extern int GetLastError();

        [DllImport("Kernel32")]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Install a windows service, optionally starting it immediately
        /// </summary>
        /// <param name="svcPath">Path to the service executable</param>
        /// <param name="svcName">System name of the service</param>
        /// <param name="svcDispName">Display name of the service</param>
        /// <param name="autoStart">True to start the service automatically at boot</param>
        /// <param name="startNow">True to start the service right after installing it</param>
        /// <returns>True on success</returns>
        public static bool InstallService(string svcPath, string svcName, string svcDispName, bool autoStart, bool startNow)
        {
            // Holds the code from the last step attempted, and is printed only when the install
            // fails.
            int lastError = 0;
            bool success = false;

            // Use the service control manager to install the service at boot or startup
            int serviceStyle = SERVICE_AUTO_START;
            // Demand start means the service runs only when started explicitly, not at boot.
            if (!autoStart) serviceStyle = SERVICE_DEMAND_START;

            // Only the create right is requested on the service control manager, because that is
            // all CreateService needs here.
            IntPtr sc_handle = OpenSCManager(null, null, SC_MANAGER_CREATE_SERVICE);
            lastError = GetLastError();

            // A zero handle leaves success false, and the failure message reports lastError.
            if (sc_handle != IntPtr.Zero)
            {
                // Null load order group, dependencies and account mean the service has no
                // dependencies and runs as LocalSystem. The binary path is used exactly as given,
                // quotes and arguments included.
                IntPtr sv_handle = CreateService(sc_handle,
                    svcName,
                    svcDispName,
                    SERVICE_ALL_ACCESS,
                    SERVICE_WIN32_OWN_PROCESS,
                    serviceStyle,
                    SERVICE_ERROR_NORMAL,
                    svcPath,
                    null, 0, null, null, null);
                lastError = GetLastError();

                if (sv_handle != IntPtr.Zero)
                {
                    // Starting the service yet? -ie start it right now?
                    if (startNow)
                    {
                        // A zero return marks the whole call as failed, even though the service
                        // has been created and stays installed.
                        int retVal = StartService(sv_handle, 0, null);
                        lastError = GetLastError();
                        success = retVal != 0;
                    }
                    else
                    {
                        success = true;
                    }

                    // Close handles and check flags
                    CloseServiceHandle(sv_handle);
                }
                // The service handle is always closed before the manager handle that opened it.
                CloseServiceHandle(sc_handle);
            }

            // Report the results
            Console.WriteLine("{0} installing service {1}{2}", (success) ? "Success" : "Failure", svcName, (!success) ? " with error code:" + lastError.ToString() : "");

            return success;
        }

        /// <summary>
        /// Returns the process id of the named service. This is 0 when the manager or service
        /// cannot be opened, or when the service is not running.
        /// </summary>
        public static int GetServicePID(string svcName)
        {
            SERVICE_STATUS_PROCESS ssp = new SERVICE_STATUS_PROCESS();

            // Ask the service control manager for the status of the service
            IntPtr sc_handle = OpenSCManager(null, null, GENERIC_WRITE);

            if (sc_handle != IntPtr.Zero)
            {
                // Full access is requested for the query, so a caller without those rights gets 0.
                IntPtr sv_handle = OpenService(sc_handle, svcName, SERVICE_ALL_ACCESS);

                if (sv_handle != IntPtr.Zero)
                {
                    QueryServiceStatusEx(sv_handle, 0, out ssp, Marshal.SizeOf(typeof(SERVICE_STATUS_PROCESS)), out int cbBytesNeeded);

                    CloseServiceHandle(sv_handle);
                }

                CloseServiceHandle(sc_handle);
            }

            // The struct starts zeroed, so every early exit above yields 0.
            return ssp.dwProcessId;
        }

        /// <summary>
        /// Uninstall an existing windows service
        /// </summary>
        /// <param name="svcName">System name of the service</param>
        public static bool UnInstallService(string svcName)
        {
            // Holds DeleteService's error code for the failure message. It stays 0 when the
            // manager or service could not be opened.
            int lastError = 0;
            bool success = false;

            // Grab a handle to the service, then delete it

            // Get the service control manager to remove the service
            IntPtr sc_handle = OpenSCManager(null, null, GENERIC_WRITE);

            if (sc_handle != IntPtr.Zero)
            {
                IntPtr sv_handle = OpenService(sc_handle, svcName, SERVICE_ALL_ACCESS);

                if (sv_handle != IntPtr.Zero)
                {
                    // DeleteService only marks the service for deletion. The service is removed
                    // once it has stopped and all handles to it are closed.
                    int retVal = DeleteService(sv_handle);
                    lastError = GetLastError();

                    CloseServiceHandle(sv_handle);

                    // DeleteService returns nonzero on success.
                    success = retVal != 0;
                }

                CloseServiceHandle(sc_handle);
            }

            // Report the results
            Console.WriteLine("{0} uninstalling service {1}{2}", (success) ? "Success" : "Failure", svcName, (!success) ? " with error code:" + lastError.ToString() : "");

            return success;
        }
    }
}
