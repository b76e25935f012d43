namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Captions exist as log entries but are distinguished by their type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class Caption : Event
    {

    }
}
