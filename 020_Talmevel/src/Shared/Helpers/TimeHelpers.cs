using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Common;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// This class provides helper methods for dealing with dates/times in UTC ( Coordinated Universal Time).
    /// </summary>
    public static class TimeHelpers
    {
        /// <summary>
        /// This is a static field that is not readonly, so any caller can reassign it.
        /// </summary>
        public static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public const long c_lTicksPerSecond = TimeSpan.TicksPerSecond;
        public const int c_SecondsPerHour = 60 * 60;

        /// <summary>
        /// Returns the number of seconds since January 1, 1601 in UTC as a double.
        /// This means that ticks will be finer-grained as one moves away
        /// from 1601, but 1601 serves as a universal point of reference.  The major issue
        /// is that 15 digits is the limit of reasonably sortable precision for a double, so
        /// this only works until September 14, 31660 AD.  The closyer one gets to 31660 AD, the
        /// fewer ticks we can count.
        /// </summary>
        /// <returns>Seconds since January 1, 1601 UTC.</returns>
        public static double GetUtcSeconds()
        {
            return TimeHelpers.ToSeconds(DateTime.UtcNow);
        }

        /// <summary>Returns the number of seconds, in floating point UTC, represented  by the DateTime provided</summary> 
        /// <param name="time">time to convert</param>
        /// <returns>Time in floating point seconds</returns>
        public static double ToSeconds(this DateTime time)
        {
            // File time is ticks since 1601 UTC. A Local or Unspecified kind is treated as local
            // and converted first. Dates before 1601 throw.
            return time.ToFileTimeUtc() / (double)TimeSpan.TicksPerSecond;
        }

        /// <summary>Returns the number of seconds, in floating point UTC, represented  by the DateTime provided</summary>
        public static decimal ToDecimalSeconds(DateTime time)
        {
            // The decimal version keeps every tick exactly, whereas the double version loses
            // precision for far dates.
            return ((decimal)time.ToFileTimeUtc()) / (decimal)TimeSpan.TicksPerSecond;
        }

        /// <summary>Returns the number of floating point seconds UTC represented by the nullable
        /// DateTime provided</summary>
        public static double? ToSeconds(this DateTime? time)
        {
            double? seconds = null;
            try
            {
                // Null input, or a date before 1601 that throws, both give null.
                if (time.HasValue)
                {
                    seconds = TimeHelpers.ToSeconds(time.Value);
                }
            }
            catch
            {   //silence
            }
            return seconds;
        }

        /// <summary>Returns the number of decimal seconds UTC represented by the nullable
        /// DateTime provided</summary> 
        public static decimal? ToDecimalSeconds(DateTime? time)
        {
            decimal? seconds = null;
            try
            {
                if (time.HasValue)
                {
                    seconds = TimeHelpers.ToDecimalSeconds(time.Value);
                }
            }
            catch
            { //silence
            }
            return seconds;
        }

        /// <summary>
        /// Converts a time zone id or display name into a TimeZoneInfo
        /// </summary>
        public static TimeZoneInfo ConvertTimeZoneStringToInfo(string timeZone)
        {
            // Id is tried before display name, because both are matched exactly and case
            // sensitively.
            IEnumerable<TimeZoneInfo> systemTimeZones = TimeZoneInfo.GetSystemTimeZones();

            TimeZoneInfo timeZoneInfo = TimeHelpers.ConvertTimeZoneIdToInfo(timeZone, systemTimeZones);

            // maybe its the DisplayName, so lets check that too.
            if (timeZoneInfo == null)
            {
                timeZoneInfo = TimeHelpers.ConvertTimeZoneDisplayNameToInfo(timeZone, systemTimeZones);
            }

            return timeZoneInfo;
        }

        /// <summary>
        /// Converts a DateTime to the self-documenting format DateTime + "(" + TimeZoneInfo.Id + ")" so that the string can later be parsed for the TimeZoneInfo with ConvertTimeZoneStringToInfo
        /// </summary>
        /// <param name="dateTime">The DateTime to convert to a string</param>
        /// <param name="timeZoneInfo">The TimeZoneInfo to use for the string</param>
        /// <returns>The ShortDatePattern and ShortTimePattern with a string containing the Id</returns>
        public static string ConvertTimeToLocalizedString(DateTime dateTime, TimeZoneInfo timeZoneInfo)
        {
            // Appends the zone Id in quotes and parentheses after a culture-dependent date and
            // time, so the output depends on the current culture. A Local-kind input is converted
            // from local time, and Unspecified from local too.
            return TimeZoneInfo.ConvertTime(dateTime, timeZoneInfo).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern + " \"(" + timeZoneInfo.Id.ToString() + ")\"");
        }

        /// <summary>
        /// Converts a string into a timezone then returns the id from the TimeZone object
        /// </summary>
        public static string ConvertTimeZoneStringToId(string timeZone)
        {
            TimeZoneInfo timeZoneInfo = TimeHelpers.ConvertTimeZoneStringToInfo(timeZone);

            if (timeZoneInfo == null)
            {
                return null;
            }

            return timeZoneInfo.Id;
        }

        /// <summary>
        /// Converts a string into a timezone then returns the display name from the TimeZone object
        /// </summary>
        public static string ConvertTimeZoneStringToDisplayName(string timeZone)
        {
            TimeZoneInfo timeZoneInfo = TimeHelpers.ConvertTimeZoneStringToInfo(timeZone);

            if (timeZoneInfo == null)
            {
                return null;
            }

            return timeZoneInfo.DisplayName;
        }

        /// <summary>
        /// Converts the value to a TimeZone object from the SystemTimeZones using a specific DisplayName
        /// </summary>
        /// <param name="timeZone">System.TimeZone.DisplayName to lookup</param>
        /// <returns>System.TimeZone if it exists, null if not</returns>
        public static TimeZoneInfo ConvertTimeZoneDisplayNameToInfo(string timeZone, IEnumerable<TimeZoneInfo> systemTimeZones)
        {
            return systemTimeZones.FirstOrDefault(ti => ti.DisplayName == timeZone);
        }

        /// <summary>
        /// Converts the system TimeZone id to a TimeZone object.
        /// </summary>
        /// <param name="timeZoneId">System.TimeZone.Id to lookup</param>
        /// <returns>System.TimeZone if it exists, null if not</returns>
        public static TimeZoneInfo ConvertTimeZoneIdToInfo(string timeZoneId, IEnumerable<TimeZoneInfo> systemTimeZones)
        {
            return systemTimeZones.FirstOrDefault(timeZone => timeZone.Id == timeZoneId);
        }

        /// <summary>Returns the System.DateTime representing the floating point UTC seconds</summary>
        public static DateTime UtcSecondsToDateTime(double dSeconds)
        {
            // The cast truncates toward zero. Doubles for current dates carry about 1e-7 s error,
            // so a round trip can land one tick off.
            return DateTime.FromFileTimeUtc((long)(dSeconds * TimeSpan.TicksPerSecond));
        }

        /// <summary>Returns the System.DateTime representing the decimal UTC seconds</summary>
        public static DateTime UtcSecondsToDateTime(decimal dSeconds)
        {
            // Negative values or values beyond the file-time range throw here; the nullable
            // overloads turn that into null.
            return DateTime.FromFileTimeUtc((long)(dSeconds * TimeSpan.TicksPerSecond));
        }

        /// <summary>Returns nullable DateTime representing the floating point UTC seconds</summary>
        public static DateTime? UtcSecondsToDateTime(double? dSeconds)
        {
            DateTime? result = null;
            try
            {
                if (dSeconds.HasValue)
                {
                    result = TimeHelpers.UtcSecondsToDateTime(dSeconds.Value);
                }
            }
            catch
            { // silence
            }
            return result;
        }

        /// <summary>Returns nullable DateTime representing the floating point UTC seconds</summary>
        public static DateTime? UtcSecondsToDateTime(decimal? dSeconds)
        {
            DateTime? result = null;
            try
            {
                if (dSeconds.HasValue)
                {
                    result = TimeHelpers.UtcSecondsToDateTime(dSeconds.Value);
                }
            }
            catch
            { // silence
            }
            return result;
        }

        /// <summary>Converts the given floating-point number of seconds into a string for
        /// purposes of displaying a video duration. According to product, duration formats should take the form 
        /// of -hh:mm:ss, or mm:ss if the duration is less than an hour.</summary>
        /// <param name="dSeconds">The duration of the video in seconds</param>
        /// <param name="convertZeroToNA">determines whether "0" is converted to "n/a"</param>
        public static String SecondsToDurationString(double dSeconds, bool convertZeroToNA)
        {
            String timeString;
            // Floor drops fractional seconds, so 59.9 shows as "00:59" and -0.5 becomes -1 second.
            // When convertZeroToNA is set, zero returns an empty string, not "n/a".
            TimeSpan timeSpan = TimeSpan.FromSeconds(Math.Floor(dSeconds));
            if (timeSpan.TotalSeconds == 0 && convertZeroToNA)
            {
                timeString = "";
            }
            else
            {
                // TimeSpan.ToString gives "[-][d.]hh:mm:ss", so durations of a day or more carry a
                // "d." day prefix.
                timeString = timeSpan.ToString();

                //Because ToString always returns strings of the form hh:mm:ss or -hh:mm:ss, this strips off the leading 00: or -00: in case the video is under an hour
                if (timeString.StartsWith("-00:"))
                {
                    // Example: -45 seconds gives "-00:00:45", which becomes "-00:45".
                    timeString = "-" + timeString.Substring("-00:".Length);
                }
                else if (timeString.StartsWith("00:"))
                {
                    timeString = timeString.Substring("00:".Length);
                }
            }

            return timeString;
        }

        /// <summary>Serializes the given time span into a string, starting with the hours componenent</summary>
        public static string HourMajorToString(this TimeSpan ts)
        {
            // Hours are not capped at 24. Example: 26h 5m 3s shows as "26h 05m 03s". Negative
            // spans floor the hours but keep negative minutes and seconds.
            return String.Format("{0}h {1:00}m {2:00}s", Math.Floor(ts.TotalHours), ts.Minutes, ts.Seconds);
        }

        /// <summary>Converts a date time into the long date followed by " at " and the long time, as in "Monday, June 15, 2009 at 5:01:00 PM".</summary>    
        public static string ToLongDateAndTimeString(this DateTime dt)
        {
            return dt.ToLongDateString() + " at " + dt.ToLongTimeString();
        }

        /// <summary>Attempts to convert the given string into a nullable DateTime</summary>
        /// <param name="canvasTime">The string representation of the DateTime to convert</param>
        /// <returns>Returns null if there was a failure, otherwise a DateTime</returns>
        public static DateTime? ParseStringToNullableDateTime(string canvasTime)
        {
            DateTime parsedDateTime;
            // Parses with the current culture, and the result keeps Kind Unspecified unless the
            // text has an offset.
            if (DateTime.TryParse(canvasTime, out parsedDateTime))
            {
                return parsedDateTime;
            }
            return null;
        }


        public static long DateTimeToUnixEpochMilliseconds(DateTime dt)
        {
            long factor = TimeSpan.TicksPerMillisecond;
            long unixEpochTicks = TimeHelpers.UnixEpoch.Ticks;
            // ToUniversalTime treats an Unspecified kind as local. Integer division truncates
            // toward zero, so times before 1970 round toward the epoch.
            return ((dt.ToUniversalTime().Ticks - unixEpochTicks) / factor);
        }

        /// <summary>
        /// Returns true if DateTime.UtcNow is past previousTimeStamp + interval,
        /// and false otherwise. Also returns true, and reports clock skew, if
        /// previousTimeStamp + interval lies more than ten intervals in the future.
        /// </summary>
        public static bool IntervalHasElapsed(DateTime previousTimeStamp, TimeSpan interval, out bool detectedClockSkew)
        {
            bool intervalHasElapsed = false;
            DateTime previousTimeStampPlusInterval = previousTimeStamp + interval;
            detectedClockSkew = false;

            // Have we clearly gone past the time we expected?
            if (previousTimeStampPlusInterval < DateTime.UtcNow)
            {
                intervalHasElapsed = true;
            }
            else
            {
                // Is the expected interval past some large upper threshold? For now, let's consider clock skew to have occurred if we passed 10x our expected time.
                TimeSpan clockSkewIntervalThreshold = TimeSpan.FromTicks(interval.Ticks * 10);
                DateTime clockSkewThreshold = DateTime.UtcNow + clockSkewIntervalThreshold;

                // The clock was set forward, so our expected time isn't going to be met for a much longer time than we anticipated. 
                // We might as well respond since we can.
                if (previousTimeStampPlusInterval > clockSkewThreshold)
                {
                    detectedClockSkew = true;
                    intervalHasElapsed = true;
                }
            }

            return intervalHasElapsed;
        }

        public static TimeSpan TimeSpanMax(TimeSpan ts1, TimeSpan ts2)
        {
            return ts1 < ts2 ? ts2 : ts1;
        }

        /// <param name="time">The time to evaluate, with arbitrary day.</param>
        /// <param name="windowStart">The beginning of the time window, must be set from [00:00:00 --> 23:59:59]</param>
        /// <param name="windowLength">The size of the time window, must be set from [00:00:00 --> 1 day]</param>
        /// <returns>True if the provided time falls within the time window described by the windowStart and windowLength</returns>
        public static bool IsInTimeWindow(DateTime time, TimeSpan windowStart, TimeSpan windowLength)
        {
            ChkArg.IsGreaterThanOrEqualTo(windowStart, TimeSpan.Zero, "Value must be greater than or equal to TimeSpan.Zero. windowStart={0}", windowStart);
            ChkArg.IsLessThan(windowStart, TimeSpan.FromDays(1), "Value must be less than or equal to 1 day. windowStart={0}", windowStart);
            ChkArg.IsGreaterThanOrEqualTo(windowLength, TimeSpan.Zero, "Value must be greater than or equal to TimeSpan.Zero. windowLength={0}", windowLength);
            ChkArg.IsLessThanOrEqualTo(windowLength, TimeSpan.FromDays(1), "Value must be less than or equal to 1 day. windowLength={0}", windowLength);

            // Shifting the time back by windowStart moves the window to begin at midnight, so
            // windows that cross midnight need no special case. Example: start 22:00, length 4h,
            // time 01:00 gives offset 03:00, which is inside.
            DateTime totalTimeSinceStart = time - windowStart;
            TimeSpan timeOffset = totalTimeSinceStart.TimeOfDay;
            // The window end is exclusive, and a full one-day window holds every time.
            return timeOffset < windowLength;
        }

        /// <returns>A TimeSpan that is always greater than or equal to zero.</returns>
        public static TimeSpan ModOneDay(TimeSpan time)
        {
            return Mod(time, TimeSpan.FromDays(1));
        }

        /// <returns>A TimeSpan that is always greater than or equal to zero.</returns>
        public static TimeSpan Mod(TimeSpan time, TimeSpan max)
        {
            // The C# % keeps the sign of the dividend, so negative remainders are lifted by max.
            // Example: -1h mod 1 day is 23h. A max of zero throws DivideByZeroException.
            long remainder = time.Ticks % max.Ticks;
            return TimeSpan.FromTicks(remainder + (remainder < 0 ? max.Ticks : 0));
        }

        /// <summary>Returns the time span that is \p scaleFactor times the size of the original \p duration.</summary>
        public static TimeSpan Product(this TimeSpan duration, double scaleFactor)
        {
            // The cast truncates toward zero; very large products overflow silently in an
            // unchecked context.
            return TimeSpan.FromTicks((long)(duration.Ticks * scaleFactor));
        }

        public static DateTime RoundUp(DateTime dateTime, TimeSpan roundingTimeSpan)
        {
            // Ceiling division on ticks, so a value already on a boundary is unchanged. The result
            // always has Kind Unspecified, and values close to DateTime.MaxValue overflow.
            return new DateTime(((dateTime.Ticks + roundingTimeSpan.Ticks - 1) / roundingTimeSpan.Ticks) * roundingTimeSpan.Ticks);
        }

        public static DateTime RoundDown(DateTime dateTime, TimeSpan roundingTimeSpan)
        {
            // Week boundaries are counted in whole weeks from 0001-01-01, which was a Monday, so
            // weeks start on Monday. Kind is dropped here too.
            return new DateTime((dateTime.Ticks / roundingTimeSpan.Ticks) * roundingTimeSpan.Ticks);
        }

        public static DateTime RoundUp(DateTime dateTime, Period period)
        {
            switch (period)
            {
                case Period.Second:
                    return RoundUp(dateTime, TimeSpan.FromSeconds(1));
                case Period.Minute:
                    return RoundUp(dateTime, TimeSpan.FromMinutes(1));
                case Period.Hour:
                    return RoundUp(dateTime, TimeSpan.FromHours(1));
                case Period.Day:
                    return RoundUp(dateTime, TimeSpan.FromDays(1));
                case Period.Week:
                    return RoundUp(dateTime, TimeSpan.FromDays(7));
                case Period.Month:
                    // Month rounds up to the first of the next month even when the value is
                    // already on the first at midnight, unlike the tick-based periods. The result
                    // keeps no time of day and has Kind Unspecified.
                    if (dateTime.Month == 12)
                    {
                        return new DateTime(dateTime.Year + 1, 1, 1);
                    }
                    else
                    {
                        return new DateTime(dateTime.Year, dateTime.Month + 1, 1);
                    }
                // Quarter and Year throw here even though Add supports them.
                default:
                    throw new NotImplementedException(string.Format("Unrecognized value for period - {0}", period));
            }
        }

        public static DateTime RoundDown(DateTime dateTime, Period period)
        {
            switch (period)
            {
                case Period.Second:
                    return RoundDown(dateTime, TimeSpan.FromSeconds(1));
                case Period.Minute:
                    return RoundDown(dateTime, TimeSpan.FromMinutes(1));
                case Period.Hour:
                    return RoundDown(dateTime, TimeSpan.FromHours(1));
                case Period.Day:
                    return RoundDown(dateTime, TimeSpan.FromDays(1));
                case Period.Week:
                    return RoundDown(dateTime, TimeSpan.FromDays(7));
                case Period.Month:
                    return new DateTime(dateTime.Year, dateTime.Month, 1);
                default:
                    throw new NotImplementedException(string.Format("Unrecognized value for period - {0}", period));
            }
        }

        public static DateTime GetNextPeriodicTime(DateTime dateTime, Period period)
        {
            // The 1 ms nudge makes a value already on a boundary move to the next period, not stay
            // where it is; a boundary less than 1 ms ahead is skipped.
            return RoundUp(dateTime.AddMilliseconds(1), period);
        }

        public static DateTime GetPreviousPeriodicTime(DateTime dateTime, Period period)
        {
            // The mirror of GetNextPeriodicTime: an exact boundary steps back to the previous
            // period.
            return RoundDown(dateTime.AddMilliseconds(-1), period);
        }

        /// <summary>
        /// Advances the given DateTime by the given number of the given period
        /// </summary>
        /// <remarks>
        /// When using months, quarters or years the day is clamped to the last day of the resulting month
        /// i.e. if the DateTime is Jan 31st and you add one month, the result will be the last day of February
        /// </remarks>
        /// <param name="time">The base DateTime</param>
        /// <param name="period">The period to increase the DateTime by</param>
        /// <param name="count">The amount of periods to increase the DateTime by</param>
        /// <returns>A new DateTime incorporating the change</returns>
        public static DateTime Add(this DateTime time, Period period, int count)
        {
            switch (period)
            {
                case Period.Second:
                    return time.AddSeconds(count);
                case Period.Minute:
                    return time.AddMinutes(count);
                case Period.Hour:
                    return time.AddHours(count);
                case Period.Day:
                    return time.AddDays(count);
                case Period.Week:
                    return time.AddDays(count * 7);
                case Period.Month:
                    return time.AddMonths(count);
                case Period.Quarter:
                    return time.AddMonths(count * 3);
                case Period.Year:
                    return time.AddYears(count);
                default:
                    throw new ArgumentOutOfRangeException("period", period, "Must be a valid enum member");
            }
        }

        public static DateTime ConvertToUtc(this DateTime value)
        {
            DateTime result = value;
            switch (value.Kind)
            {
                case DateTimeKind.Local:
                    result = TimeZoneInfo.ConvertTimeToUtc(value, TimeZoneInfo.Local);
                    break;
                // Unspecified values are taken as already UTC, and only the kind changes to Utc.
                case DateTimeKind.Unspecified: // Up to caller to convert to UTC, so treat as such
                    result = TimeZoneInfo.ConvertTimeToUtc(value, TimeZoneInfo.Utc);
                    break;
                case DateTimeKind.Utc:
                    // nothing to do
                    break;
                default:
                    throw new ArgumentException(string.Format("Don't know how to handle {0}", value.Kind));
            }

            return result;
        }

        /// <summary>
        /// 1601-01-01 UTC, the smallest value ToSeconds and ToFileTimeUtc accept; it matches 0
        /// seconds.
        /// </summary>
        public static readonly DateTime MinFileTime = DateTime.FromFileTimeUtc(0);
    }
}
