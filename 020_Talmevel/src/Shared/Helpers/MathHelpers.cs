using System;

namespace Talmevel.Shared.Helpers
{
    public static class MathHelpers
    {
        public static bool ApproximatelyEquals(this double a, double b, double tolerance)
        {
            // Strictly less than, so a tolerance of 0 never returns true.
            return Math.Abs(a - b) < tolerance;
        }

        /// <summary>Supports unit tests that wish to detect overlap between doubles.</summary>
        public static bool RangesOverlap(double range1Start, double range1End, double range2Start, double range2End, bool range1StartInclusive, bool range1EndInclusive)
        {
            // Two ranges overlap when range 2 ends after range 1 starts and starts before range 1
            // ends. The inclusive flags decide whether touching at an endpoint counts. Example:
            // [0,5] and [5,9] overlap only if range1EndInclusive.
            bool range1StartOk = range1StartInclusive ? range2End >= range1Start : range2End > range1Start;
            bool range1EndOk = range1EndInclusive ? range2Start <= range1End : range2Start < range1End;

            return range1StartOk && range1EndOk;
        }
        public static bool LooselyCompareDoubles(double firstDate, double secondDate)
        {
            // Math.Round uses banker's rounding, so 2.5 and 1.6 both round to 2 and compare equal.
            double firstRound = Math.Round(firstDate);
            double secondRound = Math.Round(secondDate);
            return (firstRound == secondRound);
        }

        /// <summary>Supports unit tests that wish to detect overlap between time spans.</summary>
        public static bool RangesOverlap(TimeSpan range1Start, TimeSpan range1End, TimeSpan range2Start, TimeSpan range2End, bool range1StartInclusive, bool range1EndInclusive)
        {
            // Compares in double seconds, so sub-tick differences can be lost.
            return RangesOverlap(range1Start.TotalSeconds, range1End.TotalSeconds, range2Start.TotalSeconds, range2End.TotalSeconds, range1StartInclusive, range1EndInclusive);
        }

        /// <summary>
        /// True when the linear part of the transform is a pure rotation: orthonormal, without scaling, shearing or
        /// mirroring (the translation is not considered).
        /// </summary>
        public static bool IsRotationMatrix(System.Drawing.Drawing2D.Matrix matrix)
        {
            float[] m = matrix.Elements;
            const double tolerance = 1E-3;
            return Math.Abs(m[0] - m[3]) < tolerance && Math.Abs(m[1] + m[2]) < tolerance
                && Math.Abs(m[0] * m[0] + m[1] * m[1] - 1) < tolerance;
        }

        /// <summary>
        /// The angle of a rotation matrix in radians, in (-π, π]: 90° clockwise on screen (M11 = 0, M12 = 1) gives π/2.
        /// </summary>
        public static double GetRotationMatrixAngle(System.Drawing.Drawing2D.Matrix matrix)
        {
            float[] m = matrix.Elements;
            return Math.Atan2(m[1], m[0]);
        }
    }
}
