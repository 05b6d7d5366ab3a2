/*
 * Does the same check as the first-level icon converter but against MaxBonus2_Calculated: orange
 * when FinBonus is above it, green when at or below it, and null for any value that is not a
 * DiscountItemViewModelBase.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;


namespace Dalnetix.Client.Win.GrossToNet.Converters
{
    public class MaximalDiscount2IconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as DiscountItemViewModelBase;
            if (item == null)
            {
                return null;
            }
            // Equal values give green; only a FinBonus strictly greater than MaxBonus2_Calculated
            // gives orange.
            if (item.FinBonus > item.MaxBonus2_Calculated)
            {
                // Each call creates a new BitmapImage from the pack URI.
                return new BitmapImage(new Uri(@"pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Orange.png", UriKind.Absolute));
            }
            return new BitmapImage(new Uri(@"pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Green.png", UriKind.Absolute));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
