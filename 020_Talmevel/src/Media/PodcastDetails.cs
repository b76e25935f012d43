/*
 * Byte-stored podcast content kind; AudioAndVideo's 3 equals AudioOnly | VideoOnly numerically.
 */
namespace Talmevel.Media
{
    public enum PodcastDetails : byte
    {
        Uninitialized = 0,
        AudioOnly = 1,
        VideoOnly = 2,
        AudioAndVideo = 3,
    }
}
