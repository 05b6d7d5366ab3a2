/*
 * Reads sales records that have no pharmacy code: named columns map into a SalesInputRow, and
 * PlaceCode is always set to "0". The date cell may hold a DateTime or Czech date text.
 */
using System.Data;
using System.Data.Common;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
	public class AnonymousSales : InputFileConverterProvider
	{
		public override InputRow ReadNextLine(DbDataReader reader)
		{
			var parsed = new SalesInputRow();

			for (int i = 0; i < reader.FieldCount; i++)
			{
				var val = reader.GetValue(i);
				if (val == DBNull.Value)
				{
					// An empty Produkt cell returns null for the whole record, dropping anything
					// already parsed from it.
					if (reader.GetName(i) == "Produkt") return null;
					continue;
				}

				switch (reader.GetName(i))
				{
					case "SUKL":
						parsed.ProductCode = val.ToString();
						break;
					case "Produkt":
						parsed.ProductName = (string)val;
						break;
					case "Instituce":
						parsed.Pharmacy.PlaceName = (string)val;
						break;
					case "Ulice":
						parsed.Pharmacy.PlaceAddress = (string)val;
						break;
					case "Mesto":
						parsed.Pharmacy.PlaceCity = (string)val;
						break;
					case "PSC":
						parsed.Pharmacy.PlacePostalCode = val.ToString();
						break;
					case "Mnozstvi":
						parsed.Quantity = Convert.ToInt32(val);
						break;
					case "Datum":
						if (val is DateTime dt)
							parsed.Date = dt;
						else
							parsed.Date = ConvertCzechDate((string)val);
						break;
				}
			}

			parsed.Pharmacy.PlaceCode = "0";
			return parsed;
		}
	}
}
