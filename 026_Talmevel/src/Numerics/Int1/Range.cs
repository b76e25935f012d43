/*
 * Tracks an inclusive integer interval whose default bounds are sentinels, Min = int.MaxValue and
 * Max = int.MinValue. Include can therefore widen it from the first value on, and IsDefined
 * reports whether both bounds have left their sentinels.
 */
using Talmevel.Common;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace Talmevel.Numerics.Int1 {
  public class Range {

    public int Min;

    public int Max;

    public Range() {
      this.Min = int.MaxValue;
      this.Max = int.MinValue;
    }

    public Range(int min, int max) {
      this.Min = min;
      this.Max = max;
    }

    public int Clamp(int x) {
      int y = Math.Max(this.Min, Math.Min(this.Max, x));
      return y;
    }

    public int Compare(int x) {
      int y = 0;
      if (!this.IsDefined()) {
        throw new System.ArithmeticException("A valid range was not defined.");
      }
      if (x < this.Min) {
        y = -1;
      }
      else if (x > this.Max) {
        y = +1;
      }
      return y;
    }

    // As above, but this version permits an extra tolerance before
    // the comparison is decided.
    public int Compare(int x, int tolerance) {
      // Unlike the one-argument Compare, an undefined range gives 0 here instead of throwing.
      int y = 0;
      if (!this.IsDefined()) {
        y = 0;
      }
      else if (x < (this.Min - tolerance)) {
        y = -1;
      }
      else if (x > (this.Max + tolerance)) {
        y = +1;
      }
      return y;
    }

    public void Include(int x) {
      if (x < this.Min) {
        this.Min = x;
      }
      if (x > this.Max) {
        this.Max = x;
      }
    }

    public bool IsDefined() {
      bool minDefined = (this.Min != int.MaxValue);
      bool maxDefined = (this.Max != int.MinValue);
      bool defined = minDefined && maxDefined;
      return defined;
    }

    /// <summary>
    /// Adds 0.5 and then truncates, so non-negative inputs round half up (2.5 gives 3, 2.4 gives 2)
    /// before being clamped to [Min, Max].
    /// </summary>
    public int RoundAndClamp(double x) {
      return this.Clamp((int)(0.5+x));
    }
  }
}
