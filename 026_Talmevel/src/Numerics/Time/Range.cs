using System;

namespace Talmevel.Numerics.Time
{
  /// <summary>
  /// Begin is inclusive and AfterEnd exclusive; End is the last tick inside the range.
  /// </summary>
  public class Range
  {
    public TimeSpan AfterEnd
    {
      get
      {
        return Begin + Duration;
      }
    }

    public TimeSpan Begin;

    public TimeSpan Duration;

    public TimeSpan End
    {
      get
      {
        return (Begin + Duration) - TimeSpan.FromTicks(1);
      }
    }

    public TimeSpan Middle
    {
      get
      {
        // Integer division rounds odd tick counts down, so a 3-tick range has its middle at Begin
        // + 1.
        return Begin + new TimeSpan(Duration.Ticks / 2);
      }
    }

    private Range(/* Range construction:  Try our FromDuration or FromAfterEnd instead. */) { }

    public Range(TimeSpan begin, TimeSpan end)
    {
      // Expands the duration by one tick so that `end' references the last valid tick, rather
      // than the first invalid tick.

      Begin = begin;
      // For example, begin 0 and end 9 ticks give a duration of 10 ticks, and AfterEnd is 10.
      Duration = end - begin + TimeSpan.FromTicks(1);
    }

    public static Range FromAfterEnd(TimeSpan begin, TimeSpan afterEnd)
    {
      return new Range() {Begin = begin, Duration = afterEnd - begin};
    }

    public static Range FromDuration(TimeSpan begin, TimeSpan duration)
    {
      return new Range() {Begin = begin, Duration = duration};
    }

    public bool Contains(TimeSpan time)
    {
      return time >= Begin && time < AfterEnd;
    }
  }
}
