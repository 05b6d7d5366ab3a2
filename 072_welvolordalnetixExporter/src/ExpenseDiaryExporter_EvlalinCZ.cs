/*
 * Fills an Excel workbook template with one expense diary's data and saves it as an xlsx file. The
 * constructor loads the owner's cars for the diary period and the tracking diaries tied to them;
 * these two lists are the shared state that the sheet writers read later. ExportDiarySyncfusion
 * opens the template from PrintTemplate.Data and runs the writers in a fixed order before saving.
 * Per-entry sheets (accommodation, seminary, abroad) are copies of a template sheet that is
 * removed afterwards. List sheets get extra rows inserted and end with a SUM formula.
 */
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Serilog;
using Syncfusion.XlsIO;
using System.Globalization;

namespace welvolor.dalnetix.Exporter
{
	public class ExpenseDiaryExporter_EvlalinCZ : ExpenseDiaryExporter
	{
		private static readonly ILogger Log = Serilog.Log.ForContext<ExpenseDiaryExporter_EvlalinCZ>();

		/// <summary>
		/// Expense type keys that go on the investment sheet; the same keys are left off the
		/// running-costs sheet.
		/// </summary>
		private static readonly string[] Investice = ["EXP_RENTFIELD", "EXP_SEMINARY", "EXP_SEMINARY", "EXP_REPRE"];

		/// <summary>
		/// Type keys left off the running-costs sheet; the parking key among them is listed on its
		/// own sheet instead.
		/// </summary>
		private static readonly string[] CarExpenses = ["EXP_PARKINGDPH", "EXP_PHMCARD", "EXP_CAROTHERCARD", "EXP_CARWASHCARD"];

		/// <summary>
		/// Filled once by InitializeTracking, with non-spare cars' diaries first, and read only by
		/// ExportAbroad.
		/// </summary>
		private List<TrackingDiaryBO> _trackingDiaries;

		/// <summary>
		/// Cars assigned to the owner within the diary period; used for plates and the default
		/// route.
		/// </summary>
		private List<CarAndDriverVO> _cars;

		private TrackingConfigBO _trackingConfig;

		public ExpenseDiaryExporter_EvlalinCZ(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, welvolor.dalnetix.Core.Values.PrintTemplateVO templateName) : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
		{
			// Whatever extension the base class produced is replaced, e.g. report.pdf becomes
			// report.xlsx.
			OutputFile = Path.ChangeExtension(OutputFile, ".xlsx");
			// Must run in the constructor because the export methods read _cars and
			// _trackingDiaries without loading them; it relies on Diary being set by the base
			// constructor.
			InitializeTracking();
			UserBO userBO = new UserBO(Diary.Values.Owner);
			userBO.ensureLoaded();
			userBO.EnsurePersonLoaded();
		}

		/// <summary>
		/// Returns false when the diary or template is missing, or when any step throws (the error
		/// is logged); true only after the file is saved.
		/// </summary>
		public override bool ExportDiarySyncfusion()
		{
			if (Diary == null || PrintTemplate == null)
			{
				return false;
			}
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			try
			{
				// The previous culture is restored in finally, so it comes back even when an
				// export step fails.
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				IWorkbook wb;
				using (MemoryStream stream = new MemoryStream(PrintTemplate.Data))
				{
					wb = new ExcelEngine().Excel.Workbooks.Open(stream);
				}
				wb.Version = ExcelVersion.Excel2013;
				// Each writer looks up its own sheet by name and returns without changes when the
				// template lacks it.
				ExportAccomodation(wb);
				ExportSeminary(wb);
				ExportTrackingDiary(wb);
				ExportAbroad(wb);
				ExportExpenses(wb);
				ExcelExportSaveFile(wb);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "ExportDiarySyncfusion failed. {0}", ex.Message);
				return false;
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			return true;
		}

