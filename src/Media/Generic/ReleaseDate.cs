using System;
using System.Runtime.Serialization;

namespace EltaTo.Media.Generic
{
    /// <summary>
    /// A release or air date whose parts may be unknown: 0 stands for an unknown year, month or
    /// day.
    /// </summary>
    [DataContract]
    public class ReleaseDate
    {
        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public int Month { get; set; }

        [DataMember]
        public int Day { get; set; }

        public ReleaseDate(int year, int month, int day)
        {
            Year = year;
            Month = month;
            Day = day;
        }

        /// <summary>
        /// Reads "yyyy-mm-dd", "yyyy-mm" or "yyyy"; anything else throws FormatException.
        /// </summary>
        public ReleaseDate(string date)
        {
            if (string.IsNullOrWhiteSpace(date))
                throw new FormatException("No release date given");
            string[] parts = date.Trim().Split('-');
            if (parts.Length > 3 || parts[0].Length != 4)
                throw new FormatException("Release date not in the form yyyy-mm-dd: " + date);
            Year = int.Parse(parts[0]);
            Month = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            Day = parts.Length > 2 ? int.Parse(parts[2]) : 0;
            if (Month < 0 || Month > 12 || Day < 0 || Day > 31)
                throw new FormatException("Release date out of range: " + date);
        }

        /// <summary>
        /// True for a whole date: year, month and day known and forming a calendar day.
        /// </summary>
        public bool IsValid()
        {
            return Year > 0 && Year <= 9999 && Month >= 1 && Month <= 12 && Day >= 1 && Day <= DateTime.DaysInMonth(Year, Month);
        }

        /// <summary>
        /// "yyyy-mm-dd", leaving off the unknown parts: "2001-05" when the day is unknown, "" when
        /// the year is.
        /// </summary>
        public override string ToString()
        {
            if (Year <= 0)
                return "";
            if (Month <= 0)
                return Year.ToString("0000");
            if (Day <= 0)
                return Year.ToString("0000") + "-" + Month.ToString("00");
            return Year.ToString("0000") + "-" + Month.ToString("00") + "-" + Day.ToString("00");
        }
    }
}
