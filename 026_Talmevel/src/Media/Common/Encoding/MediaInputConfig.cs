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

        /// <summary>
        /// The form the composition engine (027) uses. pipeInput: the input reaches the encoder as a stream it reads
        /// once, front to back, so the encoder never seeks in the file. fixEncodingOffsets: the output starts at time
        /// zero whatever offsets the input's encoder left. convertMotionJpeg: Motion JPEG video is re-encoded where it
        /// would otherwise be copied.
        /// </summary>
        public MediaInputConfig(MediaFile file, bool pipeInput = false, bool fixEncodingOffsets = false, bool convertMotionJpeg = false)
            : this(file)
        {
            PipeInput = pipeInput;
            FixEncodingOffsets = fixEncodingOffsets;
            ConvertMotionJpeg = convertMotionJpeg;
        }

        public bool PipeInput;
        public bool FixEncodingOffsets;
        public bool ConvertMotionJpeg;
    }
}
