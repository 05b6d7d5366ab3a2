/*
 * Forms the base for providers whose sheet rows each add one item to an existing discount. Import
 * opens the named or first sheet and exports the table from Start. For every row the subclass
 * accepts through GetRow, it appends the item and then fills its distributor, customer institution
 * code and product from shared columns, whose headers subclasses may rename. An unknown
 * distributor, institution or product, or a missing SKU, throws ArgumentException and stops the
 * import. Items appended before the throw remain in discount.Items.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.Product.Service;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Syncfusion.XlsIO;
using Dalnetix.Core;

namespace Dalnetix.GrossToNet.Import
{
    public abstract class ItemsProvider : BaseProvider
    {
        /// <summary>
        /// Fills the type-specific fields. Returning false skips the row entirely, including every
        /// lookup below.
        /// </summary>
        protected abstract bool GetRow(DataRow row, G2NDiscountItemDto item);

        public ItemsProvider() : base() { }

        protected virtual string ColumnDistributorIdColumn { get => "Distributor"; }
        protected virtual string ColumnCustomerNumber { get => "ID_ZakaznickeCislo"; }
        protected virtual string ColumnSkuId { get => "SKUID"; }
        protected virtual string MIC_Column { get => "MIC"; }

        public virtual void Import(G2NDiscountDto discount, byte[] data)
        {
            using (ExcelEngine eng = new ExcelEngine())
            {
                var book = eng.Excel.Application.Workbooks.Open(new MemoryStream(data));

                IWorksheet sheet = null;

                if (WorksheetName != null)
                {
                    sheet = book.Worksheets[WorksheetName];
                }
                else
                {
                    sheet = book.Worksheets[0];
                }

                if (sheet == null)
                    throw new ArgumentException($"Nelze najít list s názvem '{WorksheetName}'");


                DataTable DT = sheet.ExportDataTable(Start.Item1, Start.Item2, sheet.Rows.Length - Start.Item1 + 1, sheet.Columns.Length - Start.Item2 + 1, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

                // New items are appended to any the discount already holds.
                if (discount.Items == null)
                {
                    discount.Items = new List<G2NDiscountItemDto>();
                }

                int i = 0;
                foreach (DataRow row in DT.Rows)
                {
                    i++;

                    G2NDiscountItemDto item = new G2NDiscountItemDto();

                    if (GetRow(row, item))
                    {
                        // The item is added before the lookups, so a throw below leaves it in the
                        // list partly filled.
                        discount.Items.Add(item);

                        //Pokud je distributor vyplnený a není nalezen, tak provede chybu a importace se zastaví
                        string distributorKey = GetText(row, ColumnDistributorIdColumn);
                        // The cache lookup runs even for an empty key, but its result is used only
                        // when the key is filled in.
                        DistributorDto distributor = G2NLocal.GetDistributorFromCache(distributorKey);
                        if (!string.IsNullOrEmpty(distributorKey))
                        {
                            if (distributor != null)
                            {
                                item.DistributorId = distributor.Id;
                            }
                            else
                            {
                                throw new ArgumentException($"Distributor s kódem '{distributorKey}' není v databázi.");
                            }
                        }


                        string customerNumber = GetText(row, ColumnCustomerNumber);
                        if (!string.IsNullOrEmpty(customerNumber))
                        {
                            // The customer number must exist for this distributor at the
                            // discount's RozhodneDatum. The raw number is stored, not the record
                            // found.
                            var disinst = G2NLocal.GetDistributorInstitutionCode(distributor.Id, customerNumber, discount.RozhodneDatum);
                            if (disinst != null)
                            {
                                item.DistributorInstitutionCode = customerNumber;
                            }
                            else
                            {
                                throw new ArgumentException($"Instituce pro distributora '{distributorKey}' a zákaznické číslo '{customerNumber}' nebyla nalezena.");
                            }
                        }


                        string sku = GetText(row, ColumnSkuId);
                        if (!string.IsNullOrEmpty(sku))
                        {
                            // GetProduct already throws for an unknown SKU, so the else branch
                            // runs only when it returns null.
                            var product = GetProduct(sku);

                            if (product != null)
                            {
                                item.Product = product;
                            }
                            else
                            {
                                throw new ArgumentException($"Produkt pro SKU '{sku}' nebyl nalezen.");
                            }
                        }
                        else
                        {
                            // With Start (1, 1) the header is sheet row 1. The first data row has
                            // i = 1 and is reported as row 2, matching the sheet.
                            throw new ArgumentException($"Na řádku {i + Start.Item1} chybí SKU.");
                        }
                    }
                }
            }
        }
    }
}
