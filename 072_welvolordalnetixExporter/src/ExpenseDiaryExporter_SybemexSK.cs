/*
 * Fills a multi-sheet Excel expense template by overriding steps of the base ExpenseDiaryExporter.
 * The header step writes owner and period data, plus, in row 33, one account per expense type key.
 * Those keys are in the same order as the type columns D to M used for entries. The entries step
 * writes each counted expense to the first sheet and meal expenses to the second. When the
 * template's pre-built rows run out, it inserts rows with formulas on the report and mirror
 * sheets. The end sheet receives the grand total. The tracking-diary export step is overridden to
 * add nothing.
 */
namespace welvolor.dalnetix.Exporter
{
    using TelsaVio.Core.Objects;
    using TelsaVio.Core.Objects.Finance.ExpenseDiary;
    using TelsaVio.Core.Values;
    using TelsaVio.Core.Values.Finance;
    using TelsaVio.Core.Values.Finance.ExpenseDiary;
    using welvolor.dalnetix.Core.Values;
    using Syncfusion.XlsIO;
    using System;
    using System.Linq;
    using global::dalnetix.Core.Values.Tracking;

    public class ExpenseDiaryExporter_SybemexSK : ExpenseDiaryExporter
    {
        public ExpenseDiaryExporter_SybemexSK(DiaryBO diary, SystemInfoBO info, string templatePath, 
            CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS,
            string pOutputFile, PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {

        }



        protected override void ExcelExportFillHeader(IRange cells)
        {
            
            // The person is loaded only when missing, because the G3, G4 and K3 cells read owner
            // person and details fields.
            if (Diary.Values.Owner.Person == null)
            {
                UserBO bo = new UserBO(Diary.Values.Owner);
                bo.ensureLoaded(true, true);
                bo.EnsurePersonLoaded();
            }

            cells["D3"].Text = Diary.Values.Period.Title;
            cells["D4"].Text = DateTime.Today.ToString("dd.MM.yyyy");

            cells["G3"].Text = Diary.Values.Owner.Person.PrintName;
            cells["G4"].Text = Diary.Values.Owner.Details.PersonalNo;

            cells["K3"].Text = Diary.Values.Owner.Person.OrgUnits_DisplayName;
            cells["K4"].Text = Diary.Values.Owner.CostCenter.No;

            // Key order D33 to M33 matches getTypeOffset 0 to 9. Each account therefore sits above
            // the column (4 + offset) where entries of that type put their amounts.
            cells["D33"].Text = GetSapAccountForExpenseTypeKey("EXP_FLIGHTS");
            cells["E33"].Text = GetSapAccountForExpenseTypeKey("EXP_GROUNDTRANS");
            cells["F33"].Text = GetSapAccountForExpenseTypeKey("EXP_TRAINING");
            cells["G33"].Text = GetSapAccountForExpenseTypeKey("EXP_HOTEL");
            cells["H33"].Text = GetSapAccountForExpenseTypeKey("EXP_PHONE");
            cells["I33"].Text = GetSapAccountForExpenseTypeKey("EXP_INTERNET");
            cells["J33"].Text = GetSapAccountForExpenseTypeKey("EXP_OFFICESUPL");
            cells["K33"].Text = GetSapAccountForExpenseTypeKey("EXP_MEALEMPL");
            cells["L33"].Text = GetSapAccountForExpenseTypeKey("EXP_MEALNONEMPL");
            cells["M33"].Text = GetSapAccountForExpenseTypeKey("EXP_OTHER");

        }


        /// <summary>
        /// Sheets are taken by index 0 to 4, so the template must have at least five worksheets in
        /// this order.
        /// </summary>
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            IWorksheet reportSheet = wb.Worksheets[0];
            IWorksheet topSheet = wb.Worksheets[1];
            IWorksheet endSheet = wb.Worksheets[2];
            IWorksheet lineSheet = wb.Worksheets[3];
            IWorksheet mealSheet = wb.Worksheets[4];

            IRange reportCell = reportSheet.Range;
            IRange topCell = topSheet.Range;
            IRange endCell = endSheet.Range;
            IRange lineCell = lineSheet.Range;
            IRange mealCell = mealSheet.Range;


            // Entry rows start at 7 and meal rows at 9. The checks below treat rows 7 to 30 and 9
            // to 17 as ready-made in the template.
            int currentInsertRow = 7;
            int currentMealInsertRow = 9;
            double total = 0;

            foreach (EntryVO ed in Diary.Expenses)
            {
                // Skipped entries do not advance either row counter or add to the total.
                if (ed.Status == EntryVO.EntryStatus.Deleted || ed.Status == EntryVO.EntryStatus.Rejected)
                    continue;

                // From the 25th counted expense on (row 31), rows are inserted instead of reusing
                // template rows. Row totals, currency and rate cells are built here, since only
                // template rows already have them.
                if (currentInsertRow >= 31)
                {

                    reportSheet.InsertRow(currentInsertRow, 1);
                    // N sums the ten type columns D to M; Q is N times the rate of 1 written into
                    // P, so Q equals N.
                    reportCell[currentInsertRow, 14].Formula = string.Format("=SUM(D{0}:M{0})", currentInsertRow);
                    CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 15, "EUR", false);
                    CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 16, Convert.ToDecimal(1), false);
                    reportCell[currentInsertRow, 17].Formula = string.Format("=N{0}*P{0}", currentInsertRow);

                    lineSheet.InsertRow(currentInsertRow, 1);
                    // The fourth sheet gets a matching new row whose columns A to S point at the
                    // same row on the sheet named 'INPUT SHEET'.
                    lineCell[currentInsertRow, 1].Formula = string.Format("='INPUT SHEET'!A{0}", currentInsertRow);
                    lineCell[currentInsertRow, 2].Formula = string.Format("='INPUT SHEET'!B{0}", currentInsertRow);
                    lineCell[currentInsertRow, 3].Formula = string.Format("='INPUT SHEET'!C{0}", currentInsertRow);
                    lineCell[currentInsertRow, 4].Formula = string.Format("='INPUT SHEET'!D{0}", currentInsertRow);
                    lineCell[currentInsertRow, 5].Formula = string.Format("='INPUT SHEET'!E{0}", currentInsertRow);
                    lineCell[currentInsertRow, 6].Formula = string.Format("='INPUT SHEET'!F{0}", currentInsertRow);
                    lineCell[currentInsertRow, 7].Formula = string.Format("='INPUT SHEET'!G{0}", currentInsertRow);
                    lineCell[currentInsertRow, 8].Formula = string.Format("='INPUT SHEET'!H{0}", currentInsertRow);
                    lineCell[currentInsertRow, 9].Formula = string.Format("='INPUT SHEET'!I{0}", currentInsertRow);
                    lineCell[currentInsertRow, 10].Formula = string.Format("='INPUT SHEET'!J{0}", currentInsertRow);
                    lineCell[currentInsertRow, 11].Formula = string.Format("='INPUT SHEET'!K{0}", currentInsertRow);
                    lineCell[currentInsertRow, 12].Formula = string.Format("='INPUT SHEET'!L{0}", currentInsertRow);
                    lineCell[currentInsertRow, 13].Formula = string.Format("='INPUT SHEET'!M{0}", currentInsertRow);
                    lineCell[currentInsertRow, 14].Formula = string.Format("='INPUT SHEET'!N{0}", currentInsertRow);
                    lineCell[currentInsertRow, 15].Formula = string.Format("='INPUT SHEET'!O{0}", currentInsertRow);
                    lineCell[currentInsertRow, 16].Formula = string.Format("='INPUT SHEET'!P{0}", currentInsertRow);
                    lineCell[currentInsertRow, 17].Formula = string.Format("='INPUT SHEET'!Q{0}", currentInsertRow);
                    lineCell[currentInsertRow, 18].Formula = string.Format("='INPUT SHEET'!R{0}", currentInsertRow);
                    lineCell[currentInsertRow, 19].Formula = string.Format("='INPUT SHEET'!S{0}", currentInsertRow);



                }                

