/*
 * Exports an expense diary into a spreadsheet template and merges it with car-tracking data for
 * the same period. The constructor loads the tracking data once into the shared fields. That
 * covers the owner's cars, each car's tracking diary inside the period, and the entries that carry
 * business or private kilometres. The header override then writes the owner, the period and the
 * account numbers. The entries override builds one sheet per car from the third template sheet and
 * fills the first sheet day by day with km, route, meals and expense sums. It then writes per-VAT
 * totals and lists selected receipts on the second sheet.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Syncfusion.XlsIO;
using System.Linq;
using System.Data;
using dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Exporter
{
    public class ExpenseDiaryExporter_CalteviaCsCZ : ExpenseDiaryExporter
    {
        /// <summary>
        /// Holds at most one tracking entry per date, chosen in InitializeTracking; the header and
        /// the day rows of the first sheet read from it.
        /// </summary>
        private Dictionary<DateTime, TrackingEntryVO> _trackingEntries;
        /// <summary>
        /// Holds every kept tracking entry, with possibly several on one date for different cars;
        /// only the per-car sheets read it.
        /// </summary>
        private List<TrackingEntryVO> _allTrackingEntries;
        /// <summary>
        /// Holds the owner's cars valid in the period; the fuel-price lookup uses it to find the
        /// car record matching an entry's car.
        /// </summary>
        private List<CarAndDriverVO> _cars;
        /// <summary>
        /// Loaded once and shared by entry generation and the average fuel price lookup.
        /// </summary>
        private TrackingConfigBO _trackingConfig;

        public ExpenseDiaryExporter_CalteviaCsCZ(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
            // Runs after the base constructor so that Diary is set; both fill overrides read the
            // fields it sets.
            InitializeTracking();
        }

        protected override void ExcelExportFillHeader(IRange cells)
        {
            // When the owner's Person is not loaded, the owner value is handed to a UserBO that
            // loads it with its person, because the lines below read Person from the owner value.
            if (Diary.Values.Owner.Person == null)
            {
                UserBO owner = new UserBO(Diary.Values.Owner);
                owner.ensureLoaded(true, true);
                owner.EnsurePersonLoaded();
            }

            cells["B2"].Text = string.Format("{0} {1} {2}", Diary.Values.Owner.Person.LastName, Diary.Values.Owner.Person.FirstName, Diary.Values.Owner.CostCenter.No);
            cells["E1"].Text = Diary.Values.Period.DateStart.ToString("MM/yy");
            // Takes at most five characters of the last name, or fewer without error, and appends
            // month and two-digit year. For example, "Abcdefg" with a period starting in March of
            // a year ending in 24 gives "Abcde0324".
            cells["E2"].Text = string.Format("{0}{1:MMyy}", new string(Diary.Values.Owner.Person.LastName.Take(5).ToArray()), Diary.Values.Period.DateStart);

            // Takes the car of the per-day entries with regular cars ordered before spare cars;
            // with no tracking entries FirstOrDefault passes the default of the Id type. C3 keeps
            // its template text when no value is found.
            UserProfileValueVO defaultRouteValVO = UserProfileValueBO.GetValueForTargetAndItemKey("DEFAULT_ROUTE_FROM_TO", UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE,
                _trackingEntries.OrderBy(e => e.Value.Diary.Car.IsSpareCar).Select(e => e.Value.Diary.Car.Id).FirstOrDefault());
            if (defaultRouteValVO != null)
                cells["C3"].Text = defaultRouteValVO.Value;

            // Row 4 labels each amount column with its account; the letters match the column
            // numbers filled per day, e.g. H is column 8 and W is column 23.
            cells["H4"].Text = GetSapAccountForExpenseTypeKey("EXP_cestovni_nahra");
            cells["I4"].Text = GetSapAccountForExpenseTypeKey("EXP_stravne");
            cells["L4"].Text = GetSapAccountForExpenseTypeKey("EXP_postovne");
            cells["M4"].Text = GetSapAccountForExpenseTypeKey("EXP_sluzby");
            cells["N4"].Text = GetSapAccountForExpenseTypeKey("EXP_pronajem");
            cells["O4"].Text = GetSapAccountForExpenseTypeKey("EXP_udrzba_vozu");
            cells["P4"].Text = GetSapAccountForExpenseTypeKey("EXP_repre");
            cells["Q4"].Text = GetSapAccountForExpenseTypeKey("EXP_dary_uznatelne");
            cells["R4"].Text = GetSapAccountForExpenseTypeKey("EXP_kancel_potreby");
            cells["S4"].Text = GetSapAccountForExpenseTypeKey("EXP_drobna_spot_jin");
            cells["T4"].Text = GetSapAccountForExpenseTypeKey("EXP_phm_hotovost");
            cells["U4"].Text = GetSapAccountForExpenseTypeKey("EXP_zaloha");
            cells["V4"].Text = GetSapAccountForExpenseTypeKey("EXP_parkovne");
            cells["W4"].Text = GetSapAccountForExpenseTypeKey("EXP_darovaci_smlouv");
        }

        /// <summary>
        /// Groups the diary's non-deleted entries of the given types by VAT rate and writes rows 41
        /// to 45 of one column. Row 41 holds the zero-rate net sum, rows 42 and 43 hold the net
        /// sums at 15 and 21, and rows 44 and 45 hold the VAT at 15 and 21. Income types are
        /// subtracted, so expenses with net 100 and 50 and an income of 30, all at 21, put 120 in
        /// row 43. Other rates are not written, and rows without a group keep their template
        /// content.
        /// </summary>
        private void SetExpenseColumnSum(IWorksheet sheet, int column, IEnumerable<string> typeKeys)
        {
            Dictionary<double, List<EntryVO>> taxDict = Diary.DiaryEntries.Where(e => e.Status != EntryVO.EntryStatus.Deleted && e.Status != EntryVO.EntryStatus.Deleted && typeKeys.Contains(e.Type.TypeKey)).GroupBy(e => e.VAT).ToDictionary(g => g.Key, g => g.ToList());

            if (taxDict.ContainsKey(0)) sheet.Range[41, column].Number = taxDict[0].Sum(e => e.Type.IsExpense ? e.AmountNet : -e.AmountNet);
            // When a group's VAT is NaN, row 41 takes the entry's plain Amount. This assignment
            // comes after the zero-rate one and adds the zero-rate sum to it
            // when both groups exist. For a NaN key, ContainsKey holds because double.Equals
            // treats NaN as equal to itself.
            if (taxDict.ContainsKey(double.NaN)) sheet.Range[41, column].Number = (taxDict.ContainsKey(0) ? taxDict[0].Sum(e => e.Type.IsExpense ? e.AmountNet : -e.AmountNet) : 0) + taxDict[double.NaN].Sum(e => e.Type.IsExpense ? e.Amount : -e.Amount);
            // Rates are matched as exact double keys, so a rate stored as 15.0 falls here but one
            // stored as 14.99 is skipped.
            if (taxDict.ContainsKey(15))
            {
                sheet.Range[42, column].Number = taxDict[15].Sum(e => e.Type.IsExpense ? e.AmountNet : -e.AmountNet);
                sheet.Range[44, column].Number = taxDict[15].Sum(e => e.Type.IsExpense ? e.AmountVAT : -e.AmountVAT);
            }
            if (taxDict.ContainsKey(21))
            {
                sheet.Range[43, column].Number = taxDict[21].Sum(e => e.Type.IsExpense ? e.AmountNet : -e.AmountNet);
                sheet.Range[45, column].Number = taxDict[21].Sum(e => e.Type.IsExpense ? e.AmountVAT : -e.AmountVAT);
            }
        }

        /// <summary>
        /// Writes row 39 of the column with the plain sum of Amount for non-deleted expenses of the
        /// given types. Unlike the VAT totals, no sign is applied, and an empty set writes 0.
        /// </summary>
        private void SetCardPaidSum(IWorksheet sheet, int column, IEnumerable<string> typeKeys)
        {
            double cardPaidSum = Diary.Expenses.Where(e => e.Status != EntryVO.EntryStatus.Deleted && e.Status != EntryVO.EntryStatus.Deleted && typeKeys.Contains(e.Type.TypeKey)).Sum(e => e.Amount);
            sheet.Range[39, column].Number = cardPaidSum;
        }

        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            // The first sheet holds one row per day of the period, starting at row 7.
            IWorksheet defaultCell = wb.Worksheets[0];

            // One copied sheet is made per distinct car that has a tracking entry in the period.
            List<CarVO> cars = _allTrackingEntries.Select(e => e.Diary.Car).Distinct().ToList();
            List<IWorksheet> trackingWorksheets = new List<IWorksheet>();

            for (int ci = 0; ci < cars.Count; ci++)
            {
                CarVO car = cars[ci];
                // Copies the third sheet, the per-car template, and names each copy after it with
                // a 1-based index. The template at index 2 is removed once all copies exist.
                IWorksheet cpSheet = wb.Worksheets.AddCopy(2);
                cpSheet.Name = string.Format("{0} {1}", wb.Worksheets[2].Name, ci + 1);

                cpSheet["I1"].DateTime = Diary.Values.Period.DateStart;
                cpSheet["K1"].DateTime = Diary.Values.Period.DateEnd;
                cpSheet["B3"].Text = car.CarPlate;
                foreach (TrackingEntryVO trackingEntry in _allTrackingEntries.Where(e => e.Diary.Car.Equals(car)))
                {
                    // Row 9 is the first day of the period, so an entry on the third day gives an
                    // offset of 2 and lands in row 11. This matches the date labels written at row
                    // 9 plus dayIndex below.
                    int row = 9 + (int)(trackingEntry.Date - Diary.Values.Period.DateStart).TotalDays;
                    // Each call writes its value into the given cell and returns it as an int;
                    // column 4 then gets business plus private km.
                    int km = SetTrackingValueInt(trackingEntry, "TF_BUSINESSKM", cpSheet.Range[row, 5]);
                    km += SetTrackingValueInt(trackingEntry, "TF_PRIVATEKM", cpSheet.Range[row, 6]);
                    cpSheet.Range[row, 4].Number = km;
                    // Wrapping is off while the route is written and a line break is appended to a
                    // non-empty route. Wrapping is then switched on again and the row height is
                    // fitted to the text.
                    cpSheet.Range[row, 7].WrapText = false;
                    SetTrackingValueString(trackingEntry, "TF_ROUTE", cpSheet.Range[row, 7]);
                    if (!string.IsNullOrWhiteSpace(cpSheet.Range[row, 7].Text))
                        cpSheet.Range[row, 7].Text += "\n";
                    cpSheet.Range[row, 7].WrapText = true;
                    cpSheet.Range[row, 7].AutofitRows();

                    SetTrackingValueDouble(trackingEntry, "CALC_TRAVELEXPENSES", cpSheet.Range[row, 9]);
                    // Passing null as the cell only returns the value; column 2 shows "from-to"
                    // and becomes "-" when both are empty.
                    string sheetWhFrom = SetTrackingValueString(trackingEntry, "TF_WHFROM", null);
                    string sheetWhTo = SetTrackingValueString(trackingEntry, "TF_WHTO", null);
                    cpSheet.Range[row, 2].Text = string.Format("{0}-{1}", sheetWhFrom, sheetWhTo);
                    // Column 11 sums the day's EXP_cestovni_nahra entries by date alone, so every
                    // car sheet with an entry that day shows the same sum.
                    SetEntrySum(cpSheet.Range[row, 11], trackingEntry.Date, "EXP_cestovni_nahra");
                }
                trackingWorksheets.Add(cpSheet);
            }
            wb.Worksheets.Remove(2);

            int rowStart = 7;
            int dayIndex = 0;
            // Walks every day of the period inclusively, and dayIndex ties row 7 plus dayIndex on
            // the first sheet to row 9 plus dayIndex on every car sheet.
            for (DateTime date = Diary.Values.Period.DateStart; date <= Diary.Values.Period.DateEnd; date = date.AddDays(1))
            {
                defaultCell.Range[rowStart + dayIndex, 1].DateTime = date;
                foreach (IWorksheet tSheet in trackingWorksheets)
                {
                    // AbbreviatedDayNames starts at Sunday, which matches DayOfWeek where Sunday
                    // is 0.
                    string dayOfTheWeek = new System.Globalization.CultureInfo("cs-CZ").DateTimeFormat.AbbreviatedDayNames[(int)date.DayOfWeek];
                    tSheet.Range[9 + dayIndex, 1].WrapText = true;
                    tSheet.Range[9 + dayIndex, 1].Text = string.Format("{0:dd.MM.yyyy} - {1}", date, dayOfTheWeek);
                }
                // Joins the numbers of every expense whose Date equals this day with ", "; the
                // comparison includes the time of day.
                defaultCell.Range[rowStart + dayIndex, 2].Text = Diary.Expenses.Where(e => e.Date == date).Aggregate(string.Empty, (s, vo) => s + (s == string.Empty ? string.Empty : ", ") + vo.No.ToString());

                TrackingEntryVO tEntry;
                // On a day without a tracking entry tEntry stays null and all tracking columns of
                // that row keep their template content.
                _trackingEntries.TryGetValue(date, out tEntry);
                if (tEntry != null)
                {
                    int privateKm = SetTrackingValueInt(tEntry, "TF_PRIVATEKM", null);
                    int km = privateKm + SetTrackingValueInt(tEntry, "TF_BUSINESSKM", null);
                    defaultCell.Range[rowStart + dayIndex, 6].Number = km;
                    // The label and plate appear only when some km were driven; a spare car gets
                    // the plate but not the company-car label.
                    if (defaultCell.Range[rowStart + dayIndex, 6].Number > 0)
                    {
                        if (!tEntry.Diary.Car.IsSpareCar) defaultCell.Range[rowStart + dayIndex, 3].Text = "Služ. auto";
                        defaultCell.Range[rowStart + dayIndex, 7].Text = tEntry.Diary.Car.CarPlate;
                    }

                    SetTrackingValueString(tEntry, "TF_ROUTE", defaultCell.Range[rowStart + dayIndex, 4]);
                    SetTrackingValueDouble(tEntry, "CALC_TRAVELEXPENSES", defaultCell.Range[rowStart + dayIndex, 9]);
                    string whFrom = SetTrackingValueString(tEntry, "TF_WHFROM", null);
                    string whTo = SetTrackingValueString(tEntry, "TF_WHTO", null);
                    defaultCell.Range[rowStart + dayIndex, 5].Text = string.Format("{0}-{1}", whFrom, whTo);

                    // Builds the meal code from the flags that parse as true, joined with "+";
                    // breakfast and dinner give "S+V". A missing or non-boolean value counts as
                    // false.
                    string contribution = string.Empty;
                    TrackingValueVO val; bool enabled;
                    if (((tEntry.ValueDictionary.TryGetValue("TF_BREAKFAST", out val)) && bool.TryParse(val.Value, out enabled)) && enabled)
                        contribution = "S";
                    if (((tEntry.ValueDictionary.TryGetValue("TF_LUNCH", out val)) && bool.TryParse(val.Value, out enabled)) && enabled)
                        contribution += (contribution == string.Empty ? string.Empty : "+") + "O";
                    if (((tEntry.ValueDictionary.TryGetValue("TF_DINNER", out val)) && bool.TryParse(val.Value, out enabled)) && enabled)
                        contribution += (contribution == string.Empty ? string.Empty : "+") + "V";
                    if (((tEntry.ValueDictionary.TryGetValue("TF_ZAHR", out val)) && bool.TryParse(val.Value, out enabled)) && enabled)
                        contribution += (contribution == string.Empty ? string.Empty : "+") + "Z";
                    defaultCell.Range[rowStart + dayIndex, 10].Text = contribution;

                    // Column 24 gets the negative fuel cost of private km, computed as consumption
                    // per 100 km, times km over 100, times price. For 6 l/100 km, 50 km and a
                    // price of 40 this gives -(6*50/100)*40 = -120.
                    if (privateKm > 0)
                    {
                        if (tEntry.Diary.Car.AverageConsumption != null)
                        {
                            TrackingDiaryBO trackingDiaryBo = new TrackingDiaryBO(tEntry.Diary);
                            // The price is looked up per day through the entry's own tracking
                            // diary. The car record comes from _cars, and is null when no listed
                            // car matches.
                            double? fuelPrice = (double?)TrackingDiaryBO.getTRACKValue("TRACK_AVG_LITER_PRICE", trackingDiaryBo, _trackingConfig, tEntry.Diary.Period, _cars.FirstOrDefault(c => c.Car.Equals(tEntry.Diary.Car)), null, false);
                            if (fuelPrice != null)
                                defaultCell.Range[rowStart + dayIndex, 24].Number = (-tEntry.Diary.Car.AverageConsumption.Value * privateKm / 100) * fuelPrice.Value;
                        }
                    }
                }

                // The per-day sums include the card-paid types in columns 15, 19 and 20. The
                // column totals below leave these types out of the VAT rows and put them in row 39
                // instead.
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 8], date, "EXP_cestovni_nahra");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 12], date, "EXP_postovne");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 13], date, "EXP_sluzby");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 14], date, "EXP_pronajem");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 15], date, "EXP_udrzba_vozu", "EXP_udrzba_vozu_kart");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 16], date, "EXP_repre", "EXP_repre_osob");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 17], date, "EXP_dary_uznatelne");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 18], date, "EXP_kancel_potreby");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 19], date, "EXP_drob_spot_aut", "EXP_drobna_spot_jin", "EXP_drobna_spot_kart");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 20], date, "EXP_phm_hotovost", "EXP_phm_kartou", "EXP_phm_hotovost_jin");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 21], date, "EXP_zaloha", "INC_zaloha_rocni", "INC_mimoradne_zalohy");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 22], date, "EXP_parkovne");
                SetEntrySum(defaultCell.Range[rowStart + dayIndex, 23], date, "EXP_darovaci_smlouv", "EXP_dar_smlouv_pod_l");

                dayIndex++;
            }

            SetExpenseColumnSum(defaultCell, 8, new string[] { "EXP_cestovni_nahra" });
            SetExpenseColumnSum(defaultCell, 12, new string[] { "EXP_postovne" });
            SetExpenseColumnSum(defaultCell, 13, new string[] { "EXP_sluzby" });
            SetExpenseColumnSum(defaultCell, 14, new string[] { "EXP_pronajem" });
            SetExpenseColumnSum(defaultCell, 15, new string[] { "EXP_udrzba_vozu" });
            SetExpenseColumnSum(defaultCell, 16, new string[] { "EXP_repre", "EXP_repre_osob" });
            SetExpenseColumnSum(defaultCell, 17, new string[] { "EXP_dary_uznatelne" });
            SetExpenseColumnSum(defaultCell, 18, new string[] { "EXP_kancel_potreby" });
            SetExpenseColumnSum(defaultCell, 19, new string[] { "EXP_drob_spot_aut", "EXP_drobna_spot_jin" });
            SetExpenseColumnSum(defaultCell, 20, new string[] { "EXP_phm_hotovost", "EXP_phm_hotovost_jin" });
            SetExpenseColumnSum(defaultCell, 21, new string[] { "EXP_zaloha", "INC_zaloha_rocni", "INC_mimoradne_zalohy" });
            SetExpenseColumnSum(defaultCell, 22, new string[] { "EXP_parkovne" });
            SetExpenseColumnSum(defaultCell, 23, new string[] { "EXP_darovaci_smlouv", "EXP_dar_smlouv_pod_l" });
            SetCardPaidSum(defaultCell, 15, new string[] { "EXP_udrzba_vozu_kart" });
            SetCardPaidSum(defaultCell, 19, new string[] { "EXP_drobna_spot_kart" });
            SetCardPaidSum(defaultCell, 20, new string[] { "EXP_phm_kartou" });


            //Doklady
            List<EntryVO> ents = Diary.Expenses.Where(e => e.Status != EntryVO.EntryStatus.Deleted && e.Status != EntryVO.EntryStatus.Deleted
                && new string[] { "EXP_dary_uznatelne", "EXP_pronajem", "EXP_repre", "EXP_repre_osob" }.Contains(e.Type.TypeKey)).ToList();

            // With no such entries the second sheet keeps its template rows untouched.
            if (!ents.Any())
                return;

            // Maps target ids to addresses; a target missing from the map is written with its name
            // only.
            Dictionary<Guid, string> targetAddresses = EntryTargetBO.ListAddress(Diary.Values);

            defaultCell = wb.Worksheets[1];
            rowStart = 6;

            for (int i = 0; i < ents.Count; i++)
            {
                EntryVO entry = ents[i];
                // The first entry uses template row 6 and each later one inserts a row. This
                // pushes the template content below, including the totals row, further down.
                if (i != 0) defaultCell.InsertRow(rowStart + i);
                defaultCell.Range[rowStart + i, 1].DateTime = entry.Date;
                // A NaN rate is shown as 0%, and the plain Amount then fills both the gross and
                // the net column.
                defaultCell.Range[rowStart + i, 2].Text = string.Format("{0}%", double.IsNaN(entry.VAT) ? 0 : entry.VAT);
                defaultCell.Range[rowStart + i, 3].Number = double.IsNaN(entry.VAT) ? entry.Amount : entry.AmountGross;
                defaultCell.Range[rowStart + i, 4].Number = double.IsNaN(entry.VAT) ? entry.Amount : entry.AmountNet;
                defaultCell.Range[rowStart + i, 5].Number = entry.No;
                defaultCell.Range[rowStart + i, 6].Text = entry.CostCenter.DisplayName;
                defaultCell.Range[rowStart + i, 7].Text = entry.CostCenter.No;
                // Writes the targets as "name address", separated by ";".
                defaultCell.Range[rowStart + i, 8].Text = entry.Targets.Aggregate(string.Empty, (s, vo) => s + (s == string.Empty ? string.Empty : ";") + string.Format("{0} {1}", vo.Name, targetAddresses.ContainsKey(vo.Id) ? targetAddresses[vo.Id] : ""));
                defaultCell.Range[rowStart + i, 8].AutofitRows();
            }
            // Draws a border around the filled block in the line style of the template's top edge
            // at A5.
            defaultCell.Range[rowStart, 1, rowStart + ents.Count - 1, 8].BorderAround(defaultCell.Range["A5"].Borders[ExcelBordersIndex.EdgeTop].LineStyle);
            // The totals go directly below the last entry, so three entries fill rows 6 to 8 and
            // row 9 gets =SUM(C6:C8).
            defaultCell.Range[rowStart + ents.Count, 3].Formula = string.Format("=SUM(C{0}:C{1})", rowStart, rowStart + ents.Count - 1);
            defaultCell.Range[rowStart + ents.Count, 4].Formula = string.Format("=SUM(D{0}:D{1})", rowStart, rowStart + ents.Count - 1);
        }

        /// <summary>
        /// Left empty, so the export adds no separate tracking diary sheet.
        /// </summary>
        protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
        {

        }

        private void InitializeTracking()
        {
            _trackingConfig = new TrackingConfigBO();
            // Loads the configuration with no user and the latest possible date.
            _trackingConfig.findForUserAndDate(null, DateTime.MaxValue);

            UserBO user = new UserBO(new UserVO(Diary.Values.Owner.Id));
            user.ensureLoaded(false, true);
            // Lists the cars the owner drove at any time in the period; each car's validity dates
            // are checked per entry below.
            _cars = CarBO.listForUser(user.Values, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);

            List<TrackingEntryVO> tEntries = new List<TrackingEntryVO>();
            foreach (CarAndDriverVO car in _cars)
            {
                // Takes the first tracking diary of the car whose period lies inside the expense
                // diary's period.
                TrackingDiaryBO entryDiary = new TrackingDiaryBO(TrackingDiaryBO.listForCar(car.Car).Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
                // Generates the diary's entries into its EntryDictionary, which the query below
                // reads.
                entryDiary.generateEntries(_trackingConfig, user.Values, false, null, null);

                // Keeps entries inside the car's validity, bounds included, that have a non-blank
                // business or private km value. The select also sets each entry's Diary to this
                // car's diary while AddRange enumerates the query, and later code reads
                // e.Diary.Car from it.
                var keptEntries = from e in entryDiary.Values.EntryDictionary.Values
                          where car.IsValidInclusive(e.Date) && e.ValueDictionary.Any(v => (v.Key == "TF_BUSINESSKM" || v.Key == "TF_PRIVATEKM") && !string.IsNullOrWhiteSpace(v.Value.Value))
                          select new { e, diary = (e.Diary = entryDiary.Values) };

                tEntries.AddRange(keptEntries.Select(contr => contr.e));
            }

            // One tracking entry is kept per date: where several cars have an entry on the same
            // day, a regular car wins over a spare car, because false sorts before true. Every
            // per-day lookup below reads this dictionary, so on such a day the other car's values
            // reach only its own car sheet, which reads the full entry list.
            _allTrackingEntries = tEntries;
            _trackingEntries = tEntries.GroupBy(e => e.Date).ToDictionary(g => g.Key, g => g.OrderBy(e => e.Diary.Car.IsSpareCar).First());
        }
    }
}
