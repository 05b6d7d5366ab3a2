/*
 * Writes an expense diary as semicolon-separated rows for a SAP import. It first loads the diary
 * and writes one header row. Each expense that is not skipped then produces either a single row
 * using the entry's own cost centre, or one row per cost centre in its list with the amounts split
 * between them. Every row carries the same date, company, currency, period, employee, tax code and
 * text columns. Text passes through CsvText so it cannot break the row layout.
 */
using TelsaVio.Core;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters
{
    // SAP CSV
    public class EDExporter_CSV_SAP_Torrolix_CZ : IDiaryExporter
    {
        /// <summary>
        /// Used by the header and by CsvText. Data rows write the same character as a literal ";".
        /// </summary>
        const char Separator = ';';

        /// <summary>
        /// Turns null into an empty string and replaces the separator, carriage returns and line
        /// feeds with spaces, so a description cannot add columns or start a new row.
        /// </summary>
        private static string CsvText(string value)
        {
            return (value ?? "").Replace(Separator, ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        public async Task Export(StreamWriter writer, DiaryBO diary, ExpenseDiaryModuleSetting ms, string exportedBy, CancellationToken ct)
        {
            // Ensures the diary is loaded before Expenses and Values are read below.
            diary.ensureLoaded(true);

            // Header
            await writer.WriteLineAsync(
                "Doc.Date" + Separator +
                "Company Code" + Separator +
                "Posting Date" + Separator +
                "Currency" + Separator +
                "Dalnetix Doc No" + Separator +
                "Period" + Separator +
                "Employee No" + Separator +
                "Amt.Including VAT" + Separator +
                "VAT Amount" + Separator +
                "Text" + Separator +
                "Expense GL" + Separator +
                "Exp Amount" + Separator +
                "Tax Code" + Separator +
                "Text" + Separator +
                "Cost Center" + Separator +
                "Product"
            ).ConfigureAwait(false);

            foreach (var entr in diary.Expenses)
            {
                // Skips entries in either processed status, entries whose SAP account is in the
                // module's expelled list, and money-transfer payments. None of these produce rows.
                if (entr.Status == EntryVO.EntryStatus.ProcesedInAX  || entr.Status == EntryVO.EntryStatus.AX_Processed || ms.ExpenseDiarySapExportExpelledSAPAccounts.Contains(entr.SapAccount) || entr.PaymentType.TypeKey == "PT_MONEY_TRANSFER")
                    continue;

                // With an empty cost centre list, the entry's single CostCenter supplies the last
                // two columns and the amounts are written unsplit.
                if (entr.CostCentersList.Count == 0)
                {
                    await writer.WriteAsync(entr.Date.ToString("dd.MM.yyyy") + ";").ConfigureAwait(false);
                    await writer.WriteAsync(ms.ExpenseDiarySapExportCompanyCode + ";").ConfigureAwait(false);
                    // Uses the diary's posting date unless it is unset (default DateTime), in
                    // which case the entry's date is repeated.
                    await writer.WriteAsync((diary.Values.PostingDate == default(DateTime) ? entr.Date.ToString("dd.MM.yyyy") : diary.Values.PostingDate.ToString("dd.MM.yyyy")) + ";").ConfigureAwait(false);
                    await writer.WriteAsync(diary.Values.Currency + ";").ConfigureAwait(false);
                    await writer.WriteAsync(entr.No.ToString() + ";").ConfigureAwait(false);
                    await writer.WriteAsync(diary.Values.Period.Title + ";").ConfigureAwait(false);
                    await writer.WriteAsync((diary.Values.Owner.Details != null ? diary.Values.Owner.Details.PersonalNo : "") + ";").ConfigureAwait(false);
                    // Amounts use the default ToString and any dot becomes a comma, so 12.5 is
                    // written as 12,5.
                    await writer.WriteAsync(entr.Amount.ToString().Replace('.', ',') + ";").ConfigureAwait(false);
                    await writer.WriteAsync(entr.AmountVAT.ToString().Replace('.', ',') + ";").ConfigureAwait(false);
                    await writer.WriteAsync(CsvText(entr.Description) + ";").ConfigureAwait(false);
                    await writer.WriteAsync(entr.SapAccount + ";").ConfigureAwait(false);
                    await writer.WriteAsync(entr.AmountNet.ToString().Replace('.', ',') + ";").ConfigureAwait(false);

                    // Looks up the tax code by the VAT value's string form. When no constant has
                    // that key, the module's default tax code is written instead.
                    if (ms.ExpenseDiarySapExportTaxConstants.Any(p => p.Key == entr.VAT.ToString()))
                        await writer.WriteAsync(ms.ExpenseDiarySapExportTaxConstants.First(p => p.Key == entr.VAT.ToString()).Value + ";").ConfigureAwait(false);
                    else
                        await writer.WriteAsync(ms.ExpenseDiarySapExportTaxDefaultConstant + ";").ConfigureAwait(false);
                    
                    // The description is written a second time to fill the second Text column in
                    // the header.
                    await writer.WriteAsync(CsvText(entr.Description) + ";").ConfigureAwait(false);
                    
                    // A cost centre whose group No is "LEK01" goes into the Product column and
                    // leaves Cost Center empty; any other goes into Cost Center and leaves Product
                    // empty. The final column has no trailing separator.
                    await writer.WriteAsync((entr.CostCenter.Group.No != "LEK01" ? entr.CostCenter.No : "") + ";").ConfigureAwait(false);
                    await writer.WriteAsync((entr.CostCenter.Group.No == "LEK01" ? entr.CostCenter.No : "")).ConfigureAwait(false);

                    await writer.WriteLineAsync().ConfigureAwait(false);
                }
                else
                { 
                    // Amounts are split evenly across cost centres. For example, 100 across 3
                    // gives 33,33 on the first rows and the rounding remainder goes to the last
                    // row (33,34), so the rows sum to the entry total.
                    var costCenterCount = entr.CostCentersList.Count;
                    var ccIndex = 0;
                    
                    foreach (var _cc in entr.CostCentersList)
                    {
                        var costcenter = _cc.CostCenter;
                        // Loads each cost centre before its Group and No are read further down.
                        new CostCenterBO(costcenter).ensureLoaded();
                        // Pre-increment makes the index 1-based, so isLastCc is true only for the
                        // final item. With a single cost centre that item is the last, and it
                        // takes the whole amount.
                        var isLastCc = ++ccIndex == costCenterCount;

                        await writer.WriteAsync(entr.Date.ToString("dd.MM.yyyy") + ";").ConfigureAwait(false);
                        await writer.WriteAsync(ms.ExpenseDiarySapExportCompanyCode + ";").ConfigureAwait(false);
                        await writer.WriteAsync((diary.Values.PostingDate == default(DateTime) ? entr.Date.ToString("dd.MM.yyyy") : diary.Values.PostingDate.ToString("dd.MM.yyyy")) + ";").ConfigureAwait(false);
                        await writer.WriteAsync(diary.Values.Currency + ";").ConfigureAwait(false);
                        await writer.WriteAsync(entr.No.ToString() + ";").ConfigureAwait(false);
                        await writer.WriteAsync(diary.Values.Period.Title + ";").ConfigureAwait(false);
                        await writer.WriteAsync((diary.Values.Owner.Details != null ? diary.Values.Owner.Details.PersonalNo : "") + ";").ConfigureAwait(false);

                        // Rows before the last get the amount divided by the count, rounded to two
                        // places; the last row gets the total minus those rows. For 2 across 3,
                        // each early row is 0,67 and the last is 2 - 1,34 = 0,66, so the last row
                        // can also be smaller. The format "0.##" drops trailing zeros, so 33,30
                        // prints as 33,3.
                        await writer.WriteAsync((isLastCc ? entr.Amount - Math.Round(entr.Amount / costCenterCount, 2) * (costCenterCount - 1) : Math.Round(entr.Amount / costCenterCount, 2)).ToString("0.##").Replace('.', ',') + ";").ConfigureAwait(false);                       
                        await writer.WriteAsync((isLastCc ? entr.AmountVAT - Math.Round(entr.AmountVAT / costCenterCount, 2) * (costCenterCount - 1) : Math.Round(entr.AmountVAT / costCenterCount, 2)).ToString("0.##").Replace('.', ',') + ";").ConfigureAwait(false);
                        await writer.WriteAsync(CsvText(entr.Description) + ";").ConfigureAwait(false);
                        await writer.WriteAsync(entr.SapAccount + ";").ConfigureAwait(false);
                        // Net is split the same way but independently of gross and VAT, so each
                        // column sums to its own entry total.
                        await writer.WriteAsync((isLastCc ? entr.AmountNet - Math.Round(entr.AmountNet / costCenterCount, 2) * (costCenterCount - 1) : Math.Round(entr.AmountNet / costCenterCount, 2)).ToString("0.##").Replace('.', ',') + ";").ConfigureAwait(false);

                        if (ms.ExpenseDiarySapExportTaxConstants.Any(p => p.Key == entr.VAT.ToString()))
                            await writer.WriteAsync(ms.ExpenseDiarySapExportTaxConstants.First(p => p.Key == entr.VAT.ToString()).Value + ";").ConfigureAwait(false);
                        else
                            await writer.WriteAsync(ms.ExpenseDiarySapExportTaxDefaultConstant + ";").ConfigureAwait(false);

                        await writer.WriteAsync(CsvText(entr.Description) + ";").ConfigureAwait(false);
                        
                        // Applies the same LEK01 rule as the single-row branch, but to each loaded
                        // cost centre instead of the entry's own.
                        await writer.WriteAsync((costcenter.Group.No != "LEK01" ? costcenter.No : "") + ";").ConfigureAwait(false);
                        await writer.WriteAsync((costcenter.Group.No == "LEK01" ? costcenter.No : "")).ConfigureAwait(false);

                        await writer.WriteLineAsync().ConfigureAwait(false);
                    }
                }
            }
        }
    }
}
