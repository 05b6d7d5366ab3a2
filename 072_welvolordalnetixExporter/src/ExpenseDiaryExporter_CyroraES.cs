/*
 * Exports an expense diary to an Excel sheet with one row per day, and adds car mileage from a
 * tracking diary when the owner has a current car in the period. The constructor finds the car,
 * picks the tracking diary that lies inside the expense period and the one just before it,
 * generates their entries and fills the TF field values. The header fill runs the tracking checks
 * first and stops the export with a message in ResultText if one fails; it then writes owner data
 * and km figures. The entry fill writes per-day sums by expense type and, on days with a tracking
 * entry, descriptions and daily km.
 */
using System;
using System.Linq;
using Syncfusion.XlsIO;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;

namespace welvolor.dalnetix.Exporter {
	/// <summary>
	/// Tracking state is set only in the constructor; every tracking field stays null when no car
	/// or no matching tracking diary is found, and both fill methods then skip their tracking
	/// parts.
	/// </summary>
	public class ExpenseDiaryExporter_CyroraES : ExpenseDiaryExporter {
		private readonly TrackingConfigBO _trackingConfig;
		private readonly TrackingDiaryBO _trackingDiary;
		private readonly CarVO _car;
		/// <summary>
		/// Null when no tracking diary ends at or before the current one's start; then the
		/// continuity check against earlier end km is skipped.
		/// </summary>
		private readonly TrackingDiaryBO _previousDiary;

