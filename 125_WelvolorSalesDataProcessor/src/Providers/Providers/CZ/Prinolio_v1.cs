/*
 * Converts one distributor's sales, stock and discount report files into SalesInputRow,
 * StockInputRow and DiscountInputRow objects for the InputFileConverterProvider pipeline. Sales
 * come from DBF files field by field through PopulateSalesRow, and discounts from Excel workbooks
 * that PreProcessDiscount first trims or rebuilds into a DataTable. Stock is read either from an
 * Excel sheet by ReadStock or row by row through StockReadNextLine. Before stock is read,
 * PreProcess rewrites the stock file, whether markup tables or semicolon CSV, into an Excel file
 * at the same download path, using the same column names that StockReadNextLine maps. Branch
 * lookups share the lazily loaded BranchList cache, and IsValidImportFile classifies incoming
 * attachments and derives their report period from the file name.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Domain;
using NHibernate.Linq;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.IO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
    /// <summary>
    /// Supplies format-specific parsing, pre-processing and validation on top of the shared reading
    /// pipeline of InputFileConverterProvider.
    /// </summary>
    public class Prinolio_v1 : InputFileConverterProvider
    {
        /// <summary>
        /// Branches of distributor 124. The list is filled on first access to BranchList and then
        /// reused for the lifetime of this instance.
        /// </summary>
        private List<DistributorBranch> _branches;

        public override void Initialize(InputFileInfo fileInfo)
        {
            // Empty discount tables are accepted. The flag is set before base.Initialize is
            // called.
            if (fileInfo.ReportFile.FileType == TypeOfFile.DiscountWeeklyTable)
            {
                AllowEmptyFile = true;
            }
            base.Initialize(fileInfo);
            // Because && binds tighter than ||, this holds for every weekly sales table, and for
            // stock tables whose original name ends in exactly ".xls". The comparison is
            // case-sensitive, so ".XLS" does not match. For these files ProcessAsReader is
            // switched off after the base initialization.
            if (fileInfo.ReportFile.FileType == TypeOfFile.WeeklySalesTable ||
                fileInfo.ReportFile.FileType == TypeOfFile.StockWeeklyTable && Path.GetExtension(fileInfo.ReportFile.OriginalFilename) == ".xls")
            {
                ProcessAsReader = false;
            }
        }

        /// <summary>
        /// Validates the row date against the report file first, then runs the shared checks in the
        /// base class.
        /// </summary>
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        /// <summary>
        /// Reads the DBF file at the download path, and DbfUtil calls PopulateSalesRow for each
        /// field to fill each SalesInputRow.
        /// </summary>
        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            return DbfUtil.Read<SalesInputRow>(fileInfo.DownloadPath, PopulateSalesRow);
        }

        /// <summary>
        /// Maps one DBF field onto the row. Most targets accept two alternative column names, and
        /// fields not listed are ignored.
        /// </summary>
        private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            // Every string value is passed through ChangeEncoding with code page 1250 before any
            // case below stores it.
            if (val is string)
                val = DbfUtil.ChangeEncoding((string)val, Encoding.GetEncoding(1250));
            switch (fieldName)
            {
                case "SUKL":
                    // Leading zeros are stripped, so "0012345" becomes "12345". A code made only
                    // of zeros becomes an empty string.
                    parsed.ProductCode = ((string)val).TrimStart('0');
                    break;
                case "KOD":
                    // Numeric codes arrive as doubles and are formatted without decimals, so
                    // 1234.0 gives "1234". A value of 0 gives an empty string under the "#"
                    // format.
                    parsed.ProductCode = (val is double ? ((double)val).ToString("#") : val.ToString());
                    break;
                case "NAZEV":
                case "NAZ_LEKU":
                    parsed.ProductName = (string)val;
                    break;
                case "C_LEK":
                case "ODBCISLO":
                    // The value must be a double here. Any other type, such as a string, makes the
                    // cast throw.
                    parsed.Pharmacy.PlaceCode = ((double)val).ToString("#");
                    break;
                case "FIRMA":
                case "LEKARNA":
                    parsed.Pharmacy.PlaceName = (string)val;
                    break;
                case "ULICE":
                case "UL_CIS":
                    parsed.Pharmacy.PlaceAddress = (string)val;
                    break;
                case "MESTO":
                case "MISTO":
                    parsed.Pharmacy.PlaceCity = (string)val;
                    break;
                case "KUSY":
                case "POCET":
                    // The double is truncated toward zero before it is stored, so 2.9 becomes a
                    // quantity of 2.
                    parsed.Quantity = (int)(double)val;
                    break;
                case "DATUM":
                case "Datum":
                    parsed.Date = ConvertCzechDate(val);
                    break;
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string)val;
                    break;
                case "CASTKA":
                    // Goes through double first, so the stored price carries whatever rounding the
                    // double already had.
                    parsed.Price = (decimal)(double)val;
                    break;
            }
        }

        /// <summary>
        /// Loads the branch list on first use and returns the cached list afterwards. Callers look
        /// names up with Single, so each name they search for must occur exactly once in this list.
        /// </summary>
        private List<DistributorBranch> BranchList
        {
            get
            {
                if (_branches == null)
                {
                    _branches = CommonDao.ListBranches(CommonDao.Get<Distributor>(124)).ToList();
                }
                return _branches;
            }
        }

        public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
        {
            // Reads the Excel file into a DataTable and yields one StockInputRow per table row.
            // Null cells are skipped, so their fields keep the row's defaults.
            var dt = ExcelUtil.Read(fileInfo.DownloadPath);
            foreach (DataRow excelRow in dt.Rows)
            {
                var parsed = new StockInputRow();
                foreach (DataColumn dataColumn in dt.Columns)
                {
                    var val = excelRow[dataColumn];
                    if (val == DBNull.Value) continue;
                    switch (dataColumn.ColumnName)
                    {
                        case "Datum":
                            parsed.Date = ConvertCzechDate(val);
                            break;
                        case "Nazev Provozu":
                            parsed.DistributorBranchCode = val.ToString();
                            // The company prefix is replaced by "Prinolio " so the name matches the
                            // stored branch names.
                            if (parsed.DistributorBranchCode.StartsWith("PRINOLIO, a.s. "))
                            {
                                // For example, "PRINOLIO, a.s. X" becomes "Prinolio X".
                                parsed.DistributorBranchCode = "Prinolio " + parsed.DistributorBranchCode.Substring("PRINOLIO, a.s. ".Length);
                            }
                            // Single throws if no branch, or more than one branch, has this name,
                            // and the exception stops the enumeration.
                            parsed.DistributorBranch = BranchList.Single(b => b.Name == parsed.DistributorBranchCode);
                            break;
                        case "Kod Produktu":
                            parsed.ProductCode = val.ToString();
                            break;
                        case "Nazev Interni":
                            parsed.ProductName = (string)val;
                            break;
                        case "Zasoba":
                            parsed.Stock = ConvertToInt(val);
                            break;
                        case "Sarze":
                            parsed.Batch = val.ToString();
                            break;
                        case "Exspirace":
                            parsed.ExpiryDate = ConvertCzechDate(val);
                            break;
                    }
                }
                // Rows whose stock value is zero are not yielded.
                if (parsed.Stock != 0)
                {
                    yield return parsed;
                }
            }
        }


        public override void PreProcess(InputFileInfo fileInfo)
        {
            // Only stock files are rewritten here. Discount files are prepared inside ReadDiscount
            // through PreProcessDiscount instead.
            if (fileInfo.ReportFile.FileType == TypeOfFile.StockWeeklyTable)
            {
                PreProcessStock(fileInfo);
            }
        }

        /// <summary>
        /// Opens the workbook and either hands it to the alternate layout, or trims the first sheet
        /// until its header row comes first, then converts that sheet into a DataTable.
        /// </summary>
        private static DataTable PreProcessDiscount(InputFileInfo fileInfo)
        {
            var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
            var worksheets = workbook.Worksheets;
            // The text of row 7, column 1 of the first sheet selects the layout handled by
            // PreProcessIkemDiscount.
            if (worksheets[0][7, 1].Value.StartsWith("IKEM"))
            {
                return PreProcessIkemDiscount(fileInfo, workbook);
            }
            // When there are exactly two sheets, the first is named List1 and the second is not
            // named List2, the first sheet is removed and the second becomes worksheets[0].
            if (worksheets.Count == 2 && worksheets[0].Name == "List1" && worksheets[1].Name != "List2")
            {
                worksheets.Remove(0);
            }
            if (worksheets[0][1,1].IsMerged)
            {
                // remove merged first row - unnecessary
                worksheets[0].DeleteRow(1);                
            }
            // Leading rows are deleted one at a time until row 1 has a value in column 5. If every
            // row is deleted first, a ProviderException reports that no data was found.
            while (string.IsNullOrEmpty(worksheets[0][1, 5].Value)) // other side has merged empty values on cells
            {
                if (worksheets[0].Rows.Length == 0)
                {
                    throw new ProviderException("Parsed file doesn't contain any data (expecting data in 5th column)");
                }
                worksheets[0].DeleteRow(1);
            }

            // The trimmed first sheet becomes the DataTable that ReadDiscount walks by column
            // name.
            return ExcelUtil.Read(worksheets[0]);
        }

        /// <summary>
        /// Builds a discount table from a sheet whose header row starts with SÚKL in column 1.
        /// Product rows are copied until a totals row or an empty discount appears.
        /// </summary>
        private static DataTable PreProcessIkemDiscount(InputFileInfo fileInfo, IWorkbook workbook)
        {
            var worksheet =  workbook.Worksheets[0];
            var i = 1;
            // Scans column 1 downward from row 1 for the SÚKL header. The loop also stops once i
            // reaches the row count, so without a header, i ends at the last row.
            for (; worksheet[i, 1].Value != "SÚKL" && worksheet.Rows.Length > i; i++)
            {
            }
            // The result uses the column names from GetDiscountTable, such as ProductCode, Amount
            // and Discount, which ReadDiscount also maps.
            var dt = GetDiscountTable();
            if (worksheet.Rows.Length != 0)
            {
                // Exports from the header row to the end of the sheet, with the header as column
                // names and computed formula values instead of formulas.
                var root = worksheet.ExportDataTable(i, 1, worksheet.Rows.Length - i, worksheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
                foreach (DataRow inputRow in root.Rows)
                {
                    if (inputRow["Prodané ks"].ToString() == "Celkem") break;    // end of table
                    var row = dt.NewRow();
                    // The name starts as a single space; Název is put in front and Balení behind.
                    // So "Drug" and "10 tbl" give "Drug 10 tbl" whichever column comes first.
                    var productName = " ";
                    foreach (DataColumn col in root.Columns)
                    {
                        if (inputRow[col] is DBNull) continue;
                        switch (col.ColumnName)
                        {
                            case "SÚKL":
                                row["ProductCode"] = inputRow[col];
                                break;
                            case "Název":
                                productName = inputRow[col] + productName;
                                break;
                            case "Balení":
                                productName = productName + inputRow[col];
                                break;
                            case "Prodané ks":
                                row["Amount"] = inputRow[col];
                                break;
                            case "Kompenzace":
                                row["Discount"] = inputRow[col];
                                break;
                        }
                    }
                    if (row["Discount"] is DBNull) break; // end of table -> last row is empty - not present in Amount col
                    // Rows with zero compensation are dropped. The rest get fixed pharmacy fields,
                    // because this layout carries no pharmacy columns.
                    if ((decimal)row["Discount"] != 0)
                    {
                        row["ProductName"] = productName;
                        row["PlaceCode"] = "11232";
                        row["PlaceName"] = "IKEM";
                        row["PlaceAddress"] = "Vídeňská 1958/9";
                        row["PlaceCity"] = "Praha 4";
                        row["PlacePostalCode"] = "140 21";
                        dt.Rows.Add(row);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Turns a stock file into an Excel file at the same path. CSV files go to
        /// PreProcessStockCSV, and other files are parsed as markup containing tables.
        /// </summary>
        private static void PreProcessStock(InputFileInfo fileInfo)
        {
            if (Path.GetExtension(fileInfo.DownloadPath).ToLowerInvariant() == ".csv")
            {
                PreProcessStockCSV(fileInfo);
                return;
            }
            
            string content;
            // Keeps only the second table: the text is cut at the first "<table", then at the next
            // "<table" after it, then after the first closing "</table>" that follows. If any tag
            // is missing, IndexOf returns -1 and Substring throws.
            using (var reader = new StreamReader(fileInfo.DownloadPath))
            {
                content = reader.ReadToEnd();
                content = content.Substring(content.IndexOf("<table"));
                content = content.Substring(content.IndexOf("<table", 5));
                content = content.Substring(0, content.IndexOf("</table>") + 8);
            }

            var xmlDocument = new XmlDocument();
            // LoadXml needs the cut fragment to be well-formed XML. Markup that is valid only as
            // HTML makes it throw.
            xmlDocument.LoadXml(content);
            var firstRow = true;
            var columns = (string[])null;
            var stockTable = new DataTable();
            stockTable.Columns.Add("ProductCode", typeof(int));
            stockTable.Columns.Add("ProductName", typeof(string));
            stockTable.Columns.Add("Stock", typeof(int));
            stockTable.Columns.Add("OutMarket", typeof(int));
            foreach (XmlNode childNode in xmlDocument.DocumentElement.ChildNodes)
            {
                // The first child node supplies both the report date and the column captions. All
                // later child nodes are data rows.
                if (firstRow)
                {
                    // The date is parsed as d.M.yyyy and moved back one month, then must fall in
                    // the month and year of the date of sale. For example, a value in month 1 is
                    // checked against month 12 of the previous year.
                    var datum = DateTime.ParseExact(childNode.SelectSingleNode("tr[2]").InnerText, "d.M.yyyy", null).AddMonths(-1);
                    if (datum.Month != fileInfo.ReportFile.DateOfSale.Month || datum.Year != fileInfo.ReportFile.DateOfSale.Year)
                    {
                        throw new ApplicationException("Date " + datum + " is not within the same month as date of sale " + fileInfo.ReportFile.DateOfSale);
                    }
                    // The captions are stored by position. Later cell i is interpreted by
                    // columns[i].
                    columns = childNode.SelectNodes("td").Cast<XmlNode>().Select(node => node.InnerText).ToArray();
                    firstRow = false;
                }
                else
                {
                    var tblRow = stockTable.NewRow();
                    for (var i = 0; i < columns.Length; i++)
                    {
                        // Cells are addressed by 1-based XPath position. Blank cells are skipped
                        // and leave that column as DBNull.
                        var val = childNode.SelectSingleNode($"td[{i + 1}]").InnerText;
                        if (string.IsNullOrWhiteSpace(val)) continue;
                        switch (columns[i])
                        {
                            case "Produkt":
                                tblRow["ProductName"] = val;
                                break;
                            case "Prodej":
                                tblRow["OutMarket"] = int.Parse(val);
                                break;
                            default:
                                // The dot matches any one character, so captions spelled with or
                                // without an accented vowel both match. Non-numeric text makes
                                // int.Parse throw.
                                if (Regex.Match(columns[i], "K.d").Success)
                                {
                                    tblRow["ProductCode"] = int.Parse(val);
                                    break;
                                }
                                if (Regex.Match(columns[i], "Z.soba").Success)
                                {
                                    tblRow["Stock"] = int.Parse(val);
                                }
                                break;
                        }
                    }

                    stockTable.Rows.Add(tblRow);
                }
            }

            // The original file is deleted and replaced by an Excel file holding the ProductCode,
            // ProductName, Stock and OutMarket columns.
            File.Delete(fileInfo.DownloadPath);
            ExcelUtil.SaveDataTable(fileInfo.DownloadPath, stockTable);
        }

        /// <summary>
        /// Reads a semicolon-separated stock file in code page 1250, where each product line holds
        /// stock for several branches. Each product line is spread into one row per branch column.
        /// </summary>
        private static void PreProcessStockCSV(InputFileInfo fileInfo)
        {
            var stockTable = new DataTable();
            stockTable.Columns.Add("ProductName", typeof(string));
            stockTable.Columns.Add("ProductCode", typeof(string));
            stockTable.Columns.Add("DistributorBranch", typeof(string));
            stockTable.Columns.Add("Stock", typeof(int));

            using (var reader = new StreamReader(fileInfo.DownloadPath, Encoding.GetEncoding(1250)))
            {
                // The first line is skipped. The second must be the header with at least three
                // fields, and at least one more line must follow.
                reader.ReadLine();
                if (reader.EndOfStream)
                {
                    throw new ProviderException("Empty file");
                }

                var header = reader.ReadLine().Split(';');
                if (reader.EndOfStream || header.Length < 3)
                {
                    throw new ProviderException("File doesn't contain any data");
                }

                // Header captions are trimmed because they later become branch codes that
                // StockReadNextLine compares exactly.
                for (int i = 0; i < header.Length; i++)
                {
                    header[i] = header[i].Trim();
                }

                do
                {
                    var row = reader.ReadLine().Split(';');
                    if (row.Length != header.Length)
                    {
                        if (row.Length == 1 && reader.EndOfStream)
                        {
                            // 1) bug in export - last line - single empty column
                            break; // but still processed
                        }
                        throw new ProviderException($"Data row has {row.Length} columns while header expects {header.Length}.");
                    }
                    // Field 0 is the product name and field 1 the product code. Header fields from
                    // index 2 up to, but not including, the last one name branches.
                    var productName = row[0].Trim();
                    var productCode = row[1].Trim();
                    // With a five-field header, j runs over 2 and 3. Each product line therefore
                    // yields two rows, one per branch caption, and the last field is never read.
                    for (var j = 2; j < header.Length - 1; j++)
                    {
                        var dataRow = stockTable.NewRow();
                        dataRow["ProductCode"] = productCode;
                        dataRow["ProductName"] = productName;
                        dataRow["DistributorBranch"] = header[j];
                        // An empty cell counts as zero stock. Any other non-numeric text makes
                        // Convert.ToInt32 throw.
                        dataRow["Stock"] = string.IsNullOrEmpty(row[j]) ? 0 : Convert.ToInt32(row[j]);
                        stockTable.Rows.Add(dataRow);
                    }
                } while (!reader.EndOfStream);
            }

            // The CSV is replaced in place by an Excel file. Its DistributorBranch column holds
            // the trimmed header captions that StockReadNextLine translates into branches.
            File.Delete(fileInfo.DownloadPath);
            ExcelUtil.SaveDataTable(fileInfo.DownloadPath, stockTable);
        }

        /// <summary>
        /// Maps one row of the rewritten stock file onto a StockInputRow by column name. Null
        /// values are skipped, and each call returns a list with exactly one row.
        /// </summary>
        public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
        {
            var parsed = new StockInputRow();

            for (int i = 0; i < reader.FieldCount; i++)
            {
                var val = reader.GetValue(i);
                if (val == DBNull.Value) continue;
                string columnName = reader.GetName(i);
                switch (columnName)
                {
                    case "ProductCode":
                        parsed.ProductCode = val.ToString();
                        break;
                    case "ProductName":
                        parsed.ProductName = (string)val;
                        break;
                    case "Stock":
                        // Numeric cells must arrive as doubles here. The casts truncate any
                        // fraction, and any other type makes the cast throw.
                        parsed.Stock = (int)(double)val;
                        break;
                    case "OutMarket":
                        parsed.OutMarket = (int)(double)val;
                        break;
                    case "DistributorBranch":
                        // Branch codes from the markup file and captions from the CSV are mapped
                        // to stored branch names. An unknown code, or a name that Single cannot
                        // match exactly once, ends in a ProviderException saying the branch could
                        // not be found. The original error is kept as the inner exception,
                        // including the "Unknown" one thrown by the default case.
                        try
                        {
                            switch ((string)val)
                            {
                                case "OVA":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Ostrava");
                                    break;
                                case "BRA":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Brandýsek");
                                    break;
                                case "PRO":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Prostějov");
                                    break;
                                case "BO":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Brno");
                                    break;
                                case "HRA":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Hradec Králové");
                                    break;
                                case "ČB":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio České Budějovice");
                                    break;
                                case "PLZ":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Plzeň");
                                    break;
                                case "JIH":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Jihlava");
                                    break;
                                case "Pražská":    // from CSV
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Pražská lékárnická (Pchery)");
                                    break;
                                case "Jihlavská":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Jihlavská lékárnická");
                                    break;
                                case "Plzeňská":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Plzeňská lékárnická");
                                    break;
                                case "Pharmacy":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Pharmacy-distribuce léčiv");
                                    break;
                                case "TB":
                                    parsed.DistributorBranch = BranchList.Single(b => b.Name == "Prinolio Tábor");
                                    break;
                                default:
                                    throw new ProviderException($"Unknown Prinolio branch: '{val}'");
                            }
                        }
                        catch (Exception e)
                        {
                            throw new ProviderException($"Couldn't find Prinolio branch for: '{val}'", e);
                        }
                        break;
                }
            }
            return new List<StockInputRow> { parsed };
        }

        public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            // The row date is always replaced by the report's date of sale, and the base checks
            // are not run for stock rows.
            row.Date = fileInfo.ReportFile.DateOfSale;
        }

        public override IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
        {
            // The workbook is normalized first, and each DataTable row is then mapped by column
            // name. Header variants from the different exports all land on the same properties.
            var dt = PreProcessDiscount(fileInfo);
            foreach (DataRow row in dt.Rows)
            {
                // Per row: hasDiscount records whether any discount column had a value,
                // discountDefault holds the Sleva value, and name and code collect the campaign
                // columns.
                bool hasDiscount = false;
                decimal discountDefault = default;
                string code = null, name = null;

                var parsed = new DiscountInputRow();
                foreach (DataColumn dataColumn in dt.Columns)
                {
                    object val = row[dataColumn];
                    if (val is DBNull)
                    {
                        if (dataColumn.ColumnName == "odb#číslo" || dataColumn.ColumnName == "Odb#číslo" || dataColumn.ColumnName == "Odb.číslo" || dataColumn.ColumnName == "Odb#èíslo" || dataColumn.ColumnName == "odbcislo" || dataColumn.ColumnName == "Odb#čķslo" || dataColumn.ColumnName == "odb# číslo")
                        {
                            // A null in any place-code column ends the whole enumeration, not just
                            // this row. Rows after the first such null are never yielded.
                            yield break; // last part of table has many empty fields with Odb#číslo == null;
                        }
                        continue;
                    }

                    switch (dataColumn.ColumnName)
                    {
                        case "odb#číslo":
                        case "Odb#číslo":
                        case "Odb.číslo":
                        case "Odb#èíslo":
                        case "odbcislo":
                        case "Odb#čķslo":
                        case "odb# číslo":
                        case "PlaceCode":
                        case "Odb.èíslo":
                            parsed.Pharmacy.PlaceCode = val.ToString();
                            break;
                        case "Provozovna":
                        case "název":
                        case "Odběratel":
                        case "nazevprovozovny":
                        case "PlaceName":
                        case "Odbìratel":
                            parsed.Pharmacy.PlaceName = (string)val;
                            break;
                        case "PSČ":
                        case "psc":
                        case "PlacePostalCode":
                            parsed.Pharmacy.PlacePostalCode = (string)val;
                            break;
                        case "Obec":
                        case "obec":
                        case "PlaceCity":
                            parsed.Pharmacy.PlaceCity = (string)val;
                            break;
                        case "Ulice":
                        case "ulice":
                        case "PlaceAddress":
                            parsed.Pharmacy.PlaceAddress = (string)val;
                            break;
                        case "Sleva":
                            discountDefault = Convert.ToDecimal(val);
                            break;
                        case "Bonus celk#":
                        case "bonus celk#":
                        case "Komp# cen":
                        case "Komp#spl#":
                        case "Komp#celk#":
                        case "NC celkem":
                        case "Kompenzace celkem":
                        case "Komp#celkem":
                        case "Komp.celkem":
                        case "Discount":
                            parsed.Discount = Convert.ToDecimal(val);
                            hasDiscount = true;
                            break;
                        case "KS":
                        case "MJ":
                        case "KS celkem":
                        case "Množství":
                        case "Amount":
                            parsed.Amount = Convert.ToInt32(val);
                            break;
                        case "Kód":
                        case "kodproduktu":
                        case "kodprod":
                        case "ProductCode":
                            parsed.ProductCode = val.ToString();
                            break;
                        case "Produkt":
                        case "nazev":
                        case "ProductName":
                            parsed.ProductName = (string)val;
                            break;
                        case "Název akce":
                            name = (string)val;
                            break;
                        case "Kód akce":
                            code = (string)val;
                            break;
                    }
                }
                // SheetName is always name;code, for example "X;7". It is just ";" when neither
                // campaign column had a value.
                parsed.SheetName = name + ";" + code;
                // A discount column takes precedence. Sleva is used only when no discount column
                // had a value, and the discount stays zero when neither did.
                if (!hasDiscount)
                {
                    parsed.Discount = discountDefault;
                }

                // specific empty row, IKEM
                if (string.IsNullOrEmpty(parsed.Pharmacy.PlaceAddress) && string.IsNullOrEmpty(parsed.Pharmacy.PlaceCity) && string.IsNullOrEmpty(parsed.Pharmacy.PlacePostalCode))
                {
                    parsed.Pharmacy.PlaceName = null;
                }

                yield return parsed;
            }
        }

        protected override async Task<ReportFile> IsValidImportFile(Domain.Dto.ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            // A subject starting with Týden marks the file as weekly. The report type is
            // DiscountWeeklyTable in both branches of the check.
            var weekly = file.MessageSubject.StartsWith("Týden");
            var filename = Path.GetFileNameWithoutExtension(file.FileName).ToLowerInvariant();
            var rf = new ReportFile { FileType = TypeOfFile.DiscountWeeklyTable };

            if (weekly)
            { // weekly_date_type_branch_number
                // In the weekly case, the lowercased file name must start with "le"; any other
                // name is rejected with null.
                if (!filename.StartsWith("le"))
                {
                    return null;
                }
                // The third character picks the branch variant with the same Key: 'd' wants the
                // branch whose name ends in " - distribuce", and 'l' wants the one without that
                // suffix. If the given branch already matches, or no sibling is found,
                // DistributorBranch stays null.
                if (filename[2] == 'd' && !branch.Name.EndsWith(" - distribuce"))
                {
                    rf.DistributorBranch = await CommonDao.ListBranches().FirstOrDefaultAsync(b => b.Key == branch.Key && b.Name.EndsWith(" - distribuce"),cancellationToken);
                }
                else if (filename[2] == 'l' && branch.Name.EndsWith(" - distribuce"))
                {
                    rf.DistributorBranch = await CommonDao.ListBranches().FirstOrDefaultAsync(b => b.Key == branch.Key && !b.Name.EndsWith(" - distribuce"), cancellationToken);
                }
            }
            else
            { // should not happen, but just in case
                // Otherwise the distinct DATUM values are read from the file. A file with no dates
                // is rejected with null.
                List<DateTime> dates = DbfUtil.Read<SalesInputRow>(file.FileName, ImportParseRow).Select(x => x.Date).Distinct().ToList();
                if (!dates.Any())
                {
                    return null;
                }
                DateTime max = dates.Max(), min = dates.Min();

                // A span under eight days, for example six days between the earliest and latest
                // date, counts as weekly. DateOfSale and LastDateOfSale are then derived through
                // GetWeekDay with Monday and Sunday.
                if (max.Subtract(min).TotalDays < 8)
                {
                    weekly = true;                    
                    rf.DateOfSale = GetWeekDay(min, DayOfWeek.Monday);
                    rf.LastDateOfSale = GetWeekDay(max, DayOfWeek.Sunday);
                }
            }

            //pobočka, týden, rok
            int week = int.Parse(filename.Last().ToString());
            // The week number comes from the last one or two digits of the name: "..._7" gives 7,
            // and "..._12" gives 2 + 10 × 1 = 12. If the last character is not a digit, int.Parse
            // throws.
            if (char.IsDigit(filename[filename.Length - 2]))
            {
                week += 10 * int.Parse(filename[filename.Length - 2].ToString());
            }
            // Weekly files get their period from SetWeekSaleDates; all others are passed the same
            // number through SetMonthlySaleDates.
            if (weekly)
            {
                SetWeekSaleDates(rf, week);
            }
            else
            {
                SetMonthlySaleDates(rf, week);
            }

            return rf;
        }

        /// <summary>
        /// Parses only the date columns, which is all the period detection in IsValidImportFile
        /// uses. Every other field is ignored.
        /// </summary>
        private void ImportParseRow(string fieldName, object val, SalesInputRow parsed)
        {
            if (fieldName == "DATUM" || fieldName == "Datum")
            {
                parsed.Date = ConvertCzechDate(val);
            }
        }
    }
}
