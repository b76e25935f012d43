using System;

namespace Talmevel.Media.Common
{
    public static class Constants
    {
        /// <summary>
        /// Commonly used scaling for AAC max bitrate.
        /// </summary>
        public static readonly double AacMaxBitrateMultiple = 2.0;

        /// <summary>
        /// The minimum time window for fastpath bitrate calculations.
        /// </summary>
        public static readonly TimeSpan MinTimeWindowForFastpathBitrate = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Thumbnails should be placed a little into the video stream.
        /// </summary>
        public static readonly TimeSpan FirstThumbnailPaddingTime = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// The expansion factor to apply to the max average bitrate for a stream
        /// to derive the peak bitrate needed for the media.  This factor attempts to account
        /// for overages in the allotted bitrate in order to satisfy the network's minimum
        /// transmission range.  Using this factor, we attempt to increase the likelihood
        /// just in case the network bandwidth allocated for the stream is too close to
        /// the media's peak bitrate
        /// </summary>
        public static readonly double HlsMaxBandwidthInflationFactor = 1.1;
    }
}
