/*
 * Thumbnail media kinds, with Audio at zero and Audio2Channel at two.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ThumbnailMediaType
    {
        Audio = 0,
        Video = 1,
        Audio2Channel = 2,
    }
}