                // The raw Amount is summed, not net plus VAT, and goes into the end sheet after
                // the loop.
                total += ed.Amount;

                CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 1, ed.No, false);
                CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 2, ed.Date.ToString("dd.MM.yyyy"), false);
                CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 3, ed.Supplier, false);

                // The amount goes to column 4 plus offset. For example, EXP_HOTEL gives offset 3,
                // so the amount lands in column 7 (G).
                int offset = getTypeOffset(ed.Type.TypeKey);
                CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 4 + offset, Convert.ToDecimal(ed.Amount), false);
                CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 18, ed.Description, false);
                // Column 19 repeats the amount only for entries flagged PaidVisa.
                if (ed.PaidVisa)
                    CommonXlsServices.CellSetValue(reportCell, currentInsertRow, 19, Convert.ToDecimal(ed.Amount), false);


                if (ed.Type.TypeKey == "EXP_MEALEMPL" || ed.Type.TypeKey == "EXP_MEALNONEMPL")
                {
                    // Meal rows 9 to 17 are template rows, so the tenth meal (row 18) is the first
                    // to insert rows on the second sheet and on the meal sheet.
                    if (currentMealInsertRow > 17)
                    {
                        topSheet.InsertRow(currentMealInsertRow, 1);

                        mealSheet.InsertRow(currentMealInsertRow, 1);
                        // These formulas use the same leading '=' as those on the line sheet.
                        mealCell[currentMealInsertRow, 1].Formula = string.Format("='INPUT SHEET Meals'!A{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 2].Formula = string.Format("='INPUT SHEET Meals'!B{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 3].Formula = string.Format("='INPUT SHEET Meals'!C{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 4].Formula = string.Format("='INPUT SHEET Meals'!D{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 5].Formula = string.Format("='INPUT SHEET Meals'!E{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 6].Formula = string.Format("='INPUT SHEET Meals'!F{0}", currentMealInsertRow);
                        mealCell[currentMealInsertRow, 7].Formula = string.Format("='INPUT SHEET Meals'!G{0}", currentMealInsertRow);
                    }

                    // Column 1 gets a running number: row 9 gives 1 and row 10 gives 2.
                    CommonXlsServices.CellSetValue(topCell, currentMealInsertRow, 1, currentMealInsertRow - 8, false);
                    CommonXlsServices.CellSetValue(topCell, currentMealInsertRow, 2, ed.Date.ToString("dd.MM.yyyy"), false);
                    CommonXlsServices.CellSetValue(topCell, currentMealInsertRow, 3, ed.Amount, false);

                    // Display names of all targets are joined with ", "; no targets gives an empty
                    // string.
                    CommonXlsServices.CellSetValue(topCell, currentMealInsertRow, 7, string.Join(", ", ed.Targets.Select(x => x.DisplayName)), false);
                    currentMealInsertRow++;
                }

                currentInsertRow++;
            }

            // The grand total goes to row 11, column 4 of the third sheet.
            CommonXlsServices.CellSetValue(endCell, 11, 4, total, false);


        }
        /// <summary>
        /// Maps an expense type key to its column offset from D. Two ground-transport keys share
        /// offset 1.
        /// </summary>
        private int getTypeOffset(string p)
        {
            switch (p)
            {
                case "EXP_FLIGHTS":
                    return 0;
                case "EXP_GROUNDTRANS_OTH":
                case "EXP_GROUNDTRANS":
                    return 1;
                case "EXP_TRAINING":
                    return 2;
                case "EXP_HOTEL":
                    return 3;
                case "EXP_PHONE":
                    return 4;
                case "EXP_INTERNET":
                    return 5;
                case "EXP_OFFICESUPL":
                    return 6;
                case "EXP_MEALEMPL":
                    return 7;
                case "EXP_MEALNONEMPL":
                    return 8;
                case "EXP_OTHER":
                    return 9;
                // Unknown keys fall back to 0, so their amounts land in column D alongside
                // EXP_FLIGHTS.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Empty override: no tracking-diary sheets are added to this workbook.
        /// </summary>
        protected override void ExcelExportAddTrackingDiaryExport(IWorksheets sheets)
        {
        }
    }
}
