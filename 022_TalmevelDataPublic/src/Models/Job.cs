using Talmevel.Data.Public;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing Job information
    /// </summary>
    public class Job : AccessItem
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(Job).Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public Job() : base(ClassName) { }
    }
}
