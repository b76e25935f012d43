namespace Talmevel.Recorder
{
    /// <summary>
    /// The format a video device's preview started with, and whether the device scaled it down to fit its bandwidth
    /// (the recorder then tells the user which resolution and frame rate the device gives).
    /// </summary>
    public class BandwidthScalingInfo
    {
        public string DeviceName { get; set; }

        public bool BandwidthWasScaled { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The frame interval in 100 ns units.
        /// </summary>
        public long FrameInterval { get; set; }
    }
}
