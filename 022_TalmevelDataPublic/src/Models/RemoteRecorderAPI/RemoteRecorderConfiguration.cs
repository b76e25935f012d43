using Talmevel.Data.Public.Attributes;
using Newtonsoft.Json;

namespace Talmevel.Data.Public.Models.RemoteRecorderAPI
{
    /// <summary>
    /// Represents the remote recorder configuration returned on heartbeats
    /// </summary>
    public class RemoteRecorderConfiguration
    {
        /// <summary>
        /// The primary video device
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string PrimaryVideoDevice { get; set; }

        /// <summary>
        /// the primary audio device
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string PrimaryAudioDevice { get; set; }

        /// <summary>
        /// All the devices that should be ignored
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string[] DevicesToIgnore { get; set; }

        /// <summary>
        /// Set of all the devices that should be captured
        /// For some vendors this may be the complete set of devices, 
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string[] DevicesToCapture { get; set; }

        /// <summary>
        /// Flag whether the computer screen should be captured
        /// This must be set to true as this is the primary purpose of the product.
        /// Kept for future compatibility
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool CaptureScreen { get; set; }

        /// <summary>
        /// flag whether slides should be captured from the computer screen
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool CaptureSlides { get; set; }

        /// <summary>
        /// Flag whether system audio should be captured
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool CaptureSystemAudio { get; set; }

        /// <summary>
        /// Flag whether the mouse cursor should be highlighted on the screen
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public bool HighlightMouseCursor { get; set; }
    }
}
