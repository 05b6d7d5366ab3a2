/*
 * Turns two bound values, a search text and a target text, into a WPF Visibility, so that elements
 * whose text does not contain the search text collapse.
 */
using System.Windows.Data;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Converter
{
    public class FilterLogicConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 2 || string.IsNullOrEmpty(values[0]?.ToString()))
                return System.Windows.Visibility.Visible;

            string searchText = values[0].ToString().ToUpper();
            string targetText = (values[1]?.ToString() ?? string.Empty).ToUpper();

            // Both sides are upper-cased first, so search "ab" keeps target "xAbc" visible; a null
            // target becomes empty and collapses.
            return targetText.Contains(searchText) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
