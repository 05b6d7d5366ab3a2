using System;
using System.Globalization;

namespace Welvolor.Dalnetix.AdminTool.BLL.Managers.FentafenGPS
{
    /// <summary>
    /// Rules for the parking time (TF_WAIT_TIME) column of the GPS logbook export: a duration
    /// written as hours:minutes or hours:minutes:seconds, where the hours may exceed 24.
    /// </summary>
    public static class FentafenGPSCommon
    {
        /// <summary>
        /// True for an empty value or a duration such as "0:45", "12:05" or "26:10:30".
        /// </summary>
        public static bool Is_TF_WAIT_TIME_Valid(string value)
        {
            return string.IsNullOrWhiteSpace(value) || TryParse(value, out _);
        }

        /// <summary>
        /// The duration as "hh:mm:ss" (hours not wrapped at 24, "26:10" gives "26:10:00"); an
        /// empty value gives an empty string and an invalid one throws FormatException.
        /// </summary>
        public static string parseTF_WAIT_TIME(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return string.Empty;
            if (!TryParse(value, out TimeSpan duration))
                throw new FormatException($"Invalid parking time '{value}'.");
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}",
                (int)duration.TotalHours, duration.Minutes, duration.Seconds);
        }

        private static bool TryParse(string value, out TimeSpan duration)
        {
            duration = TimeSpan.Zero;
            string[] parts = value.Trim().Split(':');
            if (parts.Length < 2 || parts.Length > 3)
                return false;
            int[] numbers = new int[3];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]))
                    return false;
            }
            if (numbers[1] > 59 || numbers[2] > 59)
                return false;
            duration = new TimeSpan(numbers[0], numbers[1], numbers[2]);
            return true;
        }
    }
}
