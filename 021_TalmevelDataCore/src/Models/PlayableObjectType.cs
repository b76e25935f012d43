/*
 * Playable object kinds; Video is zero, so it is the default.
 */
namespace Talmevel.Data.Core.Models
{
    public enum PlayableObjectType
    {
        Video = 0,
        Playlist = 1,
        Reference = 2,
    }
}
