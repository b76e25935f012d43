using System.Linq;
using System.Collections.Generic;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A structure for returning a list of objects that does not support direct paging (other than a limit of the number of results returned)
    /// </summary>
    public class ListResponse<T>
    {
        /// <summary>
        /// The list of result objects
        /// </summary>
        [PublicModelDocumentation("Results", Description = "The list of results from the API call")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public List<T> Results { get; set; }
    }
}
