/*
 * Writes an expense diary as semicolon-separated SAP import rows: one fixed header line, then one
 * row per entry that is neither already exported to SAP nor deleted. Each row mixes diary-level
 * values (posting date, currency, period title, owner's personal number, parent of the owner's
 * cost center) with the entry's own date, number, amounts, description, GL account and tax code.
 * Settings from ExpenseDiaryModuleSetting supply the company code and the VAT-to-tax-code table.
 * Entry statuses are not changed here, so calling Export again on the same diary writes the same
 * rows again.
 */
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.Exporters
{
    public class EDExporter_CSV_SAP : IDiaryExporter
    {
        #region Constructors
        private const char Separator = ';';

        /// <summary>
        /// Null becomes an empty field. The separator is turned into a comma so free text cannot
        /// shift later columns, and CR/LF pairs are replaced before lone CR or LF, so "a\r\nb"
        /// becomes "a b" rather than "a  b".
        /// </summary>
        private static string CleanField(string text)
        {
            return text == null ? "" : text.Replace(Separator, ',').Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }

        #region -----------Methods

        /// <summary>
        /// Экспорт
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="diary"></param>
        /// <param name="exportedBy"></param>
        /// <param name="ct"></param>
        //  Doc.Date    Company Code    Posting Date    Currency    Dalnetix Doc No Period  Employee No     Amt.Including VAT  VAT Amount  Text    Expense GL    Exp Amount  Tax Code    Text    Cost Center Product 
        public async Task Export(StreamWriter writer, DiaryBO diary, ExpenseDiaryModuleSetting ms, string exportedBy, CancellationToken ct)
        {
            // Called before Expenses is enumerated, so the loop below reads the diary after this
            // load.
            diary.ensureLoaded(true);

            // The header names 16 columns, including two called Text. Each row writes 15 values
            // each followed by a separator, then the optional product value with no trailing
            // separator, so the columns line up with this header.
            await writer.WriteLineAsync("Doc.Date;Company Code;Posting Date;Currency;Dalnetix Doc No;Period;Employee No;Amt.Including VAT;VAT Amount;Text;Expense GL;Exp Amount;Tax Code;Text;Cost Center;Product").ConfigureAwait(false);
            foreach (EntryVO entr in diary.Expenses)
            {
                // Only ExportedToSAP and Deleted entries are skipped. Every other status,
                // including rejected ones, is written.
                if (entr.Status != EntryVO.EntryStatus.ExportedToSAP && entr.Status != EntryVO.EntryStatus.Deleted)
                { //ready for export
                    //nechceme exportovat zmazane alebo uz skor exportovane zmazane - viac nez 2 exporty nechceme - z minulosti su zasielane duplicitne exporty (ak by to bolo raz povolene)

                    await writer.WriteAsync(entr.Date.ToString("dd.MM.yyyy") + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(ms.ExpenseDiarySapExportCompanyCode + Separator).ConfigureAwait(false);
                    // The diary's posting date is used unless it still holds its default value, in
                    // which case the entry's own date is repeated in this column.
                    await writer.WriteAsync(((diary.Values.PostingDate == default) ? entr.Date.ToString("dd.MM.yyyy") : diary.Values.PostingDate.ToString("dd.MM.yyyy")) + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(diary.Values.Currency + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(entr.No.ToString() + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(diary.Values.Period.Title + Separator).ConfigureAwait(false);
                    // The employee number column stays empty when the owner has no Details.
                    await writer.WriteAsync((diary.Values.Owner.Details != null ? diary.Values.Owner.Details.PersonalNo : "") + Separator).ConfigureAwait(false);
                    // ToString uses the current culture, and any '.' is then turned into ',', so
                    // 12.5 is written as "12,5" whatever the decimal point of the culture is.
                    await writer.WriteAsync(entr.Amount.ToString().Replace('.', ',') + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(entr.AmountVAT.ToString().Replace('.', ',') + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(CleanField(entr.Description) + Separator).ConfigureAwait(false);
                    await writer.WriteAsync(entr.SapAccount + Separator).ConfigureAwait(false);
                    //expense amout
                    await writer.WriteAsync(entr.AmountNet.ToString().Replace('.', ',') + Separator).ConfigureAwait(false);
                    //Tax Code
                    if (ms.ExpenseDiarySapExportTaxConstants.Any(p => p.Key == entr.VAT.ToString()))
                    {
                        await writer.WriteAsync(ms.ExpenseDiarySapExportTaxConstants.First(p => p.Key == entr.VAT.ToString()).Value + Separator).ConfigureAwait(false);
                    }
                    else
                    {
                        await writer.WriteAsync(ms.ExpenseDiarySapExportTaxDefaultConstant + Separator).ConfigureAwait(false);
                    }
                    //text
                    await writer.WriteAsync(CleanField(entr.Description) + Separator).ConfigureAwait(false);
                    //cost center
                    CostCenterVO parent = CostCenterBO.GetParent(diary.Values.Owner.CostCenter);
                    if (parent != null)
                    {
                        await writer.WriteAsync(parent.No + Separator).ConfigureAwait(false);
                    }

                    else
                    {
                        await writer.WriteAsync("" + Separator).ConfigureAwait(false);
                    }

                    // The product column is filled only for entries whose cost-center group number
                    // is "LEK01". It gets the parent cost center's number, or the entry's own
                    // cost-center number when there is no parent. For other entries the row ends
                    // right after the cost-center separator.
                    if (entr.CostCenter.Group.No == "LEK01")
                    {
                        CostCenterVO entParent = CostCenterBO.GetParent(entr.CostCenter);
                        if (entParent != null)
                        {
                            await writer.WriteAsync(entParent.No).ConfigureAwait(false);
                        }

                        else
                        {
                            await writer.WriteAsync(entr.CostCenter.No).ConfigureAwait(false);
                        }

                    }
                    await writer.WriteLineAsync().ConfigureAwait(false);

                }
            }

        }
        #endregion
        #endregion
    }
}
