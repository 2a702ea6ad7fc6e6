/*
 * Converts nullable dates and numbers to and from the strings used in offline codes, with dates as
 * eight yyyyMMdd digits and null written as an empty string. It also prepares free text by
 * limiting its length and replacing semicolons.
 */
using System;
using System.Globalization;

namespace PridaDor.Services
{
    public class OfflineCodeGeneratorBase
    {
        protected const string DateFormat = "yyyyMMdd";

        protected static string ToDateString(DateTime? date)
        {
            if (date == null)
                return string.Empty;
            return date.Value.ToString(DateFormat);
        }

        protected static string ToNumberString(long? number)
        {
            if (number == null)
                return string.Empty;
            return number.Value.ToString();
        }

        protected static DateTime GetDate(string dateString)
        {
            DateTime? dt = GetDateNullable(dateString);
            // A missing or empty date falls back to the current local time rather than failing.
            if (dt == null)
                return DateTime.Now;
            return dt.Value;
        }

        protected static DateTime? GetDateNullable(string dateString)
        {
            if (string.IsNullOrEmpty(dateString))
                return null;
            // Parsing is exact and culture-independent, so any other layout throws
            // FormatException.
            return DateTime.ParseExact(dateString, DateFormat, CultureInfo.InvariantCulture);
        }

        protected static long? GetNumberNullable(string numberString)
        {
            if (string.IsNullOrEmpty(numberString))
                return null;
            // Non-numeric text throws FormatException, and values beyond the long range throw
            // OverflowException.
            return Convert.ToInt64(numberString);
        }

        protected static string NormalizeBodyValue(string value, int maxLen)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            // Truncation comes before replacement, and replacement keeps the length, so the result
            // has at most maxLen characters: "a;bcdef" with maxLen 4 becomes "a,bc".
            if (value.Length > maxLen)
                value = value.Substring(0, maxLen);
            return value.Replace(';', ',');
        }
    }
}
