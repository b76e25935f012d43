using System;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.Diagnostics;
using Talmevel.Common;
using System.Linq;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    public static class Win32Framework
    {
        /// <summary>
        /// Creates a file share on the specified server
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="filePath"></param>
        /// <param name="shareName"></param>
        public static void CreateShare(string serverName, string filePath, string shareName)
        {
            // This connects to the WMI namespace of the remote server.
            ManagementScope scope = new ManagementScope(String.Format(@"\\{0}\root\cimv2", serverName));

            ManagementClass win32Share = new ManagementClass("Win32_Share");
            win32Share.Scope = scope;

            // The arguments are the path, the share name and a type of "0", which is a disk drive
            // share, in WMI Create parameter order.
            object[] inParams = new object[] { filePath, shareName, "0"};

            UInt32 result = (UInt32)win32Share.InvokeMethod("Create", inParams);
            // Any nonzero WMI return code is reported only as a generic exception, without the
            // code.
            if (result != 0)
            {
                throw new Exception("Could not create the file share");
            }
        }

        /// <summary>
        /// <returns>True if the processId belongs to a service, false otherwise</returns>
        /// </summary>
        public static bool IsService(int processId)
        {
            // This makes one WMI query per process, which is slow when many processes match.
            using(ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Service WHERE ProcessId =\"" + processId.ToString() + "\""))
            {
                ManagementObjectCollection objectCollection = searcher.Get();
                return (objectCollection.Count > 0);
            }
        }

        /// <summary>
        /// Tries to kill all processes of this name.  The name must not be null or empty.
        /// If serviceOnly is true, will only kill the processes that are running as a service
        /// Logs each attempt to kill a process and each failure to kill one.
        /// </summary>
        /// <param name="name">Name of the processes that should be killed</param>
        /// <param name="serviceOnly">Only kill processes that are running as a service</param>
        /// <returns>True if no matching process is left running</returns>
        public static bool KillAllProcessesByName(string name, bool serviceOnly = false)
        {
            bool killedAll = false;
            // The name is validated before any process is enumerated.
            ChkArg.IsNotNullOrEmpty(name, "name");
            //Need to loop because this kills the process asynchronously
            using (DisposableEnumerable<Process> processes = GetAllProcessesByName(name))
            {
                foreach (Process currentProcess in processes)
                {
                    //Only kill the process if we are running as a service or if we're not running only as a service
                    if (!serviceOnly || IsService(currentProcess.Id))
                    {
                        try
                        {
                            try
                            {
                                // Logging failures are swallowed so they never stop the kill
                                // attempt.
                                Logger.Log(EventDefinition.Win32_KillAllProcessesByName_KillingProcess, currentProcess.ProcessName, currentProcess.Id);
                            }
                            catch
                            { }
                            //kill the process...
                            currentProcess.Kill();
                            //...wait for it to terminate...
                            currentProcess.WaitForExit((int)Settings.Default.ProcessKillTimeout.TotalMilliseconds);
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // A failure on one process is logged and the loop moves on to the
                                // others.
                                Logger.Log(EventDefinition.Win32_KillAllProcessesByName_UnhandledException, ex, currentProcess.ProcessName, currentProcess.Id);
                            }
                            catch
                            { }
                        }
                    }
                }
            }
            // The processes are fetched again after the kill pass, so the result reflects
            // processes still alive. A process started during the pass also counts as not killed.
            using (DisposableEnumerable<Process> processes = GetAllProcessesByName(name))
            {
                // The same service filter is applied, so non-service processes are ignored when
                // serviceOnly is true.
                killedAll = processes.Where((p) => !serviceOnly || IsService(p.Id)).Count() == 0;
            }

            return killedAll;
        }

        public static void KillAllProcessesByNameWithoutLogging (string name)
        {
            ChkArg.IsNotNullOrEmpty(name, "name");
            //Need to loop because this kills the process asynchronously
            using (DisposableEnumerable<Process> processes = GetAllProcessesByName(name))
            {
                // Unlike the logging variant, the first Kill or WaitForExit exception stops the
                // loop and propagates.
                foreach (Process currentProcess in processes)
                {
                    //kill the process...
                    currentProcess.Kill();
                    //...wait for it to terminate.
                    currentProcess.WaitForExit((int)Settings.Default.ProcessKillTimeout.TotalMilliseconds);
                }
                return;
            }
        }

        /// <summary>
        /// Returns a disposable enumerable over all the processes by name 
        /// NOTE: This is effectively just a wrapper around Process.GetProcessesByName. The reason for that is that Process
        /// implements IDisposable which means we can't do anything with it unless we are within a using block. This ensures
        /// that each of the pulled processes are properly disposed when they are all enumerated
        /// </summary>
        public static DisposableEnumerable<Process> GetAllProcessesByName(string name)
        {
            //Get all processes with this name
            //Note: Unfortunately, Process.GetProcessByName is the only reasonable solution here. Process.GetProcessById doesn't allow us
            //to retrive any processes unless we have the ID. WMI approaches do not work at all for retrieving processes owned by another user
            return new DisposableEnumerable<Process>(Process.GetProcessesByName(name));
        }

        /// <summary>
        /// Sets the fullcontrol for the specified identity for the specified path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="id"></param>
        public static void SetFullControl(string path, IdentityReference id)
        {
            // Directories get rules inherited by child folders and files. Plain files get a
            // non-inheriting rule.
            if (Win32.DirectoryExists(path))
            {
                DirectorySecurity security = Directory.GetAccessControl(path);
                // AddAccessRule merges with any existing allow rule for the same identity;
                // SetAccessControl then writes the result back.
                security.AddAccessRule(new FileSystemAccessRule(id, FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                Directory.SetAccessControl(path, security);
            }
            else if (Win32.FileExists(path))
            {
                FileSecurity security = File.GetAccessControl(path);
                security.AddAccessRule(new FileSystemAccessRule(id, FileSystemRights.FullControl,
                    InheritanceFlags.None,
                    PropagationFlags.None, AccessControlType.Allow));
                File.SetAccessControl(path, security);
            }
            else
            {
                // A path that is neither a directory nor a file throws without naming the path.
                throw new FileNotFoundException();
            }
        }

        public static class SecurityWrappers
        {

        #region SecurityWrapper objects

            //Used to lock ffmpeg across the components
            public readonly static MutexSecurity PublicMutexSecurity;
            public readonly static EventWaitHandleSecurity PublicEventSecurity;
            public readonly static SecurityIdentifier Everyone;

            static SecurityWrappers()
            {
                // WorldSid is the Everyone group, so any account can open and control handles
                // created with these security objects.
                Everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                PublicMutexSecurity = new MutexSecurity();
                PublicMutexSecurity.AddAccessRule(new MutexAccessRule(Everyone, MutexRights.FullControl, AccessControlType.Allow));

                PublicEventSecurity = new EventWaitHandleSecurity();
                PublicEventSecurity.AddAccessRule(new EventWaitHandleAccessRule(Everyone, EventWaitHandleRights.FullControl, AccessControlType.Allow));
            }

        #endregion
        }
    }
}
