/*
 * Writes expense diaries to a tab-separated text file made of fixed-layout records. The file
 * starts with one R00 row. Each exported diary then gets an R01 header row, followed by R02 rows
 * for its entries, their VAT, card payments, the merged rows for one type key, vehicle tracking
 * adjustments and a closing settlement row. ExportDiary and ExportDiaries fill the shared fields,
 * open the file for appending and call ExportSingleDiary for each diary. The row writers share
 * _ExpenseSummary: entry and VAT rows add to it, the private-drive step subtracts from it, and the
 * settlement row written last reports it. Because of that, the order of steps in ExportSingleDiary
 * must be kept.
 */
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using System.IO;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Keeps the settings, system info and running total in instance fields that every export call
    /// overwrites. These fields only hold valid values while that call runs.
    /// </summary>
    public class EDExporter_CSV_Omega : IExportCSV
    {
        /// <summary>
        /// Every field is followed by this tab, including the last field of a row. So each row ends
        /// with a trailing separator before its line break.
        /// </summary>
        String _separator = "\t";
        TelsaVio.Core.Values.SystemInfoVO _sysInfo;
        TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting _settings = null;
        /// <summary>
        /// Running total for the diary being exported. It adds AmountNet and AmountVAT of entries
        /// that were not paid by card, and subtracts the private-drive cost. It is reset to zero
        /// before each diary.
        /// </summary>
        private double _ExpenseSummary;
        /// <summary>
        /// Entries with this type key never get rows of their own in the per-entry loop. They are
        /// summed into a single entry row per diary instead.
        /// </summary>
        private static string Parkovne = "EXP_5180230_NOVAT";
        public string FileExtension
        {
            // The file is tab-separated text, so the extension is txt and not csv.
            get { return "txt"; }
        }

        /// <summary>
        /// Read only by the header row. When it is null, the exporter-name field is left empty.
        /// </summary>
        public TelsaVio.Core.Values.UserVO ExportedBy { get; set; }
        /// <summary>
        /// Exports one diary to fileName. Rows are appended after any content already in the file,
        /// and the method returns true whenever no exception is thrown.
        /// </summary>
        public bool ExportDiary(TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary, string fileName, TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting sett, TelsaVio.Core.Values.SystemInfoVO sysInfo)
        {
            _sysInfo = sysInfo;
            // Loads the diary's data before any row reads Owner, Expenses or Period.
            diary.ensureLoaded(true);
            _settings = sett;
            // Clears any total left over from an earlier export on this instance. Without this,
            // the settlement row would carry old amounts.
            _ExpenseSummary = 0;

            // The second argument, true, opens the file in append mode, so each call adds a new
            // R00 row and more rows to an existing file. Encoding.Default depends on the platform,
            // and that decides how the accented fixed captions are encoded.
            StreamWriter sw = new StreamWriter(fileName, true, Encoding.Default);
            // The base row is written once per call, before any diary rows.
            ExportBaseRow(sw);
            ExportSingleDiary(sw, diary);
            sw.Flush();
            sw.Close();
            return true;
        }
        private void ExportSingleDiary(StreamWriter sw, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {
            // A diary whose owner or owner cost center is missing is skipped without writing any
            // rows, not even its header.
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                return;
            }

            // The header is written before the entry rows, and its totals are computed directly
            // from diary.Expenses.
            ExportDiaryHeaderRow(sw, diary);
            foreach (EntryVO entr in diary.Expenses)
            {
                // Reviewed and Rejected entries are left out, and so are the two fixed OMV type
                // keys and the Parkovne type. The OMV entries never appear as rows. The Parkovne
                // entries are handled after the loop.
                if (entr.Status != TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO.EntryStatus.Reviewed && entr.Status != TelsaVio.Core.Values.Finance.ExpenseDiary.EntryVO.EntryStatus.Rejected && entr.Type.TypeKey != "EXP_OMV5010500" && entr.Type.TypeKey != "EXP_OMV5110100" && entr.Type.TypeKey != Parkovne)
                {
                    ExportEntryRow(sw, entr, diary);
                    // A zero VAT rate gets only the net row. Any non-zero rate also gets a VAT
                    // row.
                    if (entr.VAT != 0)
                    {
                        ExportEntryRowVAT(sw, entr, diary);
                    }
                    // A card-paid EXP_5120300_NOVAT entry gets no card row of its own when a
                    // card-paid EXP_5120300 entry falls on the same day. Its amount is folded into
                    // that same-day EXP_5120300 card row instead, so it is counted only once.
                    if (entr.PaidVisa && (entr.Type.TypeKey != "EXP_5120300_NOVAT" || !diary.Expenses.Any(p => p.Date.Date.Equals(entr.Date.Date) && p.Type.TypeKey == "EXP_5120300" && p.PaidVisa)))
                    {
                        ExportPaidByVisaRow(sw, entr, diary);
                    }
                }
            }

            // Merges every entry of the Parkovne type, whatever its status or card flag, into the
            // first such entry. That entry is then written once as a net row and, if it has VAT, a
            // VAT row. No card row is written for it.
            if (diary.Expenses.Any(x => x.Type.TypeKey == Parkovne))
            {
                EntryVO entr = diary.Expenses.FirstOrDefault(x => x.Type.TypeKey == Parkovne);
                var net = diary.Expenses.Where(x => x.Type.TypeKey == Parkovne).Sum(x => x.AmountNet);
                var vat = diary.Expenses.Where(x => x.Type.TypeKey == Parkovne).Sum(x => x.AmountVAT);
                // The sums overwrite the first matching entry in memory. For example, net amounts
                // 2.00 and 3.50 leave that entry with AmountNet 5.50. If it was not card-paid,
                // that 5.50 goes into _ExpenseSummary.
                entr.AmountNet = net;
                entr.AmountVAT = vat;
                ExportEntryRow(sw, entr, diary);
                if (entr.VAT != 0)
                {
                    ExportEntryRowVAT(sw, entr, diary);
                }
            }
            // Must run after all entry rows, because its closing settlement row prints
            // _ExpenseSummary, which those rows have built up.
            ExportExtraRows(sw, diary);
        }

        private void ExportPaidByVisaRow(StreamWriter sw, EntryVO entr, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {
            // The card row shows the entry's Amount. When the entry is EXP_5120300, it also shows
            // the Amount of the first card-paid EXP_5120300_NOVAT entry on the same calendar day.
            // For example, 8.00 plus 3.50 is written as 11.50.
            double paidByVisa = entr.Amount;
            var paidByMeal = diary.Expenses.FirstOrDefault(p => p.Date.Date.Equals(entr.Date.Date) && p.Type.TypeKey == "EXP_5120300_NOVAT" && p.PaidVisa);
            
            if (entr.Type.TypeKey == "EXP_5120300" && paidByMeal != null)
            {
                paidByVisa += paidByMeal.Amount;
            }

            sw.Write("R02" + _separator);
            sw.Write("0" + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write((entr.PaidVisa ? "261" : "") + _separator);
            sw.Write((entr.PaidVisa ? diary.Values.Owner.CostCenter.No : "") + _separator);
            // ToString uses the current culture. Swapping a comma for a dot keeps a dot as the
            // decimal mark, so "11,5" becomes "11.5".
            sw.Write(paidByVisa.ToString().Replace(',', '.') + _separator);
            sw.Write(paidByVisa.ToString().Replace(',', '.') + _separator);
            // Descriptions are cut to at most 60 characters. A 75-character text keeps its first
            // 60, and a shorter text is written whole.
            sw.Write(entr.Description.Substring(0, entr.Description.Length > 60 ? 60 : entr.Description.Length) + _separator);
            sw.Write("S" + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            string expenseGroup = "";
            // If the type key has no mapping, TryGetValue leaves expenseGroup null. Concatenating null
            // writes an empty field, and the caption below becomes empty too.
            _settings.ExpenseTypeAdditionalKeyForExport.TryGetValue(entr.Type.TypeKey, out expenseGroup);
            sw.Write(expenseGroup + _separator);
            // Turns the four known group codes into English captions. Any other code, an empty
            // code or a missing one gives an empty caption field.
            expenseGroup = expenseGroup == "VEHICLE" ? "Vehicle expenses" : expenseGroup == "MARKE" ? "Marketing expenses" : expenseGroup == "OFFICE" ? "Office administration expenses" : expenseGroup == "TRAVEL" ? "Travel expenses" : "";
            sw.Write(expenseGroup + _separator);
            // Entries whose cost center group is a product group use their own cost center number
            // and caption. All others get the fixed "7000" and its fixed caption.
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.No : "7000") + _separator);
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.Caption : "Réžia") + _separator);
            sw.Write("OST" + _separator);
            sw.Write("Ostatné" + _separator);
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
            }
            sw.Write(diary.Values.Owner.CostCenter.No + _separator);
            sw.Write(diary.Values.Owner.Person.FirstName + _separator);
            sw.Write(diary.Values.Owner.Person.LastName + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.WriteLine();
        }

        private void ExportEntryRowVAT(StreamWriter sw, EntryVO entr, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {
            // Only VAT on entries not paid by card adds to the settlement total, just as only
            // their net amounts do in ExportEntryRow.
            if(!entr.PaidVisa)
            {   
                _ExpenseSummary += entr.AmountVAT;
            }

            sw.Write("R02" + _separator);
            sw.Write("0" + _separator);
            sw.Write("343" + _separator);
            // A 10 rate selects the "0010" code and any other non-zero rate selects "0020". The
            // tax code below follows the same split: "20A" for 10, "21A" otherwise.
            sw.Write((entr.VAT == 10 ? "0010" : "0020") + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(entr.AmountVAT.ToString().Replace(',', '.') + _separator);
            sw.Write(entr.AmountVAT.ToString().Replace(',', '.') + _separator);
            sw.Write(entr.Description.Substring(0, entr.Description.Length > 60 ? 60 : entr.Description.Length) + _separator);
            sw.Write((entr.VAT == 10 ? "20A" : "21A") + _separator);
             sw.Write(_separator);
            sw.Write(_separator);
            string expenseGroup = "";
            _settings.ExpenseTypeAdditionalKeyForExport.TryGetValue(entr.Type.TypeKey, out expenseGroup);
            sw.Write(expenseGroup + _separator);
            expenseGroup = expenseGroup == "VEHICLE" ? "Vehicle expenses" : expenseGroup == "MARKE" ? "Marketing expenses" : expenseGroup == "OFFICE" ? "Office administration expenses" : expenseGroup == "TRAVEL" ? "Travel expenses" : "";
            sw.Write(expenseGroup + _separator);
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.No : "7000") + _separator);
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.Caption : "Réžia") + _separator);
            sw.Write("OST" + _separator);
            sw.Write("Ostatné" + _separator);
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
            }
            sw.Write(diary.Values.Owner.CostCenter.No + _separator);
            sw.Write(diary.Values.Owner.Person.FirstName + _separator);
            sw.Write(diary.Values.Owner.Person.LastName + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.WriteLine();
        }

        private void ExportExtraRows(StreamWriter sw, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {
            double fuelSummary = 0;
            double tmpOver = 0;
            double tmpPrivateDriveCost =0 ;

            // The same tracking configuration object is used for every car and every tracking
            // period in the loops below.
            TrackingConfigBO trConfig = new TrackingConfigBO();
            trConfig.findForUserAndDate(null, DateTime.MaxValue);
            // Tracking periods are selected by the diary period's start and end dates.
            var tracks = TrackingPeriodBO.ListForDates(diary.Values.Period.DateStart, diary.Values.Period.DateEnd);
            var vehicles = CarBO.listForUser(diary.Values.Owner);
            // Keeps the owner's cars whose validity overlaps the diary period. A ValidFrom or
            // ValidTo equal to default(DateTime) counts as an open bound on that side.
            foreach (var car in vehicles.Where(p => (p.ValidFrom <= diary.Values.Period.DateEnd || p.ValidFrom == default(DateTime)) && (p.ValidTo >= diary.Values.Period.DateStart || p.ValidTo == default(DateTime))))
            {
                // Both totals are reset for each car, so each car gets its own rows.
                tmpOver = 0;
                tmpPrivateDriveCost = 0;
                foreach (TrackingPeriodVO track in tracks)
                {
                    TrackingDiaryBO entries = new TrackingDiaryBO();
                    entries.find(car, track);
                    // Entries are looked up for this car and period and then generated with the
                    // shared configuration before values are read from them.
                    entries.generateEntries(trConfig, diary.Values.Owner, false, null, null);

                    // Sums the value across all tracking periods. One NaN from any period makes
                    // the whole sum NaN, and the check below then suppresses the row.
                    tmpOver += (double)TrackingDiaryBO.getTRACKValue("TRACK_CONSUMPTION_OVER_AVERAGE", entries, trConfig, track, car);
                    tmpPrivateDriveCost += (double)TrackingDiaryBO.getTRACKValue("TRACK_PRIVATE_KM_PRICE", entries, trConfig, track, car);
                }
                if (!double.IsNaN(tmpOver) && tmpOver != 0)
                {
                    sw.Write("R02" + _separator);
                    sw.Write("0" + _separator);
                    sw.Write("501" + _separator);
                    sw.Write("0599" + _separator);
                    sw.Write("501" + _separator);
                    sw.Write("0500" + _separator);
                    // Rounds to two decimals with midpoint values rounded away from zero, so 7.125
                    // becomes 7.13.
                    sw.Write(Math.Round(tmpOver, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write(Math.Round(tmpOver, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write("Nadspotreba" + _separator);
                    sw.Write("X" + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write("VEHIC" + _separator);
                    sw.Write("Vehicle expenses" + _separator);
                    sw.Write("7000" + _separator);
                    sw.Write("Réžia" + _separator);
                    sw.Write("OST" + _separator);
                    sw.Write("Ostatné" + _separator);
                    if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
                    {
                        throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
                    }
                    sw.Write(diary.Values.Owner.CostCenter.No + _separator);
                    sw.Write(diary.Values.Owner.Person.FirstName + _separator);
                    sw.Write(diary.Values.Owner.Person.LastName + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.WriteLine();
                }

                if (!double.IsNaN(tmpPrivateDriveCost) && tmpPrivateDriveCost != 0)
                {
                    // The full private-drive cost is subtracted from the settlement total. The two
                    // rows below split the same cost into a negative net part and a negative VAT
                    // part.
                    _ExpenseSummary =  _ExpenseSummary - tmpPrivateDriveCost;
                    sw.Write("R02" + _separator);
                    sw.Write("0" + _separator);
                    sw.Write("501" + _separator);
                    sw.Write("0500" + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    // Dividing by 1.2 gives five sixths of the cost, so a cost of 12.00 gives a
                    // net row of -10.00.
                    sw.Write("-" + Math.Round(tmpPrivateDriveCost/1.2, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write("-" + Math.Round(tmpPrivateDriveCost / 1.2 , 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write("súkrom.km - PHM" + _separator);
                    sw.Write("A" + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write("VEHIC" + _separator);
                    sw.Write("Vehicle expenses" + _separator);
                    sw.Write("7000" + _separator);
                    sw.Write("Réžia" + _separator);
                    sw.Write("OST" + _separator);
                    sw.Write("Ostatné" + _separator);
                    if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
                    {
                        throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
                    }
                    sw.Write(diary.Values.Owner.CostCenter.No + _separator);
                    sw.Write(diary.Values.Owner.Person.FirstName + _separator);
                    sw.Write(diary.Values.Owner.Person.LastName + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.WriteLine();

                    sw.Write("R02" + _separator);
                    sw.Write("0" + _separator);
                    sw.Write("343" + _separator);
                    sw.Write("0020" + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    // One sixth of the cost, so 12.00 gives -2.00. Together with the -10.00 net
                    // row, the split adds back up to the full 12.00 before rounding.
                    sw.Write("-" + Math.Round(tmpPrivateDriveCost/6, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write("-" + Math.Round(tmpPrivateDriveCost/6, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
                    sw.Write("súkrom.km - PHM" + _separator);
                    sw.Write("21A" + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write("VEHICLE" + _separator);
                    sw.Write("Vehicle expenses" + _separator);
                    sw.Write("7000" + _separator);
                    sw.Write("Réžia" + _separator);
                    sw.Write("OST" + _separator);
                    sw.Write("Ostatné" + _separator);
                    if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
                    {
                        throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
                    }
                    sw.Write(diary.Values.Owner.CostCenter.No + _separator);
                    sw.Write(diary.Values.Owner.Person.FirstName + _separator);
                    sw.Write(diary.Values.Owner.Person.LastName + _separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.Write(_separator);
                    sw.WriteLine();
                }
                fuelSummary += tmpPrivateDriveCost;
            }
            // The settlement row is always written, even when the diary has no card-free entries
            // and no vehicles. In that case it shows 0.
            sw.Write("R02" + _separator);
            sw.Write("0" + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write("335" + _separator);
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
            }
            // Pads the owner's cost center number with zeros on the left to four characters, so
            // "42" becomes "0042". A number already four characters long or longer is written as
            // it is.
            sw.Write(diary.Values.Owner.CostCenter.No.PadLeft(4, '0') + _separator);
            // Prints the total built up by every row written for this diary. For example, net
            // 10.00 plus VAT 2.00, minus a private-drive cost of 12.00, gives 0.
            sw.Write(Math.Round(_ExpenseSummary, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
            sw.Write(Math.Round(_ExpenseSummary, 2, MidpointRounding.AwayFromZero).ToString().Replace(',', '.') + _separator);
            sw.Write("Zúčtovanie" + _separator);
            sw.Write("S" + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write("X" + _separator);
            sw.Write("(Nedefinované)" + _separator);
            sw.Write("X" + _separator);
            sw.Write("(Nedefinované)" + _separator);
            sw.Write("OST" + _separator);
            sw.Write("Ostatné" + _separator);
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
            }
            sw.Write(diary.Values.Owner.CostCenter.No + _separator);
            sw.Write(diary.Values.Owner.Person.FirstName + _separator);
            sw.Write(diary.Values.Owner.Person.LastName + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.WriteLine();
        }

        private void ExportEntryRow(StreamWriter sw, EntryVO entr, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {
            // Card-paid entries still get a net row, but their amounts are left out of the
            // settlement total.
            if (!entr.PaidVisa)
            {
                _ExpenseSummary += entr.AmountNet;
            }

            sw.Write("R02" + _separator);
            sw.Write("0" + _separator);
            // SapAccount is split into a three-character account and a four-character sub-account,
            // so "1234567" becomes "123" and "4567". The value must have at least seven
            // characters, or Substring throws.
            sw.Write(entr.SapAccount.Substring(0, 3) + _separator);
            sw.Write(entr.SapAccount.Substring(3, 4) + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(entr.AmountNet.ToString().Replace(',', '.') + _separator);
            sw.Write(entr.AmountNet.ToString().Replace(',', '.') + _separator);
            sw.Write(entr.Description.Substring(0, entr.Description.Length > 60 ? 60 : entr.Description.Length) + _separator);
            // The tax code depends on the rate: 0 gives "V", 10 gives "XA", and any other rate
            // gives "A".
            sw.Write((entr.VAT == 0 ? "V" : (entr.VAT == 10 ? "XA" : "A")) + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            string expenseGroup = "";
            _settings.ExpenseTypeAdditionalKeyForExport.TryGetValue(entr.Type.TypeKey, out expenseGroup);
            sw.Write(expenseGroup + _separator);
            expenseGroup = expenseGroup == "VEHICLE" ? "Vehicle expenses" : expenseGroup == "MARKE" ? "Marketing expenses" : expenseGroup == "OFFICE" ? "Office administration expenses" : expenseGroup == "TRAVEL" ? "Travel expenses" : "";
            sw.Write(expenseGroup + _separator);
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.No : "7000") + _separator);
            sw.Write((entr.CostCenter.Group.IsProductCCG ? entr.CostCenter.Caption : "Réžia") + _separator);
            sw.Write("OST" + _separator);
            sw.Write("Ostatné" + _separator);
            if (diary.Values.Owner == null || diary.Values.Owner.CostCenter == null)
            {
                throw new Exception("Omega Exporter: Diary owner CC is not loaded properly");
            }
            sw.Write(diary.Values.Owner.CostCenter.No + _separator);
            sw.Write(diary.Values.Owner.Person.FirstName + _separator);
            sw.Write(diary.Values.Owner.Person.LastName + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.WriteLine();
        }

        private void ExportDiaryHeaderRow(StreamWriter sw, TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary)
        {   
            sw.Write("R01" + _separator);
            sw.Write("180" + _separator);
            sw.Write("IDZ" + _separator);
            sw.Write("IDz" + _separator);

            // This timestamp fills two identifier fields. The "tt" part is the culture's AM/PM
            // designator, and "ff" is hundredths of a second.
            string fileName = DateTime.Now.ToString("yyyyMMdd_HHmm_ttff");
            sw.Write(fileName + _separator);
            sw.Write(fileName + _separator);
            // Owner has already been checked by the caller. Here a missing Person stops the whole
            // export with an exception.
            if (diary.Values.Owner == null || diary.Values.Owner.Person == null)
            {
                throw new Exception("Omega Exporter: Diary owner is not loaded properly");
            }
            sw.Write(diary.Values.Owner.Person.LastName + " " + diary.Values.Owner.Person.FirstName + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            // The period end date, in day.month.year form, fills all four date fields of the
            // header.
            sw.Write(diary.Values.Period.DateEnd.ToString("dd.MM.yyyy") + _separator);
            sw.Write(_separator);
            sw.Write(diary.Values.Period.DateEnd.ToString("dd.MM.yyyy") + _separator);
            sw.Write(diary.Values.Period.DateEnd.ToString("dd.MM.yyyy") + _separator);
            sw.Write(diary.Values.Period.DateEnd.ToString("dd.MM.yyyy") + _separator);
            sw.Write("EUR" + _separator);
            sw.Write("1" + _separator);
            sw.Write("1" + _separator);
            sw.Write("0" + _separator);
            // The diary's net total is computed twice, once for each of the two total fields.
            sw.Write(diary.CalculateExpensesTotalNET(_sysInfo).ToString().Replace(',', '.') + _separator);
            sw.Write(diary.CalculateExpensesTotalNET(_sysInfo).ToString().Replace(',', '.') + _separator);
            sw.Write("10" + _separator);
            sw.Write("20" + _separator);
            // These rate totals only filter out Reviewed and Rejected entries. They still include
            // the type keys that the entry loop skips or merges.
            sw.Write(diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Reviewed && p.Status != EntryVO.EntryStatus.Rejected && p.VAT == 10).Sum(p => p.AmountNet).ToString().Replace(',', '.') + _separator);
            sw.Write(diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Reviewed && p.Status != EntryVO.EntryStatus.Rejected && p.VAT == 20).Sum(p => p.AmountNet).ToString().Replace(',', '.') + _separator);
            sw.Write("0" + _separator);
            sw.Write(diary.CalculateExpensesTotal(false,_sysInfo).ToString().Replace(',', '.') + _separator);
            sw.Write(diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Reviewed && p.Status != EntryVO.EntryStatus.Rejected && p.VAT == 10).Sum(p => p.AmountVAT).ToString().Replace(',', '.') + _separator);
            sw.Write(diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Reviewed && p.Status != EntryVO.EntryStatus.Rejected && p.VAT == 20).Sum(p => p.AmountVAT).ToString().Replace(',', '.') + _separator);
            sw.Write("0" + _separator);
            // When ExportedBy is set, its Person must be loaded. The name is written as first name
            // followed by last name.
            sw.Write((ExportedBy != null ? ExportedBy.Person.FirstName + " " + ExportedBy.Person.LastName : "") + _separator);
            sw.Write(_separator);//28
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);//32
            sw.Write(_separator);
            // The owner's personal number fills two consecutive fields.
            sw.Write(diary.Values.Owner.Details.PersonalNo + _separator);
            sw.Write(diary.Values.Owner.Details.PersonalNo + _separator);
            // The export time includes the culture's AM/PM designator after the minutes.
            sw.Write(DateTime.Now.ToString("HH:mm:tt") + _separator);
            sw.Write(_separator);//37
            // The text is built from a fixed prefix, the period title and the owner's last name.
            sw.Write("Zúčtovanie zamestnanca " + diary.Values.Period.Title + " " + diary.Values.Owner.Person.LastName + _separator);
            sw.Write("0" + _separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write(_separator);
            sw.Write("0" + _separator);
            sw.Write("0" + _separator);
            sw.Write("X" + _separator);
            sw.Write("(Nedefinované)" + _separator);
            sw.Write("860" + _separator);
            sw.Write("0" + _separator);
            sw.Write("860" + _separator);
            sw.Write("Kováčová Mária" + _separator);//50
            sw.WriteLine();  
        }

        private void ExportBaseRow(StreamWriter sw)
        {
            // File-level record, written once for each ExportDiary or ExportDiaries call.
            sw.Write("R00" + _separator);
            sw.Write("T00" + _separator);
            sw.WriteLine();
        }

        /// <summary>
        /// Exports all diaries into one file under a single R00 row. Diaries whose owner or owner
        /// cost center is missing are skipped without writing anything.
        /// </summary>
        public bool ExportDiaries(List<TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO> diaries, string fileName, TelsaVio.Core.Values.Finance.ExpenseDiary.ExpenseDiaryModuleSetting sett, TelsaVio.Core.Values.SystemInfoVO sysInfo)
        {
            _sysInfo = sysInfo;
            _settings = sett;
            StreamWriter sw = new StreamWriter(fileName, true, Encoding.Default);
            ExportBaseRow(sw);
            foreach (TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary in diaries)
            {
                // Resetting the total for each diary keeps every diary's settlement row limited to
                // that diary's own amounts.
                _ExpenseSummary = 0;
                ExportSingleDiary(sw, diary);
            }
            // The writer is flushed and closed only after every diary has been written.
            sw.Flush();
            sw.Close();
            return true;
        }
    }
}
