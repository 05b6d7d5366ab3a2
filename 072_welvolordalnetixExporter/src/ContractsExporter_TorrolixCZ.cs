/*
 * Exports service contracts and DPP agreements as semicolon-separated rows to a file named through
 * CommonXlsServices.GetFilename, which must be assigned before Export runs. Each qualifying
 * contract gives one row per nonzero entry, then a tax row for DPP types, then a SUM row carrying
 * the net total. Contracts of other types are skipped silently, and no contract is ever added to
 * the failed list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract;


namespace welvolor.dalnetix.Exporter
{
  /// <summary>
  /// exportuje servisní smlouvy a dohody (DPP) pro účetní SAP
  /// </summary>
  class ContractsExporter_TorrolixCZ: IExport<ContractVO>
  {

    String _separator = ";";
    public string Export(System.Collections.Generic.IEnumerable<ContractVO> objectsToExport, out IEnumerable<ContractVO> failedOrders, bool test = false)
    {
      // Throws if the GetFilename hook has not been assigned.
      var filename = CommonXlsServices.GetFilename("csv");
      failedOrders = new List<ContractVO>();
      // Overwrites any existing file and writes with the system default encoding.
      StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.Default);

      // header
      sw.WriteLine("DruhDokladu;DateVystaveni;DatePlneni;ElDocNo (VS);TypPolozky;Amount;Expense GL;Text;Cost Center;Product");

      foreach (var obj in objectsToExport)
      {
        this.ExportContract(sw, obj);
      }

      sw.Flush();
      sw.Close();
      return filename;
    }

    private void ExportContract(StreamWriter sw, ContractVO co)
    {
      // Only SERVICE_CONTRACT and types starting with DPP produce rows.
      if (co.Type.TypeKey != "SERVICE_CONTRACT" && !co.Type.TypeKey.StartsWith("DPP"))
        return;

      var fldVals = CoFieldBO.ListValuesForContract(co.Id, co.Type).ToList(); 
      double amountCp = 0d;
      DateTime dtFrom = DateTime.MinValue;
      // Dates are parsed with the invariant culture; a missing field or a failed parse leaves
      // MinValue, which is printed as an empty column.
      if (fldVals.Any(p => p.COField.Key == "CF_CONTRACT_FROM"))
      {
            DateTime.TryParse(fldVals.First(p => p.COField.Key == "CF_CONTRACT_FROM").Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtFrom);
      }
      DateTime dtTo = DateTime.MinValue;
      if (fldVals.Any(p => p.COField.Key == "CF_CONTRACT_TO"))
      {
            DateTime.TryParse(fldVals.First(p => p.COField.Key == "CF_CONTRACT_TO").Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtTo);
      }

      foreach (var ce in co.Entries)
      {
        // Zero-amount entries write no row and add nothing to the total.
        if (ce.Amount != 0)
        {
          amountCp += ce.Amount;

          sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP" : "SPS") + _separator);
          sw.Write((dtFrom != DateTime.MinValue ? dtFrom.ToString("d.M.yyyy") : "") + _separator);
          sw.Write((dtTo != DateTime.MinValue ? dtTo.ToString("d.M.yyyy") : "") + _separator);
          sw.Write((fldVals.Any(p => p.COField.Key == "CF_NUMBER") ? fldVals.First(p => p.COField.Key == "CF_NUMBER").Value : "") + _separator);

          sw.Write("Product" + _separator);                         // TypPolozky
          // Replaces the dot to get a decimal comma; the number text itself follows the current
          // culture.
          sw.Write(ce.Amount.ToString().Replace('.', ',') + _separator); // Amount
          sw.Write("570950" + _separator);                          // Expense GL
          sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP " : "SPS ") + co.Supplier + _separator);    // Text
          sw.Write(co.Owner.CostCenter.No + _separator);                 // Cost Center
          // The Product column takes the entry's cost center, while Cost Center takes the owner's.
          sw.Write(ce.CostCenter.No);                         // Product
          sw.WriteLine();
        }
      }

      // přidáme řádek srážkové daně
      if (co.Type.TypeKey.StartsWith("DPP"))
      {
        double amnSrazky = 0d;
        // Above 5000 the total is rounded up to whole hundreds and charged 15 per hundred: 6250
        // gives (62 + 1) × 15 = 945. At or below 5000 it is 15 % rounded away from zero: 5000
        // gives 750.
        if (amountCp > 5000)
        {
          amnSrazky = (((int)(amountCp / 100)) + (amountCp % 100 > 0 ? 1 : 0)) * 15;
        }
        else
        {
          amnSrazky = Math.Round(amountCp * 0.15, 0, MidpointRounding.AwayFromZero);
        }

        sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP" : "SPS") + _separator);
        sw.Write((dtFrom != DateTime.MinValue ? dtFrom.ToString("d.M.yyyy") : "") + _separator);
        sw.Write((dtTo != DateTime.MinValue ? dtTo.ToString("d.M.yyyy") : "") + _separator);
        sw.Write((fldVals.Any(p => p.COField.Key == "CF_NUMBER") ? fldVals.FirstOrDefault(p => p.COField.Key == "CF_NUMBER").Value : "") + _separator);

        // The item type records which of the two tax rules applied.
        sw.Write((amountCp > 5000 ? "DAN_ZC" : "DAN_SRAZKA") + _separator);  // TypPolozky
        sw.Write(amnSrazky.ToString().Replace('.', ',') + _separator); // Amount
        sw.Write("570950" + _separator);                          // Expense GL
        sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP " : "SPS ") + co.Supplier + _separator);    // Text
        sw.Write(co.Owner.CostCenter.No + _separator);                 // Cost Center
        sw.WriteLine();
        // Subtracting the tax makes the SUM row carry the net amount; for service contracts it is
        // the plain sum of the entries.
        amountCp -= amnSrazky;
      }

      // přidáme řádek s celkovou sumou
      sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP" : "SPS") + _separator);
      sw.Write((dtFrom != DateTime.MinValue ? dtFrom.ToString("d.M.yyyy") : "") + _separator);
      sw.Write((dtTo != DateTime.MinValue ? dtTo.ToString("d.M.yyyy") : "") + _separator);
      sw.Write((fldVals.Any(p => p.COField.Key == "CF_NUMBER") ? fldVals.FirstOrDefault(p => p.COField.Key == "CF_NUMBER").Value : "") + _separator);

      sw.Write("SUM" + _separator);                      // TypPolozky
      sw.Write(amountCp.ToString().Replace('.', ',') + _separator);   // Amount
      sw.Write("570950" + _separator);                          // Expense GL
      sw.Write((co.Type.TypeKey.StartsWith("DPP") ? "DPP " : "SPS ") + co.Supplier + _separator);    // Text
      sw.Write(co.Owner.CostCenter.No + _separator);                 // Cost Center
      sw.WriteLine();
    }
  }
}
