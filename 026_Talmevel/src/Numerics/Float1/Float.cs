using Talmevel.Common;
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Talmevel.Numerics.Float1 {
  /// <summary>
  /// NaN marks an unset bound. Include replaces NaN before comparing, because every comparison with
  /// NaN is false.
  /// </summary>
  public class Range {

    public float Min;

    public float Max;

    public Range() {
      this.Min = float.NaN;
      this.Max = float.NaN;
    }

    public Range(float min, float max) {
      this.Min = min;
      this.Max = max;
    }

    public Range Copy() {
      Range r = new Range(Min, Max);
      return r;
    }

    public int Compare(float x) {
      int y = 0;
      if (float.IsNaN(x)) {
        throw new System.ArithmeticException("Cannot compare NaN.");
      }
      if (!IsDefined()) {
        throw new System.ArithmeticException("A valid range was not defined.");
      }
      if (x < Min) {
        y = -1;
      } else if (x > Max) {
        y = +1;
      }
      return y;
    }

    // As above, but this version permits an extra tolerance before
    // the comparison is decided.
    public int Compare(float x, float tolerance) {
      int y = 0;
      if (float.IsNaN(x)) {
        throw new System.ArithmeticException("Cannot compare NaN.");
      }
      if (float.IsNaN(Min) || float.IsNaN(Max)) {
        y = 0;
      } else if (x < (Min - tolerance)) {
        y = -1;
      } else if (x > (Max + tolerance)) {
        y = +1;
      }
      return y;
    }

    public void Include(float x) {
      if (float.IsNaN(Min)) {
        Min = x;
      } else if (x < Min) {
        Min = x;
      }
      if (float.IsNaN(Max)) {
        Max = x;
      } else if (x > Max) {
        Max = x;
      }
    }

    public bool IsDefined() {
      bool defined = !(float.IsNaN(Min) || float.IsNaN(Max) || (Min > Max));
      return defined;
    }

    public float Magnitude {
      get {
        return Max-Min;
      }
    }

  }

  /// <summary>
  /// p selects a position within the table, which is read as evenly spaced bins centred at (i +
  /// 0.5) / Count. The return value is the interpolated table entry.
  /// </summary>
  public static class TabulatedDistribution {
    /// <summary>
    ///  Linearly interpolate a functional equivalent of the inverse of the specified values.
    ///   The function must be monotonically increasing.
    ///   All elements of `x` are presumably drawn on [0.0, 1.0].
    /// </summary>
    public static double InverseCumulative(IReadOnlyList<float> tabulatedCdf, double p) {
      ChkArg.IsNotNull(tabulatedCdf, "tabulatedCdf");
      ChkArg.IsTrue(tabulatedCdf.Count > 0, "The tabulated values of `p` is an empty array.");
      ChkArg.IsTrue(p >= 0.0, "The value of `p` cannot be negative.");
      ChkArg.IsTrue(p <= 1.0, "The value of `p` cannot be greater than 1.0.");

      if (tabulatedCdf.Count == 1) {
        return tabulatedCdf[0];
      }

      // Only the endpoints are checked; interior monotonicity is assumed.
      ChkExpect.IsTrue(tabulatedCdf[tabulatedCdf.Count - 1] >= tabulatedCdf[0], "The tabulated CDF is decreasing, it must be non-decreasing.");

      // Scale `p` to the entries in the array.
      double iFloat = p * tabulatedCdf.Count - 0.5;

      if (iFloat < 0) {
        // Prior to first element.
        return tabulatedCdf[0];
      }

      // Left index.
      int iLeft = (int)iFloat;

      // Right index.
      int iRight = iLeft + 1;

      // Occurs only when p lies in the last half-bin; p = 1.0 with 4 entries gives iFloat 3.5.
      if (iRight == tabulatedCdf.Count) {
        // Past the final element.
        return tabulatedCdf[iLeft];
      }

      // Fractional amount between the two adjacent entries in `tabulatedCdf`.
      double aRight = iFloat % 1.0;

      // Interpolate over the range.
      double x = (1.0 - aRight) * tabulatedCdf[iLeft] + aRight * tabulatedCdf[iRight];
      return x;
    }
  }

  public static class Util {

    public static bool CheckEqual(float a, float b) {
      // The relative tolerance is about one float ulp at the magnitude of the arguments; Epsilon
      // keeps exact zeros comparable.
      float tol = Math.Max(Single.Epsilon, (Math.Abs(a) + Math.Abs(b)) * 8e-8f);
      return CheckEqual(a, b, tol);
    }

    public static bool CheckEqual(float a, float b, float tolerance) {
      return Math.Abs(a - b) <= tolerance;
    }

    public static bool NanCheckEqual(float a, float b) {
      if (float.IsNaN(a) && float.IsNaN(b)) {
        // Treat this like a reflexive equality test.
        return true;
      }
      // Float widens to double exactly, so the NaN test is unchanged.
      if (double.IsNaN(a) || double.IsNaN(b)) {
        // Exactly one is NaN.
        return false;
      }
      // Neither are NaN.
      float tol = Math.Max(Single.Epsilon, (Math.Abs(a) + Math.Abs(b)) * 8e-8f);
      return Math.Abs(a - b) <= tol;
    }

    public static bool NanCheckEqual(float a, float b, float tol) {
      if (float.IsNaN(a) && float.IsNaN(b)) {
        // Treat this like a reflexive equality test.
        return true;
      }
      if (float.IsNaN(a) || float.IsNaN(b)) {
        // Exactly one is NaN.
        return false;
      }

      return Math.Abs(a - b) <= tol;
    }

    /// <summary>
    /// Compute the difference in place, and return the `Range` of the resulting differences.
    /// This uses the reversed order from the MATLAB `diff` convention, where this result
    /// `list[i] = x[i+1] - x[i]`, but `diff` has `diff(x)[i] = x[i] - x[i-1].
    ///  Since MATLAB skips the leading diff entry because it is always zero, the resulting
    ///  vector is aligned with this implementation.
    /// </summary>
    public static Range DiffInPlace(IList<float> list) {
      // The list shrinks by one; [1, 4, 9] becomes [3, 5] with range 3 to 5.
      ChkArg.IsNotNull(list, "list");
      ChkArg.IsTrue(list.Count > 1, "The input array must have at least 2 entires.");
      Range r = new Range();
      float left = list[0];
      float diff;
      for (int i=1; i < list.Count; ++i) {
        float right = list[i];
        diff = right - left;
        left = right;
        list[i-1] = diff;
        r.Include(diff);
      }
      list.RemoveAt(list.Count - 1);
      return r;
    }
  }

}
