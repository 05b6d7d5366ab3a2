/*
 * Turns a bound icon value into a visibility, so a fallback element shows only when no icon bytes
 * are present; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TelsaVio.Client.Win.App.Forms.HomePage;

/// <summary>Visible when the byte array has no icon.</summary>
public sealed class NoIconToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Null, any non-byte-array value and an empty array all count as no icon and give Visible.
        return value is byte[] icon && icon.Length > 0 ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
