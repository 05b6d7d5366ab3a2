/*
 * Fills an expense-diary Excel template from a loaded diary. The header gets the owner's name and
 * the period's month and year. The entries sheet gets one row per target of each refreshment or
 * representation entry. The balancing sheet gets one total per expense type. The base
 * ExpenseDiaryExporter calls the protected overrides; ExcelExportFillEDEntries sorts the diary's
 * entries in place before writing, and ExportSingleRow inserts a row after each one it writes.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Syncfusion.XlsIO;
using System.Globalization;
using System.Linq;
using static welvolor.dalnetix.Exporter.CommonXlsServices;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Template variant that lists refreshment and representation costs per person or institution
    /// and writes no secondary-currency sums.
    /// </summary>
    internal class ExpenseDiaryExporter_Normedor : ExpenseDiaryExporter
    {
        public ExpenseDiaryExporter_Normedor(
            DiaryBO diary,
            SystemInfoBO info,
            string templatePath,
            CurrencyVO pri,
            CurrencyVO sec,
            ExpenseDiaryModuleSetting pMS,
            global::dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting pTDMS,
            string pOutputFile,
            welvolor.dalnetix.Core.Values.PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName) { }

        /// <summary>
        /// Left empty on purpose, so the template's secondary-currency cells stay as they are.
        /// </summary>
        protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
        {
        }

        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            var filterByPrefix = MS.ExpenseDiaryExporterFilterByPrefix;

            int i = 0;
            var ws = wb.Worksheets;
            // The template must have at least two worksheets: the first is taken as the balancing
            // sheet, the second as the entries sheet.
            var wsDauBalancing = ws[i++];
            var wsEntries = ws[i++];

            IRange row = null;
            // Entry rows start at template row 7; the total formula below is built from the same
            // value.
            var rowFrom = 7;

            // Refund type (tuzber, nocleh, ...) sorting
            Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer() as System.Collections.Generic.IComparer<EntryVO>);

            var execTarItemI = 0;
            foreach (var entry in Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_REFRESHMENT" || x.Type.TypeKey == "EXP_REPRE"))
            {
                foreach (var target in entry.Targets)
                {
                    // Every target of an entry gets its own row, so an entry with three targets
                    // fills three consecutive rows.
                    row = wsEntries[rowFrom++, 1].EntireRow; //range od Excel radku
                    ExportSingleRow(target, row, entry, execTarItemI);
                }
            }

            // Each written row inserts a blank row beneath it, which pushes the template's total
            // down. The total is therefore looked up one row past rowFrom. With two targets, rows
            // 7 and 8 are written, rowFrom becomes 9, E10 is read, and its formula becomes
            // =SUM(E7:E9).
            var totalCell = wsEntries.Range[$"{"E"}{rowFrom + 1}"];
            if (totalCell.Formula != null && totalCell.Formula.StartsWith("=SUM"))
                totalCell.Formula = $"=SUM(E7:E{rowFrom})";

            /////////////tymhle se data tisknou do dalsi sheetStart
            var rowFromBalancing = 8;
            // The twelve lines fill balancing rows 8 to 19 in this fixed type order, which must
            // match the template's row labels. A type with no entries sums to 0.
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_PHMCS").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_POST").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_PARKINGDPH").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_OFFICE").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_REFRESHMENT").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_REPRE").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_ACCOMMODATION").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_CAR").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_CARWASHCASH").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_TRAVEL").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_OTHERS").Sum(x => x.Amount));
            CellSetValue(wsDauBalancing[rowFromBalancing++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey == "EXP_CONFERENCE").Sum(x => x.Amount));
            // Enabled so that the rewritten SUM formula is evaluated on the entries sheet.
            wsEntries.EnableSheetCalculations();
        }

        protected virtual void ExportSingleRow(EntryTargetVO target,
            IRange row, EntryVO entry, int newRowIndex)
        {
            var refr = row;
            row.CellStyle.Font.Color = ExcelKnownColors.Black;
            PersonBO? person = null;

            InstitutionBO? institution = null;
            // A target refers either to a person or to an institution; the person is loaded
            // together with the workplace so its address can be printed.
            var tp = target?.ReferencedObject as PersonVO;
            if (tp != null)
            {
                person = new PersonBO(tp);
                person.findWithWorkplace(true);
            }
            else
            {
                var ti = target?.ReferencedObject as InstitutionVO;
                if (ti != null)
                {
                    institution = new InstitutionBO(ti);
                    institution.ensureLoaded();
                }
            }

            CellSetValue(refr, 1, 1, entry.Date, true);
            CellSetValue(refr, 1, 2, (person?.Values?.IdNo2 ?? institution?.Values?.IdNo2));
            // The name and the address are joined with ", ". If the target is neither a person nor
            // an institution, only ", " is written.
            CellSetValue(refr, 1, 3, (person?.Values?.PrintName ?? institution?.Values?.PrintName) + ", " + (person?.Workplace.Values.Address?.PrintName ?? institution?.Values?.Address?.PrintName));
            CellSetValue(refr, 1, 4, entry.Type.DisplayName);
            // Each target row shows its equal share of the entry amount; 300 split over 3 targets
            // gives 100.
            CellSetValue(refr, 1, 5, (entry.Amount / (entry.Targets?.Count)) ?? 1);
            CellSetValue(refr, 1, 6, entry.No);

            // The description is split at its first colon: "Lunch:123" puts "123" in cell 7 and
            // "Lunch" in cell 8. Without a colon, or with the colon as the last character, cell 7
            // is empty and cell 8 holds the whole description.
            var descriptionAndPhone = entry.Description.Contains(":") && ((entry.Description.IndexOf(":") + 1)) < entry.Description.Length ? entry.Description.Substring(entry.Description.IndexOf(":") + 1) : "";
            var descriptrion = entry.Description.Contains(":") && ((entry.Description.IndexOf(":") + 1)) < entry.Description.Length ? entry.Description.Substring(0, entry.Description.IndexOf(":")) : entry.Description;
            CellSetValue(refr, 1, 7, descriptionAndPhone);
            CellSetValue(refr, 1, 8, descriptrion);

            newRowIndex = row.Row + 1;
            row = row.Worksheet[newRowIndex, 1].EntireRow;
            // Inserting a formatted row below the one just written keeps the template's total and
            // footer rows below the entries.
            row.Worksheet.InsertRow(newRowIndex, 1, ExcelInsertOptions.FormatDefault);
        }

        /// <summary>
        /// Loads the diary owner's user, person and, when set, cost-center records before the
        /// header cells are written.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells)
        {
            var userSource = new UserBO(Diary.Values.Owner);
            userSource.find();

            var personSource = new PersonBO(Diary.Values.Owner.Person);
            personSource.ensureLoaded(false, false, false);

            if (Diary.Values.Owner.CostCenter != null)
            {
                var ccSource = new CostCenterBO(Diary.Values.Owner.CostCenter);
                ccSource.ensureLoaded();
            }
            CellSetValue(cells, 4, 1, Diary.Values.Owner.DisplayName, false);
            CellSetValue(cells, 24, 2, Diary.Values.Owner.Person.LastName, false);
            // The month name is formatted in Czech and then title-cased with the current culture,
            // so "leden" becomes "Leden"; the year uses the same period start.
            CellSetValue(cells, 4, 3, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Diary.Values.Period.DateStart.ToString("MMMM", new CultureInfo("cs-CZ"))), false);
            CellSetValue(cells, 4, 4, Diary.Values.Period.DateStart.ToString("yyyy", new CultureInfo("cs-CZ")), false);
        }
    }
}
