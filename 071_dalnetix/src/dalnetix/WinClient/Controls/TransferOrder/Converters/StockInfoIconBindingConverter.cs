/*
 * Multi-value converter that picks a stock status icon from three bound values: a decimal
 * reference cmp, an int quantity and a reading-stock flag. The first matching check wins, in this
 * order: no quantity (gray), reading in progress (question mark), zero (red), at or above the
 * reference (green), below it (orange). Each icon is a new BitmapImage loaded from a pack URI in
 * the dalnetix.Client.Win.App assembly.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Dalnetix.WinClient.Controls.TransferOrder.Converters
{
    public class StockInfoIconBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The as casts turn a value of any other type, including UnsetValue, into null instead
            // of throwing.
            decimal? cmp = values[0] as decimal?;
            int? quantity = values[1] as int?;
            bool? readingStock = values[2] as bool?;

            // Quantity 5 with cmp 5, or with no cmp, is green; quantity 3 with cmp 5 falls through
            // to orange.
            if (quantity == null)
                return new BitmapImage(new Uri("pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Gray.png"));
            else if (readingStock != null && (bool)readingStock)
                return new BitmapImage(new Uri("pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Question.png"));
            else if (quantity == 0)
                return new BitmapImage(new Uri("pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Red.png"));
            else if (cmp == null || quantity >= cmp)
                return new BitmapImage(new Uri("pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Green.png"));
            else if (quantity < cmp)
                return new BitmapImage(new Uri("pack://application:,,,/dalnetix.Client.Win.App;component/Controls/TransferOrder/Resources/Orange.png"));

            return null;
        }

        public Object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
