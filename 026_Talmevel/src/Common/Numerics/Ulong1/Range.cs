/*
 * Holds an inclusive Min..Max pair of ulongs compared by value: Equals, GetHashCode and == all use
 * both bounds.
 */
namespace Talmevel.Common.Numerics.Ulong1
{
    /// <summary>
    /// An inclusive range of unsigned values, as media discovery reports one ("[ 1, 2147483647 ]").
    /// </summary>
    public class Range
    {
        public ulong Min;

        public ulong Max;

        public Range() { }

        public Range(ulong min, ulong max)
        {
            Min = min;
            Max = max;
        }

        public override bool Equals(object obj)
        {
            return obj is Range that && that.Min == Min && that.Max == Max;
        }

        public override int GetHashCode() { return (Min, Max).GetHashCode(); }

        /// <summary>
        /// Two nulls compare equal, and a null left side never equals a Range.
        /// </summary>
        public static bool operator ==(Range a, Range b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }

        public static bool operator !=(Range a, Range b) { return !(a == b); }
    }
}
