using System;

namespace Talmevel.Common.Extensions
{
    /// <summary>
    /// Extensions for the double type, which implements IEquatable.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Compares the provided values using an epsilon value as per the Knuth algorithm (absolute is ill advised, relative can behave unexpectedly w.r.t. zero).
        /// Cf. http://www.c-faq.com/fp/fpequal.html
        /// </summary>
        /// <param name="val">The double value we are checking to see if it is nearly equal.</param>
        /// <param name="comparand">The double value we are checking to see if val is nearly equal to.</param>
        /// <param name="epsilon">The epsilon value to use. Should probably be DBL_EPSILON (see &lt;float.h&gt;). http://stackoverflow.com/questions/1341939/using-float-equality-for-28gf-open-source-freecell-in-c</param>
        /// <returns>True if val is nearly equal to comparand, false otherwise.</returns>
        public static bool NearlyEqual(this double val, double comparand, double epsilon)
        {
            // Knuth-style comparison: the difference is measured relative to the size of both
            // values and not as an absolute gap.
            double absA = Math.Abs(val);
            double absB = Math.Abs(comparand);
            double diff = Math.Abs(val - comparand);

            // Exact equality short-cuts the test, so equal infinities match. Equals also treats
            // NaN as equal to NaN.
            if (val.Equals(comparand))
            { // shortcut, handles infinities
                return true;
            }

            // 2.2250738585072014E-308 is the smallest normal double. Near zero a relative test
            // breaks down, so the absolute difference is scaled by that value instead.
            if (val == 0 || comparand == 0 || absA + absB < 2.2250738585072014E-308)
            {
                return diff < epsilon * 2.2250738585072014E-308;
            }
            // Example: 1.0 and 1.0000001 with epsilon 1e-6 gives 1e-7 / 2.0000001, about 5e-8, so
            // the values count as equal.
            return diff / (absA + absB) < epsilon;
        }

        /// <summary>
        /// Compares the provided nullable values using an epsilon value as per the Knuth algorithm (absolute is ill advised, relative can behave unexpectedly w.r.t. zero).
        /// Cf. http://www.c-faq.com/fp/fpequal.html
        /// </summary>
        /// <param name="val">The (potentially null) double value we are checking to see if it is nearly equal.</param>
        /// <param name="comparand">The (potentially null) double value we are checking to see if val is nearly equal to.</param>
        /// <param name="epsilon">The epsilon value to use. Should probably be DBL_EPSILON (see &lt;float.h&gt;). http://stackoverflow.com/questions/1341939/using-float-equality-for-28gf-open-source-freecell-in-c</param>
        /// <returns>True if val is nearly equal to comparand, false otherwise.</returns>
        public static bool NearlyEqual(this double? val, double? comparand, double epsilon)
        {
            if (val.HasValue && comparand.HasValue)
            {
                return NearlyEqual(val.Value, comparand.Value, epsilon);
            }

            // Two nulls are equal; a null and a value never are.
            return !val.HasValue && !comparand.HasValue;
        }
    }
}
