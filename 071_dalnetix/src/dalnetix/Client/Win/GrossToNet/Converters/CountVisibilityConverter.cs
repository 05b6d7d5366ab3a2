using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace Dalnetix.Client.Win.GrossToNet.Converters
{
    /// <summary>
    /// Vraci visibility collapsed, pokud je list.Count == 0.
    /// Parameter ocekava hodnotu "true" nebo "false".
    /// Pokud je parameter "true", pak vraci visibility collapsed pokud list.Count != 0.
    /// Pokud je parameter "false", pak vraci visibility collapsed pokud list.Count == 0.
    /// To samozřejmě znamená, že vrací opak, než by se zdalo při použití tohoto konvertoru samostatně.
    /// Pokud je parameter null, pak je cinnost konvertoru defaultne jako pri parametru "false".
    /// </summary>
    public class CountVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Shows a list only when it has items; a parameter that parses as true inverts this and
        /// shows only an empty or null list.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool addReverted = false;
            if (parameter != null)
            {
                // An unparsable parameter leaves addReverted false, so anything but "true" behaves
                // like "false".
                bool.TryParse(parameter.ToString(), out addReverted);
            }
            if (value == null)
            {
                // A null value counts as an empty list.
                return addReverted ? Visibility.Visible : Visibility.Collapsed;
            }
            if (addReverted)
            {
                // Value must implement IList, otherwise the cast throws.
                return ((IList)value).Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            return ((IList)value).Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
