/*
 * Carries an optional slide deck Guid for narrowing slide queries.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class SlideFilter
    {
        public Guid? IsInSlideDeck { get; set; }
    }
}
