namespace Talmevel.Common.Media {
    /// <summary>
    /// Encoder settings for AAC audio recordings
    /// </summary>
    public class AacEncoderSettings : IEncoderSettings {

        /// <summary>
        /// Audio bitrate multiplier
        /// </summary>
        public double MaxBitrateMultiple { get; private set; }

        /// <summary>
        /// Constructor to set the bitrate multiple
        /// </summary>
        /// <param name="maxBitrateMultiple">Audio bitrate multiplier</param>
        public AacEncoderSettings(double maxBitrateMultiple) {
            // The multiplier must be strictly positive. Zero or any negative value is rejected
            // here, so MaxBitrateMultiple is always greater than zero after construction.
            ChkArg.IsGreaterThan(maxBitrateMultiple, 0, nameof(maxBitrateMultiple));
            MaxBitrateMultiple = maxBitrateMultiple;
        }

    }
}
