/*
 * Packages one graph event's code and two 64-bit parameters into public fields, which the
 * constructor sets in one step.
 */
using System;

namespace Talmevel.Media
{
    public class GraphEventInterop
    {
        public Int32 lEventCode;
        public Int64 lParam1;
        public Int64 lParam2;

        public GraphEventInterop(Int32 lEventCode, Int64 lParam1, Int64 lParam2)
        {
            this.lEventCode = lEventCode;
            this.lParam1 = lParam1;
            this.lParam2 = lParam2;
        }
    }
}
