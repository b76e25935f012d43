/*
 * Carries the collection of special session list types to select.
 */
using Talmevel.Data.Public.Models;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class SessionListFilter
    {
        public IEnumerable<SessionListSpecialType> SpecialTypes { get; set; }
    }
}
