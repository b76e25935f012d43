namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// The container format, from the "format" object of ffprobe -show_format. The detectors only ask whether ffprobe
    /// reported one.
    /// </summary>
    public class ContainerDescriptor
    {
    }
}
