/*
 * Reads the file through a DbDataReader one record at a time, mapping named columns onto a
 * SalesInputRow and skipping null values. The DISTRI column is resolved to a distributor branch.
 * The branch list is built once per call, and some of its keys are renamed so they match the names
 * used in the file. Names that still do not match are normalized by prefix rules, and a name that
 * cannot be resolved is logged and ends the read with an exception. CheckLine then requires a
 * branch on every row and copies the branch's distributor onto the pharmacy. It does not call the
 * base CheckLine.
 */
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using TelsaVio.Data.Sql;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ;

public class Podzimek : InputFileConverterProvider
{
    #region Instance

    public Podzimek()
    {
        ProcessAsReader = false;
    }

    #endregion

    #region Data

    private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<Podzimek>();

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        IsDateValid(fileInfo.ReportFile, row.Date);
        // Triggered by rows that had no DISTRI value, because those rows are yielded without a
        // branch.
        if (row.DistributorBranch == null)
            throw new ArgumentNullException("Distributor");

        // Copies the branch's distributor onto the pharmacy.
        row.Pharmacy.Distributor = row.DistributorBranch.Distributor;
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        // The left side is a key from ListBranches and the right side is the key that branch is
        // stored under, so "GEHE_BRNO" is found by the file name "VIAPHARMA_BRNO".
        var map = new Dictionary<string, string>()
        {
            { "GEHE_BRNO", "VIAPHARMA_BRNO" },
            { "GEHE_OSTRAVA", "VIAPHARMA_OSTRAVA" },
            { "PHOENIX_MYTO", "PHOENIX_VYS.MYTO" },
            { "PRINOLIO_HRADECKRALOVE", "PRINOLIO_HRADEC KRALOVE" },
            { "ALLIANCE_HRADECKRALOVE", "ALLIANCE_HRADEC KRALOVÉ" }
        };

        // ToDictionary throws if a renamed key collides with a key that already exists.
        var branches = CommonDao
            .ListBranches()
            .ToDictionary(
                b => map.ContainsKey(b.Key) ? map[b.Key] : b.Key);

        // The reader is disposed when enumeration finishes, and also when the caller stops
        // enumerating early.
        using (DbDataReader rd = InputFileInfo.OpenFileAsReader(fileInfo.DownloadPath, fileInfo.Converter.SalesFilEncoding))
        {
            // An empty file yields no rows.
            if (!rd.HasRows)
                yield break;
            while (rd.Read())
            {
                SalesInputRow parsed = new SalesInputRow();
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    var val = rd.GetValue(i);
                    // A null column is skipped, so the matching property keeps its default value.
                    if (val != DBNull.Value)
                    {
                        var name = rd.GetName(i);
                        switch (name)
                        {
                            case "DEN":
                                // The value must be exactly eight digits in year, month, day
                                // order. Any other shape throws FormatException.
                                parsed.Date = DateTime.ParseExact(val.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                                break;
                            case "SUKL":
                                // These direct casts throw InvalidCastException if the reader
                                // returns something other than a string for the column.
                                parsed.ProductCode = (string)val;
                                break;
                            case "NAZEV":
                                parsed.ProductName = (string)val;
                                break;
                            case "POI2":
                                parsed.Pharmacy.PlaceCode = (string)val;
                                break;
                            case "LEKAR":
                                parsed.Pharmacy.PlaceName = (string)val;
                                break;
                            case "ULICE":
                                parsed.Pharmacy.PlaceAddress = (string)val;
                                break;
                            case "MESTO":
                                parsed.Pharmacy.PlaceCity = (string)val;
                                break;
                            case "PSC":
                                parsed.Pharmacy.PlacePostalCode = (string)val;
                                break;
                            case "MN":
                                parsed.Quantity = ConvertToInt(val);
                                break;
                            case "CENA":
                                // The value is unboxed as double, so a column typed as any other
                                // numeric type throws InvalidCastException.
                                parsed.Price = (decimal)(double)val;
                                break;
                            case "DISTRI":
                                string distributorName = (string)val;
                                // The prefix rules run only when the exact name has no match, and
                                // the first rule that matches wins. For example, "PRINOLIO_PLZE"
                                // followed by any suffix becomes "PRINOLIO_PLZEN". A name that
                                // matches no rule is left as it is.
                                if (!branches.ContainsKey(distributorName))
                                {
                                    if (distributorName.StartsWith("PRINOLIO_BRAND"))
                                        distributorName = "PRINOLIO_BRANDYSEK";
                                    else if (distributorName.StartsWith("PRINOLIO_PLZE"))
                                        distributorName = "PRINOLIO_PLZEN";
                                    else if (distributorName.StartsWith("VIAPHARMA_NU"))
                                        distributorName = "GEHE_PRAHA";
                                    else if (distributorName.StartsWith("PRINOLIO_T") && distributorName.EndsWith("BOR"))
                                        distributorName = "PRINOLIO_TABOR";
                                    else if (distributorName.StartsWith("PHARMACY_PROST"))
                                        distributorName = "PHARMACY_PROSTĚJOV";
                                    else if (distributorName.StartsWith("LÉK") && distributorName.Contains("RNICK"))
                                        distributorName = "LÉKÁRNICKÁ_PRAŽSKÁ";
                                    else if (distributorName.StartsWith("PRINOLIO_PROST"))
                                        distributorName = "PRINOLIO_PROSTEJOV";
                                    else if (distributorName.StartsWith("ZENAGEL_PROST"))
                                        distributorName = "ZENAGEL_PROSTEJOV";
                                    else if (distributorName.StartsWith("ZENAGEL_BRAND"))
                                        distributorName = "ZENAGEL_BRANDYSEK";
                                    else if (distributorName.StartsWith("ZENAGEL_PLZE"))
                                        distributorName = "ZENAGEL_PLZEN";
                                    else if (distributorName.StartsWith("ZENAGEL_HRADEC_KR"))
                                        distributorName = "ZENAGEL_HK";
                                }
                                // A name that is still unknown makes the indexer throw
                                // KeyNotFoundException. The log shows the raw value from the file,
                                // not the rewritten name, and the rethrow ends the whole read.
                                try
                                {
                                    parsed.DistributorBranch = branches[distributorName];
                                }
                                catch
                                {
                                    Log.Error($"Can't find distributor {val}");
                                    throw;
                                }
                                break;
                        }
                    }
                }
                yield return parsed;
            }
        }
    }
    #endregion

}
