/*
 * Fills a Syncfusion Excel workbook with an expense diary's owner header, its refreshment and
 * representation detail rows, and per-category totals. Two worksheets are used by index: detail
 * rows and their sum formula go to the second, and category totals go to the first. The detail
 * rows are written in the order left by sorting the diary entries in place, so any later reader of
 * that list sees it sorted. After the rows are written, the sum formula is stretched to cover them
 * and the print sheet is recalculated.
 */
using welvolor.dalnetix.Core.Values;
using Syncfusion.XlsIO;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using System.Globalization;
using System.Linq;

namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Overrides the entry and header filling of the base exporter; the constructor forwards all
    /// arguments to it unchanged.
    /// </summary>
    internal class ExpenseDiaryExporter_NormedorSK : ExpenseDiaryExporter_Normedor
    {

        

    
        public ExpenseDiaryExporter_NormedorSK(DiaryBO diary, SystemInfoBO info, string templatePath, CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS, string pOutputFile, PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {

        }
        /// <summary>
        /// Writes one detail row per target of each refreshment or representation entry, then
        /// resizes the total formula and writes twelve category sums to fixed rows of the first
        /// sheet.
        /// </summary>
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            string LanguageKey = MS.ExpenseDiaryExporterFilterByPrefix;

            int PageCounter = 0;
            // Worksheet 0 receives the category totals; the prefix increment makes the next line
            // read worksheet 1.
            var wsConstant = wb.Worksheets[PageCounter];
            var wsForPrint = wb.Worksheets[PageCounter += 1];
            IRange cells = null;

            // Detail rows start at row 7 of the print sheet, matching the E7 start of the
            // rewritten sum formula.
            int constantCounter = 7;
            // Sorts the diary's own list, so the target rows follow the comparer's order.
            Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());

            #region Print Diary Entries
            int ExpenseEntryCounter = 0;

            foreach (EntryVO entryVO in Diary.DiaryEntries)
            {
                // Only these two type keys produce detail rows; every other entry type appears
                // only in the category totals below.
                if (entryVO.Type.TypeKey == "EXP_REFRESHMENT" || entryVO.Type.TypeKey == "EXP_REPRE")
                {
                    foreach (var target in entryVO.Targets)
                    {
                        //HARD-CODED POSITION INSERT - few cells down as refreshment & entertainment TARGETS should be unique
                        //NOT SORTED so they are SPONTANEOUS ADDED by each DiaryENTRY with set Type
                        cells = wsForPrint[constantCounter++, 1].EntireRow;

                        ExportSingleRow(target, cells, entryVO, ExpenseEntryCounter);
                    }
                }
            }

            // The sum cell sits one row below the next free row. With three targets, rows 7 to 9
            // are written, the counter ends at 10, and E11 receives =SUM(E7:E10).
            var sumCell = wsForPrint.Range[$"{"E"}{constantCounter + 1}"];
            // The formula is replaced only if the template already holds a SUM at that row; any
            // other content is left alone.
            if (sumCell.Formula != null && sumCell.Formula.StartsWith("=SUM"))
            {
                sumCell.Formula = $"=SUM(E7:E{constantCounter})";
            }

            #endregion

            #region Print N/A Header Values


            // Totals go to rows 8 through 19 in the fixed order below. A type with no entries sums
            // to 0.
            int constantHeaderCounter = 8;

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
            "EXP_PHMCS").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_POST").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_PARKINGDPH").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_OFFICE").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_COPY").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_REPRE").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_ACCOMMODATION").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_MEAL").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_OTHERS").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_CAR").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_CARWASH").Sum(x => x.Amount), true);

            CommonXlsServices.CellSetValue(wsConstant[constantHeaderCounter++, 1].EntireRow, 1, 3, Diary.DiaryEntries.Where(x => x.Type.TypeKey ==
                "EXP_CONFERENCE").Sum(x => x.Amount), true);

            // Recalculates the print sheet so the rewritten sum formula shows a current value.
            wsForPrint.EnableSheetCalculations();
            #endregion
        }


        /// <summary>
        /// Writes the owner's display name and last name and the period's month and year into the
        /// header range.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells)
        {
            // Loads the owner, the owner's person and, if set, the cost center before their fields
            // are read below.
            new UserBO(Diary.Values.Owner).find();
            new PersonBO(Diary.Values.Owner.Person).ensureLoaded();

            // The cost center is loaded only when the owner has one, so a missing cost center is
            // skipped.
            if (Diary.Values.Owner.CostCenter != null)
                new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded();
            CommonXlsServices.CellSetValue(cells, 4, 1, Diary.Values.Owner.DisplayName);
            CommonXlsServices.CellSetValue(cells, 24, 2, Diary.Values.Owner.Person.LastName);

            // Czech month names are lower-case, so title-casing turns, for example, "leden" into
            // "Leden".
            CommonXlsServices.CellSetValue(cells, 4, 3, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Diary.Values.Period.DateStart.ToString("MMMM", new CultureInfo("cs-CZ"))));
            
            // Only the start date of the period is used, so a period that crosses into a new year
            // shows the starting year.
            CommonXlsServices.CellSetValue(cells, 4, 4, Diary.Values.Period.DateStart.ToString("yyyy", new CultureInfo("cs-CZ")));
        }

    }
}
