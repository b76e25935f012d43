/*
 * Holds decimal unit sizes and converts a TimeSpan to whole seconds as a clamped uint.
 */
using System;

namespace Talmevel.Numerics.Uint1
{
  public static class Util
  {
    public static readonly uint Kilo = 1000;
    public static readonly uint Mega = 1000000;
    public static readonly uint Giga = 1000000000;

    public static uint TotalSeconds(TimeSpan duration)
    {
      if (duration < TimeSpan.Zero)
        return 0;

      // Adding 0.5 then truncating rounds to nearest: 2.5 s gives 3; negatives have already
      // returned 0.
      double fTotalSeconds = duration.TotalSeconds + 0.5;
      if (fTotalSeconds >= 4294967295d)
        return UInt32.MaxValue;

      return (uint) fTotalSeconds;
    }
  }
}
