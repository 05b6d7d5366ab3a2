/*
 * A shared one-way WPF converter that turns an int page size into the label from
 * GrossToNetListPage.PageSizeLabel. Any other value becomes its ToString text, and null stays
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalnetix.Client.Win.GrossToNet
{
    public sealed class PageSizeTextConverter : IValueConverter
    {
        public static PageSizeTextConverter Instance { get; } = new PageSizeTextConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int pageSize)
                return GrossToNetListPage.PageSizeLabel(pageSize);

            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so bindings using this converter must stay
            // one-way.
            throw new NotSupportedException();
        }
    }
}
