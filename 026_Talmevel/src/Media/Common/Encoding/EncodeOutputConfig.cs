/*
 * Base for encode outputs holding the output path, target bitrate and maximum bitrate, all fixed
 * at construction; VideoH264EncodeOutputConfig derives the maximum from the target.
 */
namespace Talmevel.Media.Common.Encoding
{
    public abstract class EncodeOutputConfig : IMediaOutputConfig
    {
        public EncodeOutputConfig(string outputFilePath, int targetBitrate, int maxBitrate)
        {
            OutputFilePath = outputFilePath;
            TargetBitrate = targetBitrate;
            MaxBitrate = maxBitrate;
        }

        public string OutputFilePath { get; }
        public int TargetBitrate { get; }
        public int MaxBitrate { get; }
    }
}
