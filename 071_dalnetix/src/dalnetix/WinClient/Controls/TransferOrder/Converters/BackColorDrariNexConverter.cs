/*
 * One-way value converter that picks a background brush from a row's code string: five known codes
 * each get their own light colour, and any other value gets white.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Dalnetix.WinClient.Controls.TransferOrder.Converters
{
    public class BackColorDrariNexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is exact and case-sensitive on ToString(), so "cvs" or "CVS " falls through
            // to the white default.
            switch (value.ToString())
            {
                case "CVS":
                    return new SolidColorBrush(Color.FromRgb(255, 217, 217));
                case "CNS-N":
                    return new SolidColorBrush(Color.FromRgb(217, 225, 242));
                case "CNS-P":
                    return new SolidColorBrush(Color.FromRgb(255, 204, 255));
                case "ATB":
                    return new SolidColorBrush(Color.FromRgb(255, 242, 204));
                case "OTH":
                    return new SolidColorBrush(Color.FromRgb(226, 239, 218));
                default:
                    return new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
