/*
 * Maps a decimal to an opaque WPF brush. Null or zero gives black, a value strictly between -1000
 * and 1000 gives orange, and anything else gives red; the colour comes from System.Drawing named
 * colours.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Drawing;


namespace Dalnetix.Client.Win.GrossToNet.Converters
{
    public class KorekceColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Color col = Color.FromName("Black");
            if (value != null)
            {
                // Unboxing needs a boxed decimal; an int or double value throws
                // InvalidCastException.
                decimal korekceValue = (decimal)value;
                if (korekceValue == 0M)
                {
                    col = Color.FromName("Black");
                }
                else if (korekceValue > -1000 && korekceValue < 1000)
                {
                    col = Color.FromName("Orange");
                }
                else
                {
                    col = Color.FromName("Red");
                }
            }
            // Only R, G and B are copied, and FromRgb sets full alpha.
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(col.R, col.G, col.B));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
