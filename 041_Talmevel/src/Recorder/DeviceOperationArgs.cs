/*
 * Bundles the settings passed when a recording device is added, and stamps each instance with a
 * sequential ID drawn from a counter that all instances share.
 */
using System;
using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// This is a set of parameters to stream control add device 
    /// </summary>
    public class DeviceOperationArgs
    {
        public bool IsPrimary { get; set; }

        public Stream Stream { get; set; }

        public EventStream EventStream { get; set; }

        public Guid SessionID { get; set; }

        public RecordableDeviceDescription AudioDevice { get; set; }

        public bool StartPresenting { get; set; }

        public bool CaptureSystemAudio { get; set; }

        public IntPtr hWnd { get; set; }

        public DeviceEventReceivedDelegate OnEvent { get; set; }

        /// <summary>
        /// Assigned only by the constructor, so outside code can read an instance's number but
        /// never change it.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Unique ID counter.
        /// </summary>
        private static int s_idCounter;

        public VideoHost VideoHost { get; set; }

        public AuthCookieCallback.GetAuthCookie GetAuthLoginCookieFunc { get; set; }
        
        public TimeSpan HLSBroadcastSegmentDuration { get; set; }

        public DeviceOperationArgs()
        {
            // The static counter starts at zero and is incremented before use, so the first
            // instance gets 1, the second 2, and so on.
            this.ID = ++s_idCounter;
        }
    }
}
