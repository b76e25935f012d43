/*
 * Hands out per-thread Random instances seeded from one shared, locked Random, and builds base-36
 * strings and 32- and 64-bit unsigned values on them. NextUlong with a bound rejects draws above
 * the largest multiple of the range so the modulo keeps results uniform.
 */
using System;
using System.Text;

namespace Talmevel.Common.Utilities
{
    public static class RandomUtil
    {
        private static readonly Random globalRandom = new Random();

        public static Random Rand
        {
            get
            {
                // Each thread builds its own instance once, since threadLocalRandom is
                // ThreadStatic; the lock only guards the shared seed source, as Random is not
                // thread-safe.
                if (threadLocalRandom != null)
                {
                    return threadLocalRandom;
                }

                int seed;
                lock (globalRandom)
                {
                    seed = globalRandom.Next();
                }
                threadLocalRandom = new Random(seed);
                return threadLocalRandom;
            }
        }

        [ThreadStatic]
        private static Random threadLocalRandom;

        public static string Base36(int length)
        {
            var r = Rand;
            var randomString = new StringBuilder();
            while (randomString.Length < length)
            {
                // Next() is never negative, so the remainder is 0 to 35: 0-25 map to 'a'-'z' (from
                // 97), 26-35 to '0'-'9' (from 48); e.g. 30 gives '4'.
                int nextChar = Math.Abs(r.Next() % 36);
                if (nextChar >= 26)
                {
                    // 0 - 9
                    randomString.Append((char)(nextChar - 26 + 48));
                }
                else
                {
                    // a - z
                    randomString.Append((char)(nextChar + 97));
                }
            }
            return randomString.ToString();
        }

        public static uint NextUint()
        {
            return unchecked((uint)Rand.Next(int.MinValue, int.MaxValue));
        }

        public static ulong NextUlong()
        {
            return (((ulong)NextUint()) << 32) + NextUint();
        }

        public static ulong NextUlong(ulong maxValue)
        {
            uint iterations;
            return NextUlongInternal(maxValue, out iterations);
        }

        public static ulong NextUlong(ulong minValue, ulong maxValue)
        {
            ChkArg.IsLessThan(minValue, maxValue, "Max must be greater than min.");

            return NextUlong(maxValue - minValue) + minValue;
        }

        internal static ulong NextUlongInternal(ulong maxValue, out uint iterations)
        {
            iterations = 1;

            if (maxValue == ulong.MaxValue)
            {
                return NextUlong();
            }

            if (maxValue == 0)
            {
                return 0;
            }

            if (maxValue == 1)
            {
                return (ulong)Rand.Next(2);
            }

            ulong rnd = NextUlong();
            // Largest accepted draw; e.g. maxValue 2 gives a range of 3, ulong.MaxValue % 3 is 0,
            // so maxAcceptable is ulong.MaxValue - 1 and only the top value is redrawn.
            ulong maxAcceptable = ulong.MaxValue - (ulong.MaxValue % (maxValue + 1)) - 1;
            while (rnd > maxAcceptable)
            {
                rnd = NextUlong();
                iterations++;
            }
            return rnd % (maxValue + 1);
        }
    }
}
