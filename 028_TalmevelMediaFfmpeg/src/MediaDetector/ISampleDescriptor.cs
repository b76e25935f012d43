/*
 * Describes one media packet: its stream, its kind, and its PTS, DTS and duration.
 */
namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    public interface ISampleDescriptor
    {
        bool IsVideo { get; }

        bool IsAudio { get; }

        bool IsKeyFrame { get; }

        int StreamIndex { get; set; }

        /// <summary>
        /// Raw values and their seconds equivalents are set separately, and nothing here keeps them
        /// consistent.
        /// </summary>
        long PacketPts { get; set; }

        float PacketPtsSeconds { get; set; }

        long PacketDts { get; set; }

        float PacketDtsSeconds { get; set; }

        long PacketDuration { get; set; }

        float PacketDurationSeconds { get; set; }
    }
}
