/*
 * Converts Phoenix sales, stock and discount report files into input rows for the base converter.
 * PreProcess first rewrites raw stock text files and discount workbooks into flat tables saved
 * back at the download path. ReadSales, ReadStock and StockReadNextLine then turn files or reader
 * records into rows, and the CheckLine overrides resolve branch names against the branch list that
 * Initialize loads. Initialize must therefore run before any check or field mapping that looks up
 * branches. IsValidImportFile takes the report type from the resolved file and the period and year
 * from the mail subject.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Syncfusion.XlsIO;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.CZ;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ;

[ImportSupport]
public partial class Phoenix_v1 : InputFileConverterProvider
{
    private static readonly ILogger Log = Serilog.Log.ForContext<Phoenix_v1>();

    /// <summary>
    /// Branches of the report's distributor, filled by Initialize and searched by name in the stock
    /// CheckLine and for the "Obchodní centrum" field; it is null until Initialize runs.
    /// </summary>
    private List<DistributorBranch> _branches;

    /// <summary>
    /// Loads the distributor's branches before any row is checked. The condition parses as Sales,
    /// or StockAll whose extension is exactly ".csv", because &amp;&amp; binds tighter than ||;
    /// only in those cases is ProcessAsReader switched off.
    /// </summary>
    public override void Initialize(InputFileInfo fileInfo)
    {
        base.Initialize(fileInfo);
        _branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor).ToList();

        if (fileInfo.ReportFile.FileType == TypeOfFile.Sales ||
            fileInfo.ReportFile.FileType == TypeOfFile.StockAll && Path.GetExtension(fileInfo.ReportFile.OriginalFilename) == ".csv")
        {
            ProcessAsReader = false;
        }
    }

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        // The row date is validated against the report file before the base checks run.
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    
    /// <summary>
    /// Stock rows take the report's sale date, and their branch is resolved from the code text.
    /// Single throws when no branch name, or more than one, contains the searched text, and an
    /// unknown code throws as well, so a new branch name in a file stops the import at that row.
    /// </summary>
    public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
    {
        row.Date = fileInfo.ReportFile.DateOfSale;
        switch (row.DistributorBranchCode)
        {
            case "Praha":
            case "Plzeň":
            case "Brno":
            case "Ševětín":
            case "Ostrava":
                row.DistributorBranch = _branches.Single(b => b.Name.Contains(row.DistributorBranchCode));
                break;
            // Both spellings of the abbreviated name map to one branch; the '#' form matches the
            // column names that StockReadNextLine copies into DistributorBranchCode.
            case "V#Mýto":
            case "V.Mýto":
                row.DistributorBranch = _branches.Single(b => b.Name.Contains("Vysoké Mýto"));
                break;
            case "Ústí n#L#":
                row.DistributorBranch = _branches.Single(b => b.Name.Contains("Ústí nad Labem"));
                break;
            case "PHOENIX Praha":
            case "PHOENIX Plzeň":
            case "PHOENIX Brno":
            case "PHOENIX Ševětín":
            case "PHOENIX Ostrava":
            case "PHOENIX Vysoké Mýto":
                // Drops the eight-character prefix "PHOENIX ", so "PHOENIX Brno" searches for
                // "Brno".
                var branch = row.DistributorBranchCode.Substring(8);
                row.DistributorBranch = _branches.Single(b => b.Name.Contains(branch));
                break;
            default:
                throw new ArgumentOutOfRangeException("Unknown distributor branch: " + row.DistributorBranchCode);
        }

        base.CheckLine(fileInfo, row);
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        // The CSV reader (quote '"', separator ';', Windows-1250) is chosen by a case-insensitive
        // extension test, otherwise the base reader; both fill rows through PopulateSalesRow.
        // Because of yield, nothing is read until the result is enumerated.
        var e = Path.GetExtension(fileInfo.DownloadPath).ToLowerInvariant() == ".csv"
            ? CsvUtil.Read<SalesInputRow>(fileInfo.DownloadPath, PopulateSalesRow, '"', ';',
                Encoding.GetEncoding("windows-1250"))
            : base.ReadSales(fileInfo.DownloadPath, PopulateSalesRow);

        foreach (var row in e)
        {
            // The file gives a unit price, and multiplying turns it into the line total, e.g.
            // price 12.50 with quantity -4 gives -50.00.
            row.Price = row.Price * row.Quantity;
            yield return row;
        }
    }
    /// <summary>
    /// Maps one named field onto the row being built; field names not listed are ignored, and old
    /// and new header spellings such as "KOD" and "Kód" share a case.
    /// </summary>
    private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        switch (fieldName)
        {
            case "KOD":
            case "Kód":
                // Leading zeros are dropped so "000123" and "123" give the same code.
                parsed.ProductCode = ((string)val).TrimStart('0');
                break;
            case "Název":
                parsed.ProductName = (string)val;
                break;
            case "Šarže":
            case "SARZE":
                parsed.Batch = (string)val;
                break;
            case "Exp":
                parsed.ExpiryDate = ConvertCzechDate(val);
                break;
            case "CISPART":
            case "Zákazník":
                parsed.Pharmacy.PlaceCode = (string)val;
                break;
            case "Název zákazníka":
                parsed.Pharmacy.PlaceName = (string)val;
                break;
            case "Ulice":
                parsed.Pharmacy.PlaceAddress = (string)val;
                break;
            case "Město":
                parsed.Pharmacy.PlaceCity = (string)val;
                break;
            case "Psč":
                parsed.Pharmacy.PlacePostalCode = (string)val;
                break;
            case "Ičo":
                parsed.Pharmacy.PlaceIco = (string)val;
                break;
            case "Množství":
            case "MNOZ":
                // Quantity and the RET flag may arrive in either order: with RET "R" first the
                // quantity is -1, and a later 5 multiplies it to -5; with the quantity first it is
                // 5, and RET then negates it to -5.
                var multiplier = ConvertToInt(val);
                parsed.Quantity = multiplier * (parsed.Quantity == 0 ? 1 : parsed.Quantity);
                break;
            case "RET":
                if ((string)val == "R")
                    parsed.Quantity = parsed.Quantity == 0 ? -1 : -parsed.Quantity;
                break;
            case "DATUM":
            case "Datum":
                parsed.Date = ConvertCzechDate(val);
                break;
            case "NCENA":
            case "Nabídková CV":
                parsed.Price = (decimal)ConvertToDouble(val);
                break;
            case "Číslo nabídky":
                parsed.Info2 = (string)val;
                break;
            case "Název nabídky":
                parsed.Info3 = (string)val;
                break;
            case "Číslo rabatu":
                parsed.Info4 = (string)val;
                break;
            case "Název rabatu":
                parsed.Info5 = (string)val;
                break;
            case "Kompenzace nabídka":
                parsed.Discount = (decimal)ConvertToDouble(val);
                break;
            case "Obchodní centrum": 
                // Matches the full branch name ignoring case; Find yields null when nothing
                // matches, leaving the row without a branch.
                parsed.DistributorBranch = _branches.Find(b => b.Name.Equals((string)val, StringComparison.CurrentCultureIgnoreCase));
                break;
        }
    }

    /// <summary>
    /// Builds rows from one reader record in one of two layouts. In the wide layout each non-null
    /// branch column gives its own row, with the column name as branch code. In the narrow layout,
    /// whose columns are the ones PreProcessStock writes, the fields fill a single row. The wide
    /// list is returned when it has entries, otherwise the single row.
    /// </summary>
    public override List<StockInputRow> StockReadNextLine(System.Data.Common.DbDataReader reader)
    {
        var ret = new List<StockInputRow>();
        var r = new StockInputRow();
        for (int i = 0; i < reader.FieldCount; i++)
        {
            object val = reader.GetValue(i);
            // Null cells are skipped, so a branch without a value yields no row and narrow fields
            // keep their defaults.
            if (val == DBNull.Value) continue;

            switch (reader.GetName(i))
            {
                case "Název": continue;
                case "Praha":
                case "Plzeň":
                case "Ševětín":
                case "Ostrava":
                case "Brno":
                case "V#Mýto":
                case "Ústí n#L#":
                    // Keeps the integer part of the text, e.g. "12.000" becomes 12.
                    var quantity = Convert.ToInt32(val.ToString().Split('.')[0]);
                    ret.Add(new StockInputRow
                    {
                        DistributorBranchCode = reader.GetName(i),
                        Stock = quantity,
                        ProductCode = reader["Kód_zb#"].ToString(),
                        ProductName = (string)reader["Název"]
                    });
                    break;

                case "ProductName":
                    r.ProductName = reader.GetString(i);
                    break;
                case "ProductCode":
                    r.ProductCode = reader.GetString(i);
                    break;
                case "DistributorBranch":
                    r.DistributorBranchCode = reader.GetString(i);
                    break;
                case "Stock":
                    // The cast truncates, so 3.9 becomes 3.
                    r.Stock = (int)reader.GetDouble(i);
                    break;
                case "ExpiryDate":
                    r.ExpiryDate = reader.GetDateTime(i);
                    break;
                case "Batch":
                    r.Batch = reader.GetString(i);
                    break;
            }
        }
        return ret.Count > 0 ? ret : new List<StockInputRow> { r };
    }

    /// <summary>
    /// Runs before reading: discount and stock files are rewritten in place, and other file types
    /// are left as they are.
    /// </summary>
    public override void PreProcess(InputFileInfo fileInfo)
    {
        switch (fileInfo.ReportFile.FileType)
        {
            case TypeOfFile.Discount:
                PreProcessDiscount(fileInfo);
                break;
            case TypeOfFile.StockAll:
                PreProcessStock(fileInfo);
                break;
        }
    }

    public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
    {
        // Reads the semicolon-separated Windows-1250 stock export by its named headers.
        var rows = fileInfo.DownloadPath.ParseFile(null, ';', Encoding.GetEncoding("windows-1250"),
            "Obchodní centrum", "Kód", "Název", "Šarže", "Exp.", "Konečný stav");

        foreach (var temp in rows)
        {
            var row = new StockInputRow();
            row.ProductCode = temp["Kód"].TrimStart('0');
            row.ProductName = temp["Název"];
            row.DistributorBranchCode = temp["Obchodní centrum"];
            var stock = temp["Konečný stav"];
            // Drops a trailing ",00" so "15,00" parses as 15.
            if (stock.EndsWith(",00"))
                stock = stock.Substring(0, stock.Length - 3);
            row.Stock = ConvertToInt(stock);
            row.Batch = temp["Šarže"];
            // ParseExact throws FormatException unless the expiry text is exactly eight digits in
            // year-month-day order.
            row.ExpiryDate = DateTime.ParseExact(temp["Exp."], "yyyyMMdd", CultureInfo.InvariantCulture);
            yield return row;
        }
    }

    /// <summary>
    /// Turns the space-aligned stock text report into one table row per product and branch with
    /// non-zero stock, then replaces the file with that table. A file whose extension is anything
    /// but exactly ".txt" is left alone.
    /// </summary>
    private void PreProcessStock(InputFileInfo fileInfo)
    {
        //should already be excel
        if (Path.GetExtension(fileInfo.DownloadPath) != ".txt")
            return;

        var outputTable = new DataTable();
        outputTable.Columns.Add("ProductName", typeof(string));
        outputTable.Columns.Add("ProductCode", typeof(string));
        outputTable.Columns.Add("DistributorBranch", typeof(string));
        outputTable.Columns.Add("Stock", typeof(int));

        using (var reader = new StreamReader(fileInfo.DownloadPath, Encoding.GetEncoding("windows-1250")))
        {
            // The first three lines come before the header; reaching the end of the stream within
            // them means there is nothing to read.
            for (var i = 0; i < 3; i++)
            {
                reader.ReadLine();
                if (reader.EndOfStream)
                    throw new ProviderException("Empty file");
            }

            // The header needs at least four tokens: product code, name, one or more branch names,
            // and a last column that is never read as a branch.
            var headerLine = reader.ReadLine().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (reader.EndOfStream || headerLine.Length < 4)
                throw new ProviderException("File doesn't contain any data");
            if (headerLine[0] != "Kód_zb.")
                throw new ProviderException("First column name has to be 'Kód_zb.'");
            if (headerLine[1] != "Název")
                throw new ProviderException("Second column name has to be 'Název'");

            do
            {
                var line = reader.ReadLine().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Only lines that have more than one token and start with an integer code are
                // data; other lines are skipped.
                if (line.Length > 1 && int.TryParse(line[0], out var _))
                {
                    if (line.Length < headerLine.Length)
                    {
                        if(line.Length == 1 && reader.EndOfStream)
                            break;
                        
                        throw new ProviderException(string.Format(
                            "Data row has {0} columns while header expects {1}.",
                            line.Length,
                            headerLine.Length));
                    }

                    // Because the name may contain spaces, any tokens beyond the header count
                    // belong to the name. Example: header "Kód_zb. Název Praha Brno X" (5 tokens)
                    // and line "0012 Aspirin 100 mg 5 7 12" (7 tokens) give code "12" and the name
                    // "Aspirin 100 mg" from tokens 1 to 3. Praha is then read from token 4 ("5")
                    // and Brno from token 5 ("7"), and the last token is ignored.
                    int i = 0;
                    var code = line[i++].TrimStart('0');
                    string name = null;
                    //name can contain space, use ony stock at the end to switch to reading branches
                    for (; i < line.Length - headerLine.Length + 2; i++)
                    {
                        if (name != null)
                            name += " ";
                        name += line[i];
                    }

                    for (i = 2; i < headerLine.Length - 1; i++)
                    {
                        var row = outputTable.NewRow();
                        row["ProductCode"] = code;
                        row["ProductName"] = name;
                        row["DistributorBranch"] = headerLine[i];
                        var stock = line[i + line.Length - headerLine.Length] ?? string.Empty;
                        // A trailing ".00" is removed before parsing, and Convert.ToInt32 throws
                        // on any other non-integer text.
                        if (stock.EndsWith(".00"))
                            stock = stock.Substring(0, stock.Length - 3);
                        var stckint = string.IsNullOrEmpty(stock) ? 0 : Convert.ToInt32(stock);
                        // Zero stock adds no row.
                        if (stckint != 0)
                        {
                            row["Stock"] = stckint;
                            outputTable.Rows.Add(row);
                        }
                    }
                }
            } while (!reader.EndOfStream);
        }

        // SaveDataTable writes the table to the same path, with the column names that the narrow
        // layout in StockReadNextLine reads.
        File.Delete(fileInfo.DownloadPath);
        ExcelUtil.SaveDataTable(fileInfo.DownloadPath, outputTable);
    }
    /// <summary>
    /// Collects discount rows from the sheets of the report month into one table and saves it over
    /// the downloaded file. The yearly "Celkem" sheet goes to ParseCoPharmDiscount. Other sheets
    /// are kept only when their name matches the month; they are then brought to a common header
    /// set, read, and mapped row by row. A failure inside a sheet is rethrown as a
    /// ProviderException naming that sheet.
    /// </summary>
    private static void PreProcessDiscount(InputFileInfo fileInfo)
    {
        // Full Czech month name of the sale date, used both to pick sheets and to find the CoPharm
        // line.
        var monthName =
            fileInfo.ReportFile.DateOfSale.ToString("MMMM", new CultureInfo("cs").DateTimeFormat);
        var outputTable = GetDiscountTable();

        foreach (IWorksheet sheet in ExcelUtil.Open(fileInfo.DownloadPath).Worksheets)
        {
            try
            {
                if (sheet.Name.Equals($"Celkem {fileInfo.ReportFile.DateOfSale:yyyy}"))
                {
                    ParseCoPharmDiscount(sheet, monthName, outputTable);
                    continue;
                }

                // A sheet belongs to the month when its name starts with the two-digit month
                // number, starts with the month name and a space, equals the month name, or ends
                // with it.
                if (!sheet.Name.StartsWith(fileInfo.ReportFile.DateOfSale.ToString("MM")) && !sheet.Name.StartsWith(monthName + " ") && !sheet.Name.Equals(monthName) && !sheet.Name.EndsWith(monthName))
                    continue; // sheet of different month

                //conver excel to new format
                if (sheet.Name.EndsWith("-splat.") || (sheet["B1"].Text == "Lékárna" && string.IsNullOrWhiteSpace(sheet["A1"].Text)))
                {
                    // Rows one and two are deleted together, and then the row that has moved up to
                    // row two, so that the header sits in row one. The first eight header cells
                    // are then overwritten with the canonical names.
                    if (sheet.Name.EndsWith("-splat.") || (sheet["A2"].Text.StartsWith("Vyhodnocení") && sheet["B1"].Text == "Lékárna"))
                    {
                        sheet.DeleteRow(1, 2);
                        sheet.DeleteRow(2);
                    }

                    sheet[1, 1].Text = "cislo";
                    sheet[1, 2].Text = "nazev";
                    sheet[1, 3].Text = "ulice";
                    sheet[1, 4].Text = "psc";
                    sheet[1, 5].Text = "mesto";
                    sheet[1, 6].Text = "productCode";
                    sheet[1, 7].Text = "productName";
                    sheet[1, 8].Text = "mnozstvi";
                }
                else if (sheet[2, 1].Text == "Nabídka")
                {
                    //remove first column
                    sheet.DeleteColumn(1);
                    //remove places without discount
                    var firstGroup = true;
                    // The row count is re-read on every pass, and j advances only when a row is
                    // kept, because deleting a row shifts the next one into position j. Rows empty
                    // in columns 1 and 8 are dropped, and of the rows with "Kompenzace" in column
                    // 15 only the first is kept.
                    for (var j = 1; j <= sheet.Rows.Length;)
                    {
                        if (string.IsNullOrEmpty(sheet[j, 1].Text) && string.IsNullOrEmpty(sheet[j, 8].Text))
                        {
                            sheet.DeleteRow(j);
                        }
                        else if (sheet[j, 15].Text == "Kompenzace")
                        {
                            if (firstGroup)
                            {
                                firstGroup = false;
                                j++;
                            }
                            else
                                sheet.DeleteRow(j);
                        }
                        else
                            j++;
                    }
                }

                if (sheet[2, 8].Text == "nazev") sheet[2, 8].Text = "productName";
                if (sheet[2, 9].Text == "nazev") sheet[2, 9].Text = "productName";
                var rawData = ExcelUtil.Read(sheet);
                var hasDiscount = false;
                // Header names from each layout are renamed to the canonical set that the mapping
                // below reads. After a removal the index is decremented, because the next column
                // shifts into the removed slot.
                for (int i = 0; i < rawData.Columns.Count; i++)
                {
                    var c = rawData.Columns[i];
                    switch (c.ColumnName)
                    {
                        case "Č.zák.":
                            c.ColumnName = "cislo";
                            break;
                        case "Název zákazníka":
                        case "Zákazník":
                            c.ColumnName = "nazev";
                            break;
                        case "Ulice":
                            c.ColumnName = "ulice";
                            break;
                        case "PSČ":
                            c.ColumnName = "psc";
                            break;
                        case "Město":
                            c.ColumnName = "mesto";
                            break;
                        case "Kompenzace v Kč":
                        case "Kompenzace":
                        case "Splatnost":
                            c.ColumnName = "Celkem";
                            break;
                        // The first "nazev" column is kept as the place name; any later one is
                        // removed.
                        case "nazev":
                            if (hasDiscount)
                            {
                                rawData.Columns.RemoveAt(i);
                                i--;
                            }
                            else
                            {
                                hasDiscount = true;
                            }
                            break;
                        case "Množství":
                        case "rozp.kusy":
                            // "Množství" becomes the amount only when no "rozp.kusy" or "mnozstvi"
                            // column exists at that point, so a "rozp.kusy" column takes
                            // precedence.
                            if (c.ColumnName == "Množství" && (rawData.Columns.Contains("rozp.kusy") || rawData.Columns.Contains("mnozstvi")))
                                break;
                            c.ColumnName = "mnozstvi";
                            break;
                        case "kod":
                        case "Výrobek":
                            c.ColumnName = "productCode";
                            break;
                        case "Název":
                        case "Název výrobku":
                        case "productName":
                            c.ColumnName = "productName";
                            break;
                    }
                }
                // Rows with an empty place code, and the "Celkem" summary row, are left out.
                foreach (DataRowView row in new DataView(rawData, "cislo <> '' and cislo <> 'Celkem'", "", DataViewRowState.CurrentRows))
                {
                    var r = outputTable.NewRow();
                    r["PlaceCode"] = row["cislo"];
                    r["PlaceName"] = row["nazev"];
                    r["PlaceAddress"] = row["ulice"];
                    r["PlaceCity"] = row["mesto"];
                    r["PlacePostalCode"] = row["psc"];
                    // Sheets without any compensation column give a discount of zero.
                    if (row.Row.Table.Columns.Contains("Celkem"))
                        r["Discount"] = Convert.ToDecimal(row["Celkem"]);
                    else
                        r["Discount"] = 0;
                    if (row["mnozstvi"] is DBNull)
                    {
                        r["Amount"] = 0;

                    }
                    else
                    {
                        // Keeps the part before a decimal point or comma and removes non-breaking
                        // spaces, e.g. "1 200,00" written with a non-breaking space becomes 1200.
                        var mnozstvi = row["mnozstvi"].ToString();
                        if (mnozstvi.Contains('.'))
                            mnozstvi = mnozstvi.Substring(0, mnozstvi.IndexOf('.'));
                        if (mnozstvi.Contains(','))
                            mnozstvi = mnozstvi.Substring(0, mnozstvi.IndexOf(','));
                        r["Amount"] = string.IsNullOrWhiteSpace(mnozstvi) ? 0 : Convert.ToInt32(mnozstvi.Replace("\u00A0",""));
                    }
                    r["ProductCode"] = row["productCode"].ToString().TrimStart('0');
                    r["ProductName"] = row["productName"];
                    if (row.Row.Table.Columns.Contains("Název nabídky"))
                        r["SheetName"] = row["Název nabídky"];
                    // When only "Nabídka" exists, the unset SheetName formats as empty text, so
                    // the value starts with ';'.
                    if (row.Row.Table.Columns.Contains("Nabídka"))
                        r["SheetName"] = $"{r["SheetName"]};{row["Nabídka"]}";
                    outputTable.Rows.Add(r);
                }
            }
            catch (Exception e)
            {
                throw new ProviderException("Error on list '" + sheet.Name + "': " + e.Message, e);
            }
        }

        // Overwrites the downloaded workbook with the collected table.
        ExcelUtil.SaveDataTable(fileInfo.DownloadPath, outputTable);
    }
    /// <summary>
    /// Looks for the CoPharm credit line of the given month on the yearly summary sheet. Blank
    /// leading rows are deleted, and the first text row must contain "kompenzace". The next
    /// non-blank row must be the "období"/"kompenzace" header, otherwise nothing is added. At most
    /// one row is added, for the first line whose first cell contains both the month name and
    /// "CoPharm", with the discount taken from the second cell's number.
    /// </summary>
    private static void ParseCoPharmDiscount(IWorksheet sheet, string mesic, DataTable outputTable)
    {
        // The row-count check stops the deletion on an empty sheet.
        while (string.IsNullOrWhiteSpace(sheet[1, 1].Text) && sheet.Rows.Length != 0)
            sheet.DeleteRow(1);
        if (!sheet[1, 1].Text.Contains("kompenzace"))
            return;
        sheet.DeleteRow(1);
        while (string.IsNullOrWhiteSpace(sheet[1, 1].Text) && sheet.Rows.Length != 0)
            sheet.DeleteRow(1);

        if (sheet[1, 1].Text != "období" || sheet[1, 2].Text != "kompenzace")
            return;

        for (int i = 2; i <= sheet.Cells.Length; i++)
        {
            if (sheet[i, 1].Text.Contains(mesic) && sheet[i, 1].Text.Contains("CoPharm"))
            {
                var r = outputTable.NewRow();
                r["PlaceCode"] = "0";
                r["PlaceName"] = "CoPharm dobropisy";
                r["Discount"] = sheet[i, 2].Number;
                r["ProductName"] = "CoPharm dopropisy";
                r["SheetName"] = sheet.Name;
                outputTable.Rows.Add(r);
                return;
            }
        }
    }

    /// <summary>
    /// Builds the report file from the mail subject alone; a subject containing "týden" is treated
    /// as a weekly report, otherwise the period is a month. The first match of a one- or two-digit
    /// period, a slash with optional spaces and a four-digit year gives the period and the year.
    /// Without a match, a warning is logged and null is returned.
    /// </summary>
    protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
    {
        var subject = file.MessageSubject ?? string.Empty;
        var isWeekReport = subject.Contains("týden");
        var match = MonthSubjectPatternRegex().Match(subject);

        if (!match.Success)
        {
            Log.Warning("Unable to parse period/year from mail subject: {Subject}", subject);
            return Task.FromResult<ReportFile>(null);
        }

        var period = int.Parse(match.Groups[1].Value);
        var year = int.Parse(match.Groups[2].Value);

        var reportFile = new ReportFile
        {
            FileType = file.TypeOfFile,
            DistributorBranch = new DistributorBranch { Id = file.DistributorBranchId }
        };

        if (isWeekReport)
            SetWeekSaleDates(reportFile, period, year);
        else
            SetMonthlySaleDates(reportFile, period, year);

        return Task.FromResult(reportFile);
    }

    /// <summary>
    /// Group 1 is the period and group 2 the year.
    /// </summary>
    [GeneratedRegex(@"(\d{1,2})\s*/\s*(\d{4})")]
    private static partial Regex MonthSubjectPatternRegex();
}
