/*
 * Provides string and DateTime extensions for the consulting models. They round-trip dates between
 * dd.MM.yyyy text and DateTime, and map in both directions between English risk keys and Czech
 * labels, returning null for any input they do not match.
 */
namespace WebClient.Mobile.Models.Consulting
{
    public static class ConvertExt
    {
        /// <summary>
        /// Splits on dots and takes the day from the first part, the month from the second and the
        /// year from the last. A string without a dot throws IndexOutOfRangeException, and
        /// non-numeric or out-of-range parts throw from int.Parse or the DateTime constructor.
        /// </summary>
        public static DateTime TryMapDate(this string value)
        {
            if (value == null)
                return DateTime.Now;
            var splitted = value.Split('.');
            return new DateTime(int.Parse(splitted.Last()), int.Parse(splitted[1]), int.Parse(splitted[0]));
        }
        public static string TryMapDateValue(this DateTime value)
        {
            return value.ToString("dd.MM.yyyy");
        }

        public static string TryConvertRisk(this string value)
        {
            // Matching is exact and case-sensitive, as in any C# string switch.
            switch (value)
            {
                case "Theft":
                    return "Odcizení";
                case "Fire":
                    return "Požár";
                case "Water":
                    return "Voda";
                case "Hail":
                    return "Krupobití";
                case "Electrical":
                    return "Elektrické dílo";
                case "Mashine":
                    return "Stroje";
                case "Glass":
                    return "Sklo";
                default:
                    return null;
            }
        }
        public static string TryConvertRiskValue(this string value)
        {
            switch (value)
            {
                case "Odcizení":
                    return "Theft";
                case "Požár":
                    return "Fire";
                case "Voda":
                    return "Water";
                case "Krupobití":
                    return "Hail";
                case "Elektrické dílo":
                    return "Electrical";
                case "Stroje":
                    return "Mashine";
                case "Odpovědnost":
                    return "Responsibility";
                case "Sklo":
                    return "Glass";
                default:
                    return null;
            }
        }
    }
}
