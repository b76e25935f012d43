using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a change to an existing tag
    /// </summary>
    public class TagUpdate : TagCreate
    {
    }
}
