/*
 * Reads sales rows from a delimited or other input file, choosing the parser from the file
 * extension. CSV files are split on commas and TXT files on tabs, both with double-quote quoting
 * and the same fixed column list. Any other extension goes to the inherited reader. Every path
 * hands each field to PopulateSalesRow, which maps it by column name onto the row and its
 * pharmacy. CheckLine validates the row date before running the base checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.UK
{
    public class Gprx : InputFileConverterProvider
    {
        public Gprx()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
	        IsDateValid(fileInfo.ReportFile, row.Date);
	        base.CheckLine(fileInfo, row);
        }

	    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
	    {
		    switch (Path.GetExtension(fileInfo.DownloadPath))
		    {
			    case ".csv":
					// "Flags" appears in this column list but has no case in PopulateSalesRow, so
					// its values are ignored.
					return CsvUtil.Read<SalesInputRow>(fileInfo.DownloadPath, PopulateSalesRow, '"', ',', null, new[] { "Market", "Name", "Address", "Postcode", "Telephone", "Flags", "GpId", "Date", "Quantity", "PcoId" });
			    case ".txt":
					return CsvUtil.Read<SalesInputRow>(fileInfo.DownloadPath, PopulateSalesRow, '"', '\t', null, new[] { "Market", "Name", "Address", "Postcode", "Telephone", "Flags", "GpId", "Date", "Quantity", "PcoId" });
		    }
		    // Other extensions use the inherited reader with the same field callback.
		    return ReadSales(fileInfo.DownloadPath, PopulateSalesRow);
	    }

	    private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
	    {
		    // Every field value must be a string; any other type makes the cast throw.
		    var tok = (string) val;
		    switch (fieldName)
		    {
			    case "Market":
				    parsed.ProductName = tok;
				    break;
			    case "Name":
				    parsed.Pharmacy.PlaceName = tok;
				    break;
			    case "Address":
				    // The address is split on commas or semicolons and each part is trimmed. "A,
				    // B, C, D" gives address "A, B" and city "C". "A, B, C" gives address "A" and
				    // city "B". "A, B" gives address "A" and no city.
				    var addr = tok.Split(',', ';');
				    for (var i = 0; i < addr.Length; i++)
				    {
					    addr[i] = addr[i].Trim();
				    }
				    parsed.Pharmacy.PlaceAddress = addr.Length < 4 ? addr[0] : string.Join(", ", addr.Take(addr.Length - 2));
				    if (addr.Length > 2)
					    parsed.Pharmacy.PlaceCity = addr[addr.Length - 2];
				    break;
			    case "Postcode":
				    parsed.Pharmacy.PlacePostalCode = tok;
				    break;
			    case "Telephone":
				    parsed.Pharmacy.PlaceIco = tok;
				    break;
			    case "GpId":
				    parsed.Pharmacy.PlaceCode = tok;
				    break;
			    case "Date":
					// Only these three exact formats are accepted, read with the invariant
					// culture; anything else throws FormatException.
					parsed.Date = DateTime.ParseExact(tok, new[] { "dd/MM/yyyy", "dd.MM.yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
				    break;
			    case "Quantity":
				    // Parsed with the invariant culture, so a dot is the decimal separator.
				    parsed.Price = decimal.Parse(tok, CultureInfo.InvariantCulture);
				    break;
			    case "PcoId":
				    parsed.Info3 = tok;
				    break;
		    }
	    }
	}
}
