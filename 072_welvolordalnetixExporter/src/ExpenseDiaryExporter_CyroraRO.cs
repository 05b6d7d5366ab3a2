/*
 * Builds an Excel expense report from a diary by overriding steps of the base
 * ExpenseDiaryExporter, which supplies the Diary, SystemInfo and the calls into these overrides.
 * The header step writes the period, owner, cost center and income/expense balance into fixed
 * cells. The entries step writes one row per counted entry on the first sheet, then per-type
 * totals, a grand total and the owner's manager below them. Secondary-currency sums are suppressed
 * entirely.
 */
namespace welvolor.dalnetix.Exporter
{
    using System.Linq;
    using System.Collections.Generic;
    
    using TelsaVio.Core.Objects;
    using TelsaVio.Core.Values;
    using TelsaVio.Core.Values.Finance;
    using TelsaVio.Core.Values.Finance.ExpenseDiary;
    using TelsaVio.Core.Objects.Finance;
    using TelsaVio.Core.Objects.Finance.ExpenseDiary;
    using global::dalnetix.Core.Values.Tracking;
    using welvolor.dalnetix.Core.Values;
    using Syncfusion.XlsIO;

    class ExpenseDiaryExporter_CyroraRO : ExpenseDiaryExporter
    {
        public ExpenseDiaryExporter_CyroraRO(TelsaVio.Core.Objects.Finance.ExpenseDiary.DiaryBO diary, 
            TelsaVio.Core.Objects.SystemInfoBO info, string templatePath, 
            CurrencyVO pri, CurrencyVO sec, ExpenseDiaryModuleSetting pMS, TrackingDiaryModuleSetting pTDMS,
            string pOutputFile, PrintTemplateVO templateName)
            : base(diary, info, templatePath,pri,sec, pMS,pTDMS,pOutputFile,templateName)
        { 
        }

        /// <summary>
        /// Empty override: nothing is written into the secondary-currency sum cells.
        /// </summary>
        protected override void ExcelExportSetSumsInSecondaryCurrency(IRange cells)
        {
            //do Nothing!
        }

        


