namespace GALNEREL.BelviDor.Services
{
    using System;
    using System.Globalization;

    public class UtcIso8601DateTimeService : IDateTimeService
    {
        public DateTime CurrentDateTime => DateTime.UtcNow;

        public int CurrentWeekNumber => GetWeekNumber(DateTime.UtcNow);

        /// <summary>
        /// This is the calendar year, not the ISO week-based year, so near the turn of the year it
        /// can be paired with a week number that belongs to the neighbouring year. Each property
        /// reads the clock separately.
        /// </summary>
        public int CurrentYear => GetYear(DateTime.UtcNow);

        /// <summary>
        /// Milliseconds since the Unix epoch, not seconds.
        /// </summary>
        public long CurrentUnixTimestamp => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public string DateTimeFormatName { get; } = "ISO 8601";

        public string TimeZoneName { get; } = "UTC";

        /// <summary>
        /// Gets the year part of a <see cref="DateTime"/> object.
        /// </summary>
        /// <param name="dateTime">A <see cref="DateTime"/> object.</param>
        /// <returns>A number representing the year part of the specified date and time.</returns>
        public int GetYear(DateTime dateTime)
        {
            return dateTime.Year;
        }

        /// <summary>
        /// Gets the ISO 8601 week number of a <see cref="DateTime"/> object, using the
        /// invariant culture's calendar.
        /// </summary>
        /// <param name="dateTime">A <see cref="DateTime"/> object.</param>
        /// <returns>A number representing week of year of the specified date and time.</returns>
        public int GetWeekNumber(DateTime dateTime)
        {
            var dayOfWeek = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(dateTime);
            // Moves Monday to Wednesday onto the Thursday to Saturday of the same week. With
            // FirstFourDayWeek, the number then matches ISO 8601 also at year ends, where the
            // plain call can differ.
            if (dayOfWeek >= DayOfWeek.Monday && dayOfWeek <= DayOfWeek.Wednesday)
            {
                dateTime = dateTime.AddDays(3);
            }

            return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(dateTime, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Gets the number of weeks in year.
        /// </summary>
        /// <param name="year">The year.</param>
        /// <returns>
        /// The number of weeks in specified year.
        /// </returns>
        public int GetWeeksInYear(int year)
        {
            // P gives the weekday of 31 December, with 0 for Sunday. The ISO year has 53 weeks
            // when it ends on a Thursday or when the year before ends on a Wednesday.
            return P(year) == 4 || P(year - 1) == 3 ? 53 : 52;
        }

        private int P(int year)
        {
           return (year + (year / 4) - (year / 100) + (year / 400)) % 7;
        }
    }
}
