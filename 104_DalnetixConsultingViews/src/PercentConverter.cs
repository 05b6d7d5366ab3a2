using System;
using System.Windows.Data;

namespace Dalnetix.Consulting.Views
{
    /// <summary>
    /// Konvertiert einen Double-Wert in String, der einen Prozenntwert mit Maßeinheit p.a. enthält.
    /// </summary>
    public class PercentConverter : IValueConverter
    {
        /// <summary>
        /// The input must be a boxed double holding a fraction, otherwise the cast throws. For
        /// example, 0.0345 formats as "3.5% p.a." using the current thread culture, not the culture
        /// argument.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var val = ((double)(value));
            return String.Format("{0:0.0}% p.a.", (val*100));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // One-way only: binding back from the view throws.
            throw new NotImplementedException();
        }
    }
}
