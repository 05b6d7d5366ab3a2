/*
 * Exports an expense diary and the owner's car tracking diaries into an Excel workbook built from
 * a template, by overriding the fill steps of the base ExpenseDiaryExporter. The constructor loads
 * optional module settings from stored XML: summary grouping, negative-sum flags and excluded
 * entry types. It also pairs every car assigned to the diary owner with a tracking diary, and that
 * pair list drives every per-car step. ExcelPrepareWorkwook clones the "KJ" and "Protokol" sheets
 * once per car, renumbers their [CAR_ placeholders, and fills every placeholder from
 * BuildDictionaryForReplacements. ExcelExportFillEDEntries writes entry rows to the "Režie" and
 * "Souhrn výdajů" sheets. ExcelExportAddTrackingDiaryExport writes each car's grid and a
 * day-by-day "Prac. doba" sheet, and template cells are found by bracketed marker text with fixed
 * fallback coordinates.
 */
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Seltevan.Common.Utils;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.SearchConfig;
using Serilog;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace welvolor.dalnetix.Exporter
{
	/// <summary>
	/// After construction the exporter holds three pieces of state: the module settings, the shared
	/// tracking configuration and the car-to-tracking-diary pairs. Every per-car sheet name and
	/// placeholder index is derived from a car's position in that pair list.
	/// </summary>
	public class ExpenseDiaryExporter_CyroraCZ : ExpenseDiaryExporter
	{
		/// <summary>
		/// Logger tagged with this exporter type, used to report missing sheets and missing
		/// template markers.
		/// </summary>
		private static readonly ILogger Log = Serilog.Log.ForContext<ExpenseDiaryExporter_CyroraCZ>();
		/// <summary>
		/// The base constructor runs first, so Diary is already set when InitializeTracking builds
		/// the per-car tracking diaries at the end of this body. ModuleSettings is assigned only
		/// when FindByKey reports success; otherwise the property keeps its default.
		/// </summary>
		public ExpenseDiaryExporter_CyroraCZ(
			DiaryBO diary, 
			SystemInfoBO info, 
			string templatePath, 
			CurrencyVO pri, 
			CurrencyVO sec, 
			ExpenseDiaryModuleSetting pMS, 
			TrackingDiaryModuleSetting pTDMS, 
			string pOutputFile, 
			PrintTemplateVO templateName) : 
				base(
					diary, 
					info,
					templatePath, 
					pri, 
					sec, 
					pMS, 
					pTDMS, 
					pOutputFile, 
					templateName)
		{
			ExpenseDiaryExporter_CyroraCZ_ModuleSettings moduleSettings = new ExpenseDiaryExporter_CyroraCZ_ModuleSettings();
			ModuleSettingBO moduleSettingsBO = new ModuleSettingBO(moduleSettings);

			if (moduleSettingsBO.FindByKey(moduleSettings.SettingsKey))
			{
				ModuleSettings = moduleSettings;
			}
			InitializeTracking();

		}

		
		#region Excel_Export
		/// <summary>
		/// Empty override: this exporter writes no header cells, and the base implementation is not
		/// called.
		/// </summary>
		protected override void ExcelExportFillHeader(IRange cells)
		{
		}

		/// <summary>
		/// Returns an empty string when every checked car has a positive end tank volume in each
		/// period that TrackingPeriodBO.ListForDates gives for the diary's start and end dates.
		/// Otherwise the message is appended once per failing car, because the inner loop stops at
		/// that car's first failing period; two failing cars therefore produce the message twice.
		/// </summary>
		public override string IsTrackingDiaryValid()
		{
			List<TrackingPeriodVO> trackingValidityPeriods = TrackingPeriodBO.ListForDates(Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);

			StringBuilder retVal = new StringBuilder();
			for (int i = 0; i < CarsAndDriversAndTrackingDiaries.Count; i++)
			{
				var item = CarsAndDriversAndTrackingDiaries[i];
				// Cars without an assignment object, or without any user-entered tracking data,
				// are not checked.
				if (item.Item1 != null && item.Item2.HasUserEnterAnyData(CarsTrackingConfigBO))
				{
					foreach (var period in trackingValidityPeriods)
					{
						// The value is read per period; a missing or non-double result becomes
						// null through the as-cast.
						double? endVolume = TrackingDiaryBO.getTRACKValue("TRACK_ENDTANKVOLUME", 
							item.Item2, 
							CarsTrackingConfigBO, 
							period, 
							item.Item1, 
							null) as double?;

						// Null, zero and negative values all count as not filled; for example 0.0
						// fails and 12.5 passes.
						if (endVolume == null || endVolume <= 0)
						{
							retVal.Append(SharedStringsHelper.Text("TD_MSGBOX_ZeroEndTankVolumeMainCar", "Please fill end volume for your main car."));
							break;	
						}
					}	
				}
			}


			return retVal.ToString();
		}

		/// <summary>
		/// Fills two sheets. "Režie" gets one row per entry whose type is mapped to "Režie" in
		/// SouhrnDictionary, plus totals. "Souhrn výdajů" then gets one aggregate Režie line
		/// followed by rows for three fixed entry types. A missing "Režie" sheet ends the method
		/// early, so "Souhrn výdajů" is then left unfilled as well.
		/// </summary>
		protected override void ExcelExportFillEDEntries(IWorkbook wb)
		{
			IWorksheet eds = wb.Worksheets["Režie"];
			if (eds == null)
			{
				Log.Error("Could not find Režie");
				return;
			}
			// Each marker's row is the first data row and its column is the output column for that
			// field.
			IRange firstCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_NO_3002_START]");
			IRange dateCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_DATE_3002_START]");
			IRange descrCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_DESC_3002_START]");
			IRange amountCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_AMOUNT_3002_START]");
			IRange visaCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_VISA_3002_START]");
			IRange pocetDokladuCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_POCET_DOKLADU]");
			IRange totalAmountCell = CommonXlsServices.FindCellByValue(eds, "[REZIE_TOTAL_AMOUNT]");

			// Fallback coordinates are 1-based row and column indexes in XlsIO, so eds[8, 1] is
			// cell A8.
			if (firstCell == null) { Log.Warning("Could not find [REZIE_NO_3002_START] in {0}, using default location in the sheet", eds.Name); firstCell = eds[8, 1]; }
			if (dateCell == null) { Log.Warning("Could not find [REZIE_DATE_3002_START] in {0}", eds.Name); dateCell = eds[8, 2]; }
			if (descrCell == null) { Log.Warning("Could not find [REZIE_DESC_3002_START] in {0}", eds.Name); descrCell = eds[8, 3]; }
			if (amountCell == null) { Log.Warning("Could not find [REZIE_AMOUNT_3002_START] in {0}", eds.Name); amountCell = eds[8, 4]; }
			if (visaCell == null) { Log.Warning("Could not find [REZIE_VISA_3002_START] in {0}", eds.Name); visaCell = eds[8, 5]; }
			if (pocetDokladuCell == null) { Log.Warning("Could not find [REZIE_POCET_DOKLADU] in {0}", eds.Name); pocetDokladuCell = eds[8, 4]; }

			var sheetRange = eds.Range;
			// i is the row offset shared by all five columns, so each entry fills exactly one row
			// across them.
			int i = 0;
			int pocetDokladu = 0;
			double totalAmount = 0;
			// Matches "PD:" followed by digits with optional surrounding spaces. Group 1 keeps the
			// spaces, which are trimmed before parsing; for example "Taxi PD: 3" yields " 3" and
			// then 3.
			string regexCount = @"PD:(\s*[0-9]+\s*)";
			// Write dummy values to make sure to create correct cell formats
			CommonXlsServices.CellSetValue(sheetRange, firstCell.Row + i, firstCell.Column);
			CommonXlsServices.CellSetValue(sheetRange, dateCell.Row + i, dateCell.Column);
			CommonXlsServices.CellSetValue(sheetRange, descrCell.Row + i, descrCell.Column);
			CommonXlsServices.CellSetValue(sheetRange, amountCell.Row + i, amountCell.Column);
			CommonXlsServices.CellSetValue(sheetRange, visaCell.Row + i, visaCell.Column);

			// SouhrnDictionary maps an entry type key to an aggregate name. Each type mapped to
			// "Režie" produces its own block of rows sorted by No. The blocks follow one another
			// because i is not reset inside this loop.
			foreach (var kvp in ModuleSettings.SouhrnDictionary.Where(j => j.Value == "Režie"))
			{

				// Deleted and Reviewed entries are left out here, as in the other status-filtered
				// totals of this exporter.
				var entries = Diary.DiaryEntries.Where(k => k.Status != EntryVO.EntryStatus.Deleted
														&& k.Status != EntryVO.EntryStatus.Reviewed
														&& k.Type.TypeKey == kvp.Key)
							.OrderBy(var => var.No);
				foreach (var entry in entries)
				{
					Match m = Regex.Match(entry.Description, regexCount, RegexOptions.IgnoreCase);
					if (m.Success)
					{
						string pasa = m.Groups[1].Value;
						Console.WriteLine(pasa);
						// Counts accumulate over all Režie rows; an entry without a PD: marker
						// adds nothing.
						pocetDokladu += int.Parse(pasa.Trim());
					}

					// totalAmount sums raw entry amounts and feeds both the [REZIE_TOTAL_AMOUNT]
					// cell and the Režie line on the summary sheet.
					totalAmount += entry.Amount;

					CommonXlsServices.CellSetValue(sheetRange, firstCell.Row + i, firstCell.Column, entry.No);
					CommonXlsServices.CellSetValue(sheetRange, dateCell.Row + i, dateCell.Column, entry.Date);
					CommonXlsServices.CellSetValue(sheetRange, descrCell.Row + i, descrCell.Column, entry.Description);
					CommonXlsServices.CellSetValue(sheetRange, amountCell.Row + i, amountCell.Column, entry.Amount);
					// The visa flag is written as "ano" when PaidVisa is true and "ne" otherwise.
					CommonXlsServices.CellSetValue(sheetRange, visaCell.Row + i, visaCell.Column, entry.PaidVisa ? "ano" : "ne");
					i++;
				}



			}

			// Both totals are written once, at the marker cells themselves rather than below the
			// rows.
			CommonXlsServices.CellSetValue(sheetRange, pocetDokladuCell.Row, pocetDokladuCell.Column, pocetDokladu);
			CommonXlsServices.CellSetValue(sheetRange, totalAmountCell.Row, totalAmountCell.Column, totalAmount);


			var souhrn = wb.Worksheets["Souhrn výdajů"];

			if (souhrn == null)
			{
				Log.Error("Could not find Souhrn výdajů");
				return;
			}

			var sheetRange33 = souhrn.Range;

			// Uses the same marker-and-fallback scheme as the first sheet, with row 3 as the
			// fallback first data row; the anchor variables are reused for this sheet.
			firstCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_NO_3002_START]");
			dateCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_DATE_3002_START]");
			descrCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_DESC_3002_START]");
			IRange targetCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_TARGETCOUNT_START]");
			amountCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_AMOUNT_3002_START]");
			pocetDokladuCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_POCET_DOKLADU_START]");
			IRange nameCell = CommonXlsServices.FindCellByValue(souhrn, "[SOUHRN_ID_START]");
			if (firstCell == null) { Log.Warning("Could not find [SOUHRN_NO_3002_START] in {0}, using default location in the sheet", souhrn.Name); firstCell = souhrn[3, 1]; }
			if (dateCell == null) { Log.Warning("Could not find [SOUHRN_DATE_3002_START] in {0}", souhrn.Name); dateCell = souhrn[3, 2]; }
			if (descrCell == null) { Log.Warning("Could not find [SOUHRN_DESC_3002_START] in {0}", souhrn.Name); descrCell = souhrn[3, 3]; }
			if (targetCell == null) { Log.Warning("Could not find [SOUHRN_TARGETCOUNT_START] in {0}", souhrn.Name); targetCell = souhrn[3, 4]; }
			if (amountCell == null) { Log.Warning("Could not find [SOUHRN_AMOUNT_3002_START] in {0}", souhrn.Name); amountCell = souhrn[3, 5]; }
			if (pocetDokladuCell == null) { Log.Warning("Could not find [SOUHRN_POCET_DOKLADU_START] in {0}", souhrn.Name); pocetDokladuCell = souhrn[3, 6]; }
			if (nameCell == null) { Log.Warning("Could not find [SOUHRN_ID_START] in {0}", souhrn.Name); nameCell = souhrn[3, 6]; }



			// The row offset restarts at 0 for the summary sheet.
			i = 0;


			// The first summary row condenses all Režie entries into one line tagged "REZIE",
			// using totalAmount and pocetDokladu from the first sheet. The number, date and target
			// cells get the same value-less call used above.
			CommonXlsServices.CellSetValue(sheetRange33, firstCell.Row + i, firstCell.Column);
			CommonXlsServices.CellSetValue(sheetRange33, dateCell.Row + i, dateCell.Column);
			CommonXlsServices.CellSetValue(sheetRange33, descrCell.Row + i, descrCell.Column, "Režie");
			CommonXlsServices.CellSetValue(sheetRange33, targetCell.Row + i, targetCell.Column);
			CommonXlsServices.CellSetValue(sheetRange33, amountCell.Row + i, amountCell.Column, totalAmount);
			CommonXlsServices.CellSetValue(sheetRange33, pocetDokladuCell.Row + i, pocetDokladuCell.Column, pocetDokladu);
			CommonXlsServices.CellSetValue(sheetRange33, nameCell.Row + i, nameCell.Column, "REZIE");
			i++;

			// Each of the three fixed type keys gets its own block unless it is listed in
			// NepocitaneTypy. Blocks continue from the current row offset, so rows appear in the
			// order of these three checks after the Režie line.
			if (!ModuleSettings.NepocitaneTypy.Contains("EXP_579500 Obchodní"))
			{
				foreach (var entry in Diary.DiaryEntries.Where(k => k.Status != EntryVO.EntryStatus.Deleted
														&& k.Status != EntryVO.EntryStatus.Reviewed
														&& k.Type.TypeKey == "EXP_579500 Obchodní")
											.OrderBy(var => var.No))
				{
					// Here a match assigns pocetDokladu instead of adding to it.
					Match m = Regex.Match(entry.Description, regexCount, RegexOptions.IgnoreCase);
					if (m.Success)
					{
						string pasa = m.Groups[1].Value;
						Console.WriteLine(pasa);
						pocetDokladu = int.Parse(pasa.Trim());
					}
					CommonXlsServices.CellSetValue(sheetRange33, firstCell.Row + i, firstCell.Column, entry.No);
					CommonXlsServices.CellSetValue(sheetRange33, dateCell.Row + i, dateCell.Column, entry.Date);
					// The description is written with the PD: marker removed and trimmed; for
					// example "Lunch PD: 2" becomes "Lunch".
					CommonXlsServices.CellSetValue(sheetRange33, descrCell.Row + i, descrCell.Column, Regex.Replace(entry.Description, regexCount, "", RegexOptions.IgnoreCase).Trim());
					// Writes the number of targets attached to the entry.
					CommonXlsServices.CellSetValue(sheetRange33, targetCell.Row + i, targetCell.Column, entry.Targets.Count);
					CommonXlsServices.CellSetValue(sheetRange33, amountCell.Row + i, amountCell.Column, entry.Amount);
					CommonXlsServices.CellSetValue(sheetRange33, pocetDokladuCell.Row + i, pocetDokladuCell.Column, pocetDokladu);
					// Tag for this block; the two following blocks use "SEM" and "MINIS".
					CommonXlsServices.CellSetValue(sheetRange33, nameCell.Row + i, nameCell.Column, "OBJ");
					i++;
				}
			}

			// Same layout as the previous block, for the second fixed type key.
			if (!ModuleSettings.NepocitaneTypy.Contains("EXP_579500 Seminář"))
			{
				foreach (var entry in Diary.DiaryEntries.Where(k => k.Status != EntryVO.EntryStatus.Deleted
														&& k.Status != EntryVO.EntryStatus.Reviewed
														&& k.Type.TypeKey == "EXP_579500 Seminář")
											.OrderBy(var => var.No))
				{
					Match m = Regex.Match(entry.Description, regexCount, RegexOptions.IgnoreCase);
					if (m.Success)
					{
						string pasa = m.Groups[1].Value;
						Console.WriteLine(pasa);
						pocetDokladu = int.Parse(pasa.Trim());
					}
					CommonXlsServices.CellSetValue(sheetRange33, firstCell.Row + i, firstCell.Column, entry.No);
					CommonXlsServices.CellSetValue(sheetRange33, dateCell.Row + i, dateCell.Column, entry.Date);
					CommonXlsServices.CellSetValue(sheetRange33, descrCell.Row + i, descrCell.Column, Regex.Replace(entry.Description, regexCount, "", RegexOptions.IgnoreCase).Trim());
					CommonXlsServices.CellSetValue(sheetRange33, targetCell.Row + i, targetCell.Column, entry.Targets.Count);
					CommonXlsServices.CellSetValue(sheetRange33, amountCell.Row + i, amountCell.Column, entry.Amount);
					CommonXlsServices.CellSetValue(sheetRange33, pocetDokladuCell.Row + i, pocetDokladuCell.Column, pocetDokladu);
					CommonXlsServices.CellSetValue(sheetRange33, nameCell.Row + i, nameCell.Column, "SEM");
					i++;
				}
			}

			// Same layout again, for the third fixed type key.
			if (!ModuleSettings.NepocitaneTypy.Contains("EXP_579500 minisemin"))
			{
				foreach (var entry in Diary.DiaryEntries.Where(k => k.Status != EntryVO.EntryStatus.Deleted
														&& k.Status != EntryVO.EntryStatus.Reviewed
														&& k.Type.TypeKey == "EXP_579500 minisemin")
											.OrderBy(var => var.No))
				{
					Match m = Regex.Match(entry.Description, regexCount, RegexOptions.IgnoreCase);
					if (m.Success)
					{
						string pasa = m.Groups[1].Value;
						Console.WriteLine(pasa);
						pocetDokladu = int.Parse(pasa.Trim());
					}
					CommonXlsServices.CellSetValue(sheetRange33, firstCell.Row + i, firstCell.Column, entry.No);
					CommonXlsServices.CellSetValue(sheetRange33, dateCell.Row + i, dateCell.Column, entry.Date);
					CommonXlsServices.CellSetValue(sheetRange33, descrCell.Row + i, descrCell.Column, Regex.Replace(entry.Description, regexCount, "", RegexOptions.IgnoreCase).Trim());
					CommonXlsServices.CellSetValue(sheetRange33, targetCell.Row + i, targetCell.Column, entry.Targets.Count);
					CommonXlsServices.CellSetValue(sheetRange33, amountCell.Row + i, amountCell.Column, entry.Amount);
					CommonXlsServices.CellSetValue(sheetRange33, pocetDokladuCell.Row + i, pocetDokladuCell.Column, pocetDokladu);
					CommonXlsServices.CellSetValue(sheetRange33, nameCell.Row + i, nameCell.Column, "MINIS");
					i++;
				}
			}
		}

		/// <summary>
		/// Empty override: no secondary-currency sums are written.
		/// </summary>
		protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells) { }

		#region Tracking

		/// <summary>
		/// Writes each car's tracking grid into its "KJ" copy and fills "Prac. doba" from all cars'
		/// diaries. It then activates "Měsíční uzávěrka" when that sheet exists.
		/// </summary>
		protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
		{
			IWorksheet kj;
			for (int i = 0; i < CarsAndDriversAndTrackingDiaries.Count; i++)
			{
				// The sheet name is rebuilt exactly as ExcelPrepareWorkwook renamed the copy,
				// through TruncateSheetIndex, so both places must keep the same format.
				kj = sheets[string.Format("KJ {0}", TruncateSheetIndex(CarsAndDriversAndTrackingDiaries[i].Item1.Car.CarPlate))];

				IRange headerAddress = CommonXlsServices.FindCellByValue(kj, "[HEADER_START]");
				// Without the header marker the header starts at A7 (row 7, column 1).
				if (headerAddress == null) { headerAddress = kj[7, 1]; }

				// The header step returns the visible column list, so the grid writes values in
				// the same column order as the captions.
				List<TrackingConfigFieldVO> visibleColumns = ExportToExcelHeader(headerAddress, CarsTrackingConfigBO, CarsAndDriversAndTrackingDiaries[i].Item2);
				ExportToExcelGridData(kj, headerAddress, visibleColumns, CarsTrackingConfigBO, CarsAndDriversAndTrackingDiaries[i].Item2);
			}

			kj = null;

			kj = sheets["Prac. doba"];

			if (kj == null)
			{
				Log.Error("Could not find sheet Prac. doba");
			}
			else
			{
				if (CarsAndDriversAndTrackingDiaries != null)
				{
					// Each diary is paired with its car's IsSpareCar flag, which
					// ExportPracDobaToExcelGridData uses to rank main-car hours above spare-car
					// hours.
					ExportPracDobaToExcelGridData(kj, CarsTrackingConfigBO, CarsAndDriversAndTrackingDiaries.Select(item => new Tuple<TrackingDiaryBO, bool>(item.Item2, item.Item1.Car.IsSpareCar)).ToList());
				}
				else
				{
					// With no car list the sheet is hidden instead of filled.
					kj.Visibility = WorksheetVisibility.Hidden;
				}
			}

			kj = null;

			kj = null;

			kj = sheets["Měsíční uzávěrka"];

			if (kj != null)
			{
				// Activate makes this sheet the active one in the workbook.
				kj.Activate();
			}
		}

		/// <summary>
		/// Writes one row per calendar day of the first car's tracking period, inclusive, then a
		/// bold "Celkem" total row. Each day combines hours and notes from every diary's entry for
		/// that date. A parsable main-car hours value wins; otherwise the first parsable spare-car
		/// value; otherwise the raw texts. For example, main "8" with spare "6" gives "08:00:00"
		/// and adds 8 to the total, while main "x" with spare "6" gives "06:00:00".
		/// </summary>
		private void ExportPracDobaToExcelGridData(IWorksheet sheet, TrackingConfigBO trackingConfig, List<Tuple<TrackingDiaryBO, bool>> trackingDiaries)
		{
			if (trackingDiaries == null)
			{
				return;
			}

			IRange firstTrackDateCell = CommonXlsServices.FindCellByValue(sheet, "[PRACDOBA_TRACK_DATE_START]");
			IRange firstTfPracDobaCell = CommonXlsServices.FindCellByValue(sheet, "[PRACDOBA_TF_PRACDOBA_START]");
			IRange firstTfPoznamkaCell = CommonXlsServices.FindCellByValue(sheet, "[PRACDOBA_TF_POZNAMKA_START]");

			if (firstTrackDateCell == null) { Log.Warning("Could not find [PRACDOBA_TRACK_DATE_START] in {0}, using default location in the sheet", sheet.Name); firstTrackDateCell = sheet[8, 1]; }
			if (firstTfPracDobaCell == null) { Log.Warning("Could not find [PRACDOBA_TF_PRACDOBA_START] in {0}", sheet.Name); firstTfPracDobaCell = sheet[8, 2]; }
			if (firstTfPoznamkaCell == null) { Log.Warning("Could not find [PRACDOBA_TF_POZNAMKA_START] in {0}", sheet.Name); firstTfPoznamkaCell = sheet[8, 3]; }

			var sheetRange = sheet.Range;

			// Both bounds come from car index 0, so at least one car must be present.
			DateTime startDate = (DateTime)getTRACKValue("TRACK_PERIOD_START_DATE", 0);
			DateTime endDate = (DateTime)getTRACKValue("TRACK_PERIOD_END_DATE", 0);

			DateTime currentDate = startDate;
			int r = 0;
			List<string> pracDoby = new List<string>();
			// Declared outside the day loop and reset at the start of each day, so a day on which
			// the main car has no entry has no main car hours.
			int mainTrackPracDoba = -1;
			List<int> pracDobyNumbers = new List<int>();
			List<string> poznamky = new List<string>();
			int totalPracDobaNumber = 0;


			String pracDobaText;
			string poznamkaText;
			while (currentDate <= endDate)
			{
				pracDoby.Clear();
				pracDobyNumbers.Clear();
				poznamky.Clear();
				mainTrackPracDoba = -1;
				foreach (var item in trackingDiaries)
				{
					if (item == null)
					{
						continue;
					}

					// A diary with no entry valid on this date contributes neither hours nor notes
					// for that day.
					var entry = item.Item1.getEntryFromEntryDictionaryFilredByValidity(currentDate);

					if (entry == null)
					{
						continue;
					}

					// Every entry must hold the TF_PRACDOBA and TF_POZNAMKA keys. The raw text is
					// kept for the fallback used when no value parses.
					pracDoby.Add(entry.ValueDictionary["TF_PRACDOBA"].Value);

					int currentPracDobaNumber = 0;

					// Unparsable hours become -1 for a spare car. For a main car they clear
					// mainTrackPracDoba, so with several main cars the last one read decides.
					if (!int.TryParse(pracDoby.Last(), out currentPracDobaNumber))
					{
						if (item.Item2)
						{
							pracDobyNumbers.Add(-1);
						}
						else
						{
							mainTrackPracDoba = -1;
						}
					}
					else
					{
						if (item.Item2)
						{
							pracDobyNumbers.Add(currentPracDobaNumber);
						}
						else
						{
							mainTrackPracDoba = currentPracDobaNumber;
						}
					}

					poznamky.Add(entry.ValueDictionary["TF_POZNAMKA"].Value);
				}

				pracDobaText = "";

				// Whole hours are padded to two digits; for example 7 gives "07:00:00" and 123
				// gives "123:00:00".
				if (mainTrackPracDoba != -1)
				{
					pracDobaText = String.Format("{0:00}:00:00", mainTrackPracDoba);
				}
				else
				{
					bool found = false;
					// Spare cars are tried in diary order, and the first parsable value is used.
					foreach(int pracDobaNumber in pracDobyNumbers)
					{
						if (pracDobaNumber != -1)
						{
							pracDobaText = String.Format("{0:00}:00:00", pracDobaNumber);
							found = true;
							break;
						}
					}

					if (!found)
					{
						// When the raw texts differ, all non-empty ones are joined with spaces.
						// When they are all equal, the first is written; with no texts at all,
						// FirstOrDefault gives null.
						if (pracDoby.Any(o => o != pracDoby[0]))
						{
							foreach (var item in pracDoby)
							{
								if (!string.IsNullOrEmpty(item))
								{
									if (string.IsNullOrEmpty(pracDobaText))
									{
										pracDobaText = item;
									}
									else
									{
										pracDobaText += " " + item;
									}
								}
							}
						}
						else
						{
							pracDobaText = pracDoby.FirstOrDefault();
						}
					}					
				}

				// The total adds exactly the number chosen for the displayed hours, so days shown
				// only as raw text add nothing.
				if (mainTrackPracDoba != -1)
				{
					totalPracDobaNumber += mainTrackPracDoba;
				}
				else
				{
					foreach (int pracDobaNumber in pracDobyNumbers)
					{
						if (pracDobaNumber != -1)
						{
							totalPracDobaNumber += pracDobaNumber;
							break;
						}
					}
				}



				poznamkaText = "";

				// Notes are merged without repeats using a substring test, so a note already
				// contained in the merged text is dropped; for example "A" after "AB" is skipped.
				foreach (var item in poznamky)
				{
					if (!string.IsNullOrEmpty(item) && !poznamkaText.Contains(item))
					{
						if (string.IsNullOrEmpty(poznamkaText))
						{
							poznamkaText = item;
						}
						else
						{
							poznamkaText += " " + item;
						}
					}
				}

				CommonXlsServices.CellSetValue(sheetRange, firstTrackDateCell.Row + r, firstTrackDateCell.Column, currentDate);
				CommonXlsServices.CellSetValue(sheetRange, firstTfPracDobaCell.Row + r, firstTfPracDobaCell.Column, pracDobaText);
				CommonXlsServices.CellSetValue(sheetRange, firstTfPoznamkaCell.Row + r, firstTfPoznamkaCell.Column, poznamkaText);

				r++;
				currentDate = currentDate.AddDays(1);
			}
			// The total row sits directly below the last day.
			CommonXlsServices.CellSetValue(sheetRange, firstTrackDateCell.Row + r, firstTrackDateCell.Column, "Celkem");
			sheetRange[firstTrackDateCell.Row + r, firstTrackDateCell.Column].CellStyle.Font.Bold = true;
			sheetRange[firstTrackDateCell.Row + r, firstTrackDateCell.Column].BorderAround(ExcelLineStyle.Thin);
			// The total uses the same hour format as the daily rows; for example 160 hours gives
			// "160:00:00".
			CommonXlsServices.CellSetValue(sheetRange, firstTfPracDobaCell.Row + r, firstTfPracDobaCell.Column, String.Format("{0:00}:00:00", (totalPracDobaNumber)));
			sheetRange[firstTfPracDobaCell.Row + r, firstTfPracDobaCell.Column].CellStyle.Font.Bold = true;
			sheetRange[firstTfPracDobaCell.Row + r, firstTfPracDobaCell.Column].BorderAround(ExcelLineStyle.Thin);
		}

		/// <summary>
		/// Returns the entry-group fields that are neither hidden nor flagged NonExportable,
		/// ordered by SortOrder, and writes their captions across the header row starting at the
		/// header cell. A null configuration yields an empty list, so the grid then writes no
		/// columns.
		/// </summary>
		private List<TrackingConfigFieldVO> ExportToExcelHeader(IRange headerStart, TrackingConfigBO trackingConfig, TrackingDiaryBO trackingDiary)
		{
			if (trackingConfig == null)
			{
				return new List<TrackingConfigFieldVO>();
			}

			var sheetRange = headerStart.Worksheet.Range;

			// The NonExportable test masks Attributes with that flag's bit, so other attribute
			// bits do not affect it.
			List<TrackingConfigFieldVO> visibleColumns = trackingConfig.getFieldsByGroup(TrackingConfigFieldVO.GroupEnum.entry)
				.Where(i => !i.Hidden && (i.Attributes & (int)TrackingConfigFieldVO.AttributesEnum.NonExportable) != (int)TrackingConfigFieldVO.AttributesEnum.NonExportable)
				.OrderBy(i => i.SortOrder).ToList();

			for (int i = 0; i < visibleColumns.Count; i++)
			{
				CommonXlsServices.CellSetValue(sheetRange, headerStart.Row, headerStart.Column + i, visibleColumns[i].Caption);
			}
			return visibleColumns;
		}

		/// <summary>
		/// Writes one row per entry of the diary's validity-filtered dictionary and one cell per
		/// visible column. Each stored string is converted by the column's ValueType, and a number
		/// format is applied to the cell.
		/// </summary>
		private void ExportToExcelGridData(IWorksheet sheet, IRange headerStart, List<TrackingConfigFieldVO> visibleColumns, TrackingConfigBO trackingConfig, TrackingDiaryBO trackingDiary)
		{
			if (trackingDiary == null)
			{
				return;
			}

			// Without a [GRID_START] marker the grid starts in column 1 of the row under the
			// header.
			IRange firstCell = CommonXlsServices.FindText(sheet.Range, "[GRID_START]");
			if (firstCell == null)
			{
				firstCell = sheet[headerStart.Row + 1, 1];
			}

			var sheetRange = firstCell.Worksheet.Range;
			var data = trackingDiary.Values.EntryDictionaryFilteredByValidity;

			for (int r = 0; r < data.Values.Count; r++)
			{
				// Row order is the enumeration order of the dictionary's values.
				TrackingEntryVO currentEntry = data.Values.ElementAt(r);
				for (int c = 0; c < visibleColumns.Count; c++)
				{
					var column = visibleColumns[c];
					// Every visible column key must exist in the entry's ValueDictionary.
					string strVal = currentEntry.ValueDictionary[column.Key].Value;
					object val = strVal;

					if (column.Key == "CALC_NAMEDAYWEEK")
					{
						// The day name comes from the current culture, which ExcelPrepareWorkwook
						// sets to cs-CZ on the running thread.
						val = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[(int)currentEntry.Date.DayOfWeek];
					}
					else if (column.Key == "TF_TOTAL_KM")
					{
						// Empty kilometre fields count as 0; for example business "120" with
						// private "" gives 120.
						val = int.Parse(string.IsNullOrEmpty(currentEntry.ValueDictionary["TF_BUSINESSKM"].Value) ? "0" : currentEntry.ValueDictionary["TF_BUSINESSKM"].Value) +
							  int.Parse(string.IsNullOrEmpty(currentEntry.ValueDictionary["TF_PRIVATEKM"].Value) ? "0" : currentEntry.ValueDictionary["TF_PRIVATEKM"].Value);
					}

					// For a non-null string, the switch sets val from that string for the listed
					// types, replacing any value computed just above.
					if (strVal != null)
					{
						switch (column.ValueType)
						{
							case TrackingConfigFieldVO.ValueTypeEnum.String:
								val = strVal;
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.Date:
								// Date and Time values parse with the invariant culture and throw
								// on text they cannot read.
								val = DateTime.Parse(strVal, CultureInfo.InvariantCulture);
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.Time:
								val = DateTime.Parse(strVal, CultureInfo.InvariantCulture);
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.DecimalNumber:
								val = decimal.Parse(strVal, CultureInfo.InvariantCulture);
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.WholeNumber:
								int number;
								// A WholeNumber that does not parse keeps whatever value is
								// already in val.
								if (int.TryParse(strVal, CultureInfo.InvariantCulture, out number))
								{
									val = number;
								}
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.Double:
								val = double.Parse(strVal, CultureInfo.InvariantCulture);
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.List:
								val = strVal;
								break;
							case TrackingConfigFieldVO.ValueTypeEnum.Bool:
								val = bool.Parse(strVal);
								break;
						}

						if (val is bool)
						{
							// With ExportAsInteger set, true and false are written as 1 and 0.
							if (column.IsAttributed(TrackingConfigFieldVO.AttributesEnum.ExportAsInteger))
							{
								val = ((bool)val) ? 1 : 0;
							}
						}
					}

					CommonXlsServices.CellSetValue(sheetRange, firstCell.Row + r, firstCell.Column + c, val);

					string numberFormat = getExportNumberFormatForField(column.ValueType);
					CommonXlsServices.SetCellFormatString(sheetRange, firstCell.Row + r, firstCell.Column + c, numberFormat);
				}
			}
		}

		/// <summary>
		/// Only Time fields get a format, "HH:mm"; every other type gets an empty format string.
		/// </summary>
		private string getExportNumberFormatForField(TrackingConfigFieldVO.ValueTypeEnum pValueType)
		{
			string retVal = "";

			if (pValueType == TrackingConfigFieldVO.ValueTypeEnum.Time)
			{
				retVal = "HH:mm";
			}

			return retVal;
		}

		#endregion
		#endregion Excel_Export

		#region Tracking

		/// <summary>
		/// Tracking configuration shared by all cars.
		/// </summary>
		protected TrackingConfigBO CarsTrackingConfigBO { get; set; }
		/// <summary>
		/// Pairs of a car assignment and its tracking diary. The list index is the car index used
		/// in sheet names and in [CAR{index}_...] placeholders.
		/// </summary>
		protected List<Tuple<CarAndDriverVO, TrackingDiaryBO>> CarsAndDriversAndTrackingDiaries { get; set; }

		/// <summary>
		/// Assigned in the constructor only when stored settings are found.
		/// </summary>
		private ExpenseDiaryExporter_CyroraCZ_ModuleSettings ModuleSettings { get; set; }

		/// <summary>
		/// Loads the tracking configuration and lists the cars assigned to the diary owner within
		/// the diary period. For each car it picks a tracking diary within that period and
		/// generates its entries for the assignment's ValidFrom to ValidTo range. Cars and diaries
		/// are added in the same loop, so the index pairing at the end matches them.
		/// </summary>
		protected void InitializeTracking()
		{
			List<CarAndDriverVO> CarsAndDirvers = new List<CarAndDriverVO>();
			List<TrackingDiaryBO> CarsTrackingDiaryBOs = new List<TrackingDiaryBO>();
			CarsTrackingConfigBO = new TrackingConfigBO();
			// The configuration is looked up with no user and DateTime.MaxValue.
			CarsTrackingConfigBO.findForUserAndDate(null, DateTime.MaxValue);

			UserBO driverBO = new UserBO(new UserVO(Diary.Values.Owner.Id));
			driverBO.ensureLoaded(false, true);

			CarsAndDirvers = CarBO.listForUser(driverBO.Values, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
			foreach (CarAndDriverVO item in CarsAndDirvers)
			{
				// Find returns the first diary whose period starts on or after the diary start and
				// ends on or before the diary end.
				CarsTrackingDiaryBOs.Add(new TrackingDiaryBO(TrackingDiaryBO.listForCar(item.Car).Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd)));
				CarsTrackingDiaryBOs.Last().generateEntries(CarsTrackingConfigBO, driverBO.Values, false, item.ValidFrom, item.ValidTo);
			}

			CarsAndDriversAndTrackingDiaries = CarsAndDirvers.Select((item, index) => new Tuple<CarAndDriverVO, TrackingDiaryBO>(item, CarsTrackingDiaryBOs[index]))
														.ToList();
		}

		/// <summary>
		/// Prepares the template before it is filled. It switches the thread culture to cs-CZ,
		/// clones "KJ" and "Protokol" once per car and removes the originals. It then renumbers
		/// [CAR_ placeholders, renames the copies per car, and replaces placeholders in every
		/// worksheet. With zero cars both template sheets are removed and no copies exist.
		/// </summary>
		protected override void ExcelPrepareWorkwook(IWorkbook wb)
		{
			// Later culture-dependent formatting and parsing on this thread follow cs-CZ
			// conventions.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");

			wb.Author = CommonXlsServices.GetCurrentUserName();
			IWorksheets sheets = wb.Worksheets;

			for (int i = 0; i < CarsAndDriversAndTrackingDiaries.Count; i++)
			{
				// Each copy is added after its template. The loop below looks the copies up as
				// "KJ_1", "KJ_2" and so on, so it relies on that naming of copies.
				sheets.AddCopyAfter(sheets["KJ"], sheets["KJ"]);
				sheets.AddCopyAfter(sheets["Protokol"], sheets["Protokol"]);
			}

			sheets.Remove(sheets["KJ"]);
			sheets.Remove(sheets["Protokol"]);	

			for (int i = 0; i < CarsAndDriversAndTrackingDiaries.Count; i++)
			{

				IWorksheet sheetKj = sheets[$"KJ_{i + 1}"];
				IRange placeholder;
				// Each pass rewrites one cell's "[CAR_" to "[CAR{i}_", so FindFirst stops finding
				// it and the loop ends. For car 0, "[CAR_TRACK_CARPLATE]" becomes
				// "[CAR0_TRACK_CARPLATE]", which is the key BuildDictionaryForReplacements adds.
				while ((placeholder = sheetKj.FindFirst("[CAR_", ExcelFindType.Text)) != null)
				{
					placeholder.Value = placeholder.Value.Replace("[CAR_", string.Format("[CAR{0}_", i));
				}

				// Renames the copy to "KJ " plus the truncated plate, the name
				// ExcelExportAddTrackingDiaryExport later looks up.
				sheetKj.Name = string.Format("KJ {0}", TruncateSheetIndex(CarsAndDriversAndTrackingDiaries[i].Item1.Car.CarPlate));

				sheetKj = sheets[$"Protokol_{i + 1}"];

				while ((placeholder = sheetKj.FindFirst("[CAR_", ExcelFindType.Text)) != null)
				{
					placeholder.Value = placeholder.Value.Replace("[CAR_", $"[CAR{i}_");
				}

				sheetKj.Name = string.Format("Protokol {0}", TruncateSheetIndex(CarsAndDriversAndTrackingDiaries[i].Item1.Car.CarPlate));
			}


			//Insert replacements
			Dictionary<string, object> dictItems = new Dictionary<string, object>();
			BuildDictionaryForReplacements(dictItems);
			//Do replacements in all worksheets
			foreach (IWorksheet sheet in wb.Worksheets)
			{
				CommonXlsServices.ReplacePlaceholders(sheet, dictItems);
			}
		}

		/// <summary>
		/// Returns the first 27 characters of a longer text and any shorter text unchanged; for
		/// example a 30-character plate is cut to 27.
		/// </summary>
		private string TruncateSheetIndex(string text)
		{
			if (text.Length > 27)
			{
				return text.Substring(0, 27);
			}
			else
			{
				return text;
			}
		}

		/// <summary>
		/// Builds the placeholder-to-value map: period, owner and cost center data, balance figures
		/// and one total per aggregate name from SouhrnDictionary. It also adds the PD: document
		/// count, per-car tracking values keyed "[CAR{index}_{key}]" and sheet-level period dates.
		/// Dictionary.Add throws on a repeated key, so aggregate names must not match any fixed
		/// key.
		/// </summary>
		private void BuildDictionaryForReplacements(Dictionary<string, object> pDictItems)
		{
			UserBO diaryUserBO = new UserBO(new UserVO(Diary.Values.Owner.Id));
			diaryUserBO.ensureLoaded(true, true);

			// Period
			pDictItems.Add("[ED_PERIOD]", Diary.Values.Period.DisplayName);
			pDictItems.Add("[CURRENT_DAY]", DateTime.Today);
			// Writes an empty string when the owner has no cost center.
			pDictItems.Add("[PERSONAL_COSTCENTER]", diaryUserBO.Values.CostCenter == null ? "" : diaryUserBO.Values.CostCenter.No);

			pDictItems.Add("[EXPENSES_MINUS_INCOMES]", Diary.CalculatedExpensesTotal - Diary.CalculatedIncomesTotal);

			// Sums every expense with PaidVisa set, with no status filter.
			pDictItems.Add("[PAID_VISA_TOTAL]", Diary.Expenses.Where(x => x.PaidVisa).Sum(x => x.Amount));
			double totalCashInPrimaryCurrency = 0;

			foreach (EntryVO item in Diary.Expenses)
			{
				// The cash total counts an expense only when it is neither Deleted nor Reviewed,
				// is paid in cash and has a type not in NepocitaneTypy. When SystemInfo is set,
				// the type must also be absent from the balance exclusion list.
				if (item.Status != EntryVO.EntryStatus.Deleted
					&& item.Status != EntryVO.EntryStatus.Reviewed
					&& EDPaymentTypeBO.IsCash(item.PaymentType)
					&& !ModuleSettings.NepocitaneTypy.Contains(item.Type.TypeKey))
				{
					if (SystemInfo == null || !SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(item.Type.TypeKey))
					{
						totalCashInPrimaryCurrency += new EntryBO(item).GetAmount(false);
					}
				}
			}

			Diary.CalculateExpensesTotal(false, SystemInfo.Values);

			// Computed as cash total minus incomes total plus the amounts of INC_SOUKM entries;
			// for example 1000 - 300 + 50 = 750.
			pDictItems.Add("[EXPENSESINBALANCE_MINUS_INCOMES]", totalCashInPrimaryCurrency - Diary.CalculatedIncomesTotal + Diary.DiaryEntries.Cast<EntryVO>().Where(i => i.Status != EntryVO.EntryStatus.Deleted
					&& i.Status != EntryVO.EntryStatus.Reviewed
					&& i.Type.TypeKey == "INC_SOUKM").Sum(x => x.Amount));

			// Adds one key per distinct aggregate name, summing all status-filtered entries whose
			// type maps to that name. For example, types mapped to "X" with amounts 100 and 50
			// give [X] = 150.
			foreach (var aggregat in ModuleSettings.SouhrnDictionary.Values.Distinct())
			{
				double totalAmount = 0;

				foreach (var kvp in ModuleSettings.SouhrnDictionary.Where(i => i.Value == aggregat))
				{
					var info = Diary.DiaryEntries.Cast<EntryVO>().Where(i => i.Status != EntryVO.EntryStatus.Deleted
															&& i.Status != EntryVO.EntryStatus.Reviewed
															&& i.Type.TypeKey == kvp.Key);
					foreach (var item in info)
					{
						totalAmount += item.Amount;
					}

				}

				// A true negativesum flag for the aggregate stores the negated total, -150 in that
				// example.
				if (ModuleSettings.SumDictionary.Any(i => i.Key == aggregat && i.Value == true))
				{
					pDictItems.Add(string.Format("[{0}]", aggregat), -1 * totalAmount);
				}
				else
				{
					pDictItems.Add(string.Format("[{0}]", aggregat), totalAmount);
				}
			}



			int pocetDokladu = 0;

			string regexCount = @"PD:(\s*[0-9]+\s*)";
			// The document count adds each PD: number across all status-filtered entries whose
			// type is not in NepocitaneTypy.
			foreach (var x in Diary.DiaryEntries.Cast<EntryVO>().Where(k => k.Status != EntryVO.EntryStatus.Deleted
																	&& k.Status != EntryVO.EntryStatus.Reviewed
																	&& !ModuleSettings.NepocitaneTypy.Contains(k.Type.TypeKey))
												.OrderBy(var => var.No))
			{

				Match m = Regex.Match(x.Description, regexCount, RegexOptions.IgnoreCase);
				if (m.Success)
				{
					string pasa = m.Groups[1].Value;
					Console.WriteLine(pasa);
					pocetDokladu += int.Parse(pasa.Trim());
				}

			}


			pDictItems.Add("[POCET_DOKLADU]", pocetDokladu);

			pDictItems.Add("[OWNER]", diaryUserBO.Values.DisplayName);
			pDictItems.Add("[EMAIL]", diaryUserBO.Values.Email);

			// Tracking keys exported separately for every car.
			string[] optionalExtensionColumns = new string[] {
				"TRACK_TOTAL_KM",
				"TRACK_PERIOD_CAPTION",
				"TRACK_DRIVER_USERNAME",
				"TRACK_CARPLATE",
				"TRACK_PERIOD_USER_START_DATE",
				"TRACK_PERIOD_USER_END_DATE",
				"TRACK_CAR_TANKVOLUME",
				"TRACK_INITIAL_KM_USER",
				"TRACK_CAR_CAPTION",
				"TRACK_DRIVER_PERSONALCOSTCENTER_NO",
				"TRACK_TOTAL_LITER",
				"TRACK_TOTAL_PAYMENT",
				"TRACK_CAR_AVG_CONSUMPTION",
				"TRACK_AVG_CONSUMPTION",
				"TRACK_TOTAL_LITER_FOR_PRIVATE_KM",
				"TRACK_PRIVATE_KM",
				"TRACK_STARTTANKVOLUME",
				"TRACK_PRIVATE_KM_PRICE",
				"TRACK_AVG_LITER_PRICE",
				"TRACK_CLOSING_KM",
				"TRACK_ENDTANKVOLUME",
				"TRACK_BUSINESS_KM",
				"TRACK_AGGOF_TF_TANKVOLUME",
				"TRACK_AGGOF_TF_FUEL",
				"TRACK_AGGOF_TF_TANKVOLUME2",
				"TRACK_AGGOF_TF_FUEL2",
				"TRACK_AGGOF_TF_TANKVOLUME3",
				"TRACK_AGGOF_CALC_TRAVELEXPENSES",
				"TRACK_ROUNDEDAGGOF_CALC_TRAVELEXPENSES",
				"TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2",
				"TRACK_PRIVATE_KM_PRICE_MINUS_(_TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2_)",
				"TRACK_TOTAL_LITER_INLAND",
				"TRACK_TOTAL_LITER_WITH_VOLUME_DIFF",
				"TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND",
				"TRACK_AVG_LITER_PRICE_INLAND",
			"TRACK_AVG_CONSUMPTION_WITH_VOLUME_DIFF",
			"TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2",
			"TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND_MINUS_(TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2)",
			"TRACK_TOTAL_PRIVATE_LITER_WITH_VOLUME_DIFF"
			};

			// Every key is added once per car index, so a template for two cars can reference both
			// [CAR0_...] and [CAR1_...].
			foreach (string item in optionalExtensionColumns)
			{
				for (int carIndex = 0; carIndex < CarsAndDriversAndTrackingDiaries.Count; carIndex++)
				{
					object result = getTRACKValue(item, carIndex);

					// These price and volume figures are rounded to 0 decimals via
					// MathHelper.roundnum when they are doubles other than NaN; other results are
					// stored as returned.
					if (item == "TRACK_PRIVATE_KM_PRICE" ||
						item == "TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2" ||
						item == "TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2" ||
						item == "TRACK_PRIVATE_KM_PRICE_MINUS_(_TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_PLUS_TRACK_AGGOF_TF_FUEL2_)" ||
						item == "TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND_MINUS_(TRACK_AGGOF_TF_TANKVOLUME3_X_TRACK_AVG_LITER_PRICE_INLAND_PLUS_TRACK_AGGOF_TF_FUEL2)" ||
						item == "TRACK_TOTAL_PRIVATE_LITER_WITH_VOLUME_DIFF" ||
						item == "TRACK_PRIVATE_KM_PRICE_WITH_VOLUME_DIFF_INLAND")
					{
						if (result is double && !double.IsNaN((double)result))
						{
							result = MathHelper.roundnum((double)result, 0);
						}
					}

					pDictItems.Add(string.Format("[CAR{0}_{1}]", carIndex, item), result);
				}

			}


			// Sheet-level keys carry no car prefix and are read from car 0.
			string[] optionalExtensionColumnsSheetLevel = new string[] {
				"TRACK_PERIOD_START_DATE",
				"TRACK_PERIOD_END_DATE"
			};

			foreach (string item in optionalExtensionColumnsSheetLevel)
			{
				pDictItems.Add(string.Format("[{0}]", item), getTRACKValue(item, 0));
			}
		}

		/// <summary>
		/// Reads one tracking value for a car by index. It passes that car's tracking diary, the
		/// shared configuration, the diary's period (null when the diary is null) and the car
		/// assignment.
		/// </summary>
		private object getTRACKValue(string key, int carIndex)
		{
			return TrackingDiaryBO.getTRACKValue(key, 
				CarsAndDriversAndTrackingDiaries[carIndex].Item2, 
				CarsTrackingConfigBO, 
				CarsAndDriversAndTrackingDiaries[carIndex].Item2 == null ? null : CarsAndDriversAndTrackingDiaries[carIndex].Item2.Values.Period, 
				CarsAndDriversAndTrackingDiaries[carIndex].Item1, 
				null);
		}

		#endregion

		/// <summary>
		/// Settings read from the XML in Data, using child elements "souhrn", "sum" and "nepocitat"
		/// under the root. Each property parses its element on first access and caches the result,
		/// so later changes to Data are not seen.
		/// </summary>
		private class ExpenseDiaryExporter_CyroraCZ_ModuleSettings : ModuleSettingVO
		{
			public override string SettingsKey
			{
				get
				{
					return "CYRORA_CZ_ED_EXPORTER_SETTINGS";
				}
			}

			private const string _souhrn = "souhrn";
			private Dictionary<string, string> _souhrnDictionary;
			/// <summary>
			/// Maps each element's "key" attribute (an entry type) to its "value" attribute (an
			/// aggregate name). All descendant elements are read, each must carry both attributes,
			/// and a repeated key keeps the last value. A missing "souhrn" element gives an empty
			/// map.
			/// </summary>
			public Dictionary<string, string> SouhrnDictionary
			{
				get
				{
					if (_souhrnDictionary == null)
					{
						var invalidEntries = Data.Root.Element(_souhrn);
						if (invalidEntries == null)
						{
							_souhrnDictionary = new Dictionary<string, string>();
						}
						else
						{
							var values = new Dictionary<string, string>();
							var entriesList = invalidEntries.DescendantNodes().Where(n => n is XElement);

							foreach (var item in entriesList.Cast<XElement>())
							{
								string key = item.Attribute("key").Value;
								string value = item.Attribute("value").Value;

								values[key] = value;
							}

							_souhrnDictionary = values;
						}

					}

					return _souhrnDictionary;
				}
			}

			private const string _sum = "sum";
			private Dictionary<string, bool> _sumDictionary;
			/// <summary>
			/// Keyed by the "value" attribute (an aggregate name), with the flag parsed from
			/// "negativesum". For example negativesum="true" with value="X" makes [X] negated.
			/// bool.Parse accepts only "true" or "false", ignoring case.
			/// </summary>
			public Dictionary<string, bool> SumDictionary
			{
				get
				{
					if (_sumDictionary == null)
					{
						var invalidEntries = Data.Root.Element(_sum);
						if (invalidEntries == null)
						{
							_sumDictionary = new Dictionary<string, bool>();
						}
						else
						{
							var values = new Dictionary<string, bool>();
							var entriesList = invalidEntries.DescendantNodes().Where(n => n is XElement);

							foreach (var item in entriesList.Cast<XElement>())
							{
								bool key = bool.Parse(item.Attribute("negativesum").Value);
								string value = item.Attribute("value").Value;

								values[value] = key;
							}

							_sumDictionary = values;
						}

					}

					return _sumDictionary;
				}
			}


			private const string _nepocitaneTypyKey = "nepocitat";
			private List<string> _nepocitaneTypy;
			/// <summary>
			/// Entry type keys to leave out of counts and totals, taken from the text of every
			/// descendant element of "nepocitat". The list is empty when that element is absent.
			/// </summary>
			public List<string> NepocitaneTypy
			{
				get
				{
					if (_nepocitaneTypy == null)
					{
						_nepocitaneTypy  = new List<string>();
						var nepocitane = Data.Root.Element(_nepocitaneTypyKey);
						if (nepocitane != null)
						{
							var typesList = nepocitane.DescendantNodes().Where(n => n is XElement);

							foreach (var item in typesList)
							{
								string key = ((XElement)item).Value;
								_nepocitaneTypy.Add(key);
							}
						}
					}

					return _nepocitaneTypy;
				}
			}

		}
	}
}
