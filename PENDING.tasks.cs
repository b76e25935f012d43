// PENDING: placeholders until 026 (media, issue 12) lands (only the members the task parts call). The lead removes them.
// 026's CodecParser: only the members 036's MediaImportFastpathConfiguration calls.
namespace Talmevel.Common.Media
{
    public static class CodecParser
    {
        public static bool TryParseAudioCodecId(string codecName, out System.Guid? codecId) { throw new System.NotImplementedException(); }
        public static bool TryParseVideoCodecFourCC(string codecName, out uint? fourCC) { throw new System.NotImplementedException(); }
    }
}
