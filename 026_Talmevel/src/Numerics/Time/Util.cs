using System;

namespace Talmevel.Numerics.Time
{
  public static class Util
  {
    public static TimeSpan TimeSpanFromNanos(long nanos)
    {
      // Integer division truncates toward zero, so 199 ns gives 1 tick and -199 ns gives -1 tick.
      return TimeSpan.FromTicks(nanos / 100); // 100 ns =~ 1 tick.
    }

    /// <summary>
    /// Converts a number of seconds to a TimeSpan, rounded to the nearest tick.
    /// </summary>
    public static TimeSpan TimeSpanFromSeconds(double seconds)
    {
      // Adding 0.5 before the cast rounds only non-negative values correctly; negative seconds are
      // rounded toward zero from the shifted value.
      return TimeSpan.FromTicks((long) (0.5 + seconds * 10000000));
    }

    public static long TimeSpanToNanos(this TimeSpan timeSpan)
    {
      // Overflows without a check for spans larger than about 29,000 years.
      return timeSpan.Ticks * 100; // 1 tick ==~ 100 ns.
    }
  }
}
