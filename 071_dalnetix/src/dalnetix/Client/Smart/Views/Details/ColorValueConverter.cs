/*
 * Picks the brush for a grid row or cell from a bound value array: an optional override flag
 * yields plain white or black, a non-empty row colour comes next, and otherwise the alternation
 * index selects one of the colours listed from the third value onward. Each System.Drawing.Color
 * is converted to a WPF SolidColorBrush with the same ARGB channels. Conversion back is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using dalnetix.Core.Values.EventManagement;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;

namespace dalnetix.Client.Smart.Views.Details;
public class ColorValueConverter : IMultiValueConverter
{
    public object Convert(
        object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (values == null || values.Length < 3)
            throw new ArgumentNullException("There has to be at least three values specified");

        // A true fifth value overrides everything else: the result is black only when a sixth
        // value exists and is false, and white otherwise.
        if (values.Length >= 5 && values[4] != DependencyProperty.UnsetValue && (bool)values[4])
        {
            if (values.Length == 6 && values[5] != DependencyProperty.UnsetValue && !((bool)values[5]))
                return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            else
                return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
        }

        if (values[1] is System.Drawing.Color)
        {
            System.Drawing.Color rowColor = (System.Drawing.Color)values[1];
            // A non-empty row colour takes priority over the alternating colours.
            if (rowColor != System.Drawing.Color.Empty)
                return Convert(rowColor);
        }

        // Alternation colours start at the third value, so index 1 gives ix 3; a non-int index
        // counts as 0.
        int ix = ((values[0] is int) ? (int)values[0] : 0) + 2;
        // With three values and index 1, ix is 3, so this throws and reports 1 colour.
        if (ix >= values.Length)
            throw new ArgumentOutOfRangeException("alternationIndex", ix,
                string.Format("AlternationIndex out of range, only {0} colors specified", ix - 2));

        if (values[ix] is Brush)
            return values[ix];
        else
            return Convert((System.Drawing.Color)values[ix]);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }

    private static Brush Convert(System.Drawing.Color color)
    {
        return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
    }
}
