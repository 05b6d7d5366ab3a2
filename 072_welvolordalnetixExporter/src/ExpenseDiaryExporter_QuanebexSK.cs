/*
 * Fills the "slovensky" sheet of an Excel template with an expense report for one diary. The
 * constructor loads the owner's user, person and cost-centre data, then splits the live diary
 * entries into expense and income lists by type key. ExcelExportFillEDEntries finds the cells
 * holding placeholder text and stores them in Replacements. It then inserts one row per expense
 * under the expense row, finds again the placeholders that moved, and writes the header, one row
 * per expense and the footer sums, in that order. Every write is anchored on a placeholder's cell,
 * and a placeholder missing from the sheet is skipped without error.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using dalnetix.Core.Values.Tracking;
using Serilog;
using Syncfusion.XlsIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix;


namespace welvolor.dalnetix.Exporter
{
    /// <summary>
    /// Exporter variant that writes into a fixed template sheet by locating marker strings rather
    /// than fixed cell addresses.
    /// </summary>
    public class ExpenseDiaryExporter_QuanebexSK : ExpenseDiaryExporter
    {
        private static readonly ILogger log = Log.ForContext<ExpenseDiaryExporter_QuanebexSK>();

        /// <summary>
        /// Marker texts searched for in the template; each found cell becomes the anchor for
        /// writing the matching value.
        /// </summary>
        class Placeholders
        {
            public const string NameSurname            = "[name_surname]";
            public const string CostCenter             = "[cost_center]";
            public const string CurrentDate            = "[current_date]";

            public const string ExpenseNumber          = "[expense_number]";
            public const string ExpenseDescription     = "[expense_description]";
            public const string ExpenseAmount          = "[expense_amount]";
            public const string ExpenseAccount         = "[expense_account]";
            public const string ExpenseTotal           = "[expense_total]";

            public const string IncomeTotal            = "[income_total]";

            public const string Total                  = "[total]";

            public const string PeriodStartMonth       = "[expense_period_start_month]";
        }

        /// <summary>
        /// Builds a single-column SUM formula text starting at a range's cell and spanning a given
        /// number of rows.
        /// </summary>
        public class Sum
        {
            public const string SumFormula = "=SUM({0}{1}:{0}{2})";
            
            private IRange range;

            private int count;

            /// <summary>
            /// A null range throws ArgumentException; rows defaults to a one-cell sum.
            /// </summary>
            public Sum(IRange range, int rows = 1)
            {
                if (range == null) { throw new ArgumentException("range cannot be null"); }
                
                this.range = range;
                count = rows;
            }

            /// <summary>
            /// For a range at C5 with 3 rows: column 3 gives (char)(65+2) = 'C', so the text is
            /// "=SUM(C5:C7)". Only columns 1 to 26 map to a letter A to Z.
            /// </summary>
            public override string ToString()
            {
                char column = (char)(65 + range.Column - 1);
                int row = range.Row;

                return String.Format(Sum.SumFormula, column, row, row + count - 1);
            }
        }

        public ExpenseDiaryExporter_QuanebexSK(DiaryBO diary, SystemInfoBO info, string templatePath,
                                             CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS,
                                             TrackingDiaryModuleSetting pTDMS, string pOutputFile, 
                                             PrintTemplateVO templateName)
            : base(diary, info, templatePath, pri, sec, pMS, pTDMS, pOutputFile, templateName)
        {
            // Loads the owner and related data so DisplayName and CostCenter.No are available when
            // the header is written.
            new UserBO(Diary.Values.Owner).find();
            new PersonBO(Diary.Values.Owner.Person).ensureLoaded(false, false, false);

            if (Diary.Values.Owner.CostCenter != null)
            {
                new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded();
            }

            // The exclude keys must be distinct, because ToDictionary throws on a duplicate key.
            var excludeKeysRepository = MS.ExporterExcludeKeys.ToDictionary(key => key, key => key);

            // Keeps entries that are neither Deleted nor Modified and whose type key contains
            // "EXP_" anywhere, minus the excluded keys.
            ExpenseEntries = Diary.DiaryEntries
                                  .Where(entry => entry.Status != EntryVO.EntryStatus.Deleted && entry.Status != EntryVO.EntryStatus.Modified)
                                  .Where(entry => entry.Type.TypeKey.Contains("EXP_"))
                                  .Where(entry => !excludeKeysRepository.ContainsKey(entry.Type.TypeKey))
                                  .ToList();

            IncomeEntries = Diary.DiaryEntries
                                 .Where(entry => entry.Status != EntryVO.EntryStatus.Deleted && entry.Status != EntryVO.EntryStatus.Modified)
                                 .Where(entry => entry.Type.TypeKey.Contains("INC_"))
                                 .Where(entry => !excludeKeysRepository.ContainsKey(entry.Type.TypeKey))
                                 .ToList();

            // DefaultIfEmpty(0) makes the total 0 when there are no income entries.
            IncomeTotal  = IncomeEntries.Select(entry => entry.Amount).DefaultIfEmpty(0).Sum();
            // This sort runs after both lists were copied with ToList, so it does not reorder
            // ExpenseEntries or IncomeEntries.
            Diary.DiaryEntries.Sort((IComparer<EntryVO>)new EntryVO.EntryTypeNoSortComparer());
        }

        private List<EntryVO> ExpenseEntries { get; set; }
        private List<EntryVO> IncomeEntries  { get; set; }

        private double IncomeTotal { get; set; }

        /// <summary>
        /// The header values are written by WriteHeaders during ExcelExportFillEDEntries, so this
        /// base hook is left empty.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells) { }

        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            // Every later helper reads the sheet field set here; if the sheet is absent, nothing
            // is written.
            string worksheetname = "slovensky";
            if (!TryLoadWorksheet(wb, worksheetname))
            {
                log.Error("Could not find worksheet \"{0}\"", worksheetname);
                return;
            }

            this.Initialize();

            // Order matters: WriteExpenseEntries sets expenseEntriesWritten, which WriteFooter
            // uses for the SUM row count.
            this.WriteHeaders();
            this.WriteBody();
            this.WriteFooter();
        }

        /// <summary>
        /// Rows are inserted between two placeholder scans because the insertion shifts every
        /// placeholder below the expense row. The second scan refreshes their anchors.
        /// </summary>
        void Initialize()
        {
            InitializePlaceholders();
            InsertExpenseEntryRows();

            ReinitializePlaceholders();
        }


        void InsertExpenseEntryRows()
        {
            // With 3 expenses, rows are inserted at anchor row +1, +2 and +3, pushing the footer
            // placeholders down by 3.
            for (int count = 0; count < ExpenseEntries.Count; count++)
            {
                TryInsertRow(Placeholders.ExpenseNumber, count);
            }
        }


        void InitializePlaceholders()
        {
            Replacements.Clear();
            ReinitializePlaceholders();
        }

        private readonly String[] placeholders = {
            Placeholders.NameSurname,
            Placeholders.CostCenter,
            Placeholders.CurrentDate,

            Placeholders.ExpenseNumber,
            Placeholders.ExpenseDescription,
            Placeholders.ExpenseAmount,
            Placeholders.ExpenseAccount,
            Placeholders.ExpenseTotal,

            Placeholders.IncomeTotal,

            Placeholders.Total,

            Placeholders.PeriodStartMonth
        };

        readonly Dictionary<string, IRange> Replacements = new Dictionary<string, IRange>();

        /// <summary>
        /// A placeholder not found again keeps its earlier anchor in Replacements, because
        /// TryInitPlaceholder only overwrites on a hit.
        /// </summary>
        void ReinitializePlaceholders()
        {
            foreach (var p in this.placeholders) { TryInitPlaceholder(p); }
        }

        void WriteHeaders()
        {
            TryWriteCell(Placeholders.NameSurname, Diary.Values.Owner.DisplayName);
            // Writes only the text before the first underscore of the cost-centre number, e.g.
            // "1234_AB" gives "1234". It writes null when there is no cost centre.
            TryWriteCell(Placeholders.CostCenter,
                         Diary.Values.Owner.CostCenter?.No?.Split('_').FirstOrDefault());
            TryWriteCell(Placeholders.CurrentDate, DateTime.Now.Date);
            // The month name comes from the sk-SK culture, so it is written in Slovak regardless
            // of the machine's locale.
            TryWriteCell(Placeholders.PeriodStartMonth,
                         Diary.Values.Period.DateStart.ToString("MMMM", CultureInfo.CreateSpecificCulture("sk-SK")));
        }

        void WriteBody()
        {
            WriteExpenseEntries();
        }

        void WriteFooter()
        {
            if (Replacements.ContainsKey(Placeholders.ExpenseAmount))
            {
                // Sums the amount column from its anchor row over the rows written; with 0
                // expenses the range ends one row above where it starts.
                Sum formula = new Sum(Replacements[Placeholders.ExpenseAmount], expenseEntriesWritten);

                TryWriteFormula(Placeholders.ExpenseTotal, formula);
            }

            TryWriteCell(Placeholders.IncomeTotal, IncomeTotal);

            if (Replacements.ContainsKey(Placeholders.ExpenseTotal))
            {
                // Covers the expense-total cell and the one directly below it, e.g. C12 gives
                // "=SUM(C12:C13)".
                Sum formula = new Sum(Replacements[Placeholders.ExpenseTotal], 2);

                TryWriteFormula(Placeholders.Total, formula);
            }
        }


        /// <summary>
        /// Number of expense rows written, set by WriteExpenseEntries and read by WriteFooter.
        /// </summary>
        int expenseEntriesWritten;

        void WriteExpenseEntries()
        {
            // Clears the marker text from the anchor cells first, so a template row stays blank
            // even when there are no expenses.
            TryClearCell(Placeholders.ExpenseNumber);
            TryClearCell(Placeholders.ExpenseDescription);
            TryClearCell(Placeholders.ExpenseAmount);
            TryClearCell(Placeholders.ExpenseAccount);

            int count = 0;

            foreach (EntryVO expense in ExpenseEntries)
            {
                // Row numbers shown are 1-based, while the row offset from the anchor is 0-based.
                TryWriteCell(Placeholders.ExpenseNumber, count + 1, count);
                TryWriteCell(Placeholders.ExpenseDescription, expense.Description, count);
                TryWriteCell(Placeholders.ExpenseAmount, expense.Amount, count, CommonXlsServices.ExcelDataFormat.AsDouble);
                // Only the part before the first underscore is written; the cell stays empty when
                // the expense has no cost centre or number.
                TryWriteCell(Placeholders.ExpenseAccount, expense.CostCenter?.No?.Split('_').FirstOrDefault(), count);

                count++;
            }

            this.expenseEntriesWritten = count;
        }

        void TryInsertRow(string placeholder, int rowOffset)
        {
            if (!Replacements.ContainsKey(placeholder)) { return; }

            IRange prototype = Replacements[placeholder];
            if (prototype == null) { return; }

            // Inserts one blank row directly under the anchor row plus offset.
            sheet[prototype.Row + rowOffset, 1].EntireRow.Worksheet.InsertRow(prototype.Row + rowOffset + 1, 1);
        }

        IWorksheet sheet;

        bool TryLoadWorksheet(IWorkbook workbook, string sheetname)
        {
            if (String.IsNullOrEmpty(sheetname)) { return false; }
            sheet = workbook.Worksheets[sheetname];

            return sheet != null;
        }

        void TryInitPlaceholder(string placeholder)
        {
            if (String.IsNullOrEmpty(placeholder)) { return; }
            IRange cell = CommonXlsServices.FindCellByValue(sheet, placeholder);
            if (cell == null) { return; }

            // Adds the key if new, otherwise replaces the stored anchor with the newly found cell.
            if (!Replacements.ContainsKey(placeholder))
            {
                Replacements.Add(placeholder, null);
            }

            Replacements[placeholder] = cell;
        }

        /// <summary>
        /// Does nothing when the placeholder was never found. Otherwise it writes into the anchor's
        /// column at the anchor row plus rowOffset.
        /// </summary>
        void TryWriteCell(string placeholder, object value, int rowOffset = 0, CommonXlsServices.ExcelDataFormat format = CommonXlsServices.ExcelDataFormat.Unknown)
        {
            if (!Replacements.ContainsKey(placeholder)) { return; }

            IRange prototype = Replacements[placeholder];
            if (prototype == null) { return; }

            CommonXlsServices.CellSetValue(prototype, prototype.Row + rowOffset, prototype.Column, value, false, format);
        }

        void TryClearCell(string placeholder)
        {
            TryWriteCell(placeholder, null);
        }

        void TryWriteFormula(string placeholder, object formula, int rowOffset = 0)
        {
            if (!Replacements.ContainsKey(placeholder) || formula == null) { return; }

            IRange prototype = Replacements[placeholder];
            if (prototype == null) { return; }

            // The formula goes to the anchor's column at the anchor row plus rowOffset. ToString
            // supplies the text, which for a Sum is its SUM expression.
            IRange cell = prototype[prototype.Row + rowOffset, prototype.Column];
            if (cell == null) { return; }

            cell.Formula = formula.ToString();
        }
    }
}