		/// <summary>
		/// Each seminary expense gets its own copy of the template sheet, named after the template,
		/// the entry date and its number, e.g. 5 March and No 12 give "&lt;template name&gt;
		/// 5.3._12".
		/// </summary>
		private void ExportSeminary(IWorkbook wb)
		{
			IWorksheet tmpTs = wb.Worksheets["Prezenční listina"];
			if (tmpTs == null)
			{
				return;
			}
			foreach (EntryVO e in Diary.Expenses.Where((EntryVO e) => e.Type.TypeKey == "EXP_SEMINARY"))
			{
				IWorksheet tsSeminary = wb.Worksheets.AddCopy(tmpTs);
				tsSeminary.Name = $"{tmpTs.Name} {e.Date:d.M.}_{e.No}";
				tsSeminary.Range["C3"].Value = e.Description;
				tsSeminary.Range["C5"].DateTime = e.Date;
				// Only targets that reference persons are listed; attendees fill rows 8, 9, 10 and
				// on in entry order.
				List<PersonVO> persons = (from t in e.Targets
										  select t.ReferencedObject).OfType<PersonVO>().ToList();
				for (int i = 0; i < persons.Count; i++)
				{
					new PersonBO(persons[i]).ensureLoaded();
					tsSeminary.Range["B" + (8 + i)].Value = persons[i].TitleBefore;
					tsSeminary.Range["C" + (8 + i)].Value = persons[i].FirstName;
					tsSeminary.Range["D" + (8 + i)].Value = persons[i].LastName;
				}
			}
			// The template sheet is dropped whenever it existed, even if no entry matched, so only
			// the filled copies stay.
			wb.Worksheets.Remove(tmpTs);
		}

		private void ExportAccomodation(IWorkbook wb)
		{
			IWorksheet tmpTs = wb.Worksheets["Cestovní příkaz"];
			if (tmpTs == null)
			{
				return;
			}
			foreach (EntryVO e in Diary.Expenses.Where((EntryVO e) => e.Type.TypeKey == "EXP_ACCOMMODATION"))
			{
				IWorksheet tsTravel = wb.Worksheets.AddCopy(tmpTs);
				tsTravel.Name = $"{tmpTs.Name} {e.Date:d.M.}_{e.No}";
				// The first non-spare car whose assignment is valid on the entry date; with none,
				// the plate and route cells stay empty.
				CarAndDriverVO cd = _cars.FirstOrDefault((CarAndDriverVO c) => !c.Car.IsSpareCar && c.IsValidInclusive(e.Date));
				// The route is the car's DEFAULT_ROUTE_FROM_TO profile value and is null when
				// there is no car or no such value.
				string route = cd == null
					? null
					: welvolor.dalnetix.Core.Objects.UserProfileValueBO.GetValueForTargetAndItemKey("DEFAULT_ROUTE_FROM_TO", welvolor.dalnetix.Core.Values.UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, cd.Car.Id, null, null)?.Value;
				tsTravel.Range["C2"].DateTime = e.Date;
				tsTravel.Range["C4"].Value = e.Description;
				tsTravel.Range["C5"].Value = cd?.Car.CarPlate;
				tsTravel.Range["C6"].Value = Diary.Values.Owner.Person.SortName;
				tsTravel.Range["C8"].Value = route;
				tsTravel.Range["C10"].Number = e.No;
			}
			wb.Worksheets.Remove(tmpTs);
		}

		private void ExportAbroad(IWorkbook wb)
		{
			IWorksheet tmpTs = wb.Worksheets["Zahraniční cesta"];
			if (tmpTs == null)
			{
				return;
			}
			// Tracking entries whose main activity equals the abroad sheet's own name are grouped
			// by date, and each date keeps its list of country values, null ones included.
			var countryList = (from g in (from d in _trackingDiaries
										  from e in d.Values.EntryDictionary.Values
										  where e.ValueDictionary.ContainsKey("TF_MAINACTIVITY") && "Zahraniční cesta".Equals(e.ValueDictionary["TF_MAINACTIVITY"]?.Value)
										  select e).GroupBy((TrackingEntryVO g) => g.Date)
							   select new
							   {
								   Date = g.Key,
								   Countries = (from e in g
												where e.ValueDictionary.ContainsKey("ZSC_COUNTRY")
												select e.ValueDictionary["ZSC_COUNTRY"]?.Value).ToList()
							   }).OrderBy(d => d.Date).ToList();
			// DateTime.MinValue marks that no run of days is open yet.
			var tmpDateStart = DateTime.MinValue;
			var tmpDateEnd = DateTime.MinValue;
			List<string> tmpCountries = [];
			foreach (var day in countryList)
			{
				if (tmpDateStart == DateTime.MinValue)
				{
					tmpDateStart = tmpDateEnd = day.Date;
					tmpCountries = day.Countries;
				}
				else if (tmpDateEnd.AddDays(1) == day.Date)
				{
					tmpDateEnd = day.Date;
					tmpCountries.AddRange(day.Countries);
				}
				else
				{
					CopyAbroadSheet(tmpTs, tmpDateStart, tmpDateEnd, tmpCountries);
					tmpDateStart = tmpDateEnd = day.Date;
					tmpCountries = day.Countries;
				}
			}
			// The last run has no following gap to close it, so it is written here.
			if (tmpDateStart != DateTime.MinValue)
			{
				CopyAbroadSheet(tmpTs, tmpDateStart, tmpDateEnd, tmpCountries);
			}
			wb.Worksheets.Remove(tmpTs);
		}

