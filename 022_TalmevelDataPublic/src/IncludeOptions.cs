using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Data.Public
{
    /// <summary>
    /// An object used to specify additional data to include with an entity.
    /// </summary>
    public class IncludeOptions
    {
        /// <summary>
        /// Creates an IncludeOptions from a list of strings.
        /// </summary>
        /// <typeparam name="T">Typically a string or enum. When using an enum, use [XmlEnum] and [JsonConverter(typeof(StringEnumConverter))]</typeparam>
        /// <param name="options">A list of strings to format as an IncludeOptions</param>
        public static IncludeOptions Create<T>(params T[] options)
        {
            // ToString() turns an enum value into its member name, not its number. ToArray takes a
            // snapshot, so later changes to the passed array do not reach Names.
            return new IncludeOptions() { Names = options.Select(option => option.ToString()).ToArray() };
        }

        /// <summary>
        /// Create an empty IncludeOptions.
        /// </summary>
        public static IncludeOptions CreateEmpty()
        {
            // Names is an empty array rather than null, so it can be enumerated without a null
            // check. Collections is still left null.
            return new IncludeOptions() {Names = new string[0] };
        }

        /// <summary>
        /// The name of the additional data to include.
        /// </summary>
        public IEnumerable<string> Names { get; set; }

        /// <summary>
        /// Collection names to include, along with a max number of children.
        /// </summary>
        public IEnumerable<CollectionInclude> Collections { get; set; }
    }
}
