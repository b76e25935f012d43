using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Windows.Threading;
using Microsoft.Win32;
using Talmevel.LoggerLib;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.RecorderService;
using Talmevel.Shared;
using Talmevel.Shared.Locations;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Helpers the recorder's windows, its upload service and the watch-folder workers share: where recordings
    /// live, logging in to the server's recorder service (and its auth cookie), the machine description sent
    /// with a login, network security, and running work on the UI thread.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// The name of the cookie the recorder service sets when a login succeeds.
        /// </summary>
        public const string AuthCookieName = ".ASPXAUTH";

        /// <summary>
        /// Taken by whoever replaces the process-wide server certificate check.
        /// </summary>
        public static readonly object ServerCertificateValidationCallbackLock = new object();

        /// <summary>
        /// The dispatcher of the thread that first used this class: the recorder's UI thread, which touches it
        /// (UpdateNetSecurity) before any other.
        /// </summary>
        public static Dispatcher UIDispatcher { get; private set; }

        static Common()
        {
            UpdateNetSecurity();
            UIDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Lets the process speak TLS 1.1 and 1.2 (the framework's default set may lack them).
        /// </summary>
        public static void UpdateNetSecurity()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
        }

        /// <summary>
        /// From here on, connections to servers whose certificate does not check out are refused.
        /// </summary>
        public static void EnforceValidationOfServerCertificates()
        {
            lock (ServerCertificateValidationCallbackLock)
            {
                ServicePointManager.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            }
        }

        /// <summary>
        /// The folder holding the recordings (one sub-folder per recording): the machine's setting, else
        /// "Talmevel Recorder" in the user's documents.
        /// </summary>
        public static string GetRecordingFolder()
        {
            string folder = SystemSettings.Default.RecordingFolder;
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Talmevel Recorder");
            }

            return folder;
        }

        /// <summary>
        /// Points the recorder at another recording folder (saved with the system settings).
        /// </summary>
        public static void SetRecordingFolder(string path, bool createDirectory)
        {
            if (createDirectory)
            {
                Directory.CreateDirectory(path);
            }

            SystemSettings.Default.RecordingFolder = path;
        }

        /// <summary>
        /// True when the recorder was installed for the machine (the installer writes the machine-wide settings).
        /// </summary>
        public static bool IsRecorderInstalled()
        {
            try
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                using (RegistryKey key = root.OpenSubKey(Talmevel.Shared.Registry.RegistryHelper.GetSubKeyName(null, "Talmevel Recorder")))
                {
                    return key != null;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The auth cookie a login left in the client's cookie container, or null.
        /// </summary>
        public static Cookie GetLoginCookie(Talmevel.Recorder.RecorderService.Recorder recorder)
        {
            if (recorder == null || recorder.CookieContainer == null || string.IsNullOrEmpty(recorder.Url))
            {
                return null;
            }

            return recorder.CookieContainer.GetCookies(new Uri(recorder.Url))[AuthCookieName];
        }

        /// <summary>
        /// Logs in to the recorder service of the given server with the upload service's account. A login that
        /// could not be made at all answers as a failed one.
        /// </summary>
        public static LoginResult LoginAsUploadService(string server, out Talmevel.Recorder.RecorderService.Recorder recorder)
        {
            recorder = new Talmevel.Recorder.RecorderService.Recorder
            {
                Url = ServiceLocations.GetRecorderServiceLocationFromHostName(server),
                CookieContainer = new CookieContainer(),
                UserAgent = Constants.TalmevelClientUserAgent
            };

            try
            {
                LoginResult result = recorder.LoginWithPassword(
                    Properties.Common.Default.UploadServiceLogin,
                    Properties.Common.Default.UploadServiceCredential,
                    Constants.ClientAppsVersion,
                    GetMachineInfo());

                Logger.Log(EventDefinition.RecorderShared_LoginAsUploadService, server, result.LoginSuccess, result.LicenseStatus);
                return result;
            }
            catch (Exception e)
            {
                Logger.Log(EventDefinition.RecorderShared_LoginAsUploadService_Exception, e, server);
                return new LoginResult { LoginSuccess = false };
            }
        }

        /// <summary>
        /// This machine as the recorder service knows it.
        /// </summary>
        public static Talmevel.Recorder.RecorderService.MachineInfo GetMachineInfo()
        {
            return new Talmevel.Recorder.RecorderService.MachineInfo
            {
                Id = Talmevel.Shared.MachineInfo.GetMachineSID(),
                Name = Environment.MachineName,
                Architecture = Environment.Is64BitOperatingSystem ? "x64" : "x86",
                OSVersion = Environment.OSVersion.VersionString,
                User = Environment.UserName,
                LoginDate = DateTime.UtcNow
            };
        }

        public static ClientInfo GetRecorderServiceClientInfo(RecorderService.RecorderType recorderType)
        {
            return new ClientInfo
            {
                RecorderType = recorderType,
                RecorderVersion = Constants.ClientAppsVersion,
                OSVersion = Environment.OSVersion.VersionString,
                MachineName = Environment.MachineName
            };
        }

        /// <summary>
        /// Registers the recording with the server: creates the session when sessionInfo is given, else uses
        /// sessionId, and starts the streams in it.
        /// </summary>
        public static RecordingRegInfoEx StartRecordingOnServer(Talmevel.Recorder.RecorderService.Recorder recorder, SessionRegInfo sessionInfo, Guid sessionId, StreamInfo[] streams, RecorderService.RecorderType recorderType)
        {
            return recorder.StartRecordingEx(sessionInfo, sessionId, streams, GetMachineInfo(), recorderType);
        }

        /// <summary>
        /// Asks the server for a broadcast channel for the stream; its live segments are then sent there.
        /// </summary>
        public static void CreateBroadcastChannelForStream(Talmevel.Recorder.RecorderService.Recorder recorder, Stream stream)
        {
            BroadcastChannel channel = recorder.CreateBroadcastEx(stream.PublicID, BroadcastType.HLSTalmevel);
            stream.TunnelParams = new BroadcastTunnelParameters
            {
                Server = channel.Server,
                Port = channel.Port,
                AccessKey = channel.AccessKey
            };
        }

        /// <summary>
        /// Starts broadcasting the device's current stream.
        /// </summary>
        public static void StartDeviceBroadcast(Recordable device)
        {
            device.SetNextAsyncDeviceOperation(DeviceOperation.StartBroadcast, new DeviceOperationArgs { Stream = device.ActiveStream });
        }

        /// <summary>
        /// Runs the callback on the UI thread (at once when already on it) and returns its result.
        /// </summary>
        public static object PerformOnUIThread(DispatcherOperationCallback callback, object arg)
        {
            if (UIDispatcher == null || UIDispatcher.CheckAccess())
            {
                return callback(arg);
            }

            return UIDispatcher.Invoke(callback, arg);
        }

        /// <summary>
        /// True when at least marginMB megabytes of virtual memory are free.
        /// </summary>
        public static bool HasEnoughMemory(uint marginMB)
        {
            ulong available = new Microsoft.VisualBasic.Devices.ComputerInfo().AvailableVirtualMemory;
            return available / (1024 * 1024) >= marginMB;
        }

        /// <summary>
        /// A line for automated test runs to find in the log.
        /// </summary>
        public static void TestLog(string format, params object[] args)
        {
            Logger.Log(EventDefinition.RecorderShared_TestLog, string.Format(format, args));
        }

        /// <summary>
        /// After an upgrade, takes the listed user settings (comma-separated) from the previous version's
        /// user.config and logs the values of the second list.
        /// </summary>
        public static void MigrateSettingsOnUpgrade(ApplicationSettingsBase settings, string settingsToMigrate, string settingsToLog)
        {
            foreach (string name in SplitNames(settingsToMigrate))
            {
                try
                {
                    object previous = settings.GetPreviousVersion(name);
                    if (previous != null)
                    {
                        settings[name] = previous;
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.RecorderShared_MigrateSetting_Exception, e, name);
                }
            }

            foreach (string name in SplitNames(settingsToLog))
            {
                SettingsPropertyValue value = settings.PropertyValues[name];
                Logger.Log(EventDefinition.RecorderShared_MigratedSetting, name, value?.SerializedValue);
            }
        }

        private static string[] SplitNames(string names)
        {
            return (names ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()).ToArray();
        }
    }
}
