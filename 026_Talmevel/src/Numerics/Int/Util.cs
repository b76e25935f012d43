using Talmevel.Common;
using System.Xml.Serialization;

namespace Talmevel.Numerics.Int {
  public class Util {

    /// <summary>
    /// Null-aware element-wise comparison; two nulls count as equal, and two empty arrays are equal
    /// too.
    /// </summary>
    public static bool CheckEqual(int[] a, int[] b) {
      // Check if they are identical.
      if (a == null && b == null) {
        return true;
      }

      // Check if one is null and the other is not.
      if (a == null || b == null) {
        return false;
      }

      // Check if the sizes are different.
      if (a.Length != b.Length) {
        return false;
      }

      // Check the elements.
      for (int i = 0; i < a.Length; i++) {
        if (a[i] != b[i]) {
          return false;
        }
      }

      // If execution passes to this point, then the input arrays are equal.
      return true;
    }
  }

}
