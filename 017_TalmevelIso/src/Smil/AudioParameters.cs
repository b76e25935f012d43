/*
 * Holds audio format values that SmoothStreamingMedia.AddTrack copies into an MP4 audio quality
 * level.
 */
using System;

namespace Talmevel.Iso.Smil
{
    public class AudioParameters
    {
        public UInt16 FormatTag { get; set; }
        public UInt16 Channels { get; set; }
        public UInt32 SamplesPerSec { get; set; }
        public UInt16 BlockAlign { get; set; }
        public UInt16 BitsPerSample { get; set; }
    }
}
