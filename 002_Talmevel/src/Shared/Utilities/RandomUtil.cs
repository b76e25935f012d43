namespace Talmevel.Shared.Utilities
{
    using System;
    
    /// <summary>
    ///     Some pre-initialized Random utility methods
    /// </summary>
    public static class RandomUtil
    {
        /// <summary>
        ///     The sync object we can use to avoid re-initializing the seed
        /// </summary>
        private static readonly Random globalRandom = new Random();

        /// <summary>
        ///     The actual random object
        /// </summary>
        [ThreadStatic]
        private static Random threadLocalRandom;

        /// <summary>
        ///     Gets the random generator for the current thread
        /// </summary>
        public static Random Rand
        {
            get
            {
                // The generator is read once into a local so the null check and return use the
                // same reference.
                Random random = threadLocalRandom;
                if (random == null)
                {
                    int seed;
                    // System.Random is not thread-safe, so the shared seed source is locked while
                    // drawing a seed.
                    lock (globalRandom)
                    {
                        // Each thread gets a distinct seed from the shared generator, so threads
                        // started within the same clock tick do not produce identical sequences.
                        seed = globalRandom.Next();
                    }
                    threadLocalRandom = random = new Random(seed);
                }
                return random;
            }
        }

        /// <summary>
        ///     Convert an integer rank order to a character. Mapping is 1-1 and ordered such that
        ///     the order for alpha characters matches the standard lexicographic ordering
        /// </summary>
        /// <param name="rankOrder">integer to converter</param>
        /// <returns>character after conversion</returns>
        public static char IntegerToChar52(int rankOrder)
        {
            if (rankOrder < 0 || rankOrder >= 52)
            {
                throw new ArgumentException("The argument must be in the range [0,51]");
            }
            // Digits 0-9 map to '0'-'9', 10-35 to 'a'-'z', 36-51 to 'A'-'Z'; for example 12
            // becomes 'c' and 40 becomes 'E'.
            if (rankOrder < 10)
            {
                return (char)(rankOrder + '0');
            }
            if (rankOrder < 36)
            {
                return (char)((rankOrder - 10) + 'a');
            }
            return (char)((rankOrder - 36) + 'A');
        }

        /// <summary>
        ///     Gets the next random character with lower-case alpha chars
        /// </summary>
        /// <returns>random character</returns>
        public static char NextChar52()
        {
            // Next() is never negative, so the remainder always falls in 0-51 and the range check
            // cannot throw.
            return IntegerToChar52(RandomUtil.Rand.Next() % 52);
        }

        /// <summary>
        ///     Computes a random string of alphanumeric characters, lower before upper, of the specified length
        /// </summary>
        /// <param name="length">The length.</param>
        /// <returns>The random string</returns>
        public static string NextString52(int length)
        {
            // A length of zero yields an empty string; a negative length makes the array
            // allocation throw.
            var chars = new char[length];
            for(var i = 0; i < length; i++)
            {
                chars[i] = NextChar52();
            }
            return new string(chars);
        }

        /// <summary>
        ///     The next n string52
        /// </summary>
        /// <param name="dateTime">The date time stamp to append</param>
        /// <param name="length">The length</param>
        /// <returns>The new string</returns>
        public static string NextString52(DateTime dateTime, int length)
        {
            // The stamp is always 20 characters, down to millionths of a second, so the random
            // part starts at index 20.
            string dateFormatted = dateTime.ToString("yyyyMMddHHmmssffffff");
            string random = NextString52(length);
            return dateFormatted + random;
        }
    }
}