		/// <summary>
		/// Countries are sorted, nulls removed and duplicates dropped, e.g. DE, AT, null, DE
		/// becomes AT, DE; the first one, AT, goes into the sheet name before the start date.
		/// </summary>
		private void CopyAbroadSheet(IWorksheet sheet, DateTime start, DateTime end, List<string> countries)
		{
			countries = (from c in countries
						 orderby c
						 select c).Where((string c) => c != null).Distinct().ToList();

			IWorksheet tsAbroad = sheet.Workbook.Worksheets.AddCopy(sheet);
			var tsAbroadName = sheet.Name ?? "";
			if (countries.Any())
			{
				tsAbroadName += " " + countries.First();
			}
			tsAbroad.Name = $"{tsAbroadName} {start:d.M.}";
			tsAbroad.Range["L7"].Value = Diary.Values.Owner.UserName;
			tsAbroad.Range["L16"].Value = string.Join(", ", countries);
			tsAbroad.Range["U17"].DateTime = start;
			tsAbroad.Range["U18"].DateTime = end;
		}

		/// <summary>
		/// This sheet is only removed from the output and never filled.
		/// </summary>
		private void ExportTrackingDiary(IWorkbook wb)
		{
			IWorksheet sheet = wb.Worksheets["Docházka"];
			if (sheet == null)
			{
				return;
			}
			wb.Worksheets.Remove(sheet);
		}

