/*
 * Builds an Excel expense-diary export with trip logs and a monthly timesheet, overriding steps of
 * the base ExpenseDiaryExporter. The constructor runs InitializeTracking once, so the car list,
 * the tracking configuration and the filtered tracking diaries sit in fields before any export
 * step reads them. ExcelExportFillEDEntries writes one row per live diary entry.
 * ExcelExportAddTrackingDiaryExport clones the template sheet per tracking diary, removes the
 * template, then fills the "Pracovní výkaz" sheet from all kept tracking entries. The sheet layout
 * is fixed by hard-coded row, column and cell addresses and by bracketed placeholder texts.
 */
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Dalnetix.ActivityCR.Service.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Syncfusion.XlsIO;
using System.Drawing;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Ixvalio CZ/SK variant of the expense diary export: fills the entry list on the first sheet,
    /// one trip-log sheet per car copied from the template sheet at index 1, and the "Pracovní
    /// výkaz" timesheet.
    /// </summary>
    public class ExpenseDiaryExporter_IxvalioCZSK : ExpenseDiaryExporter
    {
        /// <summary>
        /// Tracking diaries kept by InitializeTracking: only those with recorded kilometres,
        /// regular cars ahead of spare cars; each one becomes one trip-log sheet.
        /// </summary>
        private List<TrackingDiaryBO> _trackingDiaries;
        /// <summary>
        /// Car-and-driver records for the owner over the diary period; trip-log export looks up a
        /// car's record here by car Id.
        /// </summary>
        private List<CarAndDriverVO> _cars;
        /// <summary>
        /// Tracking configuration loaded without a user and for DateTime.MaxValue; shared by entry
        /// generation and the tank-volume lookups.
        /// </summary>
        private TrackingConfigBO _trackingConfig;


        /// <summary>
        /// Needs Diary to be set by the base constructor, because InitializeTracking reads its
        /// owner and period.
        /// </summary>
        public ExpenseDiaryExporter_IxvalioCZSK(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, welvolor.dalnetix.Core.Values.PrintTemplateVO templateName) : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
            InitializeTracking();
        }

        protected override void ExcelExportFillHeader(IRange cells)
        {
            // Loads the owner's person data when it is missing, so that name fields are available
            // to the base header and later to the timesheet name placeholder.
            if (Diary.Values.Owner.Person == null)
            {
                UserBO userBO = new UserBO(Diary.Values.Owner);
                userBO.ensureLoaded(true, true);
                userBO.EnsurePersonLoaded();
            }
            base.ExcelExportFillHeader(cells);

            // Runs after the base header so that whatever the base wrote at row 3, column 6 is
            // blanked.
            CommonXlsServices.CellSetValue(cells, 3, 6, "", false);

        }
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            // Entries start at row 11 of the first sheet; each written row is followed by an
            // inserted row, so template content below the list is pushed down instead of
            // overwritten.
            IWorksheet wsData = wb.Worksheets[0];
            int rowIdx = 11;
            // Moved and Deleted entries are skipped, so row numbers follow only the remaining
            // entries in diary order.
            foreach (EntryVO entry in Diary.DiaryEntries.Where(e => e.Status != EntryVO.EntryStatus.Moved && e.Status != EntryVO.EntryStatus.Deleted))
            {
                CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 1, entry.No.ToString(), false);
                CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 2, entry.Date.ToString("dd.MM.yyyy"), false);
                CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 3, entry.Description, false);
                // Types listed in ED_ExpInc_ExcludeFromBalanceList put their amount in column 6;
                // all others go to column 5 if expense or column 4 if income, so each row fills
                // exactly one amount column.
                if (!SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(entry.Type.TypeKey))
                {
                    if (entry.Type.IsExpense)
                    {
                        CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 5, entry.Amount, false);
                    }
                    else
                    {
                        CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 4, entry.Amount, false);
                    }
                }
                else
                {
                    CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 6, entry.Amount, false);
                }
                // A single cost center is placed by kind: person cost centers in column 7, product
                // cost centers in column 8; if it is both, its number appears in both columns.
                if (entry.CostCenter != null)
                {
                    if (new CostCenterBO(entry.CostCenter).IsPersonCC)
                    {

                        CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 7, entry.CostCenter.No, true);

                    }
                    if (new CostCenterBO(entry.CostCenter).IsProductCC)
                    {

                        CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 8, entry.CostCenter.No, true);

                    }
                }
                else if (entry.CostCentersList != null)
                {
                    CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 7, string.Join(", ", entry.CostCentersList.Select(x => x.CostCenter.No)), true);
                }

                // Targets are joined by display name; a null or empty target list writes an empty
                // string.
                CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 9, (entry.Targets == null || !entry.Targets.Any()) ? "" : string.Join(", ", entry.Targets?.Select(x => x.DisplayName)), false);
                CommonXlsServices.CellSetValue(wsData.Range, rowIdx, 10, entry.Type.DisplayName, false);


                rowIdx++;
                // After rowIdx has moved to the next row, a blank row is inserted there with
                // default formatting, ready for the next entry.
                wsData[rowIdx, 1].EntireRow.Worksheet.InsertRow(rowIdx, 1, ExcelInsertOptions.FormatDefault);

            }
        }
        protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
        {

            // Collects the generated trip-log sheets; the list is filled but only the sheets
            // inside the workbook matter for the output.
            List<Syncfusion.XlsIO.IWorksheet> TrackingDiaryWorkSheets = new List<Syncfusion.XlsIO.IWorksheet>();
            for (int i = 0; i < _trackingDiaries.Count; i++)
            {
                var trackingdiary = _trackingDiaries[i];
                CarVO car = trackingdiary.Values.Car;
                // Sheet index 1 is the trip-log template; each copy is named after it with a
                // 1-based suffix, e.g. template "X" gives "X 1", "X 2" for two diaries.
                Syncfusion.XlsIO.IWorksheet ws = sheets.AddCopy(1);
                ws.Name = $"{sheets[1].Name} {(i + 1)}";

                ws["D2"].Text = car.Caption;
                ws["F2"].Text = car.CarPlate;
                ws["I2"].Text = trackingdiary.Values.Period.Title;
                ws["L2"].Text = Diary.Values.Owner.DisplayName;

                // Start and end tank volumes come from the tracking configuration for the diary's
                // period and the car's record in _cars; a null result leaves E41 or E42 as in the
                // template.
                var startTankVolume = global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO.getTRACKValue("TRACK_STARTTANKVOLUME", trackingdiary, this._trackingConfig, trackingdiary.Values.Period, _cars.First(x => x.Car.Id == car.Id));
                if (startTankVolume != null)
                {
                    ws["E41"].Number = (double)startTankVolume;
                }
                var endTankVolume = global::dalnetix.Core.Objects.Tracking.TrackingDiaryBO.getTRACKValue("TRACK_ENDTANKVOLUME", trackingdiary, this._trackingConfig, trackingdiary.Values.Period, _cars.First(x => x.Car.Id == car.Id));
                if (endTankVolume != null)
                {
                    ws["E42"].Number = (double)endTankVolume;

                }

                if (car.AverageConsumption.HasValue)
                {
                    ws["I40"].Number = (double)car.AverageConsumption;
                }


                // Day rows start at row 6 and follow the expense diary's period, not the tracking
                // diary's; a period from the 1st to the 30th fills rows 6 to 35.
                int row = 6;
                int i2 = 0;

                for (DateTime dt = Diary.Values.Period.DateStart; dt <= Diary.Values.Period.DateEnd; dt = dt.AddDays(1))
                {

                    ws.Range[row + i2, 2].DateTime = dt;
                    // Only the first tracking entry for a date is used; days without an entry
                    // still get their date in column 2.
                    if (trackingdiary.Values.EntryDictionary.Any(x => x.Value.Date == dt))
                    {
                        TrackingEntryVO trackingEntryVO = trackingdiary.Values.EntryDictionary.FirstOrDefault(x => x.Value.Date == dt).Value;
                        int privateKm = SetTrackingValueInt(trackingEntryVO, "TF_PRIVATEKM");
                        ws.Range[row + i2, 8].Number = privateKm;
                        int businessKm = SetTrackingValueInt(trackingEntryVO, "TF_BUSINESSKM");
                        ws.Range[row + i2, 7].Number = businessKm;
                        // Business kilometres take priority: a day with both business and private
                        // kilometres is labelled as a business trip.
                        if (businessKm > 0)
                        {
                            ws.Range[row + i2, 4].Text = "služební cesta";
                        }
                        else if (privateKm > 0)
                        {
                            ws.Range[row + i2, 4].Text = "soukromá cesta";
                        }
                        // These overloads receive the target cell (route in column 3, opening and
                        // closing km in columns 5 and 6), unlike the ones whose returned value is
                        // summed below.
                        SetTrackingValueString(trackingEntryVO, "TF_ROUTE", ws.Range[row + i2, 3]);
                        SetTrackingValueDouble(trackingEntryVO, "TRACK_INITIAL_KM", ws.Range[row + i2, 5]);
                        SetTrackingValueDouble(trackingEntryVO, "TRACK_CLOSING_KM", ws.Range[row + i2, 6]);
                        double tankVolume = SetTrackingValueDouble(trackingEntryVO, "TF_TANKVOLUME");
                        double fuel2 = SetTrackingValueDouble(trackingEntryVO, "TF_FUEL2");
                        double tankVolumeCard = SetTrackingValueDouble(trackingEntryVO, "TF_TANKVOLUME_CARD");
                        double fuel = SetTrackingValueDouble(trackingEntryVO, "TF_FUEL");
                        // Columns pair related fields: 10 holds tank volume plus card tank volume,
                        // 11 the two fuel fields, 12 the two other-cost fields.
                        ws.Range[row + i2, 10].Number = tankVolume + tankVolumeCard;
                        ws.Range[row + i2, 11].Number = fuel2 + fuel;
                        double other = SetTrackingValueDouble(trackingEntryVO, "CAR_OTHER");
                        double other_sc = SetTrackingValueDouble(trackingEntryVO, "CAR_OTHER_SC");
                        ws.Range[row + i2, 12].Number = other + other_sc;
                        // Linked expense entries are looked up only when the day has at least one
                        // non-zero fuel, volume or other-cost value.
                        if (tankVolume != 0 || fuel2 != 0 || other != 0 || tankVolumeCard != 0 || fuel != 0 || other_sc != 0)
                        {
                            List<dalnetix.Core.Values.Finance.ExpenseDiary.EDEntryTrackingEntryVO> eDEntryTrackingEntryVOs = dalnetix.Core.Objects.Finance.ExpenseDiary.EDEntryTrackingEntryBO.FindForTDEntry(trackingEntryVO.Id);
                            if (eDEntryTrackingEntryVOs != null)
                            {
                                string ss = "";
                                // Distinct expense entry Ids avoid repeated descriptions; Ids not
                                // found in Diary.Expenses are skipped, and descriptions are joined
                                // with a comma without a space into column 13.
                                foreach (var eDEntryId in eDEntryTrackingEntryVOs.Select(x => x.EDEntry.Id).Distinct())
                                {
                                    var entryVO = this.Diary.Expenses.FirstOrDefault(x => x.Id == eDEntryId);
                                    if (entryVO != null)
                                    {
                                        ss = ss + (ss != "" ? "," : "") + entryVO.Description;
                                    }
                                }
                                CommonXlsServices.CellSetValue(ws.Range, row + i2, 13, ss, false);
                            }
                        }
                    }
                    i2++;

                }

                // Written after the day loop, so the diary's start kilometres replace whatever the
                // first day's opening kilometres put in row 6, column 5.
                CommonXlsServices.CellSetValue(ws.Range, 6, 5, trackingdiary.Values.StartKm, false);

                // Row 43, column 11 receives the last day of the expense diary period as text.
                CommonXlsServices.CellSetValue(ws.Range, 43, 11, Diary.Values.Period.DateEnd.ToString("dd.MM.yyyy"), false);
                TrackingDiaryWorkSheets.Add(ws);
            }

            // The template is removed only after all copies are made; copies were added elsewhere
            // in the sheet collection, so they stay.
            sheets.Remove(1);
            Syncfusion.XlsIO.IWorksheet ws1 = sheets["Pracovní výkaz"];
            // Without a "Pracovní výkaz" sheet the export ends here and the timesheet is neither
            // filled nor moved.
            if (ws1 == null)
            {
                return;
            }
            // Each placeholder cell is found by its text and overwritten in place; a missing
            // placeholder is skipped.
            Syncfusion.XlsIO.IRange range = CommonXlsServices.FindCellByValue(ws1, "[PRIJMENI_JMENO]");
            if (range != null)
            {
                // Writes last name, a space, then first name from the owner's person record.
                CommonXlsServices.CellSetValue(range.Worksheet.Range, range.Row, range.Column, Diary.Values.Owner.Person.LastName + " " + Diary.Values.Owner.Person.FirstName, false);
            }
            range = CommonXlsServices.FindCellByValue(ws1, "[OSOBNI CISLO]");
            if (range != null)
            {
                if (Diary.Values.Owner.CostCenter != null)
                {

                    // The owner's cost center is loaded before its number is written; with no cost
                    // center the placeholder is replaced by an empty string.
                    new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded();

                    CommonXlsServices.CellSetValue(range.Worksheet.Range, range.Row, range.Column, Diary.Values.Owner.CostCenter.No, false);

                }
                else
                {
                    CommonXlsServices.CellSetValue(range.Worksheet.Range, range.Row, range.Column, "", false);
                }
            }
            range = CommonXlsServices.FindCellByValue(ws1, "[ROK]");
            if (range != null)
            {
                // Year and month come from the period start date, written as numbers.
                CommonXlsServices.CellSetValue(range.Worksheet.Range, range.Row, range.Column, Diary.Values.Period.DateStart.Year, false);
            }
            range = CommonXlsServices.FindCellByValue(ws1, "[MESIC]");
            if (range != null)
            {
                CommonXlsServices.CellSetValue(range.Worksheet.Range, range.Row, range.Column, Diary.Values.Period.DateStart.Month, false);
            }
            range = CommonXlsServices.FindCellByValue(ws1, "[DEN]");
            if (range != null)
            {
                // The [DEN] cell becomes the "Den" header and anchors the day grid: day d goes d
                // rows below it, and later columns are offsets from its column.
                range.Value = "Den";
                // Entries from all kept tracking diaries are pooled, so a day's hours, activities
                // and meals combine every car.
                List<TrackingEntryVO> trackingEntries = _trackingDiaries.SelectMany(td => td.Values.EntryDictionary.Values).ToList();
                ICalendarService calendarService = Dalnetix.Core.ServiceLocator.Locator.Get<ICalendarService>("CalendarService");
                List<DateTime> holidays = calendarService.ListHolidays(Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd).Select(d => d.Date).ToList();
                for (DateTime dt = Diary.Values.Period.DateStart; dt <= Diary.Values.Period.DateEnd; dt = dt.AddDays(1))
                {
                    // With the header at row 10, the 5th of the month lands on row 15.
                    var row = range.Row + dt.Day;
                    CommonXlsServices.CellSetValue(ws1.Range, row, range.Column, dt.Day, false);
                    if (calendarService != null)
                    {
                        // Days whose weekday is not a working day get a light gray row background.
                        if (!calendarService.IsWorkingDay(dt.DayOfWeek))
                        {
                            CommonXlsServices.SetRowBackground(ws1.Range, row, range.Column, Color.LightGray);
                        }
                    }
                    IEnumerable<TrackingEntryVO> trackingEntries2 = trackingEntries.Where(e => e.Date == dt);
                    TimeSpan totalHours = new TimeSpan();
                    DateTime fromTime = new DateTime(), toTime = new DateTime();
                    // Start time is the lowest non-null TF_WHFROM value in string order, parsed as
                    // a time of day and added to the date.
                    string fromTimeString = trackingEntries2.Select(e => e.ValueDictionary["TF_WHFROM"].Value).Where(v => v != null).OrderBy(v => v).FirstOrDefault();
                    if (!string.IsNullOrEmpty(fromTimeString))
                    {
                        fromTime = dt.Add(TimeSpan.Parse(fromTimeString));
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 1, fromTime, false);
                    }
                    // Columns +2 to +5 always receive a fixed break from 11:30 to 12:00, written
                    // twice per time.
                    CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 2, dt.Add(new TimeSpan(11, 30, 0)), false);
                    CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 3, dt.Add(new TimeSpan(11, 30, 0)), false);
                    CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 4, dt.Add(new TimeSpan(12, 0, 0)), false);
                    CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 5, dt.Add(new TimeSpan(12, 0, 0)), false);
                    // End time is the highest non-null TF_WHTO value in string order.
                    fromTimeString = trackingEntries2.Select(e => e.ValueDictionary["TF_WHTO"].Value).Where(v => v != null).OrderByDescending(v => v).FirstOrDefault();
                    if (!string.IsNullOrEmpty(fromTimeString))
                    {
                        toTime = dt.Add(TimeSpan.Parse(fromTimeString));
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 6, toTime, false);
                    }
                    // Total hours are computed only when both times are set and subtract 30
                    // minutes for the break: 08:00 to 17:30 gives 9 hours.
                    if (toTime != new DateTime() && fromTime != new DateTime())
                    {
                        totalHours = (toTime.Subtract(fromTime)).Subtract(new TimeSpan(0, 30, 0));
                    }
                    // Activity values come from TF_MAINACTIVITY, and from TM_MAINACTIVITY2 or,
                    // only when no entry has that key, TF_MAINACTIVITY2.
                    IEnumerable<string> mainActivities = !trackingEntries2.Any(e => e.ValueDictionary.ContainsKey("TF_MAINACTIVITY")) ? new List<string>() : trackingEntries2.Select(e => e.ValueDictionary["TF_MAINACTIVITY"].Value).Where(v => !string.IsNullOrEmpty(v));
                    List<string> mainActivities2 = new List<string>();
                    if (trackingEntries2.Any(e => e.ValueDictionary.ContainsKey("TM_MAINACTIVITY2")))
                    {
                        mainActivities2 = trackingEntries2.Select(e => e.ValueDictionary["TM_MAINACTIVITY2"].Value).Where(v => !string.IsNullOrEmpty(v)).ToList();
                    }
                    else if (trackingEntries2.Any(e => e.ValueDictionary.ContainsKey("TF_MAINACTIVITY2")))
                    {
                        mainActivities2 = trackingEntries2.Select(e => e.ValueDictionary["TF_MAINACTIVITY2"].Value).Where(v => !string.IsNullOrEmpty(v)).ToList();
                    }
                    // Each activity field adds 4 hours when any of its values matches, so a
                    // category gets 4 or 8; for field or meeting work, total hours over 8 replace
                    // that value, e.g. 9 instead of 8.
                    int val = (mainActivities.Any(v => v == "Terén" || v == "Meeting") ? 4 : 0) + (mainActivities2.Any(v => v == "Terén" || v == "Meeting") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 10, totalHours != new TimeSpan() && totalHours.TotalHours > 8 ? totalHours.TotalHours : val, false);
                    }
                    // The same 4-hours-per-field rule fills columns +11 to +15 for home office,
                    // office, vacation, sickness or child care, and sick day.
                    val = (mainActivities.Any(v => v == "HO") ? 4 : 0) + (mainActivities2.Any(v => v == "HO") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 11, val, false);
                    }
                    val = (mainActivities.Any(v => v == "Kancelář") ? 4 : 0) + (mainActivities2.Any(v => v == "Kancelář") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 12, val, false);
                    }
                    val = (mainActivities.Any(v => v == "Dovolená") ? 4 : 0) + (mainActivities2.Any(v => v == "Dovolená") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 13, val, false);
                    }
                    val = (mainActivities.Any(v => v == "Nemoc" || v == "OČR") ? 4 : 0) + (mainActivities2.Any(v => v == "Nemoc" || v == "OČR") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 14, val, false);
                    }
                    val = (mainActivities.Any(v => v == "Sick Day") ? 4 : 0) + (mainActivities2.Any(v => v == "Sick Day") ? 4 : 0);
                    if (val > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 15, val, false);
                    }
                    // A public holiday in the period gets 8 hours in column +16.
                    if (holidays.Any(d => d == dt))
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 16, 8, false);
                    }
                    // Each meal flag is true if any of the day's entries has a non-blank value
                    // parsing as true; descending order puts true first, and no entries yields
                    // false.
                    bool breakfast = trackingEntries2.Select(e => e.ValueDictionary.ContainsKey("TF_BREAKFAST") && !string.IsNullOrWhiteSpace(e.ValueDictionary["TF_BREAKFAST"].Value) ? bool.Parse(e.ValueDictionary["TF_BREAKFAST"].Value) : false).OrderByDescending(b => b).FirstOrDefault();
                    bool lunch = trackingEntries2.Select(e => e.ValueDictionary.ContainsKey("TF_LUNCH") && !string.IsNullOrWhiteSpace(e.ValueDictionary["TF_LUNCH"].Value) ? bool.Parse(e.ValueDictionary["TF_LUNCH"].Value) : false).OrderByDescending(b => b).FirstOrDefault();
                    bool dinner = trackingEntries2.Select(e => e.ValueDictionary.ContainsKey("TF_DINNER") && !string.IsNullOrWhiteSpace(e.ValueDictionary["TF_DINNER"].Value) ? bool.Parse(e.ValueDictionary["TF_DINNER"].Value) : false).OrderByDescending(b => b).FirstOrDefault();
                    // Column +20 holds the number of meals, 0 to 3, and is left empty at 0;
                    // columns +25 to +27 mark each meal with 1.
                    int meals = (breakfast ? 1 : 0) + (lunch ? 1 : 0) + (dinner ? 1 : 0);
                    if (meals > 0)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 20, meals, false);
                    }
                    if (breakfast)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 25, 1, false);
                    }
                    if (lunch)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 26, 1, false);
                    }
                    if (dinner)
                    {
                        CommonXlsServices.CellSetValue(ws1.Range, row, range.Column + 27, 1, false);
                    }
                }
            }
            // Moves the filled timesheet to the last position, behind the trip-log copies.
            ws1.Move(sheets.Count - 1);
        }

        private void InitializeTracking()
        {
            // The configuration is loaded before entry generation because generateEntries and the
            // tank-volume lookups both receive it.
            _trackingConfig = new TrackingConfigBO();
            _trackingConfig.findForUserAndDate(null, DateTime.MaxValue);
            UserBO userBO = new UserBO(new UserVO(Diary.Values.Owner.Id));
            userBO.ensureLoaded(false, true);
            // Only cars assigned to the owner within the diary period are considered.
            _cars = CarBO.listForUser(userBO.Values, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
            _trackingDiaries = new List<TrackingDiaryBO>();
            foreach (CarAndDriverVO car in _cars)
            {
                // For each car, the first tracking diary whose period lies wholly inside the
                // expense diary period is taken and its entries are generated for the owner.
                TrackingDiaryBO td = new TrackingDiaryBO(TrackingDiaryBO.listForCar(car.Car).Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
                td.generateEntries(this._trackingConfig, userBO.Values, false, null, null);
                // A diary is kept only if some entry dated within the car's validity has a
                // non-blank business or private kilometre value; other diaries get no sheet.
                if (td.Values.EntryDictionary.Values.Any(e => car.IsValidInclusive(e.Date) && e.ValueDictionary.Any(v => (v.Key == "TF_BUSINESSKM" || v.Key == "TF_PRIVATEKM") && !string.IsNullOrWhiteSpace(v.Value.Value))))
                {
                    _trackingDiaries.Add(td);
                }
            }
            // Sorting by IsSpareCar puts regular cars (false) before spare cars (true); OrderBy is
            // stable, so the order from _cars is kept within each group.
            _trackingDiaries = _trackingDiaries.OrderBy(e => e.Values.Car.IsSpareCar).ToList();
        }

    }
}
