/*
 * Holds one string criterion, AttachedToRTMPStream, which stays null unless assigned.
 */
using System;

namespace Talmevel.Data.Public.Filters
{
    public class RTMPStreamBitrateFilter
    {
        public String AttachedToRTMPStream { get; set; }

        public RTMPStreamBitrateFilter() { }
    }
}