		private void ExportExpenses(IWorkbook wb)
		{
			IWorksheet sheet = wb.Worksheets["TITULKA"];
			if (sheet != null)
			{
				sheet.Range["D3"].Value = Diary.Values.Owner.DisplayName;
				// The start date is written without its year and the end date with it.
				sheet.Range["D4"].Value = $"{Diary.Values.Period.DateStart:d.M.} - {Diary.Values.Period.DateEnd:d.M.yyyy}";
				sheet.Range["D5"].Value = _cars.FirstOrDefault((CarAndDriverVO c) => !c.Car.IsSpareCar)?.Car.CarPlate;
			}

			sheet = wb.Worksheets["Parkovné"];
			if (sheet != null)
			{
				List<EntryVO> parkings = Diary.Expenses.Where((EntryVO e) => e.Type.TypeKey == "EXP_PARKINGDPH").ToList();
				if (parkings.Any())
				{
					// The template holds one data row at row 5, so Count-1 rows are inserted below
					// it; e.g. three parkings fill rows 5 to 7 and C8 gets SUM(C5:C7).
					if (parkings.Count > 1)
					{
						sheet.InsertRow(6, parkings.Count - 1);
					}
					for (var i = 0; i < parkings.Count; i++)
					{
						// The formula numbers each row from its position, giving "1." in row 5.
						sheet.Range["A" + (5 + i)].Formula = "=ROW()-4&\".\"";
						sheet.Range["B" + (5 + i)].DateTime = parkings[i].Date;
						sheet.Range["C" + (5 + i)].Number = parkings[i].Amount;
					}
					sheet.Range["C" + (5 + parkings.Count)].Formula = $"=SUM(C5:C{(4 + parkings.Count)})";
				}
			}

			sheet = wb.Worksheets["Investice"];
			if (sheet != null)
			{
				// Same layout as the parking sheet but starting at row 4, so the sum lands in the
				// row just after the last entry.
				List<EntryVO> investice = Diary.Expenses.Where((EntryVO e) => Investice.Contains(e.Type.TypeKey)).ToList();
				if (investice.Any())
				{
					if (investice.Count > 1)
					{
						sheet.InsertRow(5, investice.Count - 1);
					}
					for (var i = 0; i < investice.Count; i++)
					{
						sheet.Range["A" + (4 + i)].Formula = "=ROW()-3&\".\"";
						sheet.Range["B" + (4 + i)].DateTime = investice[i].Date;
						sheet.Range["C" + (4 + i)].Number = investice[i].Amount;
						sheet.Range["D" + (4 + i)].Value = investice[i].Description;
						sheet.Range["J" + (4 + i)].Value = string.Join(", ", investice[i].Targets.Select(GetTargetName));
						sheet.Range["N" + (4 + i)].Value = string.Join(", ", investice[i].CostCentersList.Select((EntryCostCenterVO c) => c.CostCenter.Caption));
					}
					sheet.Range["C" + (4 + investice.Count)].Formula = $"=SUM(C4:C{(3 + investice.Count)})";
				}
			}

			sheet = wb.Worksheets["Běžné náklady"];
			if (sheet != null)
			{
				// vyloučit car-expenses a investice
				List<EntryVO> takingOver = Diary.Expenses.Where((EntryVO e) => !CarExpenses.Contains(e.Type.TypeKey) && !Investice.Contains(e.Type.TypeKey)).ToList();
				if (takingOver.Any())
				{
					if (takingOver.Count > 1)
					{
						sheet.InsertRow(5, takingOver.Count - 1);
					}
					for (var i = 0; i < takingOver.Count; i++)
					{
						sheet.Range["A" + (4 + i)].Formula = "=ROW()-3&\".\"";
						sheet.Range["B" + (4 + i)].DateTime = takingOver[i].Date;
						sheet.Range["C" + (4 + i)].Number = takingOver[i].Amount;
						sheet.Range["D" + (4 + i)].Value = takingOver[i].Description;
						sheet.Range["E" + (4 + i)].Value = takingOver[i].Targets.Select(GetTargetName).FirstOrDefault();
						sheet.Range["F" + (4 + i)].Value = string.Join(", ", takingOver[i].CostCentersList.Select((EntryCostCenterVO c) => c.CostCenter.Caption));
					}
					sheet.Range["C" + (4 + takingOver.Count)].Formula = $"=SUM(C4:C{(3 + takingOver.Count)})";
				}
			}
		}

		/// <summary>
		/// Loads a person or institution before reading its name; any other kind of target yields
		/// null.
		/// </summary>
		private static string GetTargetName(EntryTargetVO target)
		{
			if (target.ReferencedObject is PersonVO p)
			{
				new PersonBO(p).ensureLoaded();
				return p.PrintName;
			}
			if (target.ReferencedObject is InstitutionVO i)
			{
				new InstitutionBO(i).ensureLoaded();
				return i.DisplayName;
			}
			return null;
		}

		private void InitializeTracking()
		{
			_trackingConfig = new TrackingConfigBO();
			// The tracking configuration is looked up with no user and the latest possible date.
			_trackingConfig.findForUserAndDate(null, DateTime.MaxValue);

			UserBO userBO = new(new UserVO(Diary.Values.Owner.Id));
			userBO.ensureLoaded(false, true);
			_cars = CarBO.listForUser(userBO.Values, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
			_trackingDiaries = [];
			foreach (CarAndDriverVO cd in _cars)
			{
				// For each car, the first of its tracking diaries whose period lies inside the
				// expense diary's period is taken and its entries generated.
				TrackingDiaryBO td = new TrackingDiaryBO(TrackingDiaryBO.listForCar(cd.Car)
					.Find((TrackingDiaryVO p) => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
				td.generateEntries(_trackingConfig, userBO.Values, false, null, null);
				// The diary is kept only if at least one entry falls within the car's assignment
				// period.
				if (td.Values.EntryDictionary.Values.Any(e => cd.IsValidInclusive(e.Date)))
				{
					_trackingDiaries.Add(td);
				}
			}
			// OrderBy puts false before true, so non-spare cars come first while the rest keep
			// their order.
			_trackingDiaries = _trackingDiaries.OrderBy(e => e.Values.Car.IsSpareCar).ToList();
		}
	}
}
