/*
 * Carries an optional object Guid and integer object type for activity log queries.
 */
using System;
using Talmevel.Data.Public.Models;

namespace Talmevel.Data.Public.Filters
{
    public class ActivityLogsFilter
    {
        public Guid? ObjectId { get; set; }

        public int? ObjectType { get; set; }        
    }
}
