/*
 * Shows an element only when the bound string matches one of the '|'-separated codes in the
 * parameter. For example, value "B" with parameter "A|B" gives Visible, and "C" gives Collapsed;
 * binding back is not supported.
 */
namespace Dalnetix.Consulting.Views
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    
    /// <summary>
    /// Converts dynamic value code list to visibility.
    /// </summary>
    public class DynamicValueVisibilityConverter : IValueConverter
    {
      /// <inheritdoc />
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
        string[] items = ((string)parameter).Split('|');
        // Array.IndexOf compares exactly and is case-sensitive, so "b" does not match "B".
        return Array.IndexOf(items, (string)value) >= 0 ? Visibility.Visible : Visibility.Collapsed;
      }

      /// <inheritdoc />
      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
        throw new NotSupportedException();
      }
    }
}
