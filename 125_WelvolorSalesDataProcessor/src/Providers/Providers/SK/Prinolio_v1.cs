/*
 * Converts Prinolio sales and stock records from a data reader. An optional preprocessing step
 * rewrites date text in .xls files to yyyyMMdd. Initialize loads the distributor's branches, which
 * the stock check then uses to resolve each row's branch code, so Initialize must run before any
 * stock row is checked. Sales rows get rebate flags from the unit price or the total, and two
 * specific place codes get a hash suffix. Import file names give either a monthly period from
 * yyyyMM or a seven-day period from yyyyMMdd.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Configuration;
using Welvolor.Fedicom;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Providers.Utils;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Service.Providers.Providers.SK;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK
{
    [ImportSupport]
    public class Prinolio_v1 : InputFileConverterProvider
    {
        /// <summary>
        /// Filled by Initialize and null until then.
        /// </summary>
        private List<DistributorBranch> _branches;

        public override void Initialize(InputFileInfo fileInfo)
        {
            base.Initialize(fileInfo);
            // The list covers every branch of the report file's distributor, not only the file's
            // own branch.
            _branches = CommonDao.ListBranches(fileInfo.ReportFile.DistributorBranch.Distributor).ToList();
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            this.IsDateValid(fileInfo.ReportFile, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override void CheckLine(InputFileInfo fileInfo, StockInputRow row)
        {
            // Stock rows always take the report's DateOfSale, replacing any date read from the
            // file.
            row.Date = fileInfo.ReportFile.DateOfSale;
            // Single throws when no branch, or more than one branch, has the FileBranchKey read
            // from SKLAD.
            row.DistributorBranch = _branches.Single(b => b.FileBranchKey == row.DistributorBranchCode);
            base.CheckLine(fileInfo, row);
        }

        private static readonly ILogger Log = Serilog.Log.ForContext<Prinolio_v1>();

        public override InputRow ReadNextLine(DbDataReader reader)
        {
            // Date starts at DateTime.MinValue and stays there if the record has no DATUM column.
            var row = new SalesInputRow() {Date = DateTime.MinValue};
            double totalValue = 0;
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.GetValue(i);
                if (value == DBNull.Value)
                {
                    // A null DATUM makes the whole record return null instead of a row.
                    if (reader.GetName(i) == "DATUM") // DATUM is mandatory
                    {
                        return null;
                    }

                    continue;
                }

                switch (reader.GetName(i))
                {
                    case "SUKL":
                        // Numeric cells become text and leading zeros are stripped, so "0012345"
                        // becomes "12345".
                        row.ProductCode = value.ToString().TrimStart('0');
                        continue;
                    case "NAZ_LEKU":
                        row.ProductName = (string) value;
                        continue;
                    case "C_LEK":
                        if (string.IsNullOrEmpty(row.Pharmacy.PlaceCode))
                        {
                            continue;
                        }
                        row.Pharmacy.PlaceCode = value is double ? ((double)value).ToString() : value.ToString();
                        continue;
                    case "PZS":
                        // A blank PZS keeps any place code that is already set.
                        if(string.IsNullOrWhiteSpace((string)value))
                            continue;
                        row.Pharmacy.PlaceCode = (string) value;
                        continue;
                    case "LEKARNA":
                        row.Pharmacy.PlaceName = (string) value;
                        continue;
                    case "UL_CIS":
                        row.Pharmacy.PlaceAddress = (string) value;
                        continue;
                    case "MISTO":
                        row.Pharmacy.PlaceCity = (string) value;
                        continue;
                    case "KUSY":
                        // Numeric counts are truncated toward zero; any other value must parse as
                        // an integer, or int.Parse throws.
                        row.Quantity = value is double ? (int) (double) value : int.Parse(value.ToString());
                        continue;
                    case "DATUM":
                        if (value is DateTime)
                        {
                            row.Date = (DateTime) value;
                        }
                        else
                        {
                            try
                            {
                                string text = value.ToString();
                                if (string.IsNullOrEmpty(text))
                                {
                                    // Empty date text also rejects the whole record.
                                    return null;
                                }

                                DateTime dt;
                                // yyyyMMdd and dd.MM.yyyy are tried first with the current
                                // culture, and anything else falls to ConvertCzechDate. Any
                                // exception raised inside this block becomes an
                                // InvalidDataException that names the value.
                                row.Date = DateTime.TryParseExact(text, new[] {"yyyyMMdd", "dd.MM.yyyy"}, null, DateTimeStyles.None, out dt) ? dt : ConvertCzechDate(text);
                            }
                            catch
                            {
                                throw new InvalidDataException("Wrong format: " + value);
                            }
                        }
                        continue;
                    case "ICO":
                        // A double ICO is written using the current culture's default number
                        // formatting.
                        row.Pharmacy.PlaceIco = value is double ? ((double)value).ToString() : value.ToString();
                        continue;
                    case "PRED_CENA": // 0.01 special 
                        // A unit price of 0.01, either as a double or as one of the strings
                        // "0,01", ",01" and "0.01", marks the row IsRabat; any other price leaves
                        // the flag unchanged.
                        if (!0.01.Equals(value) && !"0,01".Equals(value) && !",01".Equals(value) && !"0.01".Equals(value))
                        {
                            continue;
                        }
                        row.IsRabat = true;
                        continue;
                    case "CASTKA":
                        totalValue = ConvertToDouble(value);
                        continue;
                }
            }

            // Also marks a rebate when the total divided by the quantity equals 0.01 exactly in
            // double arithmetic, for example a quantity of 1 with a total of 0.01. A zero quantity
            // or total skips the check, so no division by zero occurs.
            if (row.Quantity > 0 && totalValue > 0 && totalValue / row.Quantity == 0.01)
            {
                row.Info2 = "RABAT";
            }

            // In case pharmacy has the same ICO for multiple places
            if ("P54016160302".Equals(row.Pharmacy.PlaceCode, StringComparison.InvariantCultureIgnoreCase) || "P40707001101".Equals(row.Pharmacy.PlaceCode, StringComparison.InvariantCultureIgnoreCase))
            {
                // The suffix hashes the concatenated name, address, city and postal code, so each
                // place sharing one of these codes gets its own code.
                row.Pharmacy.PlaceCode += "_" + welvolor.dalnetix.Common.Utils.Cryptography.Cipher.CalculateKnutHash(row.Pharmacy.PlaceName + row.Pharmacy.PlaceAddress + row.Pharmacy.PlaceCity + row.Pharmacy.PlacePostalCode);
            }

            return row;
        }

        public override void PreProcess(InputFileInfo fileInfo)
        {
            // The date rewrite runs only for .xls report files and only when the configured
            // company is TORROLIX.
            if (fileInfo.ReportFile.FileType != TypeOfFile.XlsReport
                || Path.GetExtension(fileInfo.DownloadPath).ToLower() != ".xls"
                || AppConfiguration.Company.ToUpperInvariant() != "TORROLIX")

            {
                return;
            }

            // The whole sheet is read into a DataTable and written back over the downloaded file,
            // so later reading sees the rewritten dates.
            var dt = ExcelUtil.Read(fileInfo.DownloadPath);

            foreach (DataRow row in dt.Rows)
            {
                // Rows without a DATUM are left as they are; a non-string DATUM value makes the
                // cast below throw.
                if (row["DATUM"] is DBNull)
                {
                    continue;
                }

                var dateText = (string) row["DATUM"];
                // Text of eight characters is taken to be yyyyMMdd already and left untouched.
                if (dateText.Length == 8)
                {
                    continue;
                }

                DateTime dt2;
                try
                {
                    // The accepted shapes are month-first with dots, day-first with slashes and a
                    // 12-hour clock, and day-first with dots and spaces, each with a time part.
                    // The current culture supplies the separators and the AM/PM designators.
                    dt2 = DateTime.ParseExact(dateText, new[] { "M.d.yyyy H:mm:ss", "d/M/yyyy h:mm:ss tt" , "d. M. yyyy H:mm:ss" }, null, DateTimeStyles.None);
                }
                catch
                {
                    // Any other shape stops preprocessing with an ArgumentOutOfRangeException that
                    // carries the value.
                    throw new ArgumentOutOfRangeException("datum", dateText, $"Value: '{dateText}' is not in valid format");
                }
                // The date is written as yyyyMMdd, the first format ReadNextLine tries.
                row["DATUM"] = dt2.ToString("yyyyMMdd");
            }

            ExcelUtil.SaveDataTable(fileInfo.DownloadPath, dt);
        }

        public override List<StockInputRow> StockReadNextLine(DbDataReader reader)
        {
            var result = new StockInputRow();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var value = reader.GetValue(i);
                // Empty strings count as missing. A missing SKLAD rejects the whole record by
                // returning null, since CheckLine needs the branch code to resolve the branch.
                if (value == DBNull.Value || string.Empty.Equals(value))
                {
                    if (reader.GetName(i) == "SKLAD") // mandatory
                    {
                        return null;
                    }
                    continue;
                }

                switch (reader.GetName(i))
                {
                    case "SKLAD":
                        result.DistributorBranchCode = (string) value;
                        continue;
                    case "KOD":
                        // Numeric codes and batches are turned into text; any other non-string
                        // value makes the cast throw.
                        result.ProductCode = value is double ? ((double) value).ToString() : (string) value;
                        continue;
                    case "NAZOV":
                        result.ProductName = (string) value;
                        continue;
                    case "SARZA":
                        result.Batch = value is double ? ((double) value).ToString() : (string) value;
                        continue;
                    case "EXPIRACIA":
                        result.ExpiryDate = ConvertCzechDate(value);
                        continue;
                    case "ZASOBA":
                        result.Stock = value is double ? (int) (double) value : int.Parse(value.ToString());
                        continue;
                }
            }

            return new List<StockInputRow>() {result};
        }

        /// <summary>
        /// Sales text is decoded with Windows code page 1250.
        /// </summary>
        public override Encoding SalesFilEncoding => Encoding.GetEncoding(1250);

        protected override Guid? GetMappedInstitutionId(TypeOfFile fileType, PharmacyConversion pharmacy, DateTime date)
        {
            return SlovakCodeMapper.GetInstitutionId(pharmacy.PlaceCode);
        }

        protected override Task<ReportFile> IsValidImportFile(ResolveResult file, DistributorBranch branch, CancellationToken cancellationToken)
        {
            // Any name containing SKLAD is treated as a warehouse file and rejected for import.
            if (file.FileName.Contains("SKLAD"))
            {
                Log.Information("Ignoring warehouse file: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
            }
            // The date part is the last underscore-separated segment of the name without its
            // extension, and it must parse as an integer.
            var datePart = Path.GetFileNameWithoutExtension(file.FileName).Split('_').Last();
            if (!int.TryParse(datePart, out var number))
            {
                Log.Information("Can't get date part from filename: " + file.FileName);
                return Task.FromResult<ReportFile>(null);
                
            }

            var result = new ReportFile()
            {
                FileType = TypeOfFile.XlsReport,
            };
            if (datePart.Length == 6)
            {
                // Six digits are read as yyyyMM: number % 100 gives the month (the last two
                // digits) and number / 100 gives the year (the first four).
                SetMonthlySaleDates(result, number % 100, number / 100);
            }
            else
            {
                // Any other length must be exactly yyyyMMdd, or ParseExact throws FormatException.
                // The period runs from seven days before that date to the day before it, so a date
                // on day 15 gives days 8 to 14.
                result.DateOfSale = DateTime.ParseExact(datePart, "yyyyMMdd", CultureInfo.InvariantCulture).AddDays(-7);
                result.LastDateOfSale = result.DateOfSale.AddDays(6);
            }

            return Task.FromResult(result);
        }
    }
}
