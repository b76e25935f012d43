using System.Linq;

namespace Talmevel.Common.Utilities
{
    /// <summary>
    /// Shared utility functions used within analytics logic.
    /// </summary>
    public static class CommonAnalyticsUtil
    {
        /// <summary>
        /// Calculates completion percentage of a session from its final completion bits.
        /// </summary>
        /// <param name="completionHighest">The largest value of the three provided.</param>
        /// <param name="completionMiddle">The middle value of the three provided.</param>
        /// <param name="completionLowest">The smallest value of the three provided.</param>
        /// <returns>The completion percentage, or null if all bits are zero.</returns>
        public static int? CalculateCompletionPercentage(long? completionHighest, int? completionMiddle, byte? completionLowest)
        {
            // Stays null when no part is positive. Null, zero and negative parts are skipped, so a
            // negative long never contributes its sign bit.
            int? totalWatchedMarkers = null;

            // Each set bit in a positive part is one watched marker. Example: 5, 3 and 0 give 2 +
            // 2 = 4.
            var nonEmptyBits = new []{ completionHighest, completionMiddle, completionLowest }.Where(cc => cc != null && cc > 0);
            if (nonEmptyBits.Any())
            {
                totalWatchedMarkers = 0;

                foreach (var part in nonEmptyBits)
                {
                    // Iterate through each part to see which bits are set.
                    for (var value = part.Value; value > 0; value >>= 1)
                    {
                        // Count each set bit as one watched marker.
                        if (value % 2 == 1)
                        {
                            totalWatchedMarkers = totalWatchedMarkers + 1;
                        }
                    }
                }
            }

            return totalWatchedMarkers;
        }
    }
}
