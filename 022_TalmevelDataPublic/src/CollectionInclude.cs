namespace Talmevel.Data.Public
{
    /// <summary>
    /// Names one collection property to include. MaxCount stays null unless a child limit is given.
    /// </summary>
    public class CollectionInclude
    {
        /// <summary>
        /// The name of the collection property to include.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The max number of children to include for this collection.
        /// </summary>
        public int? MaxCount { get; set; } = null;
    }
}
