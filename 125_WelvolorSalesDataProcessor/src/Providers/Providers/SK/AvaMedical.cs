/*
 * Converts a supplier Excel workbook into sales rows. PreProcess runs first and rewrites the file
 * in place: it keeps only the first worksheet, deletes the unused columns and checks that the ten
 * remaining header cells are in the expected order. After that, ReadNextLine maps each reader
 * record to a SalesInputRow by column name. The SalesInputRow overload of CheckLine applies the
 * report-file date check and the base checks. The StockInputRow overload only requires the row
 * date to fall in the month and year of the report's date of sale.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data.Common;
using System.IO;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class AvaMedical : InputFileConverterProvider
{
    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }
    /// <summary>
    /// Builds one sales row from the reader's current record. Column names are compared
    /// upper-cased, so the header "Nazov_Tov" that PreProcess requires matches "NAZOV_TOV" here.
    /// </summary>
    public override InputRow ReadNextLine(DbDataReader reader)
    {
        var row = new SalesInputRow();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            var value = reader.GetValue(i);
            // A null product code makes the method return null instead of a row. Any other null
            // column is simply skipped.
            if (value == DBNull.Value)
            {
                switch (reader.GetName(i).ToUpperInvariant())
                {
                    case "CISLO_TOV":
                        return null;
                }

                continue;
            }

            switch (reader.GetName(i).ToUpperInvariant())
            {
                case "CISLO_TOV":
                    row.ProductCode = value.ToString();
                    break;
                case "NAZOV_TOV":
                    row.ProductName = (string)value;
                    break;
                case "CISLO_ODB":
                    row.Pharmacy.PlaceCode = value.ToString();
                    break;
                case "NAZOV_ODB":
                    row.Pharmacy.PlaceName = (string)value;
                    break;
                case "ULICA_PRIJ":
                    row.Pharmacy.PlaceAddress = (string)value;
                    break;
                case "MESTO":
                    row.Pharmacy.PlaceCity = (string)value;
                    break;
                case "MNOZSTVO":
                    // Unboxing requires the cell to hold a double. The fraction is truncated
                    // toward zero, so 2.9 becomes 2.
                    row.Quantity = (int)(double)value;
                    break;
                case "DATUMVYDAJ":
                    // The date may arrive as a real date value or as text, and text goes through
                    // ConvertCzechDate.
                    if (value is DateTime)
                        row.Date = (DateTime)value;
                    else
                        row.Date = ConvertCzechDate((string)value);
                    break;
                case "PSC":
                    row.Pharmacy.PlacePostalCode = (string)value;
                    break;
                case "ICO":
                    row.Pharmacy.PlaceIco = (string)value;
                    break;
            }
        }

        return row;
    }

    public override void PreProcess(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo)
    {
        var book = ExcelUtil.Open(fileInfo.DownloadPath);
        var sheet = book.Worksheets[0];
        // Removes the sheet at index 1 repeatedly until only the first sheet is left.
        while (book.Worksheets.Count > 1)
            book.Worksheets.Remove(1);

        // Columns are deleted from right to left so each deletion leaves the earlier indexes
        // unchanged. Deleting 21–35, 14–19, 6–8 and 2 moves the original columns 1, 3–5, 9–13 and
        // 20 into positions 1–10.
        sheet.DeleteColumn(21, 15);
        sheet.DeleteColumn(14, 6);
        sheet.DeleteColumn(6, 3);
        sheet.DeleteColumn(2);
        // Each header of the trimmed first row is checked from column 10 down to column 1. The
        // first mismatch throws, and the file is left unsaved.
        if (sheet[1, 10].Text != "ULICA_PRIJ")
            throw new ProviderException("File format is incorrect, 17th column has to be ULICA_PRIJ");

        if (sheet[1, 9].Text != "ICO")
            throw new ProviderException("File format is incorrect, 21st column has to be ICO");

        if (sheet[1, 8].Text != "CISLO_ODB")
            throw new ProviderException("File format is incorrect, 19th column has to be CISLO_ODB");

        if (sheet[1, 7].Text != "PSC")
            throw new ProviderException("File format is incorrect, 20th column has to be PSC");

        if (sheet[1, 6].Text != "MESTO")
            throw new ProviderException("File format is incorrect, 14th column has to be MESTO");

        if (sheet[1, 5].Text != "NAZOV_ODB")
            throw new ProviderException("File format is incorrect, 13th column has to be NAZOV_ODB");

        if (sheet[1, 4].Text != "MNOZSTVO")
            throw new ProviderException("File format is incorrect, 8th column has to be MNOZSTVO");

        if (sheet[1, 3].Text != "Nazov_Tov")
            throw new ProviderException("File format is incorrect, 5th column has to be Nazov_Tov");

        if (sheet[1, 2].Text != "DATUMVYDAJ")
            throw new ProviderException("File format is incorrect, 3rd column has to be DATUMVYDAJ");

        if (sheet[1, 1].Text != "CISLO_TOV")
            throw new ProviderException("File format is incorrect, 1st column has to be CISLO_TOV");

        // Writes the trimmed workbook back over DownloadPath, so the reading step sees only the
        // ten checked columns first.
        book.Close(true, fileInfo.DownloadPath);
    }

    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesDataProcessor.Providers.Providers.InputFileProviders.StockInputRow row)
    {
        // Only month and year are compared, so any day within the month of sale passes.
        if (row.Date.Month != ((ReportFileNoContent)fileInfo.ReportFile).DateOfSale.Month || row.Date.Year != ((ReportFileNoContent)fileInfo.ReportFile).DateOfSale.Year)
            throw new ApplicationException("Date " + row.Date.ToString() + " is not within month of sale " + ((ReportFileNoContent)fileInfo.ReportFile).DateOfSale.ToShortDateString());
    }
}
