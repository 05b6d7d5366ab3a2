/*
 * Reads a semicolon-separated text export of sales, one row per line, and matches each value to
 * its header by column position. The first line must contain all nine required headers, or a
 * ProviderException lists the missing ones. Each later line becomes a SalesInputRow that ReadSales
 * yields lazily. When the optional kod_pzs column gives no code, a generated place code is filled
 * in. CheckLine then runs the report-file date check and the base checks on each row.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Globalization;
using System.IO;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.SK;

public class Adus : InputFileConverterProvider
{
    /// <summary>
    /// Kept for the fixed "dd.MM.yyyy" date pattern.
    /// </summary>
    private static readonly CultureInfo Culture = new CultureInfo("sk-SK");

    public Adus()
    {
        // Set false, as in the other providers here that override ReadSales instead of
        // ReadNextLine.
        ProcessAsReader = false;
    }

    public override void CheckLine(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }

    /// <summary>
    /// Splits one line on ';' and trims every field, so a header like " Kod " still matches "Kod".
    /// </summary>
    private static string[] ParseLine(TextReader reader)
    {
        var line = reader.ReadLine();
        return line!.Split(';')
            .Select(h => h.Trim())
            .ToArray();
    }

    public override IEnumerable<SalesInputRow> ReadSales(Welvolor.SalesDataProcessor.Providers.Providers.InputFileInfo fileInfo)
    {
        // Because this is an iterator, the file opens only when enumeration starts, and the reader
        // is disposed when enumeration ends or is abandoned.
        using var sr = new StreamReader(fileInfo.DownloadPath!);
        var headers = ParseLine(sr);
        var requiredHeaders = new[] { "Datum predaja", "Nazov", "Kod", "Pocet", "Odberatel", "ICO", "Obec", "Ulica", "PSC" };
        var missingHeaders = requiredHeaders.Where(req => !headers.Contains(req)).ToList();
        if (missingHeaders.Any())
            throw new ProviderException($"Required columns '{string.Join(", ", missingHeaders)}' are missing");

        while (!sr.EndOfStream)
        {
            var values = ParseLine(sr);
            // A line that is a single field, empty once NUL characters are trimmed, ends the
            // sequence instead of producing an empty row.
            if (values.Length == 1 && string.IsNullOrEmpty(values[0].Trim('\0')))
                yield break;

            var sale = new SalesInputRow();
            // Extra values past the last header are ignored, and a short line leaves the remaining
            // fields unset.
            for (int i = 0; i < values.Length && i < headers.Length; i++)
            {
                var value = values[i];
                // Blank cells are skipped, so their properties keep the SalesInputRow defaults.
                if (string.IsNullOrWhiteSpace(value)) continue;

                switch (headers[i])
                {
                    case "Kod":
                        sale.ProductCode = value;
                        break;
                    case "Nazov":
                        sale.ProductName = value;
                        break;
                    case "Pocet":
                        // int.Parse throws on a fractional or non-numeric count such as "2,5".
                        sale.Quantity = int.Parse(value);
                        break;
                    case "Datum predaja":
                        sale.Date = DateTime.ParseExact(value, "dd.MM.yyyy", Culture);
                        break;
                    case "Odberatel":
                        sale.Pharmacy.PlaceName = value;
                        break;
                    case "ICO":
                        sale.Pharmacy.PlaceIco = value;
                        break;
                    case "Obec":
                        sale.Pharmacy.PlaceCity = value;
                        break;
                    case "Ulica":
                        sale.Pharmacy.PlaceAddress = value;
                        break;
                    case "PSC":
                        sale.Pharmacy.PlacePostalCode = value;
                        break;
                    case "kod_pzs":
                        sale.Pharmacy.PlaceCode = value;
                        break;
                }
            }

            // Covers files without kod_pzs, or with it left blank on this line.
            if (string.IsNullOrEmpty(sale.Pharmacy.PlaceCode))
                sale.Pharmacy.PlaceCode = sale.Pharmacy.GenerateUniquePlaceCode();

            yield return sale;
        }
    }
}
