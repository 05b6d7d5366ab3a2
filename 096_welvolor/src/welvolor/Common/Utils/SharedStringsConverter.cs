/*
 * Shows a bound string as the shared text stored under that key, or as the key itself when the
 * lookup gives null. Non-strings give null, and ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Windows.Data;

namespace welvolor.Common.Utils
{
  public class SharedStringsConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      var key = value as string;
      if (key == null)
        return null;

      return Seltevan.Common.Utils.SharedStringsHelper.Text(key) ?? key;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
