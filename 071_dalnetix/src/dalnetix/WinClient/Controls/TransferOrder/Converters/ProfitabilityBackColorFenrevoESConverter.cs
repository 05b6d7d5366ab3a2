/*
 * Value converter that grades a profitability ratio into seven background colours, using strict
 * lower thresholds from 0.80 down to 0.40; null or unset input gives white.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Dalnetix.WinClient.Controls.TransferOrder.Converters
{
    public class ProfitabilityBackColorFenrevoESConverter : IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a not-yet-resolved binding value gives white instead of reaching
            // Convert.ToDecimal.
            if (values == null || values.GetType().Name == "NamedObject")
                return new SolidColorBrush(Color.FromRgb(255, 255, 255));

            // Convert.ToDecimal accepts any convertible number, so a bound double of 0.7 becomes
            // 0.7m.
            decimal margenActual = System.Convert.ToDecimal(values);

            // The thresholds are exclusive: exactly 0.80 is turquoise, 0.60 is añil, and 0.40 or
            // below, negatives included, is red.
            if (margenActual > (decimal)0.80)
            {
                return new SolidColorBrush(Color.FromRgb(51, 204, 51));//VERDE		
            }
            else if (margenActual > (decimal)0.65)
            {
                return new SolidColorBrush(Color.FromRgb(0, 255, 153));//TURQUESA		
            }
            else if (margenActual > (decimal)0.60)
            {
                return new SolidColorBrush(Color.FromRgb(146, 208, 80));//CAQUI		
            }
            else if (margenActual > (decimal)0.55)
            {
                return new SolidColorBrush(Color.FromRgb(132, 151, 176));//AÑIL		
            }
            else if (margenActual > (decimal)0.50)
            {
                return new SolidColorBrush(Color.FromRgb(214, 220, 228));//CELESTE		
            }
            else if (margenActual > (decimal)0.40)
            {
                return new SolidColorBrush(Color.FromRgb(255, 192, 0));//NARANJA		
            }
            else if (margenActual <= (decimal)0.40)
            {
                return new SolidColorBrush(Color.FromRgb(255, 0, 0));//ROJO		
            }

            return new SolidColorBrush(Color.FromRgb(255, 255, 255));

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
