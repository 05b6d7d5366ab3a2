/*
 * Links the grid's formula engine to cell values. Formula results become doubles, error messages
 * or null. Cell values become numeric calc values. A NaN or infinite result turns the cell light
 * pink and leaves it empty.
 */
using System.Drawing;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinGrid;

namespace welvolor.dalnetix.Client.Win.Base.Services;

public class CustomFormulaValueConverter : IFormulaValueConverter
    {
        public object ConvertFromUltraCalcValue(UltraCalcValue formulaResult, object context)
        {
            try
            {
                if (!formulaResult.IsError)
                {
                    // The group separator is a space, so grouped numbers written with spaces can
                    // still be read as a double.
                    var numberFormatInfo = new System.Globalization.NumberFormatInfo();
                    numberFormatInfo.NumberGroupSeparator = " ";

                    double result = formulaResult.ToDouble(numberFormatInfo);

                    // NaN.CompareTo(NaN) returns 0, so this test catches a NaN result, which a ==
                    // comparison would never match.
                    if (double.NaN.CompareTo(result) == 0)
                    {
                        ((UltraGridCell)context).Appearance.BackColor = Color.LightPink;
                        return null;
                    }
                    // For example, a formula dividing 1 by 0 gives positive infinity, which lands
                    // here and leaves the cell pink and empty.
                    if (double.PositiveInfinity.CompareTo(result) == 0 || double.NegativeInfinity.CompareTo(result) == 0)
                    {
                        ((UltraGridCell)context).Appearance.BackColor = Color.LightPink;
                        return null;
                    }
                    return result;
                }
                else
                {
                    // Formula errors are shown in the cell as their message text.
                    return formulaResult.ToErrorValue().Message;
                }
            }
            catch
            {
                // Any conversion failure leaves the cell empty.
                return null;
            }
        }


        public UltraCalcValue ConvertToUltraCalcValue(object cellValue, object context)
        {

            // Null and DBNull are passed through as they are, so empty cells stay empty in
            // formulas.
            if (cellValue == null || cellValue == DBNull.Value) return new UltraCalcValue(cellValue);

            // The value goes through its text and double.Parse with the current culture, so text
            // that is not a number makes this throw.
            return new UltraCalcValue(double.Parse(cellValue.ToString()));
        }
    }
