/*
 * Handles stock files. Before reading, it checks the headers of the first worksheet, removes every
 * column except product code, description and stock, and saves the result as an .xls file whose
 * path replaces the download path. Each reader record then becomes one StockInputRow, dated with
 * the report file's sale date.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data.Common;
using System.IO;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
  public class ZZM : InputFileConverterProvider
  {
    public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
    {
      row.Date = fileInfo.ReportFile.DateOfSale;
      base.CheckLine(fileInfo, row);
    }

    public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
    {
      var row = new StockInputRow();
      for (var i = 0; i < reader.FieldCount; i++)
      {
        object value = reader.GetValue(i);
        if (value == DBNull.Value)
        {
          continue;
        }

        switch (reader.GetName(i))
        {
          case "Zboží":
            row.ProductCode = reader.GetString(i);
            break;
          case "Popis":
            row.ProductName = reader.GetString(i);
            break;
          case "Sklad (zákl.m. jednotka)":
            // The stock cell must be numeric; its double value is truncated toward zero.
            row.Stock = (int)reader.GetDouble(i);
            break;
        }
      }

      return new List<StockInputRow>() { row };
    }

    public override void PreProcess(InputFileInfo fileInfo)
    {
      if (fileInfo.ReportFile.FileType == TypeOfFile.Stock)
      {
        PreProcessStock(fileInfo);
      }

    }

    void PreProcessStock(InputFileInfo fileInfo)
    {
      IWorkbook workbook = ExcelUtil.Open(fileInfo.DownloadPath);
      IWorksheet worksheet = workbook.Worksheets[0];

      // Syncfusion cell indexes are 1-based: row 1 is the header row, and columns 1, 2 and 8 are
      // A, B and H.
      if (worksheet[1, 1].Value != "Zboží")
      {
        throw new ProviderException("First column isn't called 'Zboží'");
      }

      if (worksheet[1, 2].Value != "Popis")
      {
        throw new ProviderException("Second column isn't called 'Popis'");
      }

      if (worksheet[1, 8].Value != "Sklad (zákl.m. jednotka)")
      {
        throw new ProviderException("8th column isn't called 'Sklad (zákl.m. jednotka)'");
      }

      // The right block is removed first so the left indexes stay valid: columns 9 to 11 go, then
      // 3 to 7, which leaves the stock column in position 3.
      worksheet.DeleteColumn(9, 3);
      worksheet.DeleteColumn(3, 5);

      workbook.Version = ExcelVersion.Excel97to2003;

      // The path is changed so that fileInfo points to the converted file, not the original, from
      // here on.
      fileInfo.DownloadPath = Path.ChangeExtension(fileInfo.DownloadPath, ".xls");
      workbook.Close(true, fileInfo.DownloadPath);
    }
  }
}
