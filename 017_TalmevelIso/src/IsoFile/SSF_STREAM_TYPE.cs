/*
 * Numeric codes that classify a stream as audio, video, xml, text, TTML or none.
 */
namespace Talmevel.Iso.IsoFile
{
    public enum SSF_STREAM_TYPE
    {
        audio = 0x0001,
        video = 0x0002,
        xml = 0x0004,
        text = 0x0005,
        ttml1 = 0x0003,
        none = 0x0006
    }
}
