/*
 * Loads an icon bitmap from the application's packaged resources, choosing between two bound icon
 * names by a boolean state.
 */
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace welvolor.dalnetix.Client.Win.Base.Forms.Converter
{
    public class IconBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than a boxed true, including null or a non-bool value, counts as
            // inactive, so values[2] is chosen.
            bool isActive = (values[0] is bool state) && state;
            var iconPath = isActive ? values[1] as string : values[2] as string;

            // An icon name "lock" resolves to Resources/lock.png inside the
            // dalnetix.Client.Win.App assembly.
            return new BitmapImage(new Uri($"pack://application:,,,/dalnetix.Client.Win.App;component/Resources/{iconPath}.png", UriKind.Absolute));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
