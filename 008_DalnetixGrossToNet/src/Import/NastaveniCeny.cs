/*
 * Import providers that read an Excel sheet through Syncfusion XlsIO and apply its rows to G2N
 * discounts. NastaveniCeny and VyhodnoceniFB open the workbook and export the sheet into a
 * DataTable with header names. For each row with a code in MIC_Column they update the discount
 * items whose product Sap matches: GetRow reads the row's value and CombineItems writes it into
 * each matched item. VyhodnocSellout and Zavoz only supply a piece-count reader for the
 * ItemsProvider base. ZscaPlanar builds a whole discount with a single item from each row for the
 * DiscountsProvider base.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Domain;
using Dalnetix.GrossToNet.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Spring.Context;
using Syncfusion.XlsIO;
using Dalnetix.Core;

namespace Dalnetix.GrossToNet.Import
{
    public class NastaveniCeny : ItemsProvider
    {
        public override string DiscountTypeKey { get { return "1_NC_INDIVIDUAL"; } }

        /// <summary>
        /// Reads only the offered price column; when GetDecimal gives null, LoweredPrice is left
        /// untouched, and the row is always accepted.
        /// </summary>
        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var cenaABonus = GetDecimal(row,"Nabídnutá cena Kč");
            if (cenaABonus != null)
                item.LoweredPrice = cenaABonus.Value;

            return true;
        }

        public override void Import(G2NDiscountDto discount, byte[] data)
        {
            using (ExcelEngine engine = new ExcelEngine())
            {
                // Returns before opening the workbook when the discount has no items to update.
                if (discount.Items == null)
                    return;

                IWorkbook workbook = engine.Excel.Workbooks.Open(new MemoryStream(data));

                IWorksheet sheet = null;
                // A configured WorksheetName selects the sheet by name; otherwise the first sheet
                // is used, and a null result is rejected just below.
                if (WorksheetName != null)
                    sheet = workbook.Worksheets[WorksheetName];
                else
                    sheet = workbook.Worksheets[0];            

                if (sheet == null)
                    throw new ArgumentException(String.Format("Nelze najít list s názvem '{0}'", WorksheetName));

                // Exports from the Start cell (row Item1, column Item2) to the sheet's last row
                // and column, with the first exported row as column names and formulas as computed
                // values. For example, 50 rows and Start.Item1 = 3 give 50 - 3 + 1 = 48 rows,
                // sheet rows 3 to 50.
                var dataTable = sheet.ExportDataTable(Start.Item1, Start.Item2, sheet.Rows.Length - Start.Item1+1, sheet.Columns.Length - Start.Item2+1, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

                foreach (DataRow row in dataTable.Rows)
                {
                    var mic = GetText(row, MIC_Column);

                    if (!string.IsNullOrEmpty(mic))
                    {
                        var i = new G2NDiscountItemDto();
                        // The row is parsed once into a scratch item, whose values are then copied
                        // into every item with a matching Sap code, so one row can update several
                        // items; GetRow's result is not checked here.
                        GetRow(row, i);

                        foreach (var item in discount.Items.Where(x => x.Product.Sap == mic))
                        {
                            CombineItems(item, i);
                        }
                    }
                }
            }
        }

        public virtual void CombineItems(G2NDiscountItemDto original, G2NDiscountItemDto update)
        {
            original.LoweredPrice = update.LoweredPrice;
            // The financial bonus is the percent reduction from the manufacturer price:
            // LoweredPrice 80 against CenaVyrobce 100 gives (1 - 0.8) * 100 = 20, while a
            // LoweredPrice of 0 gives 0.
            original.FinancialBonus = original.LoweredPrice == 0 ? 0 : (1-original.LoweredPrice / original.CenaVyrobce)*100;

            // Applying a lowered price clears both top-up fields on the item.
            original.DoplatekNadUhradu = 0;
            original.BonusPriDoplatku = 0;
        }
    }

    /// <summary>
    /// Splits an absolute bonus per product code across the matching items in proportion to their
    /// sales, and zeroes the bonus of every item the import does not reach.
    /// </summary>
    public class VyhodnoceniFB : NastaveniCeny
    {
        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var fb = GetDecimal(row, "FB k výplatě");
            if (fb != null)
                item.BonusAbsolut = fb.Value;            

            return true;
        }

        public override void Import(G2NDiscountDto discount, byte[] data)
        {
            using (ExcelEngine engine = new ExcelEngine())
            {
                if (discount.Items == null)
                    return;

                IWorkbook workbook = engine.Excel.Workbooks.Open(new MemoryStream(data));

                IWorksheet sheet = null;
                if (WorksheetName != null)
                    sheet = workbook.Worksheets[WorksheetName];
                else
                    sheet = workbook.Worksheets[0];

                if (sheet == null)
                    throw new ArgumentException(String.Format("Nelze najít list s názvem '{0}'", WorksheetName));

                var dataTable = sheet.ExportDataTable(Start.Item1, Start.Item2, sheet.Rows.Length - Start.Item1 + 1, sheet.Columns.Length - Start.Item2 + 1, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

                // IsImported is cleared first so the final pass can tell which items this import
                // touched; CombineItems sets it back to true.
                foreach (var item in discount.Items)
                    item.IsImported = false;

                foreach (DataRow row in dataTable.Rows)
                {
                    var mic = GetText(row, MIC_Column);

                    if (!string.IsNullOrEmpty(mic))
                    {
                        var i = new G2NDiscountItemDto();
                        if (discount.Items.Any(x => x.Product.Sap == mic))
                        {
                            // The sales of all items with this code form the divisor, and each
                            // item gets Sales / sum of the row's total. For example, a total of
                            // 1000 over items with sales 30 and 70 gives 300 and 700.
                            var sum = discount.Items.Where(x => x.Product.Sap == mic).Sum(x => x.Sales);
                            GetRow(row, i);
                            var total = i.BonusAbsolut;

                            bool isZero = false;
                            foreach (var item in discount.Items.Where(x => x.Product.Sap == mic))
                            {
                                if (isZero)
                                    break;

                                // When the summed sales are zero, the scratch item still holds the
                                // whole total. The first matching item therefore receives all of
                                // it, the loop stops at the next item, and the remaining items
                                // stay unimported and are zeroed below.
                                if (sum == 0)
                                    isZero = true;
                                else                               
                                    i.BonusAbsolut = (item.Sales) / sum * total;

                                CombineItems(item, i);
                            }
                        }
                    }
                }

                // Items with no matching row, or passed over after a zero sales sum, lose any
                // bonus they had before.
                foreach (var item in discount.Items.Where(x => !x.IsImported))
                    item.BonusAbsolut = 0;
            }
        }

        /// <summary>
        /// Replaces the price logic entirely: only the bonus and the import flag are written.
        /// </summary>
        public override void CombineItems(G2NDiscountItemDto original, G2NDiscountItemDto update)
        {
            original.BonusAbsolut = update.BonusAbsolut;
            original.IsImported = true;
        }
    }

    public class VyhodnocSellout : ItemsProvider
    {
        public override string DiscountTypeKey { get { return "V_VYHODNOC_SELLOUT"; } }

        /// <summary>
        /// Amount is set only when GetInt returns a value, and the row is accepted only for a
        /// positive Amount.
        /// </summary>
        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var kusy = GetInt(row, "Kusy");
            if (kusy != null)
                item.Amount = kusy.Value;

            return item.Amount > 0;
        }
    }

    /// <summary>
    /// Applies the same piece-count rule as VyhodnocSellout under a different discount type key.
    /// </summary>
    public class Zavoz : ItemsProvider
    {
        public override string DiscountTypeKey { get { return "U_VYHODNOC_ZAVOZ"; } }

        protected override bool GetRow(DataRow row, G2NDiscountItemDto item)
        {
            var kusy = GetInt(row, "Kusy");
            if (kusy != null)
                item.Amount = kusy.Value;

            return item.Amount > 0;
        }
    }

    public class ZscaPlanar : DiscountsProvider
    {
        public override string DiscountTypeKey { get { return "Z_ZSC_IMPORT"; } }

        /// <summary>
        /// Fills one whole discount from a row and throws ArgumentException on the first missing or
        /// unresolved distributor, date, customer number, login, offer sheet name or SKU. Reported
        /// row numbers are rowNum plus Start.Item1, except in the date error, which uses rowNum
        /// alone.
        /// </summary>
        protected override bool GetRow(DataRow row, G2NDiscountDto dto, int rowNum)
        {
            var distirbutorId = GetText(row, ColumnDistributorIdColumn);
            var distirbutor = G2NLocal.GetDistributorFromCache(distirbutorId);
            if (distirbutor == null)
                throw new ArgumentException(String.Format("Distributor s kódem '{0}' není v databázi.", distirbutorId));

            var date = GetDate(row, "Datum Objednávky");
            if (date == null)
                throw new ArgumentException(String.Format("Špatný formát datumu na řádku '{0}' ", rowNum));
            dto.Date = date.Value.ToUtcDate();

            var customerNumber = GetText(row, ColumnCustomerNumber);
            if (!string.IsNullOrEmpty(customerNumber))
            {
                // The institution lookup only checks that the customer number is known for the
                // distributor at the order date; the discount stores the customer number itself,
                // not the looked-up result.
                var inst = G2NLocal.GetDistributorInstitutionCode(distirbutor.Id, customerNumber, dto.Date);                
                if (inst == null)
                    throw new ArgumentException(String.Format("Instituce pro distributora '{0}' a zákaznické číslo '{1}' nebyla nalezena.", distirbutorId, customerNumber));
            }
            else
                throw new ArgumentException(String.Format("Na řádku {0} chybí zákaznické číslo.", rowNum + Start.Item1));


            dto.DistributorInstitutions = new List<G2NDiscountDistribInstDto> { new G2NDiscountDistribInstDto{DistributorId = distirbutor.Id, DistributorInstitutionCode = customerNumber} };

            var login = GetText(row, "Login");
            UserDto user = null;
            if (!string.IsNullOrEmpty(login))
            {
                user = GetUserByLogin(login);
                if (user == null)
                    throw new ArgumentException(String.Format("User s loginem '{0}' nebyl nalezen.", login));
            }
            else
                throw new ArgumentException(String.Format("Na řádku {0} chybí Login.", rowNum + Start.Item1));
            dto.Owner = user;

            var nabidkovyList = GetText(row, "nabidkovy list");
            // The template is identified only by its name plus a fixed type Id, the same Id
            // assigned to dto.Type below.
            if (!string.IsNullOrEmpty(nabidkovyList))
                dto.Template = new G2NTemplateDto{ Name = nabidkovyList, idType23 =new Guid("C746EFE5-E4F3-E411-828B-28D24461B484")} ;
            else
                throw new ArgumentException(String.Format("Na řádku {0} chybí Nabídkový list.", rowNum + Start.Item1));

            var item = new G2NDiscountItemDto();

            var skuId = GetText(row, ColumnSkuId);
            ProductDto product = null;
            if (!string.IsNullOrEmpty(skuId))
            {
                product = GetProduct(skuId);
                if (product == null)
                    throw new ArgumentException(String.Format("Produkt pro SKU '{0}' nebyl nalezen.", skuId));
            }
            else
                throw new ArgumentException(String.Format("Na řádku {0} chybí SKU.", rowNum + Start.Item1));

            item.Product = product;

            // When the amount or price cell gives null, the item's value is left unset, which
            // matters for the final check.
            var amount = GetInt(row, "počet kusů");
            if (amount != null)
                item.Amount = amount.Value;

            var price = GetDecimal(row, "CV ZSC");
            if (price != null)
                item.LoweredPrice = price.Value;

            dto.Items = new List<G2NDiscountItemDto>() { item };

            // Number joins login, distributor code, customer number and the order date as
            // yyyy-MM-dd, with no separators between them.
            dto.Number = login + distirbutorId + customerNumber + date.Value.ToString("yyyy-MM-dd");
            dto.State =  new DramerexTypeDto(new Guid("706C0D3F-0C08-4D00-A9DB-E33097CF5CA1"));
            dto.Type = new DramerexTypeDto(new Guid("C746EFE5-E4F3-E411-828B-28D24461B484"));

            // The row counts only with a positive amount and price; bad references abort through
            // the exceptions above instead of returning false.
            return item.Amount > 0 && item.LoweredPrice > 0;
        }

        /// <summary>
        /// Header names used by the ColumnCustomerNumber, ColumnSkuId and ColumnDistributorIdColumn
        /// lookups in GetRow.
        /// </summary>
        protected override string ColumnCustomerNumber { get { return "Zákaznické číslo"; } }
        protected override string ColumnSkuId { get { return "ID_Baleni"; } }
        protected override string ColumnDistributorIdColumn { get { return "Distributor"; } }
    }    
}
