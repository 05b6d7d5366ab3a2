/*
 * Builds an Excel export of an expense diary that merges the diary's expense entries with car
 * tracking (mileage) data of the diary owner. The constructor loads tracking entries for every car
 * the owner had in the diary period and keeps one entry per date, preferring a non-spare car; that
 * per-date dictionary then feeds the header values, the per-car sheets and the daily summary
 * sheet. When entries are filled, the template sheets at indexes 1 and 2 are copied once per car,
 * filled day by day, and then removed. The first sheet then gets one row per day plus totals split
 * by VAT rate and card-paid totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Syncfusion.XlsIO;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.Common.Utils;


using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using dalnetix.Core;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;

using dalnetix.Core.Objects;
using dalnetix.Core.Values;

namespace welvolor.dalnetix.Exporter
{
    public class ExpenseDiaryExporter_CalteviaCsSK : ExpenseDiaryExporter
    {
        /// <summary>
        /// One tracking entry per exact DateTime key, filled by InitializeTracking; only entries
        /// with a non-blank business or private km value are present.
        /// </summary>
        private Dictionary<DateTime, TrackingEntryVO> _trackingEntries;
        /// <summary>
        /// Loaded once in InitializeTracking; ExportTrackingSheets overwrites the TRACKValue of its
        /// CALC fields for each car in turn, so those values reflect the most recently processed
        /// car.
        /// </summary>
        private TrackingConfigBO _trackingConfig = new TrackingConfigBO();
        /// <summary>
        /// Fields of the stat group, read for TRACK_AVG_LITER_PRICE and TRACK_AVG_CONSUMPTION when
        /// private km cost and the statistic rows are written.
        /// </summary>
        private List<TrackingConfigFieldVO> _statFields = new List<TrackingConfigFieldVO>();

        public ExpenseDiaryExporter_CalteviaCsSK(DiaryBO diary, TelsaVio.Core.Objects.SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, dalnetix.Core.Values.PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
            // Runs after the base constructor, so Diary is available here.
            InitializeTracking();
        }

        private void InitializeTracking()
        {
            // Loads the configuration with no user and DateTime.MaxValue as the reference date.
            _trackingConfig.findForUserAndDate(null, DateTime.MaxValue);
            // Builds the owner from its Id and loads it; its Values are passed to the car listing
            // and to entry generation below.
            var mainUser = new TelsaVio.Core.Objects.UserBO(new TelsaVio.Core.Values.UserVO(Diary.Values.Owner.Id));
            mainUser.ensureLoaded();
            var cars = CarBO.listForUser(mainUser.Values, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
            List<TrackingEntryVO> lstEntries = new List<TrackingEntryVO>();

            foreach (var cd in cars)
            {
                var diaries = TrackingDiaryBO.listForCar(cd.Car);
                // Takes the first tracking diary of this car whose period lies entirely inside the
                // expense diary period.
                var diary = new TrackingDiaryBO(diaries.Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
                // Fills the diary's EntryDictionary, which the query below reads.
                diary.generateEntries(_trackingConfig, mainUser.Values, false, null, null);

                // Keeps entries dated within the car item's validity (inclusive) that have a
                // non-blank TF_BUSINESSKM or TF_PRIVATEKM value. The select also assigns the
                // tracking diary to each entry's Diary, so later code can reach te.Diary.Car;
                // because the query is lazy, that assignment happens when AddRange enumerates it.
                var keptEntries = (from e in diary.Values.EntryDictionary.Values
                           where cd.IsValidInclusive(e.Date) &&
                                e.ValueDictionary.Any(v => (v.Key == "TF_BUSINESSKM" || v.Key == "TF_PRIVATEKM") && !string.IsNullOrWhiteSpace(v.Value.Value))
                           select new { e, diary = e.Diary = diary.Values }
                            ).Select(a => a.e);

                lstEntries.AddRange(keptEntries);
            }

            // When several cars have an entry on the same date, ordering by IsSpareCar puts false
            // before true, so a regular car's entry wins over a spare car's. Entries of the losing
            // car for that date are dropped from every later use.
            _trackingEntries = lstEntries.GroupBy(e => e.Date).ToDictionary(g => g.Key, g => g.OrderBy(e => e.Diary.Car.IsSpareCar).First());
            // Read after entry generation so the stat fields come from the same configuration
            // object used above.
            _statFields = _trackingConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.stat);
        }

        protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
        {
            // currenty not needed
        }

        /// <summary>
        /// Per-car tracking sheets are built before the summary sheet is filled.
        /// </summary>
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            IWorksheets shs = wb.Worksheets;
            // Index 0 is the summary sheet; it is captured before the per-car copies are added.
            IWorksheet sheet = ((IWorksheets)shs)[0];

            ExportTrackingSheets(wb, shs);

            // repre na ruky asistentke (admin) a ucetni
            ExportRepForAMAndAccountant(sheet);
        }

        /// <summary>
        /// Repre na ruky admin a ucetni
        /// </summary>
        /// <param name="worksheet"></param>
        private void ExportRepForAMAndAccountant(IWorksheet worksheet)
        {
        
            // Summary rows start at row 7, one row per day with i as the offset; a 31-day period
            // fills rows 7 to 37, above the total rows 39 and 41 to 45.
            int firstRow = 7, i = 0;
            for (DateTime date = Diary.Values.Period.DateStart; date <= Diary.Values.Period.DateEnd; date = date.AddDays(1), i++)
            {
                // Column 2 lists the numbers of expenses whose Date equals this day, joined with
                // ", " (for example "12, 15"); the separator is added only after the first number.
                worksheet.Range[firstRow + i, 1].DateTime = date;
                worksheet.Range[firstRow + i, 2].Text = Diary.Expenses
                    .Where(e => e.Date == date).Aggregate(string.Empty, (s, vo) => (s == string.Empty ? string.Empty : s + ", ") + vo.No.ToString());


                TrackingEntryVO te;
                // Days without a tracking entry skip the km, route and meal columns but still get
                // the expense sums below.
                if (_trackingEntries.TryGetValue(date, out te) && te != null)
                {
                    var first = ExpenseDiaryExporter.SetTrackingValueInt(te, "TF_BUSINESSKM");
                    var second = ExpenseDiaryExporter.SetTrackingValueInt(te, "TF_PRIVATEKM");
                    // Business and private km are added; for example 40 and 10 give 50 in column
                    // 6.
                    var sum = first + second;
                    worksheet.Range[firstRow + i, 6].Number = sum;
                    // The car label in column 3 is written only for a non-spare car, while the
                    // plate in column 7 is written for any car once the day has positive km.
                    if (worksheet.Range[firstRow + i, 6].Number > 0)
                    {
                        if (!te.Diary.Car.IsSpareCar)
                        {
                            worksheet.Range[firstRow + i, 3].Text = "Služ. auto";
                        }
                        worksheet.Range[firstRow + i, 7].Text = te.Diary.Car.CarPlate;
                    }
                    // Private km are priced as km × consumption per 100 km ÷ 100 × average liter
                    // price, then negated; for example 50 km at 6.0 l/100 km and 1.5 per liter
                    // gives 3 liters, 4.5, written as -4.5.
                    if (second > 0)
                    {
                        double averageConsumption = 0.0, avgPrice = 0.0;

                        // The average liter price comes from the stat fields; a missing field, a
                        // null value, a failed parse or NaN leaves it at 0, which makes the
                        // written cost 0.
                        var avgPriceValue = _statFields.FirstOrDefault(q => q.Key == "TRACK_AVG_LITER_PRICE");

                        if (avgPriceValue != null && avgPriceValue.TRACKValue != null)
                        {
                            double tmp;
                            // TRACKValue is turned into text and parsed with the current culture.
                            if (double.TryParse(avgPriceValue.TRACKValue.ToString(), out tmp))
                            {
                                avgPrice = double.IsNaN(tmp) ? 0.0 : tmp;
                            }
                        }

                        // A car without AverageConsumption also yields a cost of 0.
                        if (te.Diary.Car != null)
                        {
                            if (te.Diary.Car.AverageConsumption.HasValue)
                            {
                                averageConsumption = te.Diary.Car.AverageConsumption.Value;
                            }
                        }

                        worksheet.Range[firstRow + i, 26].Number = second * averageConsumption / 100D * avgPrice * -1;
                    }
                    // Base helpers copy the route and the calculated travel expenses into columns
                    // 4 and 9.
                    ExpenseDiaryExporter.SetTrackingValueString(te, "TF_ROUTE", worksheet.Range[firstRow + i, 4]);
                    ExpenseDiaryExporter.SetTrackingValueDouble(te, "CALC_TRAVELEXPENSES", worksheet.Range[firstRow + i, 9]);

                    // The overload without a cell returns the text; string.Format turns null into
                    // an empty string, so column 5 gets "A-B" from values A and B and a bare "-"
                    // when both are empty.
                    string whfrom = ExpenseDiaryExporter.SetTrackingValueString(te, "TF_WHFROM");
                    string whto = ExpenseDiaryExporter.SetTrackingValueString(te, "TF_WHTO");
                    worksheet.Range[firstRow + i, 5].Text = String.Format("{0}-{1}", whfrom, whto);

                    TrackingValueVO vo;
                    // Meal and allowance flags become a code joined with "+": each flag counts
                    // only when present and parsing as true, so breakfast and dinner set give
                    // "R+V"; no flags leave the cell empty.
                    string pausChildren = string.Empty;

                    bool ivo;

                    if (te.ValueDictionary.TryGetValue("TF_BREAKFAST", out vo) && bool.TryParse(vo.Value, out ivo) && ivo)
                        pausChildren = "R";

                    if (te.ValueDictionary.TryGetValue("TF_LUNCH", out vo) && bool.TryParse(vo.Value, out ivo) && ivo)
                        pausChildren += (pausChildren == string.Empty ? string.Empty : "+") + "O";

                    if (te.ValueDictionary.TryGetValue("TF_DINNER", out vo) && bool.TryParse(vo.Value, out ivo) && ivo)
                        pausChildren += (pausChildren == string.Empty ? string.Empty : "+") + "V";

                    if (te.ValueDictionary.TryGetValue("TF_STRAVENKY", out vo) && bool.TryParse(vo.Value, out ivo) && ivo)
                        pausChildren += (pausChildren == string.Empty ? string.Empty : "+") + "X";

                    if (te.ValueDictionary.TryGetValue("TF_ZAHR", out vo) && bool.TryParse(vo.Value, out ivo) && ivo)
                        pausChildren += (pausChildren == string.Empty ? string.Empty : "+") + "Z";

                    worksheet.Range[firstRow + i, 10].Text = pausChildren;
                }

                // Expense sums are written for every day, with several type keys merged into one
                // column, for example card and cash fuel in column 18.
                SetEntrySum(worksheet.Range[firstRow + i, 8], date, "EXP_ubytovanie");
                SetEntrySum(worksheet.Range[firstRow + i, 12], date, "EXP_cestovne", "EXP_cestovne_karta");
                SetEntrySum(worksheet.Range[firstRow + i, 13], date, "EXP_postovne");
                SetEntrySum(worksheet.Range[firstRow + i, 14], date, "EXP_ostatni_sluzby");
                SetEntrySum(worksheet.Range[firstRow + i, 15], date, "EXP_spotreb_auto", "EXP_spotreb_auto_kar", "EXP_spotreb_it", "EXP_spotreb_kancl", "EXP_spotreb_ostat");
                SetEntrySum(worksheet.Range[firstRow + i, 16], date, "EXP_udrzba_auta");
                SetEntrySum(worksheet.Range[firstRow + i, 17], date, "EXP_parkovne");
                SetEntrySum(worksheet.Range[firstRow + i, 18], date, "EXP_phm_karta", "EXP_phm_hotovost");
                SetEntrySum(worksheet.Range[firstRow + i, 19], date, "EXP_auto_umy", "EXP_auto_umy_kar");
                SetEntrySum(worksheet.Range[firstRow + i, 20], date, "EXP_reklamne_nedanov", "EXP_repre_osob");
                SetEntrySum(worksheet.Range[firstRow + i, 21], date, "EXP_internet");
                SetEntrySum(worksheet.Range[firstRow + i, 22], date, "EXP_najomne");
                SetEntrySum(worksheet.Range[firstRow + i, 23], date, "EXP_kopirovanie");
                SetEntrySum(worksheet.Range[firstRow + i, 24], date, "EXP_publikace");
                SetEntrySum(worksheet.Range[firstRow + i, 25], date, "EXP_opravy_udrzba");
                SetEntrySum(worksheet.Range[firstRow + i, 26], date, "EXP_zaloha", "INC_zaloha_rocni");
            }

            // Totals per column are split by VAT rate into rows 41 to 45. Card-paid keys are left
            // out here and summed separately into row 39 below.
            SetExpenseColumnSum(worksheet, 8, "EXP_ubytovanie");
            SetExpenseColumnSum(worksheet, 12, "EXP_cestovne");
            SetExpenseColumnSum(worksheet, 13, "EXP_postovne");
            SetExpenseColumnSum(worksheet, 14, "EXP_ostatni_sluzby");
            SetExpenseColumnSum(worksheet, 15, "EXP_spotreb_auto", "EXP_spotreb_it", "EXP_spotreb_kancl", "EXP_spotreb_ostat");
            SetExpenseColumnSum(worksheet, 16, "EXP_udrzba_auta");
            SetExpenseColumnSum(worksheet, 17, "EXP_parkovne");
            SetExpenseColumnSum(worksheet, 18, "EXP_phm_hotovost");
            SetExpenseColumnSum(worksheet, 19, "EXP_auto_umy");
            SetExpenseColumnSum(worksheet, 20, "EXP_reklamne_nedanov", "EXP_repre_osob");
            SetExpenseColumnSum(worksheet, 21, "EXP_internet");
            SetExpenseColumnSum(worksheet, 22, "EXP_najomne");
            SetExpenseColumnSum(worksheet, 23, "EXP_kopirovanie");
            SetExpenseColumnSum(worksheet, 24, "EXP_publikace");
            SetExpenseColumnSum(worksheet, 25, "EXP_opravy_udrzba");
            SetExpenseColumnSum(worksheet, 26, "EXP_zaloha", "INC_zaloha_rocni");

            // Card-paid totals go to row 39, only for the four columns that have a card variant.
            SetCardPaidSum(worksheet, 12, "EXP_cestovne_karta");
            SetCardPaidSum(worksheet, 15, "EXP_spotreb_auto_kar");
            SetCardPaidSum(worksheet, 18, "EXP_phm_karta");
            SetCardPaidSum(worksheet, 19, "EXP_auto_umy_kar");
        }

        /// <summary>
        /// The method sets the required total expense column values. Handles also VAT calculation. Recalculation needed due other skip logic than in BO.
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="column"></param>
        /// <param name="typeKeys"></param>
        private void SetExpenseColumnSum(IWorksheet sheet, int column, params string[] typeKeys)
        {
            // Non-deleted entries of the given types, grouped by VAT rate. Dictionary lookup with
            // a double key uses double.Equals, which treats NaN as equal to NaN, so the NaN group
            // used below can be found.
            var entriesByVAT = Diary.DiaryEntries.Where(e => e.Status != EntryVO.EntryStatus.Deleted &&
                                                             e.Status != EntryVO.EntryStatus.Deleted &&
                                                             typeKeys.Contains(e.Type.TypeKey)).GroupBy(e => e.VAT).ToDictionary(g => g.Key, g => g.ToList());
            // Income types (IsExpense false) are subtracted; expense net 100 and income net 30 in
            // the same column give 70.
            if (entriesByVAT.ContainsKey(0.00))
            {
                sheet.Range[41, column].Number = entriesByVAT[0.0].Sum(e => (e.Type.IsExpense ? e.AmountNet : -e.AmountNet)); // 41 is row for SK VAT 0%
            }

            // This write goes to the same row 41 as the 0% group. When both groups exist, the
            // 0% sum is added to it.
            if (entriesByVAT.ContainsKey(double.NaN))
            {
                // The no-VAT group is summed by gross Amount, not AmountNet; 0% net 50 plus no-VAT
                // amounts of 20 gives 70 in row 41.
                double zeroVatSum = entriesByVAT.ContainsKey(0.00) ? entriesByVAT[0.0].Sum(e => (e.Type.IsExpense ? e.AmountNet : -e.AmountNet)) : 0.0;
                sheet.Range[41, column].Number = zeroVatSum + entriesByVAT[double.NaN].Sum(e => (e.Type.IsExpense ? e.Amount : -e.Amount)); // double.NaN is container for entries that does not have VAT assigned 41 is row for SK VAT 0% 
            }


            // Only 0%, no-VAT, 15% and 21% groups are written; entries with any other VAT value
            // reach none of these rows.
            if (entriesByVAT.ContainsKey(15.00))
            {
                sheet.Range[42, column].Number = entriesByVAT[15.0].Sum(e => (e.Type.IsExpense ? e.AmountNet : -e.AmountNet)); // 42 is row for SK VAT 15% NET
                sheet.Range[44, column].Number = entriesByVAT[15.0].Sum(e => (e.Type.IsExpense ? e.AmountVAT : -e.AmountVAT)); // 44 is row for SK VAT 15 % VAT
            }

            if (entriesByVAT.ContainsKey(21.00))
            {
                sheet.Range[43, column].Number = entriesByVAT[21.0].Sum(e => (e.Type.IsExpense ? e.AmountNet : -e.AmountNet)); // 43 is row for SK VAT 21% NET
                sheet.Range[45, column].Number = entriesByVAT[21.0].Sum(e => (e.Type.IsExpense ? e.AmountVAT : -e.AmountVAT)); // 45 is row for SK VAT 21 % VAT
            }            
        }

        /// <summary>
        /// Sums the entries of same accounting account where card was used
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="column"></param>
        /// <param name="typeKeys"></param>
        private void SetCardPaidSum(IWorksheet sheet, int column, params string[] typeKeys)
        {
            // Sums the gross Amount of non-deleted Expenses of the given types without the income
            // sign flip used in SetExpenseColumnSum.
            double sum = Diary.Expenses.Where(e => e.Status != EntryVO.EntryStatus.Deleted &&
                                          e.Status != EntryVO.EntryStatus.Deleted &&
                                          typeKeys.Contains(e.Type.TypeKey)).Sum(e => e.Amount);

            sheet.Range[39, column].Number = sum;
        }

        /// <summary>
        /// Method generates worksheets with tracking information for each seperate car used in diary.
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="sheets"></param>
        private void ExportTrackingSheets(IWorkbook wb, IWorksheets sheets)
        {
            // Cars are taken from the per-date dictionary and deduplicated with Distinct, so a car
            // whose every date was won by another car gets no sheets.
            var lstCars = _trackingEntries.Select(e => e.Value.Diary.Car).Distinct().ToList();

            for (int i = 0; i < lstCars.Count; i++)
            {
                // Each car's sheets start filling at row 8.
                int firstRow = 8;

                // Each car gets a copy of template sheet 1 (tracking) and template sheet 2
                // (expenses); the two Remove(1) calls at the end assume the copies are placed
                // after the templates.
                var sheet = sheets.AddCopy(1);
                var sheetExpense = sheets.AddCopy(2);
                var cells = sheet.Range;
                var cellsExpense = sheetExpense.Range;

                var car = lstCars[i];

                // Non-deleted expenses, used for the daily EXP_cestovne amount on the tracking
                // sheet.
                var filteredExpenses = Diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Deleted && p.Status != EntryVO.EntryStatus.Deleted).ToList();
                if (car != null)
                {
                    var driver = new CarAndDriverVO(car, Diary.Values.Owner);
                    var diaries = TrackingDiaryBO.listForCar(car);
                    // Same diary choice as in InitializeTracking, regenerated here with the owner
                    // to compute the CALC fields for this car.
                    var diary = new TrackingDiaryBO(diaries.Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
                    diary.generateEntries(_trackingConfig, Diary.Values.Owner, false, null, null);
                    foreach (var f in _trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.CALC))
                    {
                        try
                        {
                            // A field whose calculation throws is skipped and keeps whatever
                            // TRACKValue it already had, possibly from a previous car.
                            f.TRACKValue = TrackingDiaryBO.getTRACKValue(f.Key, diary, _trackingConfig, diary.Values.Period, driver);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                Dictionary<string, object> replaces = new Dictionary<string, object>();
                // Both copies get this car's plate in place of [CARPLATE].
                replaces.Add("[CARPLATE]", car.CarPlate);

                CommonXlsServices.ReplacePlaceholders(sheet, replaces);
                CommonXlsServices.ReplacePlaceholders(sheetExpense, replaces);

                int kmSum = 0;
                // One row per day of the period on both sheets, even for days without tracking
                // data, so rows stay aligned with dates.
                for (DateTime dt = Diary.Values.Period.DateStart; dt <= Diary.Values.Period.DateEnd; dt = dt.AddDays(1))
                {
                    CommonXlsServices.CellSetValue(cells, firstRow, 1, dt);
                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 1, dt);
                    
                    // AbbreviatedDayNames is indexed by DayOfWeek, where Sunday is 0, giving the
                    // Slovak short day name.
                    var day = new CultureInfo("sk-SK").DateTimeFormat.AbbreviatedDayNames[(int)dt.DayOfWeek];
                    CommonXlsServices.CellSetValue(cells, firstRow, 2, day);
                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 2, day);

                    if (_trackingEntries != null)
                    {
                        if (_trackingEntries.Any(p => p.Value.Date == dt))
                        {
                            // FirstOrDefault on the dictionary yields a default pair whose Value
                            // is null when this date belongs to another car, which the null check
                            // below handles.
                            var te = _trackingEntries.Where(p => p.Value.Date == dt && p.Value.Diary.Car.Equals(car)).FirstOrDefault().Value;

                            if (te != null)
                            {
                                TrackingValueVO vo;
                                string whfrom=null, whto = null;

                                if (te.ValueDictionary.ContainsKey("TF_WHFROM"))
                                {
                                    whfrom = te.ValueDictionary["TF_WHFROM"].Value;
                                }

                                if (te.ValueDictionary.ContainsKey("TF_WHTO"))
                                {
                                    whto = te.ValueDictionary["TF_WHTO"].Value;
                                }

                                CommonXlsServices.CellSetValue(cells, firstRow, 3, String.Format("{0}-{1}", whfrom, whto));
                                CommonXlsServices.CellSetValue(cellsExpense, firstRow, 3, String.Format("{0}-{1}", whfrom, whto));

                                // int.TryParse sets its output to 0 on failure, so a missing or
                                // unparsable km value counts as 0 in kmSum.
                                int businessKm=0, secondKm=0, startPeriodKm=0;
                                if(te.ValueDictionary.TryGetValue("TF_BUSINESSKM", out vo) && int.TryParse(vo.Value, out businessKm))
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 5, businessKm);
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 6, businessKm);
                                }

                                if(te.ValueDictionary.TryGetValue("TF_PRIVATEKM", out vo) && int.TryParse(vo.Value, out secondKm))
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 6, secondKm);
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 7, secondKm);
                                }

                                // kmSum is a running total for this car across the days of the
                                // period.
                                kmSum += (businessKm + secondKm);

                                // The odometer on the expense sheet is the period start km plus
                                // all km so far including today; start 10000 with days of 40 and
                                // 25 km gives 10040, then 10065.
                                if(te.ValueDictionary.TryGetValue("TRACK_PERIODSTARTKM", out vo) && int.TryParse(vo.Value, out startPeriodKm))
                                {
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 4, kmSum+startPeriodKm, false);
                                }
                                // Total km are written only when positive, so days with zero km
                                // leave these cells as in the template.
                                if (businessKm + secondKm > 0)
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 4, businessKm + secondKm);
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 5, businessKm + secondKm);
                                }

                                if (te.ValueDictionary.ContainsKey("TF_ROUTE"))
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 7, te.ValueDictionary["TF_ROUTE"].Value);
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 8, te.ValueDictionary["TF_ROUTE"].Value);
                                }

                                // The helper writes the value and returns it; a value of 0 is
                                // replaced by a single space so the cell does not show a zero.
                                if (ExpenseDiaryExporter.SetTrackingValueDouble(te, "CALC_TRAVELEXPENSES", cells[firstRow, 8]) == 0.0)
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 8, " ", false);
                                }

                                // Only EXP_cestovne, not its card variant, is shown on the
                                // tracking sheet, and only when positive.
                                var expense = GetEntriesForTypeAndDate(filteredExpenses, "EXP_cestovne", dt).Sum(q => q.Amount);
                                if (expense > 0)
                                {
                                    CommonXlsServices.CellSetValue(cells, firstRow, 9, expense);
                                }

                                // A zero tank volume is likewise shown as a space.
                                if (ExpenseDiaryExporter.SetTrackingValueDouble(te, "TF_TANKVOLUME", cellsExpense[firstRow, 9]) == 0.0)
                                {
                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 9, " ", false);
                                }
                                ExpenseDiaryExporter.SetTrackingValueDouble(te, "TF_FUEL", cellsExpense[firstRow, 10]);

                                // Same private km pricing as on the summary sheet, written negated
                                // into column 11 of the expense copy.
                                if (secondKm > 0)
                                {
                                    double averageConsumption = 0.0;
                                    double avgPrice = 0.0;

                                    var avgPriceValue = _statFields.FirstOrDefault(q => q.Key == "TRACK_AVG_LITER_PRICE");

                                    if (avgPriceValue != null && avgPriceValue.TRACKValue != null)
                                    {
                                        double tmp;

                                        if (double.TryParse(avgPriceValue.TRACKValue.ToString(), out tmp))
                                        {
                                            avgPrice = double.IsNaN(tmp) ? 0.0 : tmp;
                                        }
                                    }

                                    if (te.Diary.Car != null)
                                    {
                                        if (te.Diary.Car.AverageConsumption.HasValue)
                                        {
                                            averageConsumption = te.Diary.Car.AverageConsumption.Value;
                                        }
                                    }

                                    var priceOfKm = (secondKm * averageConsumption / 100D) * avgPrice;

                                    CommonXlsServices.CellSetValue(cellsExpense, firstRow, 11, priceOfKm * -1, false);
                                }

                                ExpenseDiaryExporter.SetTrackingValueDouble(te, "TF_OTHEREXPENSES", cellsExpense[firstRow, 12]);
                            }
                        }
                    }

                    // Advances every day regardless of data, keeping row = 8 + day offset.
                    ++firstRow;
                }

                // Statistic rows 40 and 41 get the stat field values; these come from _statFields,
                // not from this car's CALC computation.
                var d = _statFields.FirstOrDefault(q => q.Key == "TRACK_AVG_CONSUMPTION");

                if (d != null)
                {
                    if (d.TRACKValue != null)
                    {
                        CommonXlsServices.CellSetValue(cellsExpense, 40, 2, d.TRACKValue);
                    }
                }

                var e = _statFields.FirstOrDefault(q => q.Key == "TRACK_AVG_LITER_PRICE");

                if (e != null)
                {
                    if (e.TRACKValue != null)
                    {
                        CommonXlsServices.CellSetValue(cellsExpense, 41, 2, e.TRACKValue);
                    }
                }

                // Row 42 holds the car's own average consumption, when set.
                if (car != null)
                {
                    if (car.AverageConsumption.HasValue)
                    {
                        CommonXlsServices.CellSetValue(cellsExpense, 42, 2, car.AverageConsumption.Value);
                    }
                }
            }

            // Removes the two templates so only the summary and per-car sheets remain.
            wb.Worksheets.Remove(1);
            wb.Worksheets.Remove(1);
        }

        #region FILL HEADER PART

        /// <summary>
        /// Fills header part of report
        /// </summary>
        /// <param name="cells"></param>
        protected override void ExcelExportFillHeader(IRange cells)
        {
            Dictionary<string, object> replaces = new Dictionary<string, object>();

            // user and period part
            BuildDictionaryForReplacements(replaces);

            // replace in expense sheet
            CommonXlsServices.ReplacePlaceholders(cells.Worksheet, replaces);

            // replace stuff in tracking linked sheets
            CommonXlsServices.ReplacePlaceholders(cells.Worksheet.Workbook.Worksheets[1], replaces);
            // Indexes 1 and 2 are the tracking templates only until ExportTrackingSheets removes
            // them; copies made before this replacement keep the unreplaced placeholders.
            CommonXlsServices.ReplacePlaceholders(cells.Worksheet.Workbook.Worksheets[2], replaces);
        }

        /// <summary>
        /// Populates the dictionary with user and period values
        /// </summary>
        /// <param name="pDictItems"></param>
        private void BuildDictionaryForReplacements(Dictionary<string,object> pDictItems)
        {
            // Owner.Person is read directly afterwards, so this branch only helps if loading fills
            // that same owner object.
            if (Diary.Values.Owner.Person == null)
            {
                TelsaVio.Core.Objects.UserBO bo = new TelsaVio.Core.Objects.UserBO(Diary.Values.Owner);
                bo.ensureLoaded(true);
                bo.EnsurePersonLoaded();
            }

            // Last name first, then first name and cost center number, separated by spaces.
            pDictItems.Add("[USER_NAME]", $"{Diary.Values.Owner.Person.LastName} {Diary.Values.Owner.Person.FirstName} {Diary.Values.Owner.CostCenter.No}");
            pDictItems.Add("[PHONE]", $"telefon: {Diary.Values.Owner.Phone}" );
            // Period dates use the dd.MM.yyyy pattern in a fixed sentence.
            pDictItems.Add("[PERIOD]", string.Format("obdobi od {0} do {1}", Diary.Values.Period.DateStart.ToString("dd.MM.yyyy"), Diary.Values.Period.DateEnd.ToString("dd.MM.yyyy")));

            // The route profile is looked up for a non-spare car when one appears in the tracking
            // entries; with no entries the car id is the default value of its type.
            var item = UserProfileValueBO.GetValueForTargetAndItemKey("DEFAULT_ROUTE_FROM_TO", welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, _trackingEntries.OrderBy(e => e.Value.Diary.Car.IsSpareCar).Select(e => e.Value.Diary.Car.Id).FirstOrDefault());

            if (item != null)
            {
                pDictItems.Add("[DEFAULT_ROUTE_FROM_TO]", item.Value);
            }
            
            // Print date and time come from the local clock at export time.
            pDictItems.Add("[PRINT_DATE]", DateTime.Now.Date.ToString("dd.MM.yyyy"));
            pDictItems.Add("[PRINT_TIME]", DateTime.Now.ToString("HH:mm")); 
        }

        #endregion
    }
}
