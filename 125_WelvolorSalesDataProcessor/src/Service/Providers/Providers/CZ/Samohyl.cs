/*
 * Prepares the first worksheet and then reads it through the base row reader. If cell A1 is blank,
 * row 1 is deleted, and the workbook is saved back over the downloaded file. PopulateSalesRow
 * accepts either of two header spellings for most columns. Reading stops at the first row with
 * neither a product code nor a product name. Rows whose place name is "Anonymizováno" get the
 * fixed code "ANONYM".
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ;

public class Samohyl : InputFileConverterProvider
{
    #region Instance

    public Samohyl()
    {
        ProcessAsReader = false;
    }

    #endregion

    #region Data

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
        var sheet = workbook.Worksheets[0];
        // Deleting the blank first row moves row 2 up, so the base reader finds the header row at
        // the top.
        if (string.IsNullOrWhiteSpace(sheet.Range["A1"].Text))
            sheet.DeleteRow(1);

        // File.Create truncates the downloaded file, so the file on disk is replaced by the edited
        // workbook before any row is read.
        using (FileStream file = File.Create(fileInfo.DownloadPath))
        {
            workbook.SaveAs(file);
        }

        foreach (var parsed in ReadSales(fileInfo.DownloadPath, PopulateSalesRow))
        {
            // The loop ends at this row, and any rows after it are ignored.
            if (string.IsNullOrEmpty(parsed.ProductCode) && string.IsNullOrEmpty(parsed.ProductName))
                break;

            if (parsed.Pharmacy.PlaceName == "Anonymizováno")
                parsed.Pharmacy.PlaceCode = "ANONYM";

            yield return parsed;
        }
    }

    private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        switch (fieldName)
        {
            case "Product ID":
                // The cast throws InvalidCastException if the cell holds a number. IČO uses
                // ToString instead, so numeric values are accepted there.
                parsed.ProductCode = (string)val;
                break;
            case "Product Name":
            case "Popis zboží":
                parsed.ProductName = (string)val;
                break;
            case "Client ID":
            case "Číslo zákazníka":
                parsed.Pharmacy.PlaceCode = (string)val;
                break;
            case "Client Name":
            case "Název zákazníka":
                parsed.Pharmacy.PlaceName = (string)val;
                break;
            case "Client Address":
            case "Adresa zákazníka":
                parsed.Pharmacy.PlaceAddress = (string)val;
                break;
            case "Client City":
            case "Město zákazníka":
                parsed.Pharmacy.PlaceCity = (string)val;
                break;
            case "Client ZIP":
            case "PSČ":
                parsed.Pharmacy.PlacePostalCode = (string)val;
                break;
            case "IČO":
            case "Client Reg No":
                parsed.Pharmacy.PlaceIco = (val).ToString();
                break;
            case "Quantity":
            case "Množství":
                parsed.Quantity = ConvertToInt(val);
                break;
            case "Delivery Date":
            case "Datum dodání":
                parsed.Date = ConvertCzechDate(val);
                break;
            case "Rebate":
            case "Rabat":
                // The price is set only for the string "Ano" or a boxed int 1. A double 1.0 does
                // not equal boxed int 1, so it leaves the price unset.
                if ("Ano".Equals(val) || 1.Equals(val))
                    parsed.Price = 0.01m;
                break;

            default:
                break;
        }
    }

    #endregion

}
