namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Identifies specific types of DeliveryLists
    /// </summary>
    public enum DeliveryListType
    {
        /// <summary>
        /// A standard, public delivery list
        /// </summary>
        Default,

        /// <summary>
        /// Externally-facing home page list
        /// </summary>
        HomePage,

        /// <summary>
        /// Internal home page content list for back-end home page functions
        /// </summary>
        HomePageUnpublished
    }
}
