using System.Linq;

namespace Talmevel.RecorderShared.MachinePerformanceTracking
{
    /// <summary>
    /// Keeps track of the average of a series of samples.
    /// The size of the series remembered is defined by a parameter during construction.
    /// </summary>
    class PerformanceCounterTracker
    {
        /// <summary>
        /// Ring buffer: writePosition is the next slot to overwrite and wraps to 0 after the last
        /// slot. sampleCount keeps counting past the length and is only compared against it.
        /// </summary>
        private float[] sampleTrail;
        private int writePosition;
        private long sampleCount;

        /// <summary>
        /// Creates a PerformanceCounterTracker
        /// </summary>
        /// <param name="maxSamplesToTrack">The maximum number of samples to store.</param>
        public PerformanceCounterTracker(int maxSamplesToTrack)
        {
            // maxSamplesToTrack must be at least 1, because with 0 the wrap in RegisterSample
            // divides by zero.
            sampleTrail = new float[maxSamplesToTrack];
            writePosition = 0;
            sampleCount = 0;
        }

        /// <summary>
        /// Registers a counter sample value.
        /// </summary>
        /// <param name="value">The value to register</param>
        public void RegisterSample(float value)
        {
            lock (sampleTrail)
            {
                sampleTrail[writePosition] = value;
                ++writePosition;
                writePosition %= sampleTrail.Length;
                ++sampleCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the tracker has collected sufficient data to report sensible results.
        /// </summary>
        public bool HasSufficientData
        {
            get
            {
                lock (sampleTrail)
                {
                    // Until the buffer has filled once, unwritten slots still hold 0 and pull the
                    // mean down. For example, 10 samples of 90 in 30 slots average 30.
                    return sampleCount >= sampleTrail.Length;
                }
            }
        }

        /// <summary>
        /// Gets the average value of the counter, based on the last N samples where N is the maximum sample size that the tracker was created with.
        /// </summary>
        public float Average
        {
            get
            {
                lock (sampleTrail)
                {
                    // Once full, every slot holds one of the last N samples, so the write order
                    // does not affect the mean.
                    return sampleTrail.Average();
                }
            }
        }
    }
}
