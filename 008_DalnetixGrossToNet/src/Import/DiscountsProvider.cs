/*
 * Forms the base for providers where each sheet row describes a whole discount rather than one
 * item. Import opens the named or first sheet and exports it from Start into a DataTable. The
 * subclass fills a fresh discount per row through GetRow. Rows that share a discount Number are
 * merged into the first such discount. Its header stays as it is, and the later rows add only
 * items for products it does not yet contain.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Syncfusion.XlsIO;
using Dalnetix.Core;

namespace Dalnetix.GrossToNet.Import
{
    public abstract class DiscountsProvider : BaseProvider
    {
        /// <summary>
        /// rowNumber is the one-based data row. Import ignores the bool result, so every row still
        /// goes through the merge.
        /// </summary>
        protected abstract bool GetRow(DataRow row, G2NDiscountDto item, int rowNumber);

        public DiscountsProvider() : base() { }

        protected virtual string ColumnDistributorIdColumn { get => "Distributor";  }
        protected virtual string ColumnCustomerNumber { get => "ID_ZakaznickeCislo"; }
        protected virtual string ColumnSkuId { get => "SKUID"; }

        public virtual List<G2NDiscountDto> Import(byte[] data)
        {
            using (ExcelEngine eng = new ExcelEngine())
            {
                List<G2NDiscountDto> result = new List<G2NDiscountDto>();
                var book = eng.Excel.Application.Workbooks.Open(new MemoryStream(data));

                IWorksheet sheet = null; 

                if (WorksheetName != null)
                {
                    sheet = book.Worksheets[WorksheetName];
                } else
                {
                    sheet = book.Worksheets[0];
                }

                // Guards against a null sheet, such as when the named sheet cannot be found, with
                // a Czech message naming it.
                if (sheet == null)
                    throw new ArgumentException($"Nelze najít list s názvem '{WorksheetName}'");


                // The row and column counts run from the start cell to the last used row and
                // column.
                DataTable DT = sheet.ExportDataTable(Start.Item1, Start.Item2, sheet.Rows.Length - Start.Item1 + 1, sheet.Columns.Length - Start.Item2 + 1, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

                int i = 0;
                foreach (DataRow row in DT.Rows)
                {
                    G2NDiscountDto disc = new G2NDiscountDto();

                    GetRow(row, disc, ++i);

                    // Discounts are matched by Number alone, so every row with the same Number
                    // joins the first discount that had it.
                    var found = result.FirstOrDefault(x => x.Number == disc.Number);

                    if (found == null)
                    {
                        result.Add(disc);
                    }
                    else
                    {
                        foreach (var item in disc.Items)
                        {
                            // A later row's item for a product already present is dropped, not
                            // summed. GetRow must have set disc.Items, because it is enumerated
                            // here.
                            if (!found.Items.Any(x => x.Product.Id == item.Product.Id))
                                found.Items.Add(item);
                            
                        }
                    }
                }

                return result;
            }
        }
    }
}
