/*
 * Reads a whole Excel sales sheet into a DataTable, checks that the required columns exist, and
 * then yields one SalesInputRow per data row by mapping known headers onto product, date, quantity
 * and pharmacy fields. Subclasses can rename columns, supply aliases, change the required list or
 * replace the row mapping through the virtual members. Dates may arrive as real dates, as
 * year-month text or as Czech date text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
  public class Fendenix : InputFileConverterProvider
  {
    /// <summary>
    /// A new list is built on each read, so a caller can't alter the default for later reads.
    /// </summary>
    protected virtual List<string> RequiredColumns { get { return new List<string>(new[] { "ID_ODBERATELE", "VDL", "ODBERATEL", "ULICE", "MĚSTO", "PSC", "PRODUKT", "KOD_PRODUKTU", "DATUM", "KUSU", "REGION" }); } }

    /// <summary>
    /// Has no initializer, so it is null unless a subclass overrides it.
    /// </summary>
    protected virtual string[][] Aliases { get; }

    public Fendenix()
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
      // This is an iterator, so this runs on the first enumeration. The whole sheet loads before
      // any row is yielded, and a failed column check stops it before the first row.
      var dt = ExcelUtil.Read(fileInfo.DownloadPath);
      // Hook for subclasses; it is passed by ref so an override may replace the table itself.
      FixColumnNames(ref dt);
      CheckRequiredColumns(dt, Aliases, RequiredColumns.ToArray());

      var total = dt.Rows.Count;
      var index = 0;
      foreach (DataRow r in dt.Rows)
      {
        Log.Debug("{0} of {1} rows processed", ++index, total);
        var parsed = new SalesInputRow();
        populateSalesInputRow(r, ref parsed);
        yield return parsed;
      }
    }

    protected virtual void FixColumnNames(ref DataTable dt)
    {
    }

    protected virtual void populateSalesInputRow(DataRow row, ref SalesInputRow parsed)
    {
      foreach (DataColumn column in row.Table.Columns)
      {
        object value = row[column];
        // Empty cells are skipped, so that field keeps its default.
        if (value == DBNull.Value)
        {
          continue;
        }

        switch (column.ColumnName)
        {
          case "KOD_PRODUKTU":
            parsed.ProductCode = (string)value;
            break;
          case "PRODUKT":
            parsed.ProductName = (string)value;
            break;
          case "DATUM":
            parsed.Date = ConvertYYYYMM(value);
            break;
          case "KUSU":
            parsed.Quantity = ConvertToInt(value);
            break;
          case "VDL":
            parsed.Info1 = (string)value;
            break;
          case "INFO2":
            parsed.Info2 = (string)value;
            break;
          case "ODBERATEL":
            parsed.Pharmacy.PlaceName = (string)value;
            break;
          case "MĚSTO":
            parsed.Pharmacy.PlaceCity = (string)value;
            break;
          case "PSC":
            parsed.Pharmacy.PlacePostalCode = (string)value;
            break;
          case "ID_ODBERATELE":
            parsed.Pharmacy.PlaceCode = (string)value;
            break;
          case "ULICE":
            parsed.Pharmacy.PlaceAddress = (string)value;
            break;
        }
      }
    }

    DateTime ConvertYYYYMM(object date)
    {
      if (date is DateTime)
      {
        return (DateTime)date;
      }

      var text = date.ToString();
      DateTime result;
      // Six-digit year-month text parses to the first day of that month; any other text goes to
      // the inherited Czech date parser.
      if (DateTime.TryParseExact(text, "yyyyMM", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result))
      {
        return result;
      }

      return ConvertCzechDate(text);
    }

    static readonly ILogger log = Log.ForContext<Fendenix>();
  }
}
