namespace Talmevel.MeetingImport.Lib.Models.Api.Microsoft.GraphApi
{
    /// <summary>
    /// driveItemReference can hold several different properties depending on context (read/write operations).
    /// These properties are not all valid input to all operations.
    /// From https://learn.microsoft.com/en-us/graph/api/resources/itemreference?view=graph-rest-1.0
    /// </summary>
    public class ItemReference
    {
        /// <summary>
        /// Returns the identifier of the driveItem.
        /// Writeable.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Returns the name of the driveItem.
        /// Writeable.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Returns the identifier of the drive instance that contains the item.
        /// Read-only
        /// </summary>
        public string driveId { get; set; }

        /// <summary>
        /// With this id you traverse file system paths.
        /// Writeable
        /// </summary>
        public string path { get; set; }
    }
}
