/*
 * Describes a remux output, with no bitrate or resolution, holding only the output path and two
 * flags: whether H.264 is forced to Annex B form and whether the output is marked
 * HLS-incompatible.
 */
namespace Talmevel.Media.Common.Encoding
{
    public class VideoRemuxOutputConfig : IMediaOutputConfig
    {
        public VideoRemuxOutputConfig(string outputFilePath,
                                      bool forceH264ToAnnexB,
                                      bool outputIsHlsIncompatible)
        {
            OutputFilePath = outputFilePath;
            ForceH264ToAnnexB = forceH264ToAnnexB;
            OutputIsHlsIncompatible = outputIsHlsIncompatible;
        }

        public string OutputFilePath { get; }
        public bool ForceH264ToAnnexB { get; }
        public bool OutputIsHlsIncompatible { get; }
    }
}
