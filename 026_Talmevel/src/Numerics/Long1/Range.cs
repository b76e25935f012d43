using System;

namespace Talmevel.Numerics.Long1 {
  /// <summary>
  /// An inclusive range of long values (pixel counts, nanosecond times), the long twin of Int1.Range. A new Range()
  /// is empty (Min above Max) until values are included.
  /// </summary>
  public class Range {

    public long Min;

    public long Max;

    public Range() {
      this.Min = long.MaxValue;
      this.Max = long.MinValue;
    }

    public Range(long min, long max) {
      this.Min = min;
      this.Max = max;
    }

    public void Include(long x) {
      this.Min = Math.Min(this.Min, x);
      this.Max = Math.Max(this.Max, x);
    }

    /// <summary>
    /// True once the range holds a value (Min at or below Max).
    /// </summary>
    public bool IsDefined() {
      return this.Min <= this.Max;
    }

    /// <summary>
    /// The number of values in the range, both ends included; 0 when it holds none.
    /// </summary>
    public long Span {
      get { return IsDefined() ? this.Max - this.Min + 1 : 0; }
    }

    /// <summary>
    /// Whether the inclusive segments [aBegin, aEnd] and [bBegin, bEnd] share a value.
    /// </summary>
    public static bool SegmentsOverlap(long aBegin, long aEnd, long bBegin, long bEnd) {
      return aBegin <= bEnd && bBegin <= aEnd;
    }

    /// <summary>
    /// Ranges compare by value (media discovery compares parsed ranges with ==).
    /// </summary>
    public override bool Equals(object obj) {
      return obj is Range that && that.Min == this.Min && that.Max == this.Max;
    }

    public override int GetHashCode() {
      return (this.Min, this.Max).GetHashCode();
    }

    public static bool operator ==(Range a, Range b) {
      return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
    }

    public static bool operator !=(Range a, Range b) {
      return !(a == b);
    }
  }
}
