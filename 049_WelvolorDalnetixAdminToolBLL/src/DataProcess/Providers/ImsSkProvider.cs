/*
 * Imports single-month IMS sales data delivered as a zip that holds one semicolon-separated file.
 * Initialize unpacks the zip and points LocalFile at the extracted file. ValidateStructure checks
 * the header line. ParseSource and ExportImsRows each reread the file line by line through
 * ParseLine, and ExportImsRows clears the stored rows for that month before it yields the first
 * row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.VO.DataProcess;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers;

public class ImsSkProvider : BaseImsProvider
{
    /// <summary>
    /// Keeps Initialize from extracting a second time from a LocalFile that has already been
    /// replaced.
    /// </summary>
    bool _fileInitialized;

    public override void Initialize(ProcessFile file)
    {
        if (_fileInitialized)
        {
            return;
        }

        base.Initialize(file);
        // Example: .../data.zip holding report.csv is extracted into the folder .../data, and the
        // file ends up as .../data.csv. The zip and the folder are then deleted. Only the first
        // listed file is kept, and an empty archive makes First throw.
        string extractedDir = Path.Combine(Path.GetDirectoryName(LocalFile),
            Path.GetFileNameWithoutExtension(LocalFile));
        Directory.CreateDirectory(extractedDir);
        ZipFile.ExtractToDirectory(LocalFile, extractedDir);
        string singleFile = Directory.GetFiles(extractedDir).First();
        File.Delete(LocalFile);
        LocalFile = Path.ChangeExtension(LocalFile, Path.GetExtension(singleFile));
        File.Move(singleFile, LocalFile);
        Directory.Delete(extractedDir, true);
        _fileInitialized = true;
    }

    public override void ValidateStructure()
    {
        using (var sr = new StreamReader(LocalFile))
        {
            var header = sr.ReadLine();
            if (header != "ATC4;WHO_ATC5_NAME;MOLECULE;MNF;SUKLCODE;PRODUCT;PACK;TERRITORY;BRICK;MINIBRICK;MONTH;UNITS;VALUE;DOT")
            {
                throw new InvalidImportFileException("Expected header is {0}, but first line is: {1}", "ATC4;WHO_ATC5_NAME;MOLECULE;MNF;SUKLCODE;PRODUCT;PACK;TERRITORY;BRICK;MINIBRICK;MONTH;UNITS;VALUE;DOT", header);
            }
        }
    }

    protected override IEnumerable<RawData> ParseSource()
    {
        using (StreamReader sr = new StreamReader(LocalFile))
        {
            sr.ReadLine();   // header
            // MinValue means no row has been read yet. The first row fixes the period, and a later
            // row with another month throws after the earlier rows were already yielded.
            var period = DateTime.MinValue;
            while (!sr.EndOfStream)
            {
                RawData rawData = ParseLine(sr.ReadLine());
                if (period == DateTime.MinValue)
                {
                    period = rawData.Month;
                }
                else if (period != rawData.Month)
                {
                    throw new InvalidImportFileException(
                            "Single period expected, at least these two have been found '{0:yyyy/MM}' and '{1:yyyy/MM}'", period, rawData.Month);
                }

                yield return rawData;
            }
        }
    }

    protected override IEnumerable<RawData> ExportImsRows()
    {
        using (StreamReader sr = new StreamReader(LocalFile))
        {
            sr.ReadLine();   // header 
            while (!sr.EndOfStream)
            {
                RawData rawData = ParseLine(sr.ReadLine());
                // The counter is incremented only after each yield, so the delete runs for the
                // first row while the counter is still zero, using that row's month.
                if (_imsRowCount == 0)
                {
                    // delete all IMS data of the same month
                    SqlHelper.ExecuteNonQuery("delete dbo.T5006_IMS where DATE_5006 = @month",
                        new[] { new SqlParameter("@month", rawData.Month.Date) });
                }
                // First throws when a minibrick or pack key is missing from the lookups, which
                // stops the export at that row.
                rawData.MiniBrickId = _minibricks.First(m => m.Key == rawData.Minibrick).Value;
                rawData.PackId = _packs.First(p => p.Key == rawData.UniquePackKey).Value;
                yield return rawData;
                ++_imsRowCount;
            }
        }
    }

    /// <summary>
    /// Fields are read by position, so a line with fewer than 14 fields throws
    /// IndexOutOfRangeException. The month must be yyyyMM and becomes the first day of that month,
    /// and the invariant culture means decimals use a dot.
    /// </summary>
    static RawData ParseLine(string line)
    {
        var arr = line.Split(';');
        return new RawData
        {
            Atc4 = arr[0],
            Atc5 = arr[1],
            Molecule = arr[2],
            Manufacturer = arr[3],
            SuklCode = arr[4],
            Product = arr[5],
            Pack = arr[6],
            Territory = arr[7],
            Brick = arr[8],
            Minibrick = arr[9],
            Month = DateTime.ParseExact(arr[10], "yyyyMM", System.Globalization.CultureInfo.InvariantCulture),
            Units = int.Parse(arr[11]),
            Value = decimal.Parse(arr[12], System.Globalization.CultureInfo.InvariantCulture),
            Dot = decimal.Parse(arr[13], System.Globalization.CultureInfo.InvariantCulture)
        };
    }
}