		public ExpenseDiaryExporter_CyroraES(
			DiaryBO diary, SystemInfoBO info, string templatePath,
			CurrencyVO pri, CurrencyVO sec,
			ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS,
			string pOutputFile, PrintTemplateVO templateName)
			: base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName) {

			// A null car leaves all tracking fields null, so only expense sums and owner header
			// data are exported.
			_car = CarBO.getCurrentCarForUser(
				base.Diary.Values.Owner,
				base.Diary.Values.Period.DateStart,
				base.Diary.Values.Period.DateEnd);
			if (_car != null) {
				var carAndDriver = new CarAndDriverVO(_car, base.Diary.Values.Owner);

				_trackingConfig = new TrackingConfigBO();
				_trackingConfig.findForUserAndDate(null, DateTime.MaxValue);

				var diaries = TrackingDiaryBO.listForCar(_car);
				// The first tracking diary that lies fully inside the expense period is taken. If
				// none matches, no tracking data is loaded.
				var currentDiary = diaries.Find(p => p.Period.DateStart >= base.Diary.Values.Period.DateStart && p.Period.DateEnd <= base.Diary.Values.Period.DateEnd);
				// Returning here leaves _trackingDiary and _previousDiary null, which also keeps
				// GetProfileValue from being reached, since it needs _car.
				if (currentDiary == null) {
					return;
				}
				_trackingDiary = new TrackingDiaryBO(currentDiary);
				_trackingDiary.generateEntries(_trackingConfig, base.Diary.Values.Owner, false, null, null);

				// Get the most recent tracking diary that ends at or before the start of the current diary
				_previousDiary = diaries
					.Where(d => d.Period.DateEnd <= currentDiary.Period.DateStart)
					.OrderByDescending(d => d.Period.DateEnd)
					.Select(d => new TrackingDiaryBO(d))
					.FirstOrDefault();
				// A diary ending exactly on the current start date still counts as the previous
				// one.
				_previousDiary?.generateEntries(_trackingConfig, base.Diary.Values.Owner, false, null, null);

				// A TF field whose computation throws keeps its earlier TRACKValue, and the loop
				// goes on with the next field.
				foreach (var field in _trackingConfig.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TF)) {
					try {
						field.TRACKValue = TrackingDiaryBO.getTRACKValue(
							field.Key, _trackingDiary, _trackingConfig, _trackingDiary.Values.Period, carAndDriver);
					} catch (Exception) {}
				}
			}
		}

		#region Override
		/// <summary>
		/// Left empty, so the base export writes no sums in the secondary currency for this layout.
		/// </summary>
		protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells) {
		}

		protected override void ExcelExportFillEDEntries(IWorkbook wb) {
			IWorksheet ws = wb.Worksheets[0];
			// Data rows start at row 11, one row per day, so a 30-day period fills rows 11 to 40.
			int rowIndex = 11;
			IRange cells = ws.Range;

			// Deleted and held entries count in no sum and give no description.
			var entriesList = Diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Deleted && p.Status != EntryVO.EntryStatus.Hold).ToList();
			// Both period ends are included, and entries match a day by exact DateTime equality
			// with the loop date.
			for (DateTime date = Diary.Values.Period.DateStart; date <= Diary.Values.Period.DateEnd; date = date.AddDays(1)) {

				CommonXlsServices.CellSetValue(cells, rowIndex, 2, date, true);

				// Each column sums one type key, and a day without such entries gets 0; column 7
				// joins two keys, and type keys not listed here go in no column.
				CommonXlsServices.CellSetValue(cells, rowIndex, 5, entriesList.Where(p => p.Type.TypeKey == "EXP_Media Dieta" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 7, entriesList.Where(p => (p.Type.TypeKey == "EXP_Dieta Completa" || p.Type.TypeKey == "EXP_Dietas") && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 8, entriesList.Where(p => p.Type.TypeKey == "EXP_Gasolina" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 9, entriesList.Where(p => p.Type.TypeKey == "EXP_Alojamiento" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 10, entriesList.Where(p => p.Type.TypeKey == "EXP_GRepresentacion" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 11, entriesList.Where(p => p.Type.TypeKey == "EXP_GManutencion" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 12, entriesList.Where(p => p.Type.TypeKey == "EXP_Peaje" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 13, entriesList.Where(p => p.Type.TypeKey == "EXP_Aparcamiento" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 14, entriesList.Where(p => p.Type.TypeKey == "EXP_Transportepublic" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 15, entriesList.Where(p => p.Type.TypeKey == "EXP_Material ofic" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 16, entriesList.Where(p => p.Type.TypeKey == "EXP_Correos" && p.Date == date).Sum(p => p.Amount));
				CommonXlsServices.CellSetValue(cells, rowIndex, 17, entriesList.Where(p => p.Type.TypeKey == "EXP_Otros" && p.Date == date).Sum(p => p.Amount));

				// Only the first tracking entry dated on this day is used.
				if (_trackingDiary != null && _trackingDiary.Values.EntryDictionary.Any(p => p.Value.Date == date)) {
					var trackingEntry = _trackingDiary.Values.EntryDictionary.First(p => p.Value.Date == date).Value;
					if (trackingEntry != null) {
						// Distinct non-blank descriptions of the day's expenses are joined, so
						// "Taxi", "Hotel", "Taxi" becomes "Taxi + Hotel"; this text is written
						// only on days with a tracking entry.
						cells[rowIndex, 3].Text = string.Join(" + ", entriesList.Where(p => p.Date == date && !string.IsNullOrWhiteSpace(p.Description)).Select(p => p.Description).Distinct());
						CommonXlsServices.CellSetValue(cells, rowIndex, 4, _trackingDiary.calculateSUMOnEntry(_trackingConfig.getKmCalculatingFields(), trackingEntry), true);
					}
				}

				rowIndex++;
			}
		}

		protected override void ExcelExportFillHeader(IRange cells) {
			// Validation runs only with a tracking diary; a failure stores the message for the
			// user and throws before any header cell is written.
			string errorMessage = _trackingDiary != null ? ValidTrackingDiary() : null;
			if (!String.IsNullOrEmpty(errorMessage)) {
				ResultText = errorMessage;
				throw new Exception("Check of tracking diary failed, user informed");
			}

			var user = new UserBO(base.Diary.Values.Owner);
			user.find();
			var person = new PersonBO(base.Diary.Values.Owner.Person);
			person.ensureLoaded();

			if (base.Diary.Values.Owner.CostCenter != null) {
				var costCenter = new CostCenterBO(base.Diary.Values.Owner.CostCenter);
				costCenter.ensureLoaded();
			}

			// Row 4 takes the period title, owner name, the comma-joined org unit names and the
			// person type.
			CommonXlsServices.CellSetValue(cells, 4, 13, base.Diary.Values.Period.Title);
			CommonXlsServices.CellSetValue(cells, 4, 3, base.Diary.Values.Owner.Person.PrintName);
			CommonXlsServices.CellSetValue(cells, 4, 7,
				string.Join(", ", user.getOrgUnits().Cast<BEOrgUnitVO>().Select(p => p.OrgUnit.DisplayName)));
			CommonXlsServices.CellSetValue(cells, 4, 8, user.Values.Person.Type.DisplayName);

			if (_trackingDiary == null) {
				return;
			}

			// A missing "KM_Sust." value leaves cell I7 as the template has it, while missing
			// start and end km below are written as 0.
			double? vehicleKKms = GetProfileValue("KM_Sust.", _trackingDiary.Values.Period.Period);
			if (vehicleKKms.HasValue) {
				cells["I7"].Number = (int)vehicleKKms.Value;
			}

			double startKm = GetProfileValue("Kilom_inic", _trackingDiary.Values.Period.Period) ?? 0;
			double endKm = GetProfileValue("fin_kilm", _trackingDiary.Values.Period.Period) ?? 0;
			CommonXlsServices.CellSetValue(cells, 7, 4, startKm);
			CommonXlsServices.CellSetValue(cells, 8, 4, endKm);
		}
		#endregion
		/// <summary>
		/// Returns the first failing check's message or null, checking in order: daily km on route
		/// entries, start km present, previous end km present and not above start km, end km
		/// present, end km against the expected run.
		/// </summary>
		private string ValidTrackingDiary() {

			foreach (var entry in _trackingDiary.Values.EntryDictionary.Values) {
				// An entry with a non-blank TF_ROUTE needs at least one km-calculating field that
				// parses as an int above 0; "12" passes, while "0" or "12.5" does not.
				if (entry.ValueDictionary.TryGetValue("TF_ROUTE", out var tfRoute) &&
					!string.IsNullOrWhiteSpace(tfRoute.Value)) {
					bool hasDailyKm = false;
					foreach (var fieldConfig in _trackingConfig.getKmCalculatingFields()) {
						if (entry.ValueDictionary.TryGetValue(fieldConfig.Key, out var valueForField) &&
							int.TryParse(valueForField.Value, out int dayKm) && dayKm > 0) {
							hasDailyKm = true;
							break;
						}
					}
					if (!hasDailyKm) {
						return "Debe incluir los kilómetros efectuados. Por favor revísalos.";
					}

				}
			}

			int? startKm = GetProfileValue("Kilom_inic", _trackingDiary.Values.Period.Period);
			if (!startKm.HasValue) {
				return "Debe incluir los kilómetros iniciales. Por favor revísalos.";
			}

			// With a previous diary, start 1000 against a previous end of 1050 fails.
			if (_previousDiary != null) {
				int? previusEndKm = GetProfileValue("fin_kilm", _previousDiary.Values.Period.Period);
				if (!previusEndKm.HasValue) {
					return "Debe incluir los kilómetros finales del período anterior. Por favor revísalos.";
				}
				else if (startKm < previusEndKm) {
					return "Atención los km iniciales deben ser mayor o igual a los kilómetros finales del período anterior. Por favor revísalos.";
				}
			}

			int? endKm = GetProfileValue("fin_kilm", _trackingDiary.Values.Period.Period);
			if (!endKm.HasValue) {
				return "Debe incluir los kilómetros finales. Por favor revísalos.";
			}
			var factEndKm = (double?)endKm;
			// With start 1000, closing km 300 and Values.StartKm 1000, expKmEnd is 1300 and
			// expKmRun is 300, so any end km of 300 or more passes.
			var expKmEnd = (double?)startKm + _trackingDiary.calculateClosingKm(_trackingConfig);
			var expKmRun = expKmEnd - _trackingDiary.Values.StartKm;
			if (factEndKm < expKmRun) {
				return "Atención los kilómetros finales deben ser mayor o igual a los kilometros iniciales más la suma de los consumidos cada día. Por favor revísalos.";
			}

			return null;
		}

		/// <summary>
		/// Reads the car-user-period profile item for this car, owner and period; a comma becomes a
		/// point so "1234,5" parses as 1234.5 under the invariant culture.
		/// </summary>
		private int? GetProfileValue(string itemKey, welvolor.dalnetix.Core.Values.PeriodVO period) {
			var value = UserProfileValueBO.GetValueForTargetAndItemKey(itemKey, UserProfileGroupTypeVO.GroupTypeEnum.CAR_USER_PERIOD_PROFILE, _car.Id, Diary.Values.Owner, period);
			if (value == null || value.Value == null) {
				return null;
			}
			if (!double.TryParse(value.Value.Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double result)) {
				return null;
			}
			// The cast truncates toward zero, so 1234.5 is returned as 1234.
			return (int)result;
		}
	}
}
