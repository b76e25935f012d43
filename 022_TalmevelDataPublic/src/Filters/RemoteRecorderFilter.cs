/*
 * Carries a collection of recorder Guids and a query string for remote recorders.
 */
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Filters
{
    public class RemoteRecorderFilter
    {
        public IEnumerable<Guid> Ids { get; set; }
        public string Query { get; set; }
    }
}
