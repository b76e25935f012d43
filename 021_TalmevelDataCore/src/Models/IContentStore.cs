namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Defines how to get the location of the vector store.
    /// </summary>
    public interface IContentStore
    {
        /// <summary>
        /// Gets the directory that will contain the vectors store files.
        /// </summary>
        string VirtualDirectory { get; }
    }
}
