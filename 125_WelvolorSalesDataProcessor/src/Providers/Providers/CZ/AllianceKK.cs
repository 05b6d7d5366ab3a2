/*
 * Converts a Czech distributor's monthly Excel export into SalesInputRow objects. ReadSales first
 * checks the header, then streams the rows lazily. It stops at the first row with no product name
 * or no recipient code. CheckLine then validates each produced row against the report file's month
 * before the base checks run.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Domain.Dto;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Service;
using Welvolor.SalesDataProcessor.Service.Attributes;
using Welvolor.SalesDataProcessor.Providers.Utils;
using dalnetix.Core.Objects;
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.Core.Values;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ
{
    public class AllianceKK : InputFileConverterProvider
    {
        public AllianceKK()
        {
            ProcessAsReader = false;
        }

        public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
        {
            // The row's date must fall within the monthly period that starts at the report file's
            // DateOfSale; the base line checks run afterwards.
            IsDateValid(PeriodType.Monthly, fileInfo.ReportFile.DateOfSale, row.Date);
            base.CheckLine(fileInfo, row);
        }

        public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
        {
            var sheet = ExcelUtil.OpenSheet(fileInfo.DownloadPath);
            // The nested array is a group of alternatives: either "fakturováno" or "fakturace"
            // satisfies the date column requirement. Every other listed name must be present.
            CheckRequiredColumns(sheet, new string[][] { new string[] { "fakturováno", "fakturace" } }, "KOD_PRIJEMCE", "NAZEV_PRIJEMCE", "ADRESA_PRIJEMCE", "MESTO_PRIJEMCE", "PSC_PRIJEMCE", "KOD_SUKL", "NAZEV_PR", "KUSY","PC_BDPH_KS");
            // Exports from row 1 using the header row as column names; the row count passed is the
            // sheet's length, header row included.
            var dt = sheet.ExportDataTable(1, 1, sheet.Rows.Length, sheet.Columns.Length, Syncfusion.XlsIO.ExcelExportDataTableOptions.ColumnNames);
            foreach (DataRow row in dt.Rows)
            {
                SalesInputRow parsed = new SalesInputRow();

                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    // Names are trimmed and upper-cased with the invariant culture, so a header
                    // such as "fakturováno " matches the case label "FAKTUROVÁNO".
                    var name = dt.Columns[i].ColumnName.Trim().ToUpperInvariant();
                    if (row[i] == DBNull.Value)
                    {
                        // A null product name ends the whole enumeration, not just this row. Any
                        // columns before it in this row have already been filled and are
                        // discarded.
                        if (name == "NAZEV_PR")
                        { // první řádek začínající 79949_ABAKAVIR OPTIPHARM 60MG/ML
                            yield break;
                        }
                        continue;
                    }

                    switch (name)
                    {
                        case "FAKTUROVÁNO":      // 12_2023
                        case "FAKTURACE":
                            // The text is split on '_' into month and year; for example "12_2023"
                            // becomes 1 December 2023. A value without '_' or with non-numeric
                            // parts throws.
                            var s = ((string)row[i]).Split('_');
                            parsed.Date = new DateTime(int.Parse(s[1]), int.Parse(s[0]), 1);
                            break;
                        case "KOD_PRIJEMCE":
                            parsed.Pharmacy.PlaceCode = row[i].ToString();
                            break;
                        case "NAZEV_PRIJEMCE":
                            parsed.Pharmacy.PlaceName = (string)row[i];
                            break;
                        case "ADRESA_PRIJEMCE":
                            parsed.Pharmacy.PlaceAddress = (string)row[i];
                            break;
                        case "MESTO_PRIJEMCE":
                            parsed.Pharmacy.PlaceCity = (string)row[i];
                            break;
                        case "PSC_PRIJEMCE":
                            parsed.Pharmacy.PlacePostalCode = (string)row[i];
                            break;
                        case "KOD_SUKL":
                            parsed.ProductCode = (string)row[i];
                            break;
                        case "NAZEV_PR":
                            parsed.ProductName = (string)row[i];
                            break;
                        case "KUSY":
                            // Excel numbers arrive as double and are truncated by the cast (3.0
                            // gives 3); any other value is parsed as an integer string.
                            parsed.Quantity = row[i] is double ? (int)(double)row[i] : int.Parse(row[i].ToString());
                            break;
                        case "PC_BDPH_KS":
                            // Text prices are parsed with the Czech culture, so "12,50" becomes
                            // 12.5 before conversion to decimal.
                            parsed.Price = (decimal?)(row[i] is double ? (double)row[i] : double.Parse(row[i].ToString(), _culture));
                            break;
                    }
                }
                // A row without a recipient code also stops the enumeration, so later rows are
                // never read.
                if (string.IsNullOrEmpty(parsed.Pharmacy.PlaceCode))
                {
                    break;
                }
                yield return parsed;
            }
        }

        /// <summary>
        /// Czech culture, used only for parsing price text with a decimal comma.
        /// </summary>
        private static readonly CultureInfo _culture = new CultureInfo("cs-CZ");
    }
}
