using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Called when the app capture devices (screens, PowerPoint) are replaced.
    /// </summary>
    public delegate void AppCaptureDevicesUpdatedHandler(IEnumerable<Recordable> oldDevices, IEnumerable<Recordable> newDevices);

    /// <summary>
    /// The recorder's devices: the audio and video capture devices the machine has (kept in step with it when devices
    /// come and go) and the app capture devices (each screen and PowerPoint). All of them share one device operation
    /// mutex, so only one device operation runs at a time.
    /// </summary>
    public class DeviceManager : IDisposable
    {
        private readonly Mutex m_deviceOperationMutex = new Mutex();
        private bool m_appCaptureDevicesPending;

        public DeviceManager()
        {
            Devices = new ObservableCollection<Recordable>(Recordable.GetUsableAVDevices().Select(CreateDevice));
            AppCaptureDevices = new List<Recordable>(Recordable.GetAppCaptureDevices(true, m_deviceOperationMutex, true));
        }

        /// <summary>
        /// The audio and video capture devices.
        /// </summary>
        public ObservableCollection<Recordable> Devices { get; }

        /// <summary>
        /// The screens and PowerPoint.
        /// </summary>
        public List<Recordable> AppCaptureDevices { get; private set; }

        public event AppCaptureDevicesUpdatedHandler AppCaptureDevicesUpdated;

        /// <summary>
        /// Brings Devices in step with the devices the machine has now.
        /// </summary>
        /// <returns>True if a device was added or removed.</returns>
        public bool UpdateDeviceList()
        {
            List<RecordableDeviceDescription> current = Recordable.GetUsableAVDevices();
            bool changed = false;

            lock (Devices)
            {
                foreach (Recordable gone in Devices.Where(d => !current.Any(c => RecordableDeviceDescription.IsSameDevice(c, d.Info))).ToList())
                {
                    Devices.Remove(gone);
                    changed = true;
                }

                foreach (RecordableDeviceDescription added in current.Where(c => !Devices.Any(d => RecordableDeviceDescription.IsSameDevice(c, d.Info))))
                {
                    Devices.Add(CreateDevice(added));
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Lists the screens and PowerPoint again. While an app capture device is busy the update waits
        /// (UpdatePendingAppCaptureDevices runs it once they have all stopped).
        /// </summary>
        public void UpdateAppCaptureDevices()
        {
            List<Recordable> oldDevices;
            lock (AppCaptureDevices)
            {
                if (AppCaptureDevices.Any(d => d.DeviceState != DeviceState.Stopped))
                {
                    m_appCaptureDevicesPending = true;
                    return;
                }

                m_appCaptureDevicesPending = false;
                oldDevices = AppCaptureDevices;
            }

            AppCaptureDevices = new List<Recordable>(Recordable.GetAppCaptureDevices(true, m_deviceOperationMutex, true));
            AppCaptureDevicesUpdated?.Invoke(oldDevices, AppCaptureDevices);
        }

        /// <summary>
        /// Runs an update that waited for busy app capture devices.
        /// </summary>
        public void UpdatePendingAppCaptureDevices()
        {
            if (m_appCaptureDevicesPending)
            {
                UpdateAppCaptureDevices();
            }
        }

        public bool AreAppCaptureDevicesPending()
        {
            return m_appCaptureDevicesPending;
        }

        /// <summary>
        /// The device (capture or app capture) a description names, or null when there is none.
        /// </summary>
        public Recordable GetDeviceFromDescription(RecordableDeviceDescription description)
        {
            if (description == null)
            {
                return null;
            }

            lock (Devices)
            {
                return Devices.Concat(AppCaptureDevices).FirstOrDefault(d => RecordableDeviceDescription.IsSameDevice(d.Info, description));
            }
        }

        public void Dispose()
        {
            m_deviceOperationMutex.Dispose();
        }

        private Recordable CreateDevice(RecordableDeviceDescription description)
        {
            return description.ProvidesVideo
                ? (Recordable)new VideoDevice(description, true, m_deviceOperationMutex, true, null)
                : new AudioDevice(description, true, m_deviceOperationMutex, true);
        }
    }
}
