using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media.Common.Encoding
{
    // Data contract for specifying the input media file(s) for compressor subprocess
    // StartAtZero: specifies whether the packets' PTS (presentation timestamp) need to be shifted in order to track back to zero
    public class MediaInputConfig
    {
        /// <summary>
        /// Public fields are kept together with the file so the subprocess gets its input options
        /// as one object.
        /// </summary>
        public bool DiscardCorruptPackets;
        public MediaFile File;
        public bool StartAtZero;

        /// <summary>
        /// Defaults to keeping corrupt packets and leaving timestamps unshifted.
        /// </summary>
        public MediaInputConfig(MediaFile file)
        {
            DiscardCorruptPackets = false;
            File = file;
            StartAtZero = false;
        }

        public MediaInputConfig(MediaFile file, bool discardCorruptPackets, bool startAtZero)
        {
            DiscardCorruptPackets = discardCorruptPackets;
            File = file;
            StartAtZero = startAtZero;
        }
    }
}
