namespace Talmevel.Media.Common.Encoding
{
    /// <summary>
    /// An audio histogram of the input (IEncoder.CreateAudioHistogram's file) written to the given path.
    /// </summary>
    public class AudioHistogramOutputConfig : IMediaOutputConfig
    {
        public AudioHistogramOutputConfig(string outputFilePath)
        {
            OutputFilePath = outputFilePath;
        }

        public string OutputFilePath { get; }
    }
}
