/*
 * Converts reader rows into sales rows by matching upper-cased column names, so header case does
 * not matter. A row whose CIS_ODB cell is empty yields null, although CIS_ODB itself fills no
 * field. Codes are read with ToString, so both numeric and text cells are accepted.
 */
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System;
using System.Data;
using System.Data.Common;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
	/// <summary>
	/// Zobor sales provider
	/// </summary>
	public class Zobor : InputFileConverterProvider
    {
        #region Methods


        /// <summary>
        /// Reads the next line
        /// </summary>
        /// <param name="reader"></param>
        public override InputRow ReadNextLine(DbDataReader reader)
        {
            SalesInputRow input = new SalesInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                object value = reader.GetValue(i);

                if (value == DBNull.Value)
                {
                    // Checked per cell, so the row is dropped even when CIS_ODB is the last column
                    // and other fields are already filled.
                    if (reader.GetName(i).ToUpperInvariant() == "CIS_ODB")
                        return null;

                    continue;
                }

                // Upper-casing with the invariant culture also applies to accented letters, so a
                // header written "Kód Šukl" still matches the first case.
                switch (reader.GetName(i).ToUpperInvariant())
                {
                    case "KÓD ŠUKL":
                        input.ProductCode = value.ToString();
                        break;
                    case "NÁZOV PRÍPRAVKU":
                        input.ProductName = (string)value;
                        break;
                    case "KÓD PREV":
                        input.Pharmacy.PlaceCode = value.ToString();
                        break;
                    case "NÁZOV PREVÁDZKY":
                        input.Pharmacy.PlaceName = (string)value;
                        break;
                    case "ULICA":
                        input.Pharmacy.PlaceAddress = (string)value;
                        break;
                    case "MESTO":
                        input.Pharmacy.PlaceCity = (string)value;
                        break;
                    case "MNOŽSTVO":
                        // Only a double cell is accepted; the value is truncated, so 1.5 gives 1.
                        input.Quantity = (int)(double)value;
                        break;
                    case "DÁTUM":
                        // A DateTime cell is used as it is. Any other cell is cast to string for
                        // ConvertCzechDate, so a numeric date cell throws InvalidCastException.
                        if (value is DateTime)
							input.Date = (DateTime)value;
						else
							input.Date = ConvertCzechDate((string)value);
                        break;
                    case "IČO":
                        input.Pharmacy.PlaceIco = value.ToString();
                        break;
                    case "PSČ":
                        input.Pharmacy.PlacePostalCode = value.ToString();
                        break;
                }
            }

            return input;
        }

        #endregion Methods
    }
}
