/*
 * Codec level values are the level times ten, for example L4_1 = 41, but L1b is 19, outside that
 * pattern. Unknown is an alias of Uninitialized (-1), and Auto = 0 is the default.
 */
namespace Talmevel.Common.Media
{
    public enum VideoCodecLevel
    {
        Uninitialized = -1,
        /// <summary>
        /// A level that could not be read (ffprobe descriptors).
        /// </summary>
        Unknown = Uninitialized,
        Auto = 0,

        L1 = 10,
        L1b = 19,
        L1_1 = 11,
        L1_2 = 12,
        L1_3 = 13,
        L2 = 20,
        L2_1 = 21,
        L2_2 = 22,
        L3 = 30,
        L3_1 = 31,
        L3_2 = 32,
        L4 = 40,
        L4_1 = 41,
        L4_2 = 42,
        L5 = 50,
        L5_1 = 51,
        L5_2 = 52,
        L6 = 60,
        L6_1 = 61,
        L6_2 = 62
    }
}
