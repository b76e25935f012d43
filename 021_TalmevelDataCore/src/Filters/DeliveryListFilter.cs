/*
 * Selects delivery lists by type; ListTypes may hold several DeliveryListType values.
 */
using Talmevel.Data.Core.Models;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Filters
{
    public class DeliveryListFilter
    {        
        public IEnumerable<DeliveryListType> ListTypes { get; set; }
    }
}
