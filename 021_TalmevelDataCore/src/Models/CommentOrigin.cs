/*
 * Source of a comment; implicit values make Talmevel 0 and Zoom 1.
 */
namespace Talmevel.Data.Core.Models
{
    public enum CommentOrigin
    {
        Talmevel,
        Zoom,
    }
}
