using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using System;
using TimeZoneConverter;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Extensions and other tools for working with the TimeZoneInfo class
    /// </summary>
    public static class TimeZoneInfoExtensions
    {
        /// <summary>
        /// Convert the id of a time zone info to a TimeZoneInfo object
        /// </summary>
        /// <param name="timeZoneInfoId">The id of a TimeZoneInfo object</param>
        /// <returns>The time zone for the given id</returns>
        public static TimeZoneInfo ToTimeZoneInfo(this string timeZoneInfoId)
        {
            TimeZoneInfo timeZoneInfo = null;
            try
            {
                // Both unknown and null ids throw here.
                timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(timeZoneInfoId);
            }
            catch (Exception ex)
            {
                // The fallback means callers cannot tell an unknown id from a genuine UTC zone.
                Logger.LogSafe(EventDefinition.TimeZoneInfoExtensions_ToTimeZoneInfo_Exception, timeZoneInfoId, ex);
                timeZoneInfo = TimeZoneInfo.Utc;
            }

            return timeZoneInfo;
        }

        /// <summary>
        /// Convert a TimeZoneInfo object into it's id
        /// </summary>
        /// <param name="timeZoneInfo">The TimeZoneInfo object</param>
        /// <returns>The id of the passed in TimeZoneInfo object</returns>
        public static string ToTimeZoneInfoId(this TimeZoneInfo timeZoneInfo)
        {
            // A null timeZoneInfo throws here.
            return timeZoneInfo.Id;
        }

        /// <summary>
        /// Gets the IANA name for a TimeZoneInfo object (defaults to Etc/UTC if one isn't found)
        /// </summary>
        /// <param name="timeZoneInfo">The TimeZoneInfo object</param>
        /// <returns>The IANA name</returns>
        public static string GetIanaName(this TimeZoneInfo timeZoneInfo)
        {
            // StandardName is tried first, then Id, and the first successful lookup wins.
            if (!TZConvert.TryWindowsToIana(timeZoneInfo.StandardName, out string ianaTimesZone) &&
                !TZConvert.TryWindowsToIana(timeZoneInfo.Id, out ianaTimesZone))
            {
                Logger.LogSafe(EventDefinition.TimeZoneInfoExtensions_NoIanaTimeZoneFound, timeZoneInfo.Id);
                // Zones with no IANA mapping are reported as UTC.
                ianaTimesZone = "Etc/UTC";
            }

            return ianaTimesZone;
        }
    }
}
