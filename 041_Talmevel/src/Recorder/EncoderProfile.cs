/*
 * Names the encoding presets a recording can use.
 */
namespace Talmevel.Recorder
{
    public enum EncoderProfile
    {
        Archival,
        Object,
        Edit,
        Web
    }
}
