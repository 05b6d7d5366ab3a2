/*
 * Maps a profitability ratio to the Spanish colour name of its band, for a label shown next to the
 * matching background.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalnetix.WinClient.Controls.TransferOrder.Converters
{
    /// <summary>
    /// Returns the colour name that matches the band of ProfitabilityBackColorFenrevoESConverter.
    /// Both must keep the same thresholds, or the label will disagree with the background.
    /// </summary>
    public class ProfitabilityColorNameFenrevoESConverter : IValueConverter
    {
        public object Convert(object values, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or an unset binding value gives WHITE, matching the white background for the
            // same input.
            if (values == null || values.GetType().Name == "NamedObject")
                return "WHITE";

            // 0.62 is above 0.60 but not above 0.65, so it yields CAQUI; 0.5 is not above 0.50, so
            // it yields NARANJA.
            decimal margenActual = System.Convert.ToDecimal(values);

            if (margenActual > (decimal)0.80)
            {
                return "VERDE";		
            }
            else if (margenActual > (decimal)0.65)
            {
                return "TURQUESA";		
            }
            else if (margenActual > (decimal)0.60)
            {
                return "CAQUI";		
            }
            else if (margenActual > (decimal)0.55)
            {
                return "AÑIL";		
            }
            else if (margenActual > (decimal)0.50)
            {
                return "CELESTE";		
            }
            else if (margenActual > (decimal)0.40)
            {
                return "NARANJA";		
            }
            else if (margenActual <= (decimal)0.40)
            {
                // Anything not above 0.40, negatives included, is ROJO.
                return "ROJO";		
            }
            return "WHITE";

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
