using Newtonsoft.Json;

namespace Talmevel.Media.Ffmpeg.MediaDetector
{
    /// <summary>
    /// The container format, from the "format" object of ffprobe -show_format.
    /// </summary>
    public class ContainerDescriptor
    {
        [JsonProperty("format_name")]
        public string FormatName { get; set; }

        [JsonProperty("duration")]
        public string Duration { get; set; }
    }
}
