/*
 * Checks single words against a fixed set of blocked words. Each entry is stored as a BigInteger
 * built from bytes that were XORed with a fixed salt. ShouldSanitize standardizes the input word,
 * builds the same kind of key from it and looks that key up in the hash set. A word matches only
 * when its standardized form equals an entry exactly, not when an entry appears inside it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Numerics;

namespace Talmevel.Shared.Helpers.SwearWordFilter
{
    /// <summary>
    /// Holds no instance state, since every member is static; callers split text into words
    /// themselves and call ShouldSanitize once per word.
    /// </summary>
    public class SwearWordFilter
    {
        /// <summary>
        /// Every byte of a standardized word is XORed with this value before its key is built, and
        /// the stored entries must use the same value; changing it without rebuilding the set makes
        /// every lookup miss.
        /// </summary>
        private static byte naughtyWordSalt = 43;

        /// <summary>
        /// BigInteger compares and hashes by value, so a key built at runtime from the same bytes
        /// finds the stored entry. Entries are held in key form, so a new word has to be
        /// standardized, encoded and salted the same way before it is added here.
        /// </summary>
        private static HashSet<BigInteger> naughtyWords = new HashSet<BigInteger>()
        {
            new BigInteger(new byte[] {77, 94, 72, 64}),
            new BigInteger(new byte[] {77, 94, 72, 64, 78, 89}),
            new BigInteger(new byte[] {77, 94, 72, 64, 88}),
            new BigInteger(new byte[] {77, 94, 72, 64, 66, 69, 76}),
            new BigInteger(new byte[] {77, 94, 72, 64, 78, 79}),
            new BigInteger(new byte[] {88, 67, 66, 95}),
            new BigInteger(new byte[] {88, 67, 66, 95, 88}),
            new BigInteger(new byte[] {88, 67, 66, 95, 66, 69, 76}),
            new BigInteger(new byte[] {88, 67, 66, 95, 95, 78, 89}),
            new BigInteger(new byte[] {88, 67, 66, 95, 95, 78, 79}),
            new BigInteger(new byte[] {88, 67, 66, 95, 95, 82}),
            new BigInteger(new byte[] {91, 66, 88, 88}),
            new BigInteger(new byte[] {72, 94, 69, 95}),
            new BigInteger(new byte[] {72, 94, 69, 95, 88}),
            new BigInteger(new byte[] {72, 94, 69, 95, 82}),
            new BigInteger(new byte[] {72, 94, 69, 69, 82}),
            new BigInteger(new byte[] {69, 66, 76, 76, 78, 89}),
            new BigInteger(new byte[] {69, 66, 76, 76, 74}),
            new BigInteger(new byte[] {69, 66, 76, 76, 74, 88}),
            new BigInteger(new byte[] {69, 66, 76, 76, 78, 89, 88}),
            new BigInteger(new byte[] {69, 66, 76, 71, 78, 95}),
            new BigInteger(new byte[] {69, 66, 76, 71, 78, 95, 88}),
            new BigInteger(new byte[] {77, 74, 76}),
            new BigInteger(new byte[] {77, 74, 76, 88}),
            new BigInteger(new byte[] {77, 74, 76, 76, 68, 95}),
            new BigInteger(new byte[] {77, 74, 76, 76, 68, 95, 88}),
            new BigInteger(new byte[] {74, 88, 88, 67, 68, 71, 78}),
            new BigInteger(new byte[] {73, 66, 95, 72, 67}),
            new BigInteger(new byte[] {73, 66, 95, 72, 67, 78, 88}),
            new BigInteger(new byte[] {73, 66, 95, 72, 67, 82}),
            new BigInteger(new byte[] {73, 66, 95, 72, 67, 78, 79}),
            new BigInteger(new byte[] {73, 66, 95, 72, 67, 66, 69, 76}),
            new BigInteger(new byte[] {95, 92, 74, 95}),
            new BigInteger(new byte[] {95, 92, 74, 95, 88}),
            new BigInteger(new byte[] {95, 66, 95}),
            new BigInteger(new byte[] {95, 66, 95, 88}),
            new BigInteger(new byte[] {95, 66, 95, 95, 66, 78, 88}),
            new BigInteger(new byte[] {95, 66, 95, 95, 82}),
            new BigInteger(new byte[] {72, 67, 66, 69, 64}),
            new BigInteger(new byte[] {72, 67, 66, 69, 64, 88}),
            new BigInteger(new byte[] {72, 67, 68, 79, 78}),
            new BigInteger(new byte[] {72, 67, 68, 79, 78, 88}),
            new BigInteger(new byte[] {72, 94, 70}),
            new BigInteger(new byte[] {88, 71, 94, 95}),
            new BigInteger(new byte[] {88, 71, 94, 95, 95, 82}),
            new BigInteger(new byte[] {88, 71, 94, 95, 88}),
            new BigInteger(new byte[] {79, 74, 76, 68}),
            new BigInteger(new byte[] {79, 74, 76, 68, 88}),
            new BigInteger(new byte[] {79, 66, 64, 78}),
            new BigInteger(new byte[] {79, 82, 64, 78}),
            new BigInteger(new byte[] {79, 66, 64, 78, 88}),
            new BigInteger(new byte[] {79, 82, 64, 78, 88}),
            new BigInteger(new byte[] {79, 66, 71, 79, 68}),
            new BigInteger(new byte[] {79, 66, 71, 79, 68, 88}),
            new BigInteger(new byte[] {77, 78, 71, 72, 67}),
            new BigInteger(new byte[] {77, 78, 71, 95, 72, 67}),
            new BigInteger(new byte[] {77, 78, 71, 72, 67, 66, 69, 76}),
            new BigInteger(new byte[] {77, 78, 71, 95, 72, 67, 66, 69, 76}),
            new BigInteger(new byte[] {77, 78, 71, 72, 67, 78, 89}),
            new BigInteger(new byte[] {77, 78, 71, 95, 72, 67, 78, 89}),
            new BigInteger(new byte[] {77, 78, 71, 72, 67, 78, 89, 88}),
            new BigInteger(new byte[] {77, 78, 71, 95, 72, 67, 78, 89, 88}),
            new BigInteger(new byte[] {77, 78, 71, 72, 67, 78, 79}),
            new BigInteger(new byte[] {77, 78, 71, 95, 72, 67, 78, 79}),
            new BigInteger(new byte[] {64, 66, 64, 78}),
            new BigInteger(new byte[] {64, 66, 64, 78, 88}),
            new BigInteger(new byte[] {91, 68, 68, 69}),
            new BigInteger(new byte[] {91, 68, 68, 69, 88}),
            new BigInteger(new byte[] {90, 94, 78, 74, 77}),
            new BigInteger(new byte[] {90, 94, 78, 74, 77, 78, 79}),
            new BigInteger(new byte[] {90, 94, 78, 74, 77, 66, 69, 76}),
            new BigInteger(new byte[] {90, 94, 78, 74, 77, 88}),
            new BigInteger(new byte[] {90, 94, 78, 78, 77}),
            new BigInteger(new byte[] {90, 94, 78, 78, 77, 78, 79}),
            new BigInteger(new byte[] {90, 94, 78, 78, 77, 66, 69, 76}),
            new BigInteger(new byte[] {90, 94, 78, 78, 77, 88}),
            new BigInteger(new byte[] {88, 91, 66, 72, 64}),
            new BigInteger(new byte[] {88, 91, 66, 72}),
            new BigInteger(new byte[] {88, 91, 66, 64}),
            new BigInteger(new byte[] {88, 91, 66, 72, 64, 88}),
            new BigInteger(new byte[] {88, 91, 66, 72, 88}),
            new BigInteger(new byte[] {88, 91, 66, 64, 88}),
            new BigInteger(new byte[] {92, 74, 69, 64, 78, 89}),
            new BigInteger(new byte[] {92, 74, 69, 64, 78, 89, 88}),
            new BigInteger(new byte[] {92, 78, 95, 73, 74, 72, 64}),
            new BigInteger(new byte[] {92, 78, 95, 73, 74, 72, 64, 88}),
            new BigInteger(new byte[] {92, 67, 68, 89, 78}),
            new BigInteger(new byte[] {92, 67, 68, 89, 78, 88}),
            new BigInteger(new byte[] {92, 67, 68, 89, 78, 79}),
            new BigInteger(new byte[] {92, 67, 68, 89, 66, 69, 76}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 88}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 89}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 89, 88}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 66, 69, 76}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 66, 69, 76, 71, 82}),
            new BigInteger(new byte[] {70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 79})
        };

        /// <summary>
        /// Determines if a word should be removed from the input
        /// </summary>
        public static bool ShouldSanitize(string word)
        {
            // Returns true only for an exact key match, and a null word throws from Trim in
            // GetStandardizedWord instead of returning false. A listed word written in capitals
            // with a trailing exclamation mark still matches, because both the capitals and the
            // mark are removed first.
            return naughtyWords.Contains(GetKeyFromWord(word));
        }

        /// <summary>
        /// Creates the BigInt key used to store a word and compare it against words in the <c>naughtyWords</c> hash set
        /// </summary>
        private static BigInteger GetKeyFromWord(string word)
        {
            // The key depends on every byte and on their order and count: the UTF-8 bytes of the
            // standardized word, each XORed with the salt, wrapped in a BigInteger. A non-ASCII
            // letter becomes several UTF-8 bytes, and each of them is salted separately.
            var standardizedWord = GetStandardizedWord(word);

            // First converts the word into byte[], then applies an XOR of 43 to all the bytes of the array.
            // This obfuscates the text in the binary that was used to store all the swears as byte[], to further protect our code
            return new BigInteger(Array.ConvertAll<byte, byte>(Encoding.UTF8.GetBytes(standardizedWord), x => (byte)(x ^ SwearWordFilter.naughtyWordSalt)));
        }

        /// <summary>
        /// Strips word of punctuation and enforces lower case
        /// </summary>
        private static string GetStandardizedWord(string word)
        {
            // \p{P} matches every Unicode punctuation category, so apostrophes, hyphens, periods
            // and similar marks are removed wherever they appear; symbols such as + or $ are not
            // punctuation and stay.
            Regex rgx = new Regex(@"\p{P}");
            return rgx.Replace(word.Trim().ToLower(), "");
        }
    }
}
