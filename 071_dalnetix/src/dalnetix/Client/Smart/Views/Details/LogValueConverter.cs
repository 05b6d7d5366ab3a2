/*
 * Maps a number to a scale from 1 to 5 through its base-10 logarithm plus one; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace dalnetix.Client.Smart.Views.Details;

public class LogValueConverter : IValueConverter
{
    private const double LogBase = 10;

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var preResult = Math.Log((double)value, LogBase);
        // Values below 1, zero and negatives all give 1; for example 100 gives log 2 and so 3, and
        // 0.5 gives 1.
        if (preResult < 0 || double.IsNaN(preResult) || double.IsNegativeInfinity(preResult) || double.IsPositiveInfinity(preResult))
        {
            return 1;
        }

        // Anything above 10000 is capped at 5.
        if (preResult > 4)
        {
            return 5;
        }

        return 1 + preResult;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
