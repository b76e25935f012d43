namespace Talmevel.Media.Composition.Data.V1
{
    /// <summary>
    /// Describes a time range in nanoseconds.
    /// </summary>
    public class TimeRange
    {
        #region Fields

        public long Begin, End;

        #endregion Fields

        #region Constructors

        public TimeRange()
        {
            // Required by the XmlSerializer.
        }

        public TimeRange(long begin, long end)
        {
            this.Begin = begin;
            this.End = end;
        }

        #endregion Constructors

        #region Methods

        public static TimeRange operator +(TimeRange range, long b)
        {
            return range.Shift(b);
        }

        public static TimeRange operator +(long a, TimeRange range)
        {
            return range.Shift(a);
        }

        /// <summary>
        /// Returns (<c>true</c>) if the end of timerange <c>a</c> is adjacent to
        /// the start of timerange <c>b</c>, or <c>false</c> when that is not the
        /// case.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The point of tolerance is to avoid tripping on some fairly small fuzz.
        /// </para>
        /// </remarks>
        public static bool CheckAdjacent(TimeRange a, TimeRange b, ulong tolerance)
        {
            bool isAdjacent = false;
            if (a != null && b != null)
            {
                // The unsigned cast turns a negative gap (overlap) into a huge value, so only gaps
                // from 0 to the tolerance count. The gap is measured end to begin, so contiguous
                // inclusive ranges give 1.
                isAdjacent = (ulong)(b.Begin - a.End) <= tolerance;
            }

            return isAdjacent;
        }

        public static bool CheckEqual(TimeRange a, TimeRange b)
        {
            if (a == null && b == null)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            return a.Begin == b.Begin && a.End == b.End;
        }

        public TimeRange Clone()
        {
            return new TimeRange(this.Begin, this.End);
        }

        /// <summary>
        /// Returns the temporal duration of the time range in nanoseconds.
        /// </summary>
        public long Duration { get { return this.End - this.Begin + 1; } }

        /// <summary>
        /// Both ends are inclusive.
        /// </summary>
        public bool Includes(long time)
        {
            return this.Begin <= time && !(this.End < time);
        }

        /// <summary>
        /// Returns a merged range whose end is the end of time range <c>b</c>
        /// and whose begin is the begin of time range <c>a</c>.
        /// </summary>
        public static TimeRange MergeAdjacent(TimeRange a, TimeRange b)
        {
            TimeRange range = null;
            if (a != null && b != null)
            {
                // The ranges are not checked for adjacency. Anything between them is absorbed.
                range = new TimeRange(a.Begin, b.End);
            }

            return range;
        }

        /// <summary>
        /// Gets the temporal middle of the range in nanoseconds.
        /// </summary>
        public long Middle { get { return (this.Begin + this.End) / 2; } }

        public TimeRange Shift(long shift)
        {
            // Returns a shifted copy, so the + operators never mutate their operand.
            TimeRange range = this.Clone();
            range.Begin = range.Begin + shift;
            range.End = range.End + shift;
            return range;

        }

        public override string ToString()
        {
            return string.Format("[{0},{1}]", this.Begin, this.End);
        }

        /// <summary>
        /// Returns the time in nanoseconds corresponding to the value of
        /// the unitless parameter, where 0.0 corresponds to the beginning time,
        /// and 1.0 corresponds to the ending time.
        /// </summary>
        public long UnitToTime(double unit)
        {
            // Uses Duration, which is inclusive, so 1.0 maps to End + 1. For example, [0,9] at 0.5
            // gives 0 + (long)(0.5 + 5.0) = 5.
            return this.Begin + (long)(0.5 + this.Duration * unit);
        }

        #endregion Methods
    }
}
