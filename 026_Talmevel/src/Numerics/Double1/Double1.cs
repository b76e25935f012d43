/*
 * Models closed intervals of doubles whose bounds stay NaN until set. It also checks that a list
 * of intervals is ascending and disjoint, and compares doubles with a tolerance that grows with
 * their magnitude. Range.CheckEqual passes each bound to Util.CheckEqual, so both classes share
 * the same tolerance rule.
 */
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Talmevel.Numerics.Double1 {
  public class Range {

    public double Min;

    public double Max;

    public Range() {
      this.Min = double.NaN;
      this.Max = double.NaN;
    }

    public Range(double min, double max) {
      this.Min = min;
      this.Max = max;
    }

    /// <summary>
    /// Each range fails on a NaN bound or on Min &gt; Max, and each consecutive pair fails when its
    /// Min is below the previous Max. Ranges that only touch, such as [0,1] then [1,2], pass
    /// because the overlap test is strict. With throwOnFail false, the first failure makes the
    /// result false and stops the scan. An empty list returns true.
    /// </summary>
    public static bool CheckAscendingWithoutOverlap(IList<Numerics.Double1.Range> ranges, bool throwOnFail=true) {
      bool ok = true;
      if (ranges.Count > 0) {
        Numerics.Double1.Range range = ranges[0];
        if (range.IsNan) {
          if (throwOnFail)
            throw new InvalidOperationException("The first range is NaN.");
          else
            ok = false;
        }
        if (ok && range.Min > range.Max) {
          if (throwOnFail)
            throw new InvalidOperationException("The first range is invalid.");
          else
            ok = false;
        }
        if (ok) {
          for (int i = 1; i < ranges.Count; i++) {
            Numerics.Double1.Range nextRange = ranges[i];
            if (ok && nextRange.IsNan) {
              if (throwOnFail)
                throw new InvalidOperationException(string.Format("Range {0} is NaN.", i));
              else {
                ok = false;
                break;
              }
            }
            if (ok && nextRange.Min > nextRange.Max) {
              if (throwOnFail)
                throw new InvalidOperationException(string.Format("Range {0} is invalid.", i));
              else {
                ok = false;
                break;
              }
            }
            if (nextRange.Min < range.Max) {
              if (throwOnFail)
                throw new InvalidOperationException(string.Format("Ranges {0} and {1} overlap.", i - 1, i));
              else {
                ok = false;
                break;
              }              
            }
            range = nextRange;
          }
        }
      }
      return ok;
    }

    public static bool CheckEqual(Range a, Range b) {
      if (a == null && b == null) {
        return true;
      }
      if (a == null || b == null) {
        return false;
      }
      // Bounds use the magnitude-relative tolerance, under which NaN never matches. Two ranges
      // from the default constructor therefore compare unequal.
      return Util.CheckEqual(a.Min, b.Min) 
          && Util.CheckEqual(a.Max, b.Max);
    }

    public bool IsNan {
      get {
        bool nan = double.IsNaN(this.Min) || double.IsNaN(this.Max);
        return nan;
      }
    }

    public double Magnitude {
      get {
        return this.Max - this.Min;
      }
    }

    /// <summary>
    /// Returns the length of the part of the range at or below x, the running integral of a unit
    /// step over [Min, Max]. For [2,5], x=1 gives 0, x=3 gives 1 and x=7 gives 3.
    /// </summary>
    public double StepIntegral(double x) {
      double y = 0;
      if (x > this.Min) {
        if (x >= this.Max) {
          // Integral of the range.
          y = this.Magnitude;
        }
        else {
          // Integral of the partial range.
          y = x - this.Min;
        }
      }
      return y;
    }

  }

  public static class Util {

    public static bool CheckEqual(double a, double b) {
      // The tolerance is 8e-16 times the summed magnitudes, floored at the smallest positive
      // double so that two zeros still match. For a=1 and b=1+1e-15 the tolerance is about
      // 1.6e-15, so the two count as equal.
      double tol = Math.Max(Double.Epsilon, (Math.Abs(a) + Math.Abs(b)) * 8e-16);
      return CheckEqual(a, b, tol);
    }

    public static bool CheckEqual(double a, double b, double tol) {
      return Math.Abs(a - b) <= tol;
    }

    /// <summary>
    /// Uses the same tolerance as CheckEqual, but two NaNs count as equal and a single NaN fails at
    /// once.
    /// </summary>
    public static bool NanCheckEqual(double a, double b) {
      if (double.IsNaN(a) && double.IsNaN(b)) {
        // Treat this like a reflexive equality test.
        return true;
      }
      if (double.IsNaN(a) || double.IsNaN(b)) {
        // Exactly one is NaN.
        return false;
      }
      double tol = Math.Max(Double.Epsilon, (Math.Abs(a) + Math.Abs(b)) * 8e-16);
      return Math.Abs(a - b) <= tol;
    }

    public static bool NanCheckEqual(double a, double b, double tol) {
      if (double.IsNaN(a) && double.IsNaN(b)) {
        // Treat this like a reflexive equality test.
        return true;
      }
      if (double.IsNaN(a) || double.IsNaN(b)) {
        // Exactly one is NaN.
        return false;
      }

      return Math.Abs(a - b) <= tol;
    }

  }

}
