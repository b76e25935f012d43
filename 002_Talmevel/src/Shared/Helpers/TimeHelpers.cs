namespace Talmevel.Shared.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper class for methods of use involving time related calculation
    /// </summary>
    public static class TimeHelpers
    {
        /// <summary>
        /// seconds per hour constant.
        /// </summary>
        public const int c_SecondsPerHour = 3600;

        /// <summary>
        /// ticks in second constant.
        /// </summary>
        public const long c_lTicksPerSecond = 10000000L;

        /// <summary>
        /// Gets the current time in UTC as seconds in the ?FILETIME? format used by Presentation.
        /// </summary>
        /// <returns>The current time in UTC as seconds in the ?FILETIME? format used by Presentation.</returns>
        public static double GetUtcSeconds()
        {
            // Each call reads the clock again, so two calls in a row can return slightly different
            // values.
            return ToSeconds(DateTime.UtcNow);
        }

        /// <summary>
        /// Converts a <see cref="DateTime"/> to the ?FILETIME? format used by Presentation (in seconds).
        /// </summary>
        /// <param name="time">The <see cref="DateTime"/> to convert.</param>
        /// <returns>The <see cref="DateTime"/> in the ?FILETIME? format (in seconds).</returns>
        public static double ToSeconds(DateTime time)
        {
            // FILETIME counts 100 ns ticks from 1601-01-01 UTC, so dividing by 10,000,000 gives
            // seconds since 1601. Converting to double before dividing keeps the fractional part,
            // which integer division would drop.
            return (double) time.ToFileTimeUtc() / TimeHelpers.c_lTicksPerSecond;
        }

        /// <summary>
        /// Converts a <see cref="DateTime"/> to the ?FILETIME? format used by Presentation (in seconds).
        /// This method provides more accurate calculations than <see cref="ToSeconds(DateTime)"/>.
        /// </summary>
        /// <param name="time">The <see cref="DateTime"/> to convert.</param>
        /// <returns>The <see cref="DateTime"/> in the ?FILETIME? format (in seconds).</returns>
        public static decimal ToDecimalSeconds(DateTime time)
        {
            // Decimal keeps every tick exactly, because FILETIME values near the present (about
            // 1.3e17) go beyond the 15 to 16 significant digits of a double.
            return (decimal) time.ToFileTimeUtc() / TimeHelpers.c_lTicksPerSecond;
        }

        /// <summary>
        /// Converts a <see cref="DateTime"/> to the ?FILETIME? format used by Presentation (in seconds).
        /// If the <see cref="DateTime"/> is not a valid <see cref="TimeSpan"/> value then null is returned.
        /// </summary>
        /// <param name="time">The <see cref="DateTime"/> to convert.</param>
        /// <returns>The <see cref="TimeSpan"/> in the ?FILETIME? format (in seconds).</returns>
        public static double? ToSeconds(DateTime? time)
        {
            // This stays null both for a null input and when the conversion throws.
            double? value = null;
            
            try
            {
                if (time != null)
                {
                    // ToFileTimeUtc throws for dates earlier than 1601-01-01 UTC, and the catch
                    // below turns that into null.
                    value = TimeHelpers.ToSeconds((DateTime)time);
                }
            }
            catch
            {
                // Exceptions that may occur are; OverflowException.
                // We purposly catch all of them to return null in any scenario.
            }

            return value;
        }

        /// <summary>
        /// Converts a <see cref="DateTime"/> to the ?FILETIME? format used by Presentation (in seconds).
        /// If the <see cref="DateTime"/> is not a valid <see cref="TimeSpan"/> value then null is returned.
        /// This method provides more accurate calculations than <see cref="ToDecimalSeconds(DateTime?)"/>.
        /// </summary>
        /// <param name="time">The <see cref="DateTime"/> to convert.</param>
        /// <returns>The <see cref="TimeSpan"/> in the ?FILETIME? format (in seconds).</returns>
        public static decimal? ToDecimalSeconds(DateTime? time)
        {
            decimal? value = null;

            try
            {
                if (time != null)
                {
                    // This has the same pre-1601 failure as the double overload, which likewise
                    // ends up as null.
                    value = TimeHelpers.ToDecimalSeconds((DateTime)time);
                }
            }
            catch
            {
                // Exceptions that may occur are; OverflowException.
                // We purposly catch all of them to return null in any scenario.
            }

            return value;
        }

        /// <summary>
        /// The string is matched against Id first and then against DisplayName, so either form can
        /// be passed in. It returns null when neither matches.
        /// </summary>
        public static TimeZoneInfo ConvertTimeZoneStringToInfo(string timeZone)
        {
            // The system zone list is read once and passed to both lookups, so the registry is not
            // enumerated twice.
            IEnumerable<TimeZoneInfo> systemTimeZones = TimeZoneInfo.GetSystemTimeZones();
            TimeZoneInfo zoneInfo = ConvertTimeZoneIdToInfo(timeZone, systemTimeZones);
            if (zoneInfo == null)
            {
                zoneInfo = ConvertTimeZoneDisplayNameToInfo(timeZone, systemTimeZones);
            }
            return zoneInfo;
        }

        public static string ConvertTimeZoneStringToId(string timeZone)
        {
            TimeZoneInfo info = ConvertTimeZoneStringToInfo(timeZone);
            if (info == null)
            {
                return null;
            }
            return info.Id;
        }

        public static string ConvertTimeZoneStringToDisplayName(string timeZone)
        {
            TimeZoneInfo info = ConvertTimeZoneStringToInfo(timeZone);
            if (info == null)
            {
                return null;
            }
            return info.DisplayName;
        }

        public static TimeZoneInfo ConvertTimeZoneDisplayNameToInfo(string timeZone, IEnumerable<TimeZoneInfo> systemTimeZones)
        {
            // The comparison is ordinal and case-sensitive, and a null name matches nothing.
            return systemTimeZones.FirstOrDefault<TimeZoneInfo>((TimeZoneInfo ti) => ti.DisplayName == timeZone);
        }

        public static TimeZoneInfo ConvertTimeZoneIdToInfo(string timeZoneId, IEnumerable<TimeZoneInfo> systemTimeZones)
        {
            // The comparison is ordinal and case-sensitive.
            return systemTimeZones.FirstOrDefault<TimeZoneInfo>((TimeZoneInfo timeZone) => timeZone.Id == timeZoneId);
        }

        /// <summary>
        /// Converts a ?FILETIME? value (UTC) as seconds to a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="dSeconds">The ?FILETIME? (seconds) to convert to a <see cref="DateTime"/>.</param>
        /// <returns>The ?FILETIME? (seconds) as a <see cref="DateTime"/>.</returns>
        public static DateTime UtcSecondsToDateTime(double dSeconds)
        {
            // The cast truncates toward zero, so precision finer than one tick is dropped.
            // FromFileTimeUtc throws ArgumentOutOfRangeException for negative or out-of-range
            // values.
            return DateTime.FromFileTimeUtc((long)(dSeconds * c_lTicksPerSecond));
        }

        public static DateTime UtcSecondsToDateTime(decimal dSeconds)
        {
            // Decimal multiplication keeps exact ticks before truncating, so no double rounding
            // error is added.
            return DateTime.FromFileTimeUtc((long)(dSeconds * c_lTicksPerSecond));
        }

        public static DateTime? UtcSecondsToDateTime(Nullable<double> dSeconds)
        {
            DateTime? value = null;

            try
            {
                if (dSeconds.HasValue == true)
                {
                    // Values that are negative or too large make FromFileTimeUtc throw, and the
                    // catch below turns that into null.
                    value = TimeHelpers.UtcSecondsToDateTime(dSeconds.Value);
                }
            }
            catch
            {
                // Exceptions that may occur are; ArgumentOutOfRangeException.
                // We purposly catch all of them to return null in any scenario.
            }

            return value;
        }

        public static DateTime? UtcSecondsToDateTime(Nullable<decimal> dSeconds)
        {
            DateTime? value = null;

            try
            {
                if (dSeconds.HasValue == true)
                {
                    value = TimeHelpers.UtcSecondsToDateTime(dSeconds.Value);
                }
            }
            catch
            {
                // Exceptions that may occur are; ArgumentOutOfRangeException.
                // We purposly catch all of them to return null in any scenario.
            }

            return value;
        }

        public static string SecondsToDurationString(double dSeconds, bool convertZeroToNA)
        {
            string value;
            // Fractional seconds are floored before formatting. For example, 59.9 becomes
            // 00:00:59, and -0.5 floors to -1 second.
            var ts = TimeSpan.FromSeconds(Math.Floor(dSeconds));

            // Only an input that floors to exactly zero becomes the N/A string, which means only
            // values in [0, 1).
            if (ts.TotalSeconds == 0 && convertZeroToNA)
            {
                value = Settings_General.Default.NotApplicableString;
            }
            else
            {
                value = ts.ToString();

                // A zero hours field is removed. For example, "00:01:05" becomes "01:05" and
                // "-00:01:05" becomes "-01:05". Durations of one day or more start with "d." and
                // keep their full form.
                if (value.StartsWith("-00:"))
                {
                    value = "-" + value.Substring("-00:".Length);
                }
                else if (value.StartsWith("00:"))
                {
                    value = value.Substring("00:".Length);
                }
            }

            return value;
        }

        public static string HourMajorToString(this TimeSpan ts)
        {
            // Floor of TotalHours lets hours pass 24 without a day field. For example, 26h 3m 4s
            // prints as "26h 03m 04s".
            return String.Format("{0}h {1:00}m {2:00}s", Math.Floor(ts.TotalHours), ts.Minutes, ts.Seconds);
        }


        /// <summary>
        /// Formats a DateTime into long date and time string with "at" in between the date and time. 
        /// </summary>
        /// <param name="dt">DateTime object to convert to string.</param>
        /// <returns>"longdate at longtime"</returns>
        public static string ToLongDateAndTimeString(this DateTime dt)
        {
            return string.Format("{0} at {1}", dt.ToLongDateString(), dt.ToLongTimeString());
        }

        /// <summary>
        /// Parse a string into a nullable DateTime.
        /// </summary>
        /// <param name="canvasTime">A time value as a string.</param>
        /// <returns>A nullable DateTime value.</returns>
        public static DateTime? ParseStringToNullableDateTime(string canvasTime)
        {
            DateTime result;
            // This parses with the current culture, and it returns null for null, empty or
            // unparseable text.
            return DateTime.TryParse(canvasTime, out result) ? result : (DateTime?)null;
        }

        /// <summary>
        /// Convert the DateTime to Unix Epoch time. This is UTC time so the input DateTime should be DateTimeKind.Utc. 
        /// http://en.wikipedia.org/wiki/Unix_time
        /// </summary>
        /// <param name="dt">DateTime to convert to Unix Epoch.</param>
        /// <returns>Unix Epoch time (number of milliseconds after 1/1/1970)</returns>
        public static long DateTimeToUnixEpochMilliseconds(DateTime dt)
        {
            // There are 10,000 ticks per millisecond, and integer division truncates toward zero.
            const int TicksToMilliseconds = 10000;
            var unixEpochLong = TimeHelpers.UnixEpoch.Ticks;
            // ToUniversalTime treats Unspecified kind as local time, so only a Utc-kind input is
            // converted without a shift.
            var millisecondSinceUnixEpoch = (dt.ToUniversalTime().Ticks - unixEpochLong) / TicksToMilliseconds;
            return millisecondSinceUnixEpoch;
        }

        public static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Check if a specific time span has elapsed.
        /// </summary>
        /// <param name="previousTimeStamp">The time of the last event.</param>
        /// <param name="interval">The time span to check.</param>
        /// <param name="detectedClockSkew">true if we detect 10x the interval in the future, false otherwise.</param>
        /// <returns></returns>
        public static bool IntervalHasElapsed(DateTime previousTimeStamp, TimeSpan interval, out bool detectedClockSkew)
        {
            bool returnValue = false;
            DateTime expiresAt = previousTimeStamp + interval;

            detectedClockSkew = false;
            // The previous timestamp is compared against UtcNow, so it must be in UTC.
            if (expiresAt < DateTime.UtcNow)
            {
                returnValue = true;
            }
            else
            {
                // If the expiry lies more than ten intervals ahead of now, the stored timestamp is
                // treated as clock skew and the interval counts as elapsed anyway. With a 1-minute
                // interval, an expiry more than 10 minutes in the future triggers this.
                TimeSpan clockSkewCheckSpan = TimeSpan.FromTicks(interval.Ticks * 10);
                DateTime clockSkewCheckTime = DateTime.UtcNow + clockSkewCheckSpan;

                //This is just a double-check for clock skew.
                if (expiresAt > clockSkewCheckTime)
                {
                    detectedClockSkew = true;
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Accepts two TimeSpan's and returns the larger of the two
        /// </summary>
        /// <param name="ts1">TimeSpan1 for comparison</param>
        /// <param name="ts2">TimeSpan2 for comparison</param>
        /// <returns>Either ts1 or ts2 depending on which one is larger</returns>
        public static TimeSpan TimeSpanMax(TimeSpan ts1, TimeSpan ts2)
        {
            return ts1 >= ts2 ? ts1 : ts2;
        }

        /// <summary>
        /// Checks if the time is in the window from the provided window start with the length provided by windowLength.
        /// </summary>
        /// <param name="time">DateTime object that is being checked</param>
        /// <param name="windowStart">TimeSpan object which represents the time of day the window opens</param>
        /// <param name="windowLength">TimeSpan object which represents the length of the window</param>
        /// <returns>True if the time provided is within the time window provided.</returns>
        /// <remarks>The time provided should have it's kind as DateTimeKind.Utc or the results may not be as expected.</remarks>
        public static bool IsInTimeWindow(DateTime time, TimeSpan windowStart, TimeSpan windowLength)
        {
            ChkArg.IsGreaterThanOrEqualTo(windowStart, TimeSpan.Zero, "Value must be greater than or equal to TimeSpan.Zero. windowStart={0}", windowStart);
            ChkArg.IsLessThan(windowStart, TimeSpan.FromDays(1), "Value must be less than or equal to 1 day. windowStart={0}", windowStart);
            ChkArg.IsGreaterThanOrEqualTo(windowLength, TimeSpan.Zero, "Value must be greater than or equal to TimeSpan.Zero. windowLength={0}", windowLength);
            ChkArg.IsLessThanOrEqualTo(windowLength, TimeSpan.FromDays(1), "Value must be less than or equal to 1 day. windowLength={0}", windowLength);

            // Subtracting the window start and taking TimeOfDay lets a window wrap past midnight.
            // With start 22:00 and length 4h, 01:00 becomes 03:00, which is less than 4h, so it is
            // inside the window.
            var offsetTime = time - windowStart;
            // The window end is exclusive, and a zero length never matches.
            return offsetTime.TimeOfDay < windowLength;
        }

        /// <summary>
        /// Ensures that the provided TimeSpan object is between 0 and 1 day. 
        /// </summary>
        /// <param name="time">Negative or positive value representing a duration of time</param>
        /// <returns>A time window 24 hours in length which is in the range from 0 to 24 hours. </returns>
        public static TimeSpan ModOneDay(TimeSpan time)
        {
            return Mod(time, TimeSpan.FromDays(1));
        }

        /// <summary>
        /// Ensures that the provided TimeSpan object is between 0 and the provided maximum.
        /// </summary>
        /// <param name="time">Negative or positive value representing a duration of time</param>
        /// <param name="max">Maximum number of ticks for the time object that will be returned.</param>
        /// <returns>A time window the duration of the maximum and in the range from 0 to the maximum provided.</returns>
        public static TimeSpan Mod(TimeSpan time, TimeSpan max)
        {
            // In C#, % keeps the sign of the dividend, so a negative remainder is shifted up by
            // max. For example, -1h mod 24h gives 23h. A zero max throws DivideByZeroException.
            long mod = time.Ticks % max.Ticks;
            return TimeSpan.FromTicks(mod + (mod < 0 ? max.Ticks : 0));
        }
        /// <summary>
        /// Computes the product of a given TimeSpan and a given float.
        /// </summary>
        /// <param name="duration">A given TimeSpan.</param>
        /// <param name="scaleFactor">A given float representing a scale factor.</param>
        /// <returns>A TimeSpan computed by multiplying the given duration by the given scale factor.</returns>
        /// <example>
        /// var result = TimeHelpers.Product(TimeSpan.FromMinutes(2), 1.5f);
        /// This yields a TimeSpan of 180 seconds.
        /// </example>
        public static TimeSpan Product(TimeSpan duration, float scaleFactor)
        {
            // The float multiplication has about 7 significant digits, so large durations lose
            // tick precision.
            return TimeSpan.FromTicks((long)(duration.Ticks * scaleFactor));
        }

        /// <summary>
        /// Round a DateTime up to the nearest multiple of roundingTimeSpan
        /// </summary>
        /// <param name="dateTime">The DateTime to round</param>
        /// <param name="roundingTimeSpan">The TimeSpan to round to</param>
        /// <returns>The rounded time</returns>
        /// <remarks>A date that is exactly on the boundary is returned unchanged</remarks>
        public static DateTime RoundUp(DateTime dateTime, TimeSpan roundingTimeSpan)
        {
            // This is ceiling division on ticks. With a 1-minute span, 12:00:00.0001 becomes 12:01
            // and 12:00 stays unchanged. The result has Kind Unspecified, and a zero span throws.
            return new DateTime((dateTime.Ticks + roundingTimeSpan.Ticks - 1) / roundingTimeSpan.Ticks * roundingTimeSpan.Ticks);
        }

        /// <summary>
        /// Round a DateTime down to the nearest multiple of roundingTimeSpan
        /// </summary>
        /// <param name="dateTime">The DateTime to round</param>
        /// <param name="roundingTimeSpan">The TimeSpan to round to</param>
        /// <returns>The rounded time</returns>
        /// <remarks>A date that is exactly on the boundary is returned unchanged</remarks>
        public static DateTime RoundDown(DateTime dateTime, TimeSpan roundingTimeSpan)
        {
            // Integer division floors positive ticks. The result has Kind Unspecified.
            return new DateTime(dateTime.Ticks / roundingTimeSpan.Ticks * roundingTimeSpan.Ticks);
        }

        /// <summary>
        /// Round a DateTime up to the nearest multiple of a given period
        /// </summary>
        /// <param name="dateTime">The DateTime to round</param>
        /// <param name="period">Period to round to (One of Second, Minute, Hour, Day, Month)</param>
        /// <returns>The rounded time</returns>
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
                case Period.Month:
                    // December rolls over to January 1 of the next year. Any date, even one
                    // already on the first of a month, moves to the next month, and the time of
                    // day is dropped.
                    return dateTime.Month == 12
                        ? new DateTime(dateTime.Year + 1, 1, 1)
                        : new DateTime(dateTime.Year, dateTime.Month + 1, 1);
                default:
                    throw new NotImplementedException(String.Format("Unrecognized value for period - {0}", period));
            }
        }

        /// <summary>
        /// Round a DateTime down to the nearest multiple of a given period
        /// </summary>
        /// <param name="dateTime">The DateTime to round</param>
        /// <param name="period">Period to round to (One of Second, Minute, Hour, Day, Month)</param>
        /// <returns>The rounded time</returns>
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
                case Period.Month:
                    // This drops the day and the time of day, giving midnight on the first of the
                    // month.
                    return new DateTime(dateTime.Year, dateTime.Month, 1);
                default:
                    throw new NotImplementedException(String.Format("Unrecognized value for period - {0}", period));
            }
        }

        /// <summary>
        /// Get the next time with a given period after a given DateTime
        /// </summary>
        /// <param name="dateTime">The DateTime</param>
        /// <param name="period">Period to round to (One of Second, Minute, Hour, Day, Month)</param>
        /// <returns>The next time with the given period after the given DateTime</returns>
        /// <example>
        /// If the given DateTime is 2/2/2012 2:02:02 PM and the given Period is Minute, the returned DateTime will be 2/2/2012 2:03 PM.
        /// If the given DateTime is 2/2/2012 2:00:00 PM and the given Period is Minute, the returned DateTime will be 2/2/2012 2:01 PM.
        /// </example>
        /// <remarks>This function will never return the same time that is passed in.</remarks>
        public static DateTime GetNextPeriodicTime(DateTime dateTime, Period period)
        {
            // Adding 1 ms moves a time that sits on a boundary past it, so the result is later
            // than the input. Times within 1 ms before a boundary also skip that boundary.
            return RoundUp(dateTime.AddMilliseconds(1), period);
        }

        /// <summary>
        /// Get the previous time with a given period before a given DateTime
        /// </summary>
        /// <param name="dateTime">The DateTime</param>
        /// <param name="period">Period to round to (One of Second, Minute, Hour, Day, Month)</param>
        /// <returns>The previous time with the given period before the given DateTime</returns>
        /// <example>
        /// If the given DateTime is 2/2/2012 2:02:02 PM and the given Period is Minute, the returned DateTime will be 2/2/2012 2:02:00 PM.
        /// If the given DateTime is 2/2/2012 2:00:00 PM and the given Period is Minute, the returned DateTime will be 2/2/2012 1:59 PM.
        /// </example>
        /// <remarks>This function will never return the same time that is passed in.</remarks>
        public static DateTime GetPreviousPeriodicTime(DateTime dateTime, Period period)
        {
            // Subtracting 1 ms moves a time that sits on a boundary below it, so the result is
            // earlier than the input.
            return RoundDown(dateTime.AddMilliseconds(-1), period);
        }

        /// <summary>
        /// Add a multiple of a Period
        /// </summary>
        /// <param name="time">DateTime to add to</param>
        /// <param name="period">Unit in which to add time</param>
        /// <param name="count">Number of units to add</param>
        /// <returns>Original DateTime with the given amount of time added</returns>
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
                    // count * 7 is evaluated as int before being passed to AddDays.
                    return time.AddDays(count * 7);

                case Period.Month:
                    return time.AddMonths(count);

                case Period.Quarter:
                    // A quarter is three calendar months, so AddMonths clamps the day of month.
                    return time.AddMonths(count * 3);

                case Period.Year:
                    return time.AddYears(count);

                default:
                    throw new ArgumentOutOfRangeException("period", period, "Must be a valid enum member");
            }
        }

        /// <summary>
        /// The minimum DateTime representable as a FileTime (Jan. 1st 1601)
        /// </summary>
        public static readonly DateTime MinFileTime = DateTime.FromFileTimeUtc(0);
    }
}
