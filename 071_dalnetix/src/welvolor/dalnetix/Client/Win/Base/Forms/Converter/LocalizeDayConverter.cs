/*
 * Converts a DayOfWeek value to its day name in the configured application culture, ignoring the
 * culture that WPF passes in.
 */
using System.Globalization;
using System.Windows.Data;

using TelsaVio.Config;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Converter
{
    public class LocalizeDayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-DayOfWeek value, including a boxed integer, yields an empty string
            // instead of an exception.
            if (value == null || !value.GetType().Equals(typeof(DayOfWeek)))
            {
                return "";
            }

            return new System.Globalization.CultureInfo(ClientWinCFG.AppCulture).DateTimeFormat.GetDayName((DayOfWeek)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
