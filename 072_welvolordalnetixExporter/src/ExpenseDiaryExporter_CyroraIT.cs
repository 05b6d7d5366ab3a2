/*
 * Writes a day-by-day expense sheet into a workbook's first worksheet, one row per date of the
 * diary period, and fills header placeholders from the owner and the period. When the owner has a
 * car for the period, the car's tracking diary is loaded and its entries are generated, so each
 * date's row can also show route texts, business distance and two X markers. Each row then gets
 * per-date counts and amount sums for a fixed set of expense type keys. The secondary-currency
 * sums and tracking-export overrides are empty, so this exporter writes nothing for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Serilog;
using Syncfusion.XlsIO;

namespace welvolor.dalnetix.Exporter
{
	public class ExpenseDiaryExporter_CyroraIT : ExpenseDiaryExporter
	{
		public ExpenseDiaryExporter_CyroraIT(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, PrintTemplateVO templateName)
             : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
        }

        /// <summary>
        /// Left empty so that no secondary-currency sums are written.
        /// </summary>
        protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
        {
			
        }

        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            IWorksheet ws = wb.Worksheets[0];
            // Day rows start at row 11, so a 7-day period fills rows 11 to 17.
            int row_i = 11;
            IRange cells = ws.Range;
            // Excludes moved entries and builds the list once, because the loop below queries it
            // several times for every day.
            List<EntryVO> valid_entries = Diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Moved && p.Status != EntryVO.EntryStatus.Moved).ToList();
			
			TrackingConfigBO tc = null;
			TrackingDiaryBO tbo = null;
			// A null car skips all tracking work, and columns 2 to 7 then stay empty on every row.
			CarVO current_car = CarBO.getCurrentCarForUser(Diary.Values.Owner, Diary.Values.Period.DateStart, Diary.Values.Period.DateEnd);
			CarAndDriverVO cad = null;
			
			if(current_car != null)
			{
				cad = new CarAndDriverVO(current_car, Diary.Values.Owner);
				tc = new TrackingConfigBO();
				tc.findForUserAndDate(null, DateTime.MaxValue);
				// Takes the first tracking diary of the car whose period lies within the expense
				// diary's period.
				tbo = new TrackingDiaryBO(TrackingDiaryBO.listForCar(current_car).Find(p => p.Period.DateStart >= Diary.Values.Period.DateStart && p.Period.DateEnd <= Diary.Values.Period.DateEnd));
				// Entries must be generated here, because the daily loop reads them from
				// EntryDictionary.
				tbo.generateEntries(tc, Diary.Values.Owner, false, null, null);
			
				// Computes a TRACKValue for each value-type field; a field whose computation
				// throws keeps its old value and the export goes on.
				foreach(TrackingConfigFieldVO f in tc.getFieldsByType(TrackingConfigFieldVO.TrackingFieldTypeEnum.TT_Value))
				{
					try
					{
						f.TRACKValue = TrackingDiaryBO.getTRACKValue(f.Key, tbo, tc, tbo.Values.Period, cad, null);
					}
					catch(Exception)
					{
					}
				}
			}

			DateTime iterator = Diary.Values.Period.DateStart;
			// The end date is inclusive, so a period from the 1st to the 3rd writes three rows.
			while(iterator <= Diary.Values.Period.DateEnd)
			{
				CommonXlsServices.CellSetValue(cells, row_i, 1, iterator, true, CommonXlsServices.ExcelDataFormat.Unknown);

				if(tbo != null)
				{
					if(tbo.Values.EntryDictionary.Where(p => p.Value.Date == iterator).Any())
					{
						// If several tracking entries share the date, only the first one fills the
						// row; dates must match exactly, including any time part.
						TrackingEntryVO tev = tbo.Values.EntryDictionary.Where(p => p.Value.Date == iterator).First().Value;
						if(tev != null)
						{
							// A missing key writes an empty string rather than leaving the cell
							// untouched.
							CommonXlsServices.CellSetValue(cells, row_i, 2, tev.ValueDictionary.ContainsKey("TF_WHFROM") ? tev.ValueDictionary["TF_WHFROM"].Value : "", true, CommonXlsServices.ExcelDataFormat.Unknown);
							CommonXlsServices.CellSetValue(cells, row_i, 3, tev.ValueDictionary.ContainsKey("TF_WHTO") ? tev.ValueDictionary["TF_WHTO"].Value : "", true, CommonXlsServices.ExcelDataFormat.Unknown);
							CommonXlsServices.CellSetValue(cells, row_i, 4, tev.ValueDictionary.ContainsKey("TF_ROUTE") ? tev.ValueDictionary["TF_ROUTE"].Value : "", true, CommonXlsServices.ExcelDataFormat.Unknown);
							Int32 val = 0;
							TrackingValueVO tvv = null;
							// Column 5 is written only when the key exists and its value parses as
							// a whole number, so "12.5" leaves the cell blank.
							if(tev.ValueDictionary.TryGetValue("TF_BUSINESSKM", out tvv) && Int32.TryParse(tvv.Value, out val))
							{
								CommonXlsServices.CellSetValue(cells, row_i, 5, val, false, CommonXlsServices.ExcelDataFormat.Unknown);
							}

							bool flag = false;
							if(tev.ValueDictionary.ContainsKey("Pernotto"))
							{
								// The flag stays false when the value is missing or does not parse
								// as a boolean; "true" and "True" both give an X.
								Boolean.TryParse(tev.ValueDictionary["Pernotto"].Value, out flag);
							}
							CommonXlsServices.CellSetValue(cells, row_i, 6, flag ? "X" : "", true, CommonXlsServices.ExcelDataFormat.Unknown);

							// The reset stops the column 6 result from leaking into column 7.
							flag = false;
							if(tev.ValueDictionary.ContainsKey("Trasferta"))
							{
								Boolean.TryParse(tev.ValueDictionary["Trasferta"].Value, out flag);
							}
							CommonXlsServices.CellSetValue(cells, row_i, 7, flag ? "X" : "", true, CommonXlsServices.ExcelDataFormat.Unknown);
						}
					}
				}
				
				//counting no.
				int count = 0;
				double sum = 0.0;
				
				// Each type key fills a count column and a sum column, and zeros stay blank; two
				// entries of 20 and 35 write 2 in column 8 and 55 in column 9.
				count = GetEntriesForTypeAndDate(valid_entries, "EXP_Vitto e allogio", iterator).Count();
				if(count > 0) { CommonXlsServices.CellSetValue(cells, row_i, 8, count, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				sum = GetEntriesForTypeAndDate(valid_entries, "EXP_Vitto e allogio", iterator).Sum(q => q.Amount);
				if(sum > 0) { CommonXlsServices.CellSetValue(cells, row_i, 9, sum, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				
				count = GetEntriesForTypeAndDate(valid_entries, "EXP_Vitto_Host", iterator).Count();
				if(count > 0) { CommonXlsServices.CellSetValue(cells, row_i, 10, count, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				sum = GetEntriesForTypeAndDate(valid_entries, "EXP_Vitto_Host", iterator).Sum(q => q.Amount);
				if(sum > 0) { CommonXlsServices.CellSetValue(cells, row_i, 11, sum, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				
				count = GetEntriesForTypeAndDate(valid_entries, @"EXP_Transporti", iterator).Count();
				if(count > 0) { CommonXlsServices.CellSetValue(cells, row_i, 12, count, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				sum = GetEntriesForTypeAndDate(valid_entries, @"EXP_Transporti", iterator).Sum(q => q.Amount);
				if(sum > 0) { CommonXlsServices.CellSetValue(cells, row_i, 13, sum, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				
				count = GetEntriesForTypeAndDate(valid_entries, @"EXP_Varios1", iterator).Count();
				if(count > 0) { CommonXlsServices.CellSetValue(cells, row_i, 14, count, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				sum = GetEntriesForTypeAndDate(valid_entries, @"EXP_Varios1", iterator).Sum(q => q.Amount);
				if(sum > 0) { CommonXlsServices.CellSetValue(cells, row_i, 15, sum, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				
				//no count
				sum = GetEntriesForTypeAndDate(valid_entries, @"EXP_GAS", iterator).Sum(q => q.Amount);
				// Gas writes only a sum, to column 16, with no count column.
				if(sum > 0) { CommonXlsServices.CellSetValue(cells, row_i, 16, sum, false, CommonXlsServices.ExcelDataFormat.Unknown); }
				
				//Fixed value
				CommonXlsServices.CellSetValue(cells, row_i, 18, 1.0, false, CommonXlsServices.ExcelDataFormat.Unknown);
				
				// Moves to the next row in step with the next day, keeping one row per date.
				row_i++;
				iterator = iterator.AddDays(1);
			}
        }
		
		/// <summary>
		/// Collects placeholder values for the header; Add throws if a key is already in the
		/// dictionary, so the dictionary must start without these keys.
		/// </summary>
		private void BuildDictionaryForReplacements(Dictionary<string, object> pDictItems)
		{
			UserBO ubo = new UserBO(Diary.Values.Owner);
			ubo.ensureLoaded();

			PersonBO po = new PersonBO(this.Diary.Values.Owner.Person);
			po.ensureLoaded(false,false,false);
			
			// Writes the owner's name as last name, then first name.
			pDictItems.Add(@"[OWNER_USERNAME]", po.Values.LastName + @" " + po.Values.FirstName);
			pDictItems.Add(@"[PERIOD_START]", this.Diary.Values.Period.DateStart.Date);
			// Uses today's local date, so the same diary exported on another day gets a different
			// value.
			pDictItems.Add(@"[DATE_OF_EXPORT]", DateTime.Now.Date);
			pDictItems.Add(@"[OWNER_PERSONTYPE]", this.Diary.Values.Owner.Person.Type.DisplayName);
		}

        protected override void ExcelExportFillHeader(IRange cells)
        {
			Dictionary<string, object> dict = new Dictionary<string, object>();
			BuildDictionaryForReplacements(dict);
			// Replaces the placeholders across the whole worksheet of the given range, not only
			// within the range itself.
			CommonXlsServices.ReplacePlaceholders(cells.Worksheet, dict);
		}

        /// <summary>
        /// Left empty so that no tracking diary sheet is added.
        /// </summary>
        protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
        {
        }
    }
}
