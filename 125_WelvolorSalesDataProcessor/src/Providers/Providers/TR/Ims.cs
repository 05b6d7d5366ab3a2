/*
 * Turns a single-sheet Excel matrix into a pipe-delimited text file before the inherited parsing
 * runs. In the matrix, districts run down the rows and each product takes two columns, units and
 * value. Every district and product pair that has a nonzero unit or value becomes one line of
 * "District|Product|Units|Price". The original file is then deleted, and DownloadPath is repointed
 * to the new .txt file.
 */
using System;
using System.Configuration.Provider;
using System.IO;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.TR;

public class Ims : PL.Ims
{
    public override void PreProcess(SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo)
    {
        var newFilename = Path.ChangeExtension(fileInfo.DownloadPath, ".txt");
        using var target = new StreamWriter(newFilename);
        target.WriteLine("District|Product|Units|Price");
        var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
        if (workbook.Worksheets.Count > 1)
            throw new ProviderException("Source file contain more than one sheet");

        var sheet = workbook.Worksheets[0];
        // After the first column and first row are removed, row 1 holds product names, row 2 holds
        // the UNIT and Value TL labels, rows 3 onward hold districts, and column 1 holds district
        // names.
        sheet.DeleteColumn(1);
        sheet.DeleteRow(1);
        if (string.IsNullOrEmpty(sheet[1, 2].Value))
            throw new ProviderException("Product names are expected on 2nd row starting column C");

        if (string.IsNullOrEmpty(sheet[3, 1].Value))
            throw new ProviderException("Districts are expected at 2nd column starting row 4");

        if (sheet[2, 2].Value != "UNIT")
            throw new ProviderException("UNIT is expeced at cell C3");

        if (sheet[2, 3].Value != "Value TL")
            throw new ProviderException("Value TL is expected at cell D3");

        for (int row = 3; row <= sheet.Rows.Length; row++)
        {
            // Steps two columns at a time. The product name is read from the units column, and the
            // value is read from the column to its right.
            for (int column = 2; column <= sheet.Columns.Length; column += 2)
            {
                var units = CheckValue(sheet, row, column);
                var price = CheckValue(sheet, row, column + 1);
                // A pair is written unless both cells read as "0", so a district with no sales of
                // a product leaves no line.
                if (units != "0" || price != "0")
                {
                    target.WriteLine("{0}|{1}|{2}|{3}",
                        sheet[row, 1].Value.Trim(),
                        sheet[1, column].Value.Trim(),
                        units,
                        price
                    );
                }
            }
        }

        File.Delete(fileInfo.DownloadPath);
        // Later steps that use DownloadPath now read the text file.
        fileInfo.DownloadPath = newFilename;
    }

    /// <summary>
    /// Normalises an empty cell, "-" or "0" to "0", and requires anything else to parse as a
    /// double. The original text is returned unchanged.
    /// </summary>
    private static string CheckValue(IWorksheet sheet, int row, int column)
    {
        var value = sheet[row, column].Value;
        if (string.IsNullOrEmpty(value) || value == "-" || value == "0")
            return "0";

        if (!double.TryParse(value, out var price))
            throw new ProviderException($"Cell at row {row + 1}, column {column + 1} contains invalid value '{value}'");

        return value;
    }
}
