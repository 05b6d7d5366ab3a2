/*
 * Reads sales rows through the base converter, filling each one from named cells in
 * PopulateSalesRow. It then swaps the row's distributor name for a branch from the map built in
 * Initialize and fills in a missing place code. Initialize must run before ReadSales, because the
 * map is only created there.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Welvolor.SalesDataProcessor.Domain;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using Serilog;

namespace Welvolor.SalesDataProcessor.Providers.Providers;

public class CustomSales : InputFileConverterProvider
{
    private Dictionary<string, DistributorBranch> _branchMap;

    public override void Initialize(InputFileInfo fileInfo)
    {
        base.Initialize(fileInfo);

        ProcessAsReader = false;
        AllowTrimLeadingZeros = true;

        // Keeps one branch per Key, the one with the lowest Id, so the join yields at most one
        // branch per distributor key.
        var branches = CommonDao.ListBranches().ToList()
            .GroupBy(b => b.Key)
            .Select(g => g.OrderBy(b => b.Id).First())
            .ToList();

        // ToDictionary throws if two distributors share a Name, so distributor names must be
        // unique.
        _branchMap = branches.Join(welvolor.dalnetix.Core.Objects.DistributorBO.List(),
            branch => branch.Key, 
            di => di.Key,
            (branch, di) => new { di.Name, branch })
            .ToDictionary(x => x.Name, x => x.branch);

    }
    
    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        foreach(var row in ReadSales(fileInfo.DownloadPath, PopulateSalesRow)) { 
            // An empty product name ends the input, and any rows after it are not returned.
            if (String.IsNullOrEmpty(row.ProductName))
            {
                break;
            }

            if (!string.IsNullOrWhiteSpace(row.DistributorBranch?.Name))
            {
                // A name with no match throws, which aborts the whole enumeration rather than
                // skipping the row.
                if (!_branchMap.TryGetValue(row.DistributorBranch.Name, out var branch))
                {
                    throw new ArgumentOutOfRangeException(nameof(DistributorBranch), row.DistributorBranch.Name,"Unknown distributor name from T5010");
                }
                // The placeholder branch holding only the name is replaced by the mapped one, and
                // the pharmacy takes its distributor.
                row.DistributorBranch = branch;
                row.Pharmacy.Distributor = row.DistributorBranch.Distributor;
            }
            
            if (String.IsNullOrWhiteSpace(row.Pharmacy.PlaceCode))
            {
                row.Pharmacy.PlaceCode = row.Pharmacy.GenerateUniquePlaceCode();
            }

            yield return row;
        }
    }

    private void PopulateSalesRow(string fieldName, object val, SalesInputRow parsed)
    {
        // Called once per non-empty cell, and unmatched column names are ignored. Codes use
        // ToString so numeric cells are accepted, while name and address columns are cast and must
        // hold strings.
        switch (fieldName)
        {
            case "KOD_PRODUKTU":
                parsed.ProductCode = val.ToString();
                break;
            case "PRODUKT":
                parsed.ProductName = (string) val;
                break;
            case "ID_ODBERATELE":
                parsed.Pharmacy.PlaceCode = val.ToString();
                break;
            case "ODBERATEL":
                parsed.Pharmacy.PlaceName = (string) val;
                break;
            case "ULICE":
                parsed.Pharmacy.PlaceAddress = (string) val;
                break;
            case "MĚSTO":
                parsed.Pharmacy.PlaceCity = (string) val;
                break;
            case "PSC":
                parsed.Pharmacy.PlacePostalCode = val.ToString();
                break;
            case "KUSU":
                parsed.Quantity = ConvertToInt(val);
                break;
            case "DATUM":
                parsed.Date = ConvertCzechDate(val);
                break;
            case "CENA":
                parsed.Price = Convert.ToDecimal(val);
                break;
            case "DISTRIBUTOR":
                // Placeholder holding only the name, which ReadSales swaps for the mapped branch.
                parsed.DistributorBranch = new DistributorBranch{Name = val.ToString()};
                break;
        }
    }

    public override void CheckLine(InputFileInfo fileInfo, SalesInputRow row)
    {
        // The date is checked before the base line checks run.
        IsDateValid(fileInfo.ReportFile, row.Date);
        base.CheckLine(fileInfo, row);
    }
}
