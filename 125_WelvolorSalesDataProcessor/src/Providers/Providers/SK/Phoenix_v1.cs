/*
 * Converts a distributor's sales, stock and discount report files into SalesInputRow,
 * StockInputRow and DiscountInputRow records for the InputFileConverterProvider base. ReadSales
 * picks a reader by file extension (DBF, CSV, otherwise Excel); for Excel it then picks a layout
 * by sheet name or marker cells. ReadStock picks a reader by worksheet name. Initialize has to run
 * before the stock CheckLine, because it fills _branches, which that check uses to resolve branch
 * codes. PreProcess rewrites non-DBF workbooks in place, dropping auxiliary sheets before they are
 * read. IsValidImportFile recognises files by name and derives their week of sale, and product and
 * pharmacy codes are mapped through SlovakCodeMapper.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using Dalnetix.Core;
using Syncfusion.XlsIO;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    [ImportSupport]
    public class Phoenix_v1 : InputFileConverterProvider
    {
        /// <summary>
        /// Branches of the report file's distributor, loaded in Initialize; the stock CheckLine
        /// matches row branch codes against their FileBranchKey.
        /// </summary>
        private List<DistributorBranch> _branches;
        public Phoenix_v1()
        {
            ProcessAsReader = false;
        }
        /// <summary>
        /// Calls the base initialization first, then loads the branch list from the distributor of
        /// the report file's branch.
        /// </summary>
        public override void Initialize(InputFileInfo fileInfo)
        {
            base.Initialize(fileInfo);
            _branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor).ToList();
        }

        /// <summary>
        /// Runs the date check on each sales row before the base row checks.
        /// </summary>
        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            IsDateValid(fileInfo.ReportFile, row.Date);

            base.CheckLine(fileInfo, row);
        }

        /// <summary>
        /// Dispatches on the lower-cased extension, so ".DBF" and ".dbf" both reach the DBF reader.
        /// Every extension other than .dbf and .csv, such as .xlsx or .xls, goes to the Excel
        /// reader, which throws if it cannot recognise the layout.
        /// </summary>
        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var ext = Path.GetExtension(fileInfo.DownloadPath).ToLowerInvariant();
            switch (ext)
            {
                case ".dbf":
                    return ReadSalesDbf(fileInfo);
                case ".csv":
                    return ReadSalesCsv(fileInfo);
                default:
                    return ReadSalesExcel(fileInfo);
            }
        }

        /// <summary>
        /// Parses the CSV into one dictionary per line, keyed by the listed column headers. Each
        /// dictionary becomes one sales row.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadSalesCsv(InputFileInfo fileInfo)
        {
            var res = StringHelper.ParseFile(fileInfo.DownloadPath, null, new[]
            {
                "SUKL_KOD", "NAZOV_TOVARU", "MNOZSTVO", "RABAT", "DATUM_FAKTURY", "NAZOV_ODBERATELA", "ADRESA", "MESO",
                "PSC", "ICO", "OKRES", "PZS_KOD", "INTERNY_KOD_ODBERATELA"
            });
            if (!res.Any()) yield break;
            foreach (var dict in res)
            {
                var row = new SalesInputRow();

                // The place code falls back in order: PZS_KOD, then INTERNY_KOD_ODBERATELA, then a
                // generated code (see below).
                row.Pharmacy.PlaceCode = dict["PZS_KOD"];
                if (string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) row.Pharmacy.PlaceCode = dict["INTERNY_KOD_ODBERATELA"];
                row.Pharmacy.PlaceName = dict["NAZOV_ODBERATELA"];
                row.Pharmacy.PlaceAddress = dict["ADRESA"];
                // The city is stored as "MESO (OKRES)". For example, city X in district Y becomes
                // "X (Y)".
                row.Pharmacy.PlaceCity = dict["MESO"] + " (" + dict["OKRES"] + ")";
                row.Pharmacy.PlacePostalCode = dict["PSC"];
                row.Pharmacy.PlaceIco = dict["ICO"];
                row.ProductCode = dict["SUKL_KOD"];
                row.ProductName = dict["NAZOV_TOVARU"];
                row.Quantity = ConvertToInt(dict["MNOZSTVO"]);
                row.Date = ConvertCzechDate(dict["DATUM_FAKTURY"]);
                // Only the exact value "A" marks the row as rabat; any other value leaves IsRabat
                // false.
                row.IsRabat = dict["RABAT"] == "A";

                // Both CSV code columns were blank, so a code is generated from the pharmacy's own
                // data and the row is never left without a place code.
                if (string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
                yield return row;
            }
        }

        /// <summary>
        /// Identifies which of three Excel layouts the file uses and hands the sheet to the
        /// matching reader.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadSalesExcel(InputFileInfo fileInfo)
        {
            IWorksheet sheet;
            try
            {
                // Prefers the sheet named "PREDAJ". When OpenSheet throws NotImplementedException,
                // the default sheet is opened instead, and the checks below decide the layout from
                // its content.
                sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath, "PREDAJ");
            }
            catch (NotImplementedException)
            {
                sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
            }
            if (sheet.Name == "PREDAJ")
                return ReadSalesExcel(sheet);

            // The two other layouts are recognised only by the marker text in cell A2 (row 2,
            // column 1).
            if (sheet.Range[2, 1].Value == "Sales for pharmacy")
                return ReadIxvaLioSales(sheet);

            if (sheet.Range["A2"].Value == "Predaj na lekáreň")
                return ReadTorrolixSales(sheet);

            throw new NotImplementedException("Can't identify Excel file format");
        }

        /// <summary>
        /// Reads the PREDAJ layout. Cells are matched by upper-cased column name, and blank or
        /// DBNull cells are skipped, so an empty cell never overwrites a value already set.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadSalesExcel(IWorksheet sheet)
        {
            CheckRequiredColumns(sheet, null, new[] { "KOD_LIE", "MENO", "CIS_ODB", "KOD_PZS", "NAZOV", "ULICA", "MESTO", "PREDAJ", "DATUM", "INT_KOD", "ICO", "KOD_ODB" });
            var dt = ExcelUtil.Read(sheet);

            foreach(DataRow dr in dt.Rows)
            {
                var rabat = false;
                string date = null;
                var row = new SalesInputRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dr[dc] == DBNull.Value) continue;
                    var val = (string)dr[dc];
                    if (string.IsNullOrWhiteSpace(val)) continue;
                    switch (dc.ColumnName.ToUpperInvariant())
                    {
                        case "KOD_LIE":
                            row.ProductCode = val;
                            break;
                        case "MENO":
                            row.ProductName = val;
                            break;
                        case "CIS_ODB":
                            // CIS_ODB is used only when no place code is set yet, while KOD_PZS
                            // below always overwrites. A non-blank KOD_PZS therefore wins whatever
                            // the column order.
                            if (!string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) break;
                            row.Pharmacy.PlaceCode = val;
                            break;
                        case "KOD_PZS":
                            var kodPzs = val;
                            if (string.IsNullOrWhiteSpace(kodPzs)) break;
                            row.Pharmacy.PlaceCode = kodPzs;
                            break;
                        case "NAZOV":
                            row.Pharmacy.PlaceName = val;
                            break;
                        case "ULICA":
                            row.Pharmacy.PlaceAddress = val;
                            break;
                        case "MESTO":
                            row.Pharmacy.PlaceCity = val;
                            break;
                        case "PREDAJ":
                            // int.Parse throws on any non-integer text, which aborts the whole
                            // enumeration.
                            row.Quantity = int.Parse(val);
                            break;
                        case "DATUM":
                            row.Date = ConvertCzechDate(val);
                            break;
                        case "INT_KOD":
                            // An INT_KOD ending in "R" drops the row entirely (see below). This is
                            // separate from the NR column, which keeps the row and only sets
                            // IsRabat.
                            rabat = val.EndsWith("R");
                            break;
                        case "ICO":
                            row.Pharmacy.PlaceIco = val;
                            break;
                        case "KOD_ODB":
                            // The KOD_ODB value is kept in the date variable and is used only as a
                            // suffix for the listed place codes below.
                            date = val;
                            break;
                        case "NR":
                            if ("A".Equals(val)) row.IsRabat = true;
                            break;
                    }
                }
                // Rows whose INT_KOD ended in "R" are not yielded at all.
                if (!rabat)
                {
                    // For the six listed place codes, the KOD_ODB value is appended, so the code P
                    // + digits becomes code_value. All other codes pass through unchanged.
                    if (date != null && new[] { "P77135160301", "P70712160301", "P58496160301", "P92953160302", "P49623160301", "P92602160301" }.Contains(row.Pharmacy.PlaceCode))
                        row.Pharmacy.PlaceCode += "_" + date;

                    yield return row;
                }
            }
        }

        /// <summary>
        /// Reads the layout marked "Predaj na lekáreň". The first five sheet rows are deleted so
        /// the column headers end up on the first row that ExcelUtil.Read uses.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadTorrolixSales(IWorksheet sheet)
        {
            sheet.DeleteRow(1, 5);
            var dt = ExcelUtil.Read(sheet);
            // Drops the last row when its MNOZSTVO cell is DBNull, before the required columns are
            // checked. Rows[^1] throws if the table has no rows.
            if (dt.Rows[^1]["MNOZSTVO"] is DBNull) dt.Rows.RemoveAt(dt.Rows.Count - 1);
            CheckRequiredColumns(dt, null, new[] { "SUKL KOD", "NAZOV TOVARU", "INTERNY KOD ODBERATELA", "PZS KOD", "NAZOV ODBERATELA", "ADRESA", "MESTO", "PSC", "MNOZSTVO", "DATUM FAKTURY", "INTERNY KOD TOVARU", "ICO", "RABAT" });

            foreach (DataRow dr in dt.Rows)
            {
                var rabat = false;
                string date = null;
                var row = new SalesInputRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    // Any other DBNull cell is skipped. A DBNull MNOZSTVO instead ends the whole
                    // enumeration, so no later rows are read.
                    if (dr[dc] == DBNull.Value)
                    {
                        if (dc.ColumnName != "MNOZSTVO") continue;
                        yield break;
                    }
                    var val = (string)dr[dc];
                    if (string.IsNullOrWhiteSpace(val)) continue;
                    switch (dc.ColumnName.ToUpperInvariant())
                    {
                        case "SUKL KOD":
                            row.ProductCode = val;
                            break;
                        case "NAZOV TOVARU":
                            row.ProductName = val;
                            break;
                        case "INTERNY KOD ODBERATELA":
                            // The internal customer code is used as place code only when none is
                            // set yet; PZS KOD overwrites it when non-blank.
                            if (string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode))
                                row.Pharmacy.PlaceCode = val;
                            // Keeps the text after the last '.' of the internal customer code. For
                            // "A.B.C" this gives "C", and it is later appended to the listed place
                            // codes.
                            date = val.Split('.').LastOrDefault();
                            break;
                        case "PZS KOD":
                            var pzsKod = val;
                            if (string.IsNullOrWhiteSpace(pzsKod)) break;
                            row.Pharmacy.PlaceCode = pzsKod;
                            break;
                        case "NAZOV ODBERATELA":
                            row.Pharmacy.PlaceName = val;
                            break;
                        case "ADRESA":
                            row.Pharmacy.PlaceAddress = val;
                            break;
                        case "MESTO":
                            row.Pharmacy.PlaceCity = val;
                            break;
                        case "PSC":
                            row.Pharmacy.PlacePostalCode = val;
                            break;
                        case "MNOZSTVO":
                            row.Quantity = ConvertToInt(val);
                            break;
                        case "DATUM FAKTURY":
                            row.Date = ConvertCzechDate(val);
                            break;
                        case "INTERNY KOD TOVARU":
                            // As in the PREDAJ layout, a product internal code ending in "R" drops
                            // the row, while RABAT "A" keeps it and sets IsRabat.
                            rabat = val.EndsWith("R");
                            break;
                        case "ICO":
                            row.Pharmacy.PlaceIco = val;
                            break;
                        case "RABAT":
                            if ("A".Equals(val)) row.IsRabat = true;
                            break;
                    }
                }
                if (!rabat)
                {
                    if (date != null && new[] { "P77135160301", "P70712160301", "P58496160301", "P92953160302", "P49623160301", "P92602160301" }.Contains(row.Pharmacy.PlaceCode))
                        row.Pharmacy.PlaceCode += "_" + date;

                    yield return row;
                }
            }
        }

        /// <summary>
        /// Reads the layout marked "Sales for pharmacy". Unlike the other Excel readers, it matches
        /// column names exactly as exported, without upper-casing.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadIxvaLioSales(IWorksheet sheet)
        {
            sheet.DeleteRow(1, 5);
            var dt = ExcelUtil.Read(sheet);
            CheckRequiredColumns(dt, null, new[] { "SIDC CODE", "ITEM NAME", "QUANTITY", "INVOICE DATE", "CUSTOMER NAME", "ADDRESS", "CITY", "ZIP CODE", "TAX ID", "DISTRICT", "PZS CODE" });

            foreach (DataRow dr in dt.Rows)
            {
                var row = new SalesInputRow();
                string city = null, district = null;
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName == "ITEM NAME")
                    {
                        // A DBNull or empty ITEM NAME ends the enumeration, because ITEM NAME is
                        // treated as the end-of-data marker.
                        if (dr[dc] == DBNull.Value || string.IsNullOrEmpty((string)dr[dc])) yield break;
                    }
                    if (dr[dc] == DBNull.Value) continue;
                    switch (dc.ColumnName)
                    {
                        case "SIDC CODE":
                            row.ProductCode = (string)dr[dc];
                            break;
                        case "ITEM NAME":
                            row.ProductName = (string)dr[dc];
                            break;
                        case "QUANTITY":
                            row.Quantity = ConvertToInt(dr[dc]);
                            break;
                        case "INVOICE DATE":
                            row.Date = ConvertCzechDate(dr[dc]);
                            break;
                        case "CUSTOMER NAME":
                            row.Pharmacy.PlaceName = (string)dr[dc];
                            break;
                        case "ADDRESS":
                            row.Pharmacy.PlaceAddress = (string)dr[dc];
                            break;
                        case "CITY":
                            city = (string)dr[dc];
                            break;
                        case "ZIP CODE":
                            row.Pharmacy.PlacePostalCode = (string)dr[dc];
                            break;
                        case "TAX ID":
                            // TAX ID and DISTRICT go through ToString, so non-text cells such as
                            // numbers are accepted there. The other columns are cast to string and
                            // throw for non-text cells.
                            row.Pharmacy.PlaceIco = dr[dc]?.ToString();
                            break;
                        case "DISTRICT":
                            district = dr[dc].ToString();
                            break;
                        case "PZS CODE":
                            row.Pharmacy.PlaceCode = (string)dr[dc];
                            break;
                    }
                }
                // City and district are combined as "city (district)". If both columns were absent
                // or DBNull, this yields " ()".
                row.Pharmacy.PlaceCity = city + " (" + district + ")";
                // No PZS CODE value was given, so a place code is generated from the pharmacy
                // data.
                if (string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
                yield return row;
            }
        }

        /// <summary>
        /// Reads DBF records through PopulateSalesRow, then generates a place code for any row that
        /// still has none.
        /// </summary>
        private IEnumerable<SalesInputRow> ReadSalesDbf(InputFileInfo fileInfo)
        {
            foreach (var row in DbfUtil.Read<SalesInputRow>(fileInfo.DownloadPath, PopulateSalesRow))
            {
                if (string.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode)) row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();

                yield return row;
            }
        }

        /// <summary>
        /// Maps one DBF field onto the row being built. Several field names from different DBF
        /// layouts share a target, and field order matters for NAZ, DOP and the place code.
        /// </summary>
        private static void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
        {
            switch (fieldName)
            {
                case "KOD_LIE":
                case "SIDCCD":
                case "MTRLNM":
                    parsed.ProductCode = (string)val;
                    break;
                case "MENO":
                case "ITMNM":
                    parsed.ProductName = (string)val;
                    break;
                case "NAZ":
                    // NAZ is put in front of whatever product name exists so far. For example, if
                    // MENO gave "B" and NAZ is "A", the name becomes "A B"; if NAZ comes first,
                    // the result starts "A ".
                    parsed.ProductName = $"{val} {parsed.ProductName}";
                    break;
                case "DOP":
                    if (string.IsNullOrEmpty((string)val))
                        break;

                    // DOP is appended after the current name unless it is null or empty.
                    parsed.ProductName = $"{parsed.ProductName} {val}";
                    break;
                case "CIS_ODB":
                case "INTCUSNCD":
                    // The customer codes only fill an empty place code; a non-blank KOD_PZS/PZS
                    // always overwrites it.
                    if (!string.IsNullOrWhiteSpace(parsed.Pharmacy.PlaceCode)) break;

                    parsed.Pharmacy.PlaceCode = (string)val;
                    break;
                case "KOD_PZS":
                case "PZS":
                    var kodPzs = (string)val;
                    if (string.IsNullOrWhiteSpace(kodPzs)) break;

                    parsed.Pharmacy.PlaceCode = kodPzs;
                    break;
                case "CUSNNM":
                case "NAZOV":
                case "FIRMA":
                    parsed.Pharmacy.PlaceName = (string)val;
                    break;
                case "ADDRESS":
                case "ULICA":
                    parsed.Pharmacy.PlaceAddress = (string)val;
                    break;
                case "CITY":
                case "MESTO":
                    parsed.Pharmacy.PlaceCity = (string)val;
                    break;
                case "PREDAJ":
                case "POCET":
                case "QUANTITY":
                    // The DBF value must be a boxed double. The cast to int truncates, so 2.9
                    // becomes 2.
                    parsed.Quantity = (int)(double)val;
                    break;
                case "INVNDT":
                case "DATUM":
                    // The DBF value must already be a boxed DateTime; no text parsing happens
                    // here.
                    parsed.Date = (DateTime)val;
                    break;
                case "INT_KOD":
                    // Unlike the Excel readers, an "R" suffix here only sets IsRabat and does not
                    // drop the row.
                    if (((string)val).EndsWith("R"))
                        parsed.IsRabat = true;
                    break;
                case "TAXID":
                case "ICO":
                    parsed.Pharmacy.PlaceIco = (string)val;
                    break;
                case "ZIPCD":
                case "PSC":
                    parsed.Pharmacy.PlacePostalCode = (string)val;
                    break;
                case "DISCOUNT":
                case "NR":
                    if ("A".Equals(val)) parsed.IsRabat = true;
                    break;
            }
        }

        /// <summary>
        /// Runs before reading. Every non-DBF file is opened as a workbook, stripped of the
        /// auxiliary sheets and saved back over the downloaded file.
        /// </summary>
        public override void PreProcess(InputFileInfo fileInfo)
        {
            if (Path.GetExtension(fileInfo.DownloadPath).ToLowerInvariant() == ".dbf") return;

            var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
            workbook.Worksheets.Remove("PHOENIX ZZ");
            // ROZDELENIE is removed only for SalesLaMropa files; PHOENIX ZZ is removed for every
            // non-DBF file.
            if (fileInfo.ReportFile.FileType == TypeOfFile.SalesLaMropa) workbook.Worksheets.Remove("ROZDELENIE");
            // Closes and saves to the original path, so the following reads see only the remaining
            // sheets.
            workbook.Close(true, fileInfo.DownloadPath);
        }

        /// <summary>
        /// Chooses a stock reader by sheet name, in priority order: "STAV DATA" (case-insensitive),
        /// then a name starting "Hlasenie_", then the first sheet not named ROZDELENIE or PHOENIX
        /// ZZ, and finally the first sheet.
        /// </summary>
        public override IEnumerable<StockInputRow> ReadStock(InputFileInfo fileInfo)
        {
            var workbook = ExcelUtil.Open(fileInfo.DownloadPath);
            var sheet = workbook.Worksheets.FirstOrDefault(w => w.Name.ToUpperInvariant() == "STAV DATA");
            if (sheet != null) return ReadStockReport(sheet);

            sheet = workbook.Worksheets.FirstOrDefault(w => w.Name.StartsWith("Hlasenie_"));
            // Hlasenie sheets carry no date column, so every row gets the report's LastDateOfSale.
            if (sheet != null) return ReadStockHlasenie(sheet, fileInfo.ReportFile.LastDateOfSale);

            sheet = workbook.Worksheets.FirstOrDefault(w => w.Name != "ROZDELENIE" && w.Name != "PHOENIX ZZ")
                    ?? workbook.Worksheets[0];
            return ReadGenericStock(sheet);
        }

        /// <summary>
        /// Reads the STAV DATA layout by exact column name. A DBNull product internal code ends the
        /// enumeration, while other DBNull cells are skipped.
        /// </summary>
        private IEnumerable<StockInputRow> ReadStockReport(IWorksheet sheet)
        {
            var dt = ExcelUtil.Read(sheet);
            CheckRequiredColumns(dt, null,
                new[] { "INTERNY KOD SKLADU", "INTERNY KOD TOVARU", "NAZOV TOVARU", "MNOZSTVO", "SARZA", "EXPIRACIA", "DATUM STAVU" });
            foreach (DataRow dr in dt.Rows)
            {
                var row = new StockInputRow();
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dr[dc] is DBNull)
                    {
                        if (dc.ColumnName != "INTERNY KOD TOVARU") continue;
                        yield break;
                    }
                    switch (dc.ColumnName)
                    {
                        case "INTERNY KOD SKLADU":
                            // The branch code is resolved to a branch later, in the stock
                            // CheckLine.
                            row.DistributorBranchCode = (string)dr[dc];
                            break;
                        case "INTERNY KOD TOVARU":
                            row.ProductCode = dr[dc].ToString();
                            break;
                        case "NAZOV TOVARU":
                            row.ProductName = (string)dr[dc];
                            break;
                        case "MNOZSTVO":
                            row.Stock = ConvertToInt(dr[dc]);
                            break;
                        case "SARZA":
                            row.Batch = dr[dc].ToString();
                            break;
                        case "EXPIRACIA":
                            row.ExpiryDate = ConvertCzechDate(dr[dc]);
                            break;
                        case "DATUM STAVU":
                            row.Date = ConvertCzechDate(dr[dc]);
                            break;
                    }
                }
                yield return row;
            }
        }



        /// <summary>
        /// Reads a sheet with headers in row 1 and data from row 2. The sheet ends at the first row
        /// whose column A is blank, and each row ends at the first blank header cell.
        /// </summary>
        private IEnumerable<StockInputRow> ReadGenericStock(IWorksheet sheet)
        {
            var rows = sheet.Rows.Length;
            for (var r = 2; r <= rows; r++)
            {
                if (sheet[r, 1].IsBlank) yield break;

                var item = new StockInputRow();
                var columns = sheet.Columns.Length;
                for (var c = 1; c <= columns; c++)
                {
                    if (sheet[1, c].IsBlank) break;
                    var cell = sheet[r, c];
                    if (cell.IsBlank) continue;

                    switch (sheet[1, c].Text)
                    {
                        case "Kod skladu":
                            item.DistributorBranchCode = cell.Text;
                            break;
                        case "Kod tovaru":
                            item.ProductCode = cell.Text;
                            break;
                        case "Nazov tovaru":
                            item.ProductName = cell.Text;
                            break;
                        case "Mnozstvo":
                            // The numeric cell value is truncated to int, so 3.7 becomes 3.
                            item.Stock = (int)cell.Number;
                            break;
                        case "Datum":
                            item.Date = cell.DateTime;
                            break;
                        case "Sarza":
                            item.Batch = cell.Text;
                            break;
                        case "Exspiracia":
                            item.ExpiryDate = cell.DateTime;
                            break;
                    }
                }

                yield return item;
            }
        }

        /// <summary>
        /// Reads a stock report whose header sits at B14. Column A and rows 1–13 are deleted, so
        /// the header moves to A1 and data starts on row 2.
        /// </summary>
        private IEnumerable<StockInputRow> ReadStockHlasenie(IWorksheet sheet, DateTime dateOfSale)
        {
            if (sheet["B14"].Text != "Kód položky")
                throw new ProviderException("Expected header on row 14, starting with Kód položky at column B");
            sheet.DeleteColumn(1);
            sheet.DeleteRow(1, 13);
            // Counts forward from row 2 until column A is blank. If rows 2–4 hold data and row 5
            // is blank, rows ends at 5, and the export below covers rows 1–4: the header plus
            // three data rows.
            var rows = 2;
            while (rows <= sheet.Rows.Length)
                if (string.IsNullOrWhiteSpace(sheet[rows, 1].Text)) break;
                else rows++;

            // Exports with row 1 as column names and computed formula values, so formula cells
            // arrive as their results.
            var dt = sheet.ExportDataTable(1, 1, rows - 1, sheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);
            foreach (DataRow dr in dt.Rows)
            {
                var row = new StockInputRow { Date = dateOfSale };
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dr[dc] == DBNull.Value) continue;
                    switch (dc.ColumnName)
                    {
                        case "ŠUKL kód":
                            row.ProductCode = dr[dc].ToString();
                            break;
                        case "Názov prípravku":
                            row.ProductName = dr[dc].ToString();
                            break;
                        case "Šarža":
                            row.Batch = dr[dc].ToString();
                            break;
                        case "Dátum exspirácie":
                            row.ExpiryDate = ConvertCzechDate(dr[dc]);
                            break;
                        case "Konečný stav (KS)":
                            row.Stock = ConvertToInt(dr[dc]);
                            break;
                    }
                }

                yield return row;
            }
        }

        /// <summary>
        /// Validates a stock row's date and resolves its branch.
        /// </summary>
        public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            // A date outside DateOfSale..LastDateOfSale is still accepted if it falls in the same
            // calendar month and year as DateOfSale. Only dates in another month throw.
            if (fileInfo.ReportFile.DateOfSale > row.Date
                || fileInfo.ReportFile.LastDateOfSale < row.Date)
            {
                if (row.Date.Month != fileInfo.ReportFile.DateOfSale.Month || row.Date.Year != fileInfo.ReportFile.DateOfSale.Year)
                    throw new ApplicationException("Date " + row.Date + " is not within month of sale " +
                                                   fileInfo.ReportFile.DateOfSale.ToShortDateString());
            }

            // Single throws when no branch, or more than one branch, has a FileBranchKey equal to
            // the row's branch code. Rows without a branch code skip the lookup.
            if (row.DistributorBranchCode != null)
                row.DistributorBranch = _branches.Single(b => b.FileBranchKey == row.DistributorBranchCode);
        }

        #region  Phoenix_5_7

        /// <summary>
        /// Reads a discount sheet with a two-row header (rows 8–9). Every header cell is checked
        /// first, so a changed layout fails with a ProviderException before any row is read.
        /// </summary>
        public override IEnumerable<DiscountInputRow> ReadDiscount(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
            if (sheet["C8"].Text != "POLOŽKA")
                throw new ProviderException("Cell C8 has to contains '" + "POLOŽKA" + "' header");

            if (sheet["C9"].Text != "Kód")
                throw new ProviderException("Cell C9 has to contains '" + "Kód" + "' header");

            if (sheet["D9"].Text != "Názov")
                throw new ProviderException("Cell D9 has to contains '" + "Názov" + "' header");

            if (sheet["E8"].Text != "ODBERATEĽ")
                throw new ProviderException("Cell E8 has to contains '" + "ODBERATEĽ" + "' header");

            if (sheet["E9"].Text != "Kód")
                throw new ProviderException("Cell E9 has to contains '" + "Kód" + "' header");

            if (sheet["G9"].Text != "Názov")
                throw new ProviderException("Cell G9 has to contains '" + "Názov" + "' header");

            if (sheet["H9"].Text != "Mesto")
                throw new ProviderException("Cell H9 has to contains '" + "Mesto" + "' header");

            if (sheet["L8"].Text != "Množstvo (ks)")
                throw new ProviderException("Cell L8 has to contains '" + "Množstvo (ks)" + "' header");

            if (sheet["M8"].Text != "Kompenzácia")
                throw new ProviderException("Cell M8 has to contains '" + "Kompenzácia" + "' header");

            if (sheet["N8"].Text != "Dátum")
                throw new ProviderException("Cell N8 has to contains '" + "Dátum" + "' header");

            // Data starts at row 10 and ends at the first row whose column A is blank. Column A
            // itself is never read into the item.
            for (var row = 10; row <= sheet.Rows.Length; row++)
            {
                if (sheet[row, 1].IsBlank) yield break;

                var item = new DiscountInputRow();

                item.ProductCode = sheet[row, 3].Text;
                item.ProductName = sheet[row, 4].Text;
                item.Pharmacy.PlaceCode = sheet[row, 5].Text;
                item.Pharmacy.PlaceName = sheet[row, 7].Text;
                item.Pharmacy.PlaceCity = sheet[row, 8].Text;
                // Columns L, M and N give quantity, compensation and date. The quantity is
                // truncated to int, and the compensation is converted from the cell's double.
                item.Amount = (int)sheet[row, 12].Number;
                item.Discount = (decimal)sheet[row, 13].Number;
                item.Date = sheet[row, 14].DateTime;

                yield return item;
            }
        }
        #endregion

        /// <summary>
        /// Pharmacy mapping uses only the place code; file type and date are ignored.
        /// </summary>
        protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
        }

        /// <summary>
        /// Product mapping uses only the code; distributor, date and name are ignored.
        /// </summary>
        protected override int? GetMappedProductId(Distributor distributor, DateTime date, string code, string name)
        {
            return SlovakCodeMapper.GetProductSalesId(code);
        }

        /// <summary>
        /// Accepts only .csv or .xlsx names matching the pattern and returns a null result for any
        /// other file. Group 2 is the week number (one or two digits), and group 3 is an
        /// eight-digit yyyyMMdd stamp starting with 20.
        /// </summary>
        protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            var match = Regex.Match(file.FileName, @"SK-SRP\d{5}_(Predaj|Sales)_W(\d{1,2})_(20\d{6})\d+\.(csv|xlsx)", RegexOptions.IgnoreCase);
            if (!match.Success) return Task.FromResult<ReportFile>(null);

            var result = new ReportFile { FileType = TypeOfFile.FycomSk };
            var week = int.Parse(match.Groups[2].Value);
            var date = DateTime.ParseExact(match.Groups[3].Value, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            // Computes the week's dates in the stamp's year. If that week would end after the
            // stamp, as for a week-52 file stamped in early January, the dates are recomputed in
            // the previous year.
            SetWeekSaleDates(result, week, date.Year);
            if (result.LastDateOfSale > date)
                SetWeekSaleDates(result, week, date.Year - 1);
            return Task.FromResult(result);
        }
    }
}
