/*
 * Which existing captions may be replaced: none (0, the default), only ASR captions, or any.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum CaptionOverwrite
    {
        [EnumDescription("Do Not Overwrite")]
        DoNotOverwrite = 0,
        [EnumDescription("Overwrite ASR only")]
        OverwriteASR = 1,
        [EnumDescription("Overwrite Any")]
        OverwriteAny = 2
    }
}
