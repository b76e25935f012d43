/*
 * Turns a start date and a Period value into an NCrontab schedule, and estimates the Period of an
 * existing schedule by counting its hits. TryCreate picks a cron string for each Period: the
 * date-based cases build a midnight expression from the start date through the private Get
 * helpers, while second, minute and hour use fixed strings. GetApproximateFrequency works the
 * other way, probing ever longer windows from a fixed reference date and returning the first level
 * whose count is reached. The helpers share no state.
 */
using NCrontab;
using System;
using System.Globalization;
using System.Linq;

namespace Talmevel.Shared
{
    public static class CrontabScheduleExtensions
    {
        /// <summary>
        /// Converts Period to NCrontab schedules.
        /// </summary>
        /// <param name="start">The date and time that describes when to start the scheudle from.</param>
        /// <param name="period">The in-house period that described when to run the schedule.</param>
        public static CrontabSchedule TryCreate(DateTime start, Period period)
        {
            // Date-based cases anchor the run to the start date's day, month or weekday at
            // midnight; a value outside the listed cases throws instead of returning a schedule.
            switch (period)
            { 
                case Period.Quarter:
                    return CrontabSchedule.Parse(GetQuarterly(start));
                case Period.Week:
                    return CrontabSchedule.Parse(GetWeekly(start));
                case Period.Bimonthly:
                    return CrontabSchedule.Parse(GetBiWeekly(start));
                case Period.Day:
                    return CrontabSchedule.Parse(GetDaily(start));
                case Period.Month:
                    return CrontabSchedule.Parse(GetMonthly(start));
                case Period.Year:
                    // Period.Year is served by GetSemiAnnually, whose string names one day and one
                    // month, so it fires once a year.
                    return CrontabSchedule.Parse(GetSemiAnnually(start));
                case Period.Second:
                    // Only this case uses six fields, so seconds parsing must be switched on
                    // through ParseOptions.
                    return CrontabSchedule.Parse("* * * * * *", new CrontabSchedule.ParseOptions { IncludingSeconds = true });
                case Period.Minute:
                    return CrontabSchedule.Parse("* * * * *");
                case Period.Hour:
                    return CrontabSchedule.Parse("0 * * * *");
                default:
                    throw new ArgumentOutOfRangeException("period", period, "Must be an actual enum value.");
            }
        }

        /// <summary>
        /// Get an approximate frequency of whether the schedule occurs more often than a minute, hour, day, etc.
        /// </summary>
        public static Period GetApproximateFrequency(CrontabSchedule schedule)
        {
            // A fixed reference makes the counts repeatable; each probe counts occurrences between
            // it and the window's end.
            DateTime reference = new DateTime(1999, 1, 1);


            // Thresholds sit one below a full count (59 of 60, 23 of 24, 29 of 30), so a hit lost
            // at a window edge does not drop the schedule a level.
            if (schedule.GetNextOccurrences(reference, reference.AddSeconds(60)).Count() >= 59)
            {
                return Period.Second;
            }

            if (schedule.GetNextOccurrences(reference, reference.AddMinutes(60)).Count() >= 59)
            {
                return Period.Minute;
            }

            if (schedule.GetNextOccurrences(reference, reference.AddHours(24)).Count() >= 23)
            {
                return Period.Hour;
            }

            if (schedule.GetNextOccurrences(reference, reference.AddDays(30)).Count() >= 29)
            {
                return Period.Day;
            }

            // The same one-year window is reused for the rest: 51 hits means weekly, 23 twice a
            // month (Bimonthly), 11 monthly, 3 quarterly, anything fewer yearly.
            if (schedule.GetNextOccurrences(reference, reference.AddDays(366)).Count() >= 51)
            {
                return Period.Week;
            }


            if (schedule.GetNextOccurrences(reference, reference.AddDays(366)).Count() >= 23)
            {
                return Period.Bimonthly;
            }

            if (schedule.GetNextOccurrences(reference, reference.AddDays(366)).Count() >= 11)
            {
                return Period.Month;
            }

            if (schedule.GetNextOccurrences(reference, reference.AddDays(366)).Count() >= 3)
            {
                return Period.Quarter;
            }

            return Period.Year;
        }

        private static string GetNextMonth(int month, int offset)
        {
            // Offsets are at most 9, so one subtraction is enough: month 11 with offset 3 gives
            // 14, then 2.
            var actualMonth = month + offset;

            if (actualMonth > 12)
            {
                actualMonth -= 12;
            }

            return actualMonth.ToString();
        }

        private static string GetQuarterMonths(int month)
        {
            // Example: month 5 yields "5,8,11,2", the start month and every third month after it.
            return string.Join(
                                ",",
                                GetNextMonth(month, 0),
                                GetNextMonth(month, 3),
                                GetNextMonth(month, 6),
                                GetNextMonth(month, 9)
                              );
        }

        private static string GetDaily(DateTime start)
        {
            return "0 0 * * *";
        }

        private static string GetBiWeekly(DateTime start)
        {
            int firstDate;
            int secondDate;

            // Both days stay within 1 to 28, so every month, February included, matches them: day
            // 10 gives 10,24, day 20 gives 6,20, and days 29 to 31 give 14,28.
            if (start.Day <= 14)
            {
                firstDate = start.Day;
                secondDate = start.Day + 14;
            }
            else if (start.Day >= 29)
            {
                firstDate = 14;
                secondDate = 28;
            }
            else
            {
                firstDate = start.Day - 14;
                secondDate = start.Day;
            }

            return "0 0 " + firstDate.ToString(CultureInfo.InvariantCulture) + "," + secondDate.ToString(CultureInfo.InvariantCulture) + " * *";
        }

        private static string GetSemiAnnually(DateTime start)
        {
            // February 29 becomes 28 so the yearly date exists in non-leap years.
            return "0 0 " + (start.Day == 29 && start.Month == 2 ? 28 : start.Day) + " " + start.Month + " *";
        }

        private static string GetMonthly(DateTime start)
        {
            // Days after 28 are capped at 28 so the schedule fires in every month; the quarterly
            // form below does the same.
            return "0 0 " + Math.Min(start.Day, 28) + " * *";
        }

        private static string GetQuarterly(DateTime start)
        {
            return "0 0 " + Math.Min(start.Day, 28) + " " + GetQuarterMonths(start.Month) + " *";
        }

        private static string GetWeekly(DateTime start)
        {
            // The day is appended as the DayOfWeek enum name that ToString gives, not as a number.
            return "0 0 * * " + start.DayOfWeek;
        }

    }
}
