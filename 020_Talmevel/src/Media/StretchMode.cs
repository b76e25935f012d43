/*
 * Ways to stretch audio or video against each other; None (0) is the default.
 */
namespace Talmevel.Media
{
    public enum StretchMode
    {
        None,
        StretchAudioToFitVideo,
        StretchVideoToFitAudio,
        StretchAudioByValue
    }
}