        /// <summary>
        /// Writes rows from row 13 down. Each row's values are also accumulated per entry type, so
        /// the total section always matches the listed rows.
        /// </summary>
        protected override void ExcelExportFillEDEntries(IWorkbook wb)
        {
            IWorksheet worksheet = wb.Worksheets[0];
            int row = 13;
            IRange range;

            Dictionary<EntryTypeVO, EntryVO> totalByCategory = new Dictionary<EntryTypeVO,EntryVO>();
            
            // Sorts the diary's own list in place, so the entry order stays changed for any later
            // step that reads DiaryEntries.
            Diary.DiaryEntries.Sort(new EntryVO.EntryTypeNoSortComparer());

            foreach (EntryVO expense in Diary.DiaryEntries)
            {
                if (SystemInfo.Values.ED_ExpInc_ExcludeFromBalanceList.Contains(expense.Type.TypeKey) == false)
                {
                    // Each new type gets a fresh EntryVO holding only the two sums. The entry
                    // itself is not stored, so adding to the total never changes the listed entry.
                    if (totalByCategory.ContainsKey(expense.Type))
                    {
                        totalByCategory[expense.Type].AmountNet += expense.AmountNet;
                        totalByCategory[expense.Type].AmountVAT += expense.AmountVAT;
                    }
                    else
                    {
                        totalByCategory.Add(expense.Type, new EntryVO()
                        {
                            AmountNet = expense.AmountNet,
                            AmountVAT = expense.AmountVAT
                        });
                    }


                    range = worksheet[row++, 1].EntireRow;
                    range.CellStyle.Font.Color = ExcelKnownColors.Black;

                    CommonXlsServices.CellSetValue(range, 1, 1, expense.Type.TypeName);
                    CommonXlsServices.CellSetValue(range, 1, 2, expense.Description);
                    CommonXlsServices.CellSetValue(range, 1, 3, expense.InvoiceNo);
                    CommonXlsServices.CellSetValue(range, 1, 4, expense.Date);
                    CommonXlsServices.CellSetValue(range, 1, 5, expense.PaymentType != null ? expense.PaymentType.TypeName : "");

                    CommonXlsServices.CellSetValue(range, 1, 6, expense.Supplier);
                    CommonXlsServices.CellSetValue(range, 1, 7, expense.SupplierNo);
                    CommonXlsServices.CellSetValue(range, 1, 8, expense.AmountNet);
                    CommonXlsServices.CellSetValue(range, 1, 9, expense.AmountVAT);

                    // Inserting a blank row after every written entry pushes the template's lower
                    // rows down. Two entries fill rows 13 and 14, and the inserted rows keep the
                    // template's footer below them.
                    range.Worksheet.InsertRow(row, 1);
                }
            }

            // Leaves a two-row gap after the last entry before the per-type totals.
            row++; row++;
            int totalCategoryIndex = 0;
            foreach (KeyValuePair<EntryTypeVO, EntryVO> p in totalByCategory)
            {
                totalCategoryIndex++;

                range = worksheet[row++, 1].EntireRow;
                CommonXlsServices.CellSetValue(range, 1, 6, "Total Decont " + p.Key.TypeName);
                CommonXlsServices.CellSetValue(range, 1, 8, p.Value.AmountNet);
                CommonXlsServices.CellSetValue(range, 1, 9, p.Value.AmountVAT);

                // A row is inserted between totals but not after the last one, so the grand total
                // goes straight into the next existing template row.
                if (totalCategoryIndex < totalByCategory.Count)
                    range.Worksheet.InsertRow(row, 1);
            }

            //total sum!
            range = worksheet[row++, 1].EntireRow;

            CommonXlsServices.CellSetValue(range, 1, 8, totalByCategory.Sum(p => p.Value.AmountNet));
            CommonXlsServices.CellSetValue(range, 1, 9, totalByCategory.Sum(p => p.Value.AmountVAT));


            //manager!
            range = worksheet[row + 6, 1].EntireRow;
            // Manager data is loaded before the line below reads Manager.Manager.PrintName. The
            // name goes six rows below the grand total.
            new PersonBO(Diary.Values.Owner.Person).loadManager();
            CommonXlsServices.CellSetValue(range, 1, 8, Diary.Values.Owner.Person.Manager != null ? Diary.Values.Owner.Person.Manager.Manager.PrintName : "");

        }

        /// <summary>
        /// The user, person and, if present, cost center objects are loaded first, because the
        /// cells below read their fields.
        /// </summary>
        protected override void ExcelExportFillHeader(IRange cells)
        {
            new UserBO(Diary.Values.Owner).find();
            new PersonBO(Diary.Values.Owner.Person).ensureLoaded();
            if (Diary.Values.Owner.CostCenter != null)
                new CostCenterBO(Diary.Values.Owner.CostCenter).ensureLoaded();

            CommonXlsServices.CellSetValue(cells, 6, 3, Diary.Values.Period.DateStart, false);
            CommonXlsServices.CellSetValue(cells, 6, 4, Diary.Values.Period.DateEnd, false);
            CommonXlsServices.CellSetValue(cells, 7, 3, Diary.Values.Owner.Person.PrintName, false);
            CommonXlsServices.CellSetValue(cells, 8, 3, Diary.Values.Owner.CostCenter != null ? Diary.Values.Owner.CostCenter.No : "", false);

            // Deleted and rejected entries are left out of both sums. Incomes use Amount; expenses
            // use AmountNet + AmountVAT.
            double icomes = Diary.Icomes.Where(p => p.Status != EntryVO.EntryStatus.Deleted && p.Status != EntryVO.EntryStatus.Rejected).Sum(p => p.Amount);
            CommonXlsServices.CellSetValue(cells, 9, 3, icomes.ToString(), false);

            double expenses = Diary.Expenses.Where(p => p.Status != EntryVO.EntryStatus.Deleted && p.Status != EntryVO.EntryStatus.Rejected).Sum(p => p.AmountNet + p.AmountVAT);
            CommonXlsServices.CellSetValue(cells, 10, 3, expenses.ToString(), false);

            // Balance as text: incomes 500 and expenses 320 give "180".
            CommonXlsServices.CellSetValue(cells, 11, 3, (icomes - expenses).ToString(), false);

        }

        
    }
}
