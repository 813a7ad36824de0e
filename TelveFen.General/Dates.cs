/*
 * Static helpers for calendar dates: listing each day in an inclusive range, finding the first and
 * last day of a month, and picking the later or earlier of two values. The int-based
 * LastDayOfMonth overload passes through the DateTime-based one. The month helpers return dates
 * with a midnight time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveFen.General
{
    /// <summary>
    /// Miscellaneous functions for working with dates.
    /// </summary>
    public class Dates
    {
        /// <summary>
        /// Returns an enumerable range of dates between the from/through dates.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="thru"></param>
        /// <returns></returns>
        public static IEnumerable<DateTime> EachDay(DateTime from, DateTime thru)
        {
            // Both ends are cut down to midnight, so the time of day is ignored. For example, from
            // the 30th at 15:00 of a 31-day month through the 1st of the next month yields the
            // 30th, the 31st and the 1st. A thru date earlier than from yields nothing.
            for (DateTime day = from.Date; day.Date <= thru.Date; day = day.AddDays(1))
                yield return day;
        }

        public static DateTime FirstDayOfMonth(int year, int month)
        {
            return new DateTime(year, month, 1);
        }

        public static DateTime FirstDayOfMonth(DateTime dtOfMonth)
        {
            return FirstDayOfMonth(dtOfMonth.Year, dtOfMonth.Month);
        }

        public static DateTime LastDayOfMonth(int year, int month)
        {
            return LastDayOfMonth(new DateTime(year, month, 1));
        }

        public static DateTime LastDayOfMonth(DateTime dtOfMonth)
        {
            DateTime nextmonth = dtOfMonth.AddMonths(1);
            // Going to the first of the following month and stepping back one day handles every
            // month length and leap years. For example, a February date in a leap year gives March
            // 1, then February 29. The time of day of dtOfMonth is dropped.
            return new DateTime(nextmonth.Year, nextmonth.Month, 1).AddDays(-1);
        }

        public static DateTime GreaterOf(DateTime A, DateTime B)
        {
            // When the two values are equal, A is returned; the same holds in LesserOf.
            return ((A == B || A > B) ? A : B);
        }

        public static DateTime LesserOf(DateTime A, DateTime B)
        {
            return ((A == B || A < B) ? A : B);
        }
    }
}
