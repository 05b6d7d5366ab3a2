/*
 * Holds two multi-value converters that turn bound numbers into brushes. The first grades a margin
 * computed from two values into four colour bands, with white for unset, zero or non-positive
 * results. The second picks a named colour when any amount is positive, and black otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Dalnetix.WinClient.Controls.TransferOrder.Converters
{
    public class BackColorFenrevoESConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // DependencyProperty.UnsetValue is of WPF's internal NamedObject type, so a binding
            // that has not resolved yet gets white instead of a conversion error.
            if (values[0].GetType().Name == "NamedObject" || values[1].GetType().Name == "NamedObject")
                return new SolidColorBrush(Color.FromRgb(255, 255, 255));

            decimal stock = System.Convert.ToDecimal(values[0]);
            decimal pvp = System.Convert.ToDecimal(values[1]);
            if (stock == 0 || pvp == 0)
            {
                return new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }

            // Stock 10 with pvp 2 gives 0.8, green; pvp 3.5 gives 0.65, purple; pvp 4.5 gives
            // 0.55, orange; pvp 10 or more gives 0 or less, white. The lower bounds are inclusive.
            decimal margenActual = 1 - (pvp / stock);

            if (margenActual >= (decimal)0.7)
            {
                return new SolidColorBrush(Color.FromRgb(146, 208, 80));
            }
            else if (margenActual >= (decimal)0.6)
            {
                return new SolidColorBrush(Color.FromRgb(180, 128, 217));
            }
            else if (margenActual >= (decimal)0.55)
            {
                return new SolidColorBrush(Color.FromRgb(255, 192, 0));
            }
            else if (margenActual > 0)
            {
                return new SolidColorBrush(Color.FromRgb(255, 0, 0));
            }

            return new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class ItemColorMultiBingindConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasValue = false;
            // Every value but the last is read as a boxed decimal amount; the last is the colour
            // name.
            for (int i = 0; i < values.Length - 1; i++)
            {
                hasValue |= (values[i] != DependencyProperty.UnsetValue && (decimal)values[i] > 0);
            }

            // With values {0m, 3m, "Red"}, hasValue is true and the brush is red. Color.FromName
            // on an unknown name yields zero RGB, which is black, and alpha is dropped because
            // FromRgb is opaque.
            System.Drawing.Color c = System.Drawing.Color.FromName(hasValue ? values[values.Length - 1].ToString() : "Black");

            return new SolidColorBrush(Color.FromRgb(c.R, c.G, c.B));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
