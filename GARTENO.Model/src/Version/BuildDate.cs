/*
 * Holds a two-digit year, month, day and daily build number. These default to the current local
 * date with build 1 and can be overridden from an eight-character yymmddbb string. Parsing works
 * field by field, so a short or partly non-numeric string replaces only the fields it can read.
 * ToString writes the same fixed-width form back.
 */
using System;
using System.Text;

namespace GARTENO.Model.Version
{
    public class BuildDate
    {
        public int Year { get; protected set; }
        public int Month { get; protected set; }
        public int Day { get; protected set; }
        public int DailyBuild { get; protected set; }

        public BuildDate(string buildDateString = null)
        {
            Reset();
            ParseFrom(buildDateString);
        }

        private void Reset()
        {
            DateTime now = DateTime.Now;
            // Keeps only the last two digits of the year, matching the two-character field that
            // ParseFrom reads.
            Year = now.Year % 100;
            Month = now.Month;
            Day = now.Day;
            DailyBuild = 1;
        }

        public void ParseFrom(string buildDateString)
        {
            if (buildDateString == null)
                return;

            const int yearIndex  = 0, monthIndex  = 2, dayIndex  = 4, buildIndex  = 6;
            const int yearLength = 2, monthLength = 2, dayLength = 2, buildLength = 2;

            // Each field is taken only when the string is long enough to contain it, so "2403"
            // sets year 24 and month 3 and leaves day and build at their defaults.
            string yearStr  = (buildDateString.Length >= (yearIndex  + yearLength))  ? buildDateString.Substring(yearIndex,  yearLength)  : string.Empty;
            string monthStr = (buildDateString.Length >= (monthIndex + monthLength)) ? buildDateString.Substring(monthIndex, monthLength) : string.Empty;
            string dayStr   = (buildDateString.Length >= (dayIndex   + dayLength))   ? buildDateString.Substring(dayIndex,   dayLength)   : string.Empty;
            string buildStr = (buildDateString.Length >= (buildIndex + buildLength)) ? buildDateString.Substring(buildIndex, buildLength) : string.Empty;

            // No range check is applied, so a month of "99" is stored as 99, and TryParse also
            // accepts a leading sign, as in "-1".
            if (int.TryParse(yearStr, out int year))
                Year = year;

            if (int.TryParse(monthStr, out int month))
                Month = month;

            if (int.TryParse(dayStr, out int day))
                Day = day;

            if (int.TryParse(buildStr, out int build))
                DailyBuild = build;
        }

        public BuildDate CopyFrom(BuildDate date)
        {
            if (date == null)
                return this;

            Year = date.Year;
            Month = date.Month;
            Day = date.Day;
            DailyBuild = date.DailyBuild;
            
            return this;
        }

        public BuildDate GetCopy()
        {
            return new BuildDate().CopyFrom(this);
        }

        public override string ToString()
        {
            var buildDate = new StringBuilder();

            // Pads each field to at least two digits; a value of 100 or more widens the result
            // beyond eight characters.
            buildDate.Append(Year.ToString().PadLeft(2, '0'));
            buildDate.Append(Month.ToString().PadLeft(2, '0'));
            buildDate.Append(Day.ToString().PadLeft(2, '0'));
            buildDate.Append(DailyBuild.ToString().PadLeft(2, '0'));

            return buildDate.ToString();
        }
    }
}
