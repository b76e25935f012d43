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
  }
}
