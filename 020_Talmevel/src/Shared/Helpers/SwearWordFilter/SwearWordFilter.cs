/*
 * Checks whether a single word, taken as a whole, is on a fixed blacklist. The blacklist is never
 * kept as plain text: each entry is stored as bytes that have already been XORed with a one-byte
 * salt, then packed into a BigInteger and held in a HashSet. ShouldSanitize runs the input through
 * the same steps (standardize, take the UTF-8 bytes, XOR each byte with the salt, pack into a
 * BigInteger) and tests set membership. The check only works because both sides use exactly the
 * same steps and the same salt. The class has no instance state, so callers need no setup.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Text;

namespace Talmevel.Shared.Helpers.SwearWordFilter
{
    // This is a obscene WORD FILTER, NOT a TEXT FILTER. The hashmap
    // tests whether the ENTIRE inputted strings are inside of the blacklist hashmap, not whether the BLACKLIST is part of the inputted string...
    public class SwearWordFilter
    {
        /// <summary>
        /// Returns true only when the whole standardized word equals a blacklist entry; a listed
        /// word embedded inside a longer word or sentence does not match. A null word throws from
        /// Trim inside GetStandardizedWord, not here.
        /// </summary>
        public static bool ShouldSanitize(string word)
        {
            // A HashSet lookup on the packed key, so the cost does not grow with the number of
            // entries; equal byte sequences always produce equal BigInteger keys, and equal keys
            // are what the set compares.
            return naughtyWords.Contains(GetKeyFromWord(word));
        }

        /// <summary>
        /// Builds the lookup key for a word in the same form as the stored entries: the
        /// standardized text, as UTF-8 bytes, each XORed with naughtyWordSalt, then wrapped in a
        /// BigInteger.
        /// </summary>
        private static BigInteger GetKeyFromWord(string word)
        {
            // Standardizing first means that case, surrounding whitespace and punctuation do not
            // affect the key, so "Word." and " WORD " give the same key.
            string standardizedWord = GetStandardizedWord(word);

            // The BigInteger(byte[]) constructor reads the array as a little-endian
            // two's-complement value. The entries in naughtyWords are built with the same
            // constructor from arrays of bytes in text order, so the two agree as long as both
            // keep that byte order. Non-ASCII letters become several UTF-8 bytes, and each of
            // those bytes is XORed separately.
            return new BigInteger(System.Array.ConvertAll(Encoding.UTF8.GetBytes(standardizedWord), (byte x) => {
                // XOR with a fixed byte undoes itself: x ^ 43 ^ 43 == x. Applying it to the input
                // therefore yields the same bytes that were stored for a matching word, without
                // ever turning the table back into text.
                return (byte)(x ^ naughtyWordSalt);
            }));
        }

        // Remove white space off the word, lower it, and remove all punctuation.
        private static string GetStandardizedWord(string word)
        {
            // \p{P} matches every Unicode punctuation category, including apostrophes, hyphens,
            // periods and brackets. Symbols and whitespace are not matched, so inner spaces
            // survive: "  Hi, There! " becomes "hi there". The Regex is built anew on each call.
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"\p{P}");
            // Trim removes only leading and trailing whitespace, and ToLower uses the current
            // culture, so the lowercase form of some letters can vary with the culture.
            // Punctuation is stripped after lowering, so the order of these two steps does not
            // change the result.
            return rgx.Replace(word.Trim().ToLower(), "");
        }

        /// <summary>
        /// Every entry in naughtyWords was encoded with this exact value. Changing it without
        /// re-encoding the whole table would make every lookup miss, because the input would be
        /// XORed with a different byte than the stored entries.
        /// </summary>
        private static byte naughtyWordSalt = 43;
        /// <summary>
        /// Each entry is the salted UTF-8 bytes of one standardized word, in text order. New
        /// entries must be built the same way: lowercase, no punctuation or surrounding whitespace,
        /// each byte XORed with naughtyWordSalt. Variant forms such as plural or suffixed forms
        /// need their own entries, since matching is exact. The set is built once by the static
        /// initializer before ShouldSanitize first reads it. Because it is a HashSet, a duplicate
        /// entry is simply ignored.
        /// </summary>
        private static HashSet<BigInteger> naughtyWords = new HashSet<BigInteger>
        {
            // Here are list of the naughtiest words, XOR enciphered against the naughtyWordSalt.
            new BigInteger(new byte[] { 79, 66, 64, 78 }),
            new BigInteger(new byte[] { 79, 66, 64, 78, 88 }),
            new BigInteger(new byte[] { 79, 66, 71, 79, 68 }),
            new BigInteger(new byte[] { 79, 66, 71, 79, 68, 88 }),
            new BigInteger(new byte[] { 79, 66, 72, 64, 67, 78, 74, 79 }),
            new BigInteger(new byte[] { 79, 66, 72, 64, 67, 78, 74, 79, 88 }),
            new BigInteger(new byte[] { 79, 82, 64, 78 }),
            new BigInteger(new byte[] { 79, 82, 64, 78, 88 }),
            new BigInteger(new byte[] { 79, 74, 76, 68 }),
            new BigInteger(new byte[] { 79, 74, 76, 68, 88 }),
            new BigInteger(new byte[] { 77, 78, 71, 95, 72, 67 }),
            new BigInteger(new byte[] { 77, 78, 71, 95, 72, 67, 78, 79 }),
            new BigInteger(new byte[] { 77, 78, 71, 95, 72, 67, 78, 89 }),
            new BigInteger(new byte[] { 77, 78, 71, 95, 72, 67, 78, 89, 88 }),
            new BigInteger(new byte[] { 77, 78, 71, 95, 72, 67, 66, 69, 76 }),
            new BigInteger(new byte[] { 77, 78, 71, 72, 67 }),
            new BigInteger(new byte[] { 77, 78, 71, 72, 67, 78, 79 }),
            new BigInteger(new byte[] { 77, 78, 71, 72, 67, 78, 89 }),
            new BigInteger(new byte[] { 77, 78, 71, 72, 67, 78, 89, 88 }),
            new BigInteger(new byte[] { 77, 78, 71, 72, 67, 66, 69, 76 }),
            new BigInteger(new byte[] { 77, 94, 72, 64 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 78, 79 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 78, 89 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 66, 69, 76 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 88 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 74 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 74, 88 }),
            new BigInteger(new byte[] { 77, 94, 72, 64, 74, 81 }),
            new BigInteger(new byte[] { 77, 74, 76 }),
            new BigInteger(new byte[] { 77, 74, 76, 76, 68, 95 }),
            new BigInteger(new byte[] { 77, 74, 76, 76, 68, 95, 88 }),
            new BigInteger(new byte[] { 77, 74, 76, 88 }),
            new BigInteger(new byte[] { 67, 78, 71, 71 }),
            new BigInteger(new byte[] { 64, 66, 64, 78 }),
            new BigInteger(new byte[] { 64, 66, 64, 78, 88 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 79 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 89 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 78, 89, 88 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 66, 69, 76 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 66, 69, 76, 71, 82 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 88 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 74 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 74, 88 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 78, 89, 77, 94, 72, 64, 74, 81 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 74, 77, 94, 72, 64, 66, 69, 76 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 74, 77, 94, 72, 64, 74 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 74, 77, 94, 72, 64, 74, 88 }),
            new BigInteger(new byte[] { 70, 68, 95, 67, 74, 77, 94, 72, 64, 74, 81 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 78, 89 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 78, 89, 67, 78, 74, 79 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 78, 89, 88 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 78, 89, 81 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 74 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 74, 88 }),
            new BigInteger(new byte[] { 69, 66, 76, 76, 74, 81 }),
            new BigInteger(new byte[] { 69, 66, 76, 71, 78, 95 }),
            new BigInteger(new byte[] { 69, 66, 76, 71, 78, 95, 88 }),
            new BigInteger(new byte[] { 69, 92, 68, 89, 79 }),
            new BigInteger(new byte[] { 91, 66, 88, 88 }),
            new BigInteger(new byte[] { 91, 68, 68, 69 }),
            new BigInteger(new byte[] { 91, 68, 68, 69, 88 }),
            new BigInteger(new byte[] { 90, 94, 78, 78, 77 }),
            new BigInteger(new byte[] { 90, 94, 78, 78, 77, 78, 79 }),
            new BigInteger(new byte[] { 90, 94, 78, 78, 77, 66, 69, 76 }),
            new BigInteger(new byte[] { 90, 94, 78, 78, 77, 88 }),
            new BigInteger(new byte[] { 90, 94, 78, 74, 77 }),
            new BigInteger(new byte[] { 90, 94, 78, 74, 77, 78, 79 }),
            new BigInteger(new byte[] { 90, 94, 78, 74, 77, 66, 69, 76 }),
            new BigInteger(new byte[] { 90, 94, 78, 74, 77, 88 }),
            new BigInteger(new byte[] { 88, 67, 78, 70, 74, 71, 78 }),
            new BigInteger(new byte[] { 88, 67, 78, 70, 74, 71, 78, 88 }),
            new BigInteger(new byte[] { 88, 67, 66, 95 }),
            new BigInteger(new byte[] { 88, 67, 66, 95, 66, 69, 76 }),
            new BigInteger(new byte[] { 88, 67, 66, 95, 88 }),
            new BigInteger(new byte[] { 88, 67, 66, 95, 95, 78, 79 }),
            new BigInteger(new byte[] { 88, 67, 66, 95, 95, 78, 89 }),
            new BigInteger(new byte[] { 88, 67, 66, 95, 95, 82 }),
            new BigInteger(new byte[] { 88, 71, 94, 95 }),
            new BigInteger(new byte[] { 88, 71, 94, 95, 88 }),
            new BigInteger(new byte[] { 88, 71, 94, 95, 95, 82 }),
            new BigInteger(new byte[] { 88, 91, 66, 64 }),
            new BigInteger(new byte[] { 88, 91, 66, 64, 88 }),
            new BigInteger(new byte[] { 88, 91, 66, 72 }),
            new BigInteger(new byte[] { 88, 91, 66, 72, 64 }),
            new BigInteger(new byte[] { 88, 91, 66, 72, 64, 88 }),
            new BigInteger(new byte[] { 88, 91, 66, 72, 88 }),
            new BigInteger(new byte[] { 95, 66, 95 }),
            new BigInteger(new byte[] { 95, 66, 95, 88 }),
            new BigInteger(new byte[] { 95, 66, 95, 95, 66, 78, 88 }),
            new BigInteger(new byte[] { 95, 66, 95, 95, 82 }),
            new BigInteger(new byte[] { 95, 89, 74, 69, 69, 66, 78, 88 }),
            new BigInteger(new byte[] { 95, 89, 74, 69, 69, 82 }),
            new BigInteger(new byte[] { 95, 92, 74, 95 }),
            new BigInteger(new byte[] { 95, 92, 74, 95, 88 }),
            new BigInteger(new byte[] { 92, 78, 95, 73, 74, 72, 64 }),
            new BigInteger(new byte[] { 92, 78, 95, 73, 74, 72, 64, 88 }),
            new BigInteger(new byte[] { 92, 67, 68, 89, 78 }),
            new BigInteger(new byte[] { 92, 67, 68, 89, 78, 79 }),
            new BigInteger(new byte[] { 92, 67, 68, 89, 78, 88 }),
            new BigInteger(new byte[] { 92, 67, 68, 89, 66, 69, 76 }),
            new BigInteger(new byte[] { 92, 74, 69, 64, 78, 89 }),
            new BigInteger(new byte[] { 92, 74, 69, 64, 78, 89, 88 }),
            new BigInteger(new byte[] { 74, 88, 88, 67, 68, 71, 78 }),
            new BigInteger(new byte[] { 73, 66, 95, 72, 67 }),
            new BigInteger(new byte[] { 73, 66, 95, 72, 67, 78, 79 }),
            new BigInteger(new byte[] { 73, 66, 95, 72, 67, 78, 88 }),
            new BigInteger(new byte[] { 73, 66, 95, 72, 67, 66, 69, 76 }),
            new BigInteger(new byte[] { 73, 66, 95, 72, 67, 82 }),
            new BigInteger(new byte[] { 73, 94, 76, 76, 78, 89 }),
            new BigInteger(new byte[] { 73, 94, 76, 76, 78, 89, 78, 79 }),
            new BigInteger(new byte[] { 73, 94, 76, 76, 78, 89, 88 }),
            new BigInteger(new byte[] { 73, 94, 71, 71, 88, 67, 66, 95 }),
            new BigInteger(new byte[] { 73, 94, 71, 71, 88, 67, 66, 95, 88 }),
            new BigInteger(new byte[] { 73, 94, 71, 71, 88, 67, 66, 95, 95, 78, 79 }),
            new BigInteger(new byte[] { 73, 94, 71, 71, 88, 67, 66, 95, 95, 66, 69, 76 }),
            new BigInteger(new byte[] { 73, 74, 88, 95, 74, 89, 79 }),
            new BigInteger(new byte[] { 73, 74, 88, 95, 74, 89, 79, 66, 81, 78 }),
            new BigInteger(new byte[] { 73, 74, 88, 95, 74, 89, 79, 88 }),
            new BigInteger(new byte[] { 72, 67, 66, 69, 64 }),
            new BigInteger(new byte[] { 72, 67, 66, 69, 64, 88 }),
            new BigInteger(new byte[] { 72, 67, 68, 79, 78 }),
            new BigInteger(new byte[] { 72, 67, 68, 79, 78, 88 }),
            new BigInteger(new byte[] { 72, 94, 70 }),
            new BigInteger(new byte[] { 72, 94, 69, 69, 82 }),
            new BigInteger(new byte[] { 72, 94, 69, 95 }),
            new BigInteger(new byte[] { 72, 94, 69, 95, 88 }),
            new BigInteger(new byte[] { 72, 94, 69, 95, 82 })
        };
    }
}
