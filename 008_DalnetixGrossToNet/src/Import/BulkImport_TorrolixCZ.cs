/*
 * Turns the first worksheet of a bulk Excel file into discounts, one per distinct discount-type
 * text. Only rows whose column 15 reads "distributor" count. Each row's type is mapped through
 * module settings to a template, its product is found by Sukl, and its amount and compensation are
 * parsed. A distributor id comes from a fixed name table. A row then either merges into a matching
 * existing item or adds a new one. Most row problems append a line to errors and skip the row, so
 * the import goes on. A bad validity date or an unmapped template throws instead.
 */
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;
using Dalnetix.GrossToNet.Dao.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Dto.Helper;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Product.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.GrossToNet.Import
{
    public class BulkImport_TorrolixCZ : IBulkImport
    {
        private IG2NLocal G2NLocal { get; set; }
        private ISecurityService SecurityService { get; set; }
        private IG2NTemplateDao G2NTemplateDao { get; set; }

        public BulkImport_TorrolixCZ()
        {
            this.G2NLocal = Core.ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
            SecurityService = Core.ServiceLocator.Locator.Get<ISecurityService>("SecurityService");
            G2NTemplateDao = Core.ServiceLocator.Locator.Get<IG2NTemplateDao>("G2NTemplateDao");
        }

        /// <summary>
        /// errors starts empty and collects one line per skipped row. The caller gets whatever
        /// discounts were built, even when errors is not empty.
        /// </summary>
        public List<G2NDiscountDto> ImportFromExcel(byte[] data, out string errors)
        {
            errors = string.Empty;
            Dictionary<string, G2NDiscountDto> dict = new Dictionary<string, G2NDiscountDto>();

            var templates = G2NTemplateDao.List(true);

            using (ExcelEngine eng = new ExcelEngine())
            {
                var book = eng.Excel.Application.Workbooks.Open(new MemoryStream(data));
                IWorksheet sheet = book.Worksheets[0];
                // With ColumnNames the first sheet row becomes the header. The counter line
                // therefore starts at 1 for sheet row 2.
                DataTable DT = sheet.ExportDataTable(1, 1, sheet.Rows.Length, sheet.Columns.Length, ExcelExportDataTableOptions.ColumnNames | ExcelExportDataTableOptions.ComputedFormulaValues);

                int line = 0;
                foreach(DataRow dr in DT.Rows)
                {
                    line++;

                    // The comparison is case-insensitive because the cell is lowercased first.
                    if (dr[15].ToString().ToLower() != "distributor")
                        continue;

                    string discounType = dr[14].ToString();

                    Guid typeId;
                    // The type is looked up lowercased, but the grouping dictionary below uses the
                    // original text. "Bonus" and "bonus" map to the same template yet form two
                    // separate discounts.
                    if (!G2NLocal.GetG2NModuleSettings().BulkImportTypesMapping.TryGetValue(discounType.ToLower(), out typeId))
                    {
                        errors += $"Unknown discount type on line {line}, type: {discounType}" + Environment.NewLine;
                        continue;
                    }

                    G2NDiscountDto g2nDiscount = null;
                    // Only the first row of each type creates the discount. Its validity dates and
                    // template come from that row, and later rows of the same type never change
                    // them.
                    if (!dict.ContainsKey(discounType))
                    {
                        g2nDiscount = new G2NDiscountDto();
                        g2nDiscount.Items = new List<G2NDiscountItemDto>();
                        g2nDiscount.State = new DramerexTypeDto(new Guid("C159C6E9-75C6-4B7C-8921-62C032D49634"));
                        // First throws InvalidOperationException when no loaded template has the
                        // mapped id, and that ends the whole import.
                        g2nDiscount.Template = templates.First(x => x.Id == typeId).CreateDto();
                        g2nDiscount.Type = G2NDiscountTypes.ET[g2nDiscount.Template.idType23];
                        g2nDiscount.Owner = new UserDto(new Guid("F2FB8E96-61F7-4FCD-B9FA-67CCA1E877F6"));
                        g2nDiscount.Date = DateTime.Today;
                        // Both dates must be a one- or two-digit day and month with a four-digit
                        // year, dot-separated. Any other format throws FormatException and aborts
                        // the import.
                        g2nDiscount.ValidFrom = DateTime.ParseExact(dr[17].ToString(), "d.M.yyyy", null).ToUtcDate();
                        g2nDiscount.ValidTo = DateTime.ParseExact(dr[18].ToString(), "d.M.yyyy", null).ToUtcDate();
                        g2nDiscount.Number = DateTime.Now.ToString("yyMMdd-HHmmssfff") + "_import"; ;
                        g2nDiscount.Name = "Import " + discounType;
                        dict.Add(discounType, g2nDiscount);
                    }
                    else
                    {
                        g2nDiscount = dict[discounType];
                    }

                    // Leading zeros are stripped on both sides, so a cell "0012345" matches a
                    // product Sukl "12345". The first match is used.
                    var product = Products.ET.Data.FirstOrDefault(x => x.Sukl?.TrimStart('0') == dr[3].ToString().TrimStart('0'));
                    if (product == null)
                    {
                        errors += $"Unknown product on line {line}, Sukl: {dr[3]}" + Environment.NewLine;
                        continue;
                    }

                    // No culture is passed, so the amount is parsed with the current culture's
                    // separators.
                    if (!decimal.TryParse(dr[6].ToString(), out decimal amount))
                    {
                        errors += $"Unable to parse amount on line {line}, Amount: {dr[6]}" + Environment.NewLine;
                        continue;
                    }

                    if (!decimal.TryParse(dr[7].ToString(), out decimal compensation))
                    {
                        errors += $"Unable to parse compensation on line {line}, Komp: {dr[7]}" + Environment.NewLine;
                        continue;
                    }

                    var zc = dr[10].ToString();
                    Guid? distributorId = null;
                    // A name not in this table leaves distributorId null, and the item is then
                    // stored without a distributor.
                    switch (dr[13].ToString())
                    {
                        case "Prinolio":
                            distributorId = new Guid("9944C4F9-2CB6-466B-83F1-5672BCE7B2D0");
                            break;
                        case "Phoenix":
                            distributorId = new Guid("E54A06CC-0D62-4419-BCD2-B53D6474DC41");
                            break;
                        case "Viapharma":
                            distributorId = new Guid("0D625AA6-0B03-428C-A9E8-082848E21335");
                            break;
                        case "AHC":
                            distributorId = new Guid("0D625AA6-0B03-428C-A9E8-082848E21335");
                            break;
                    }

                    var note = dr[8].ToString();

                    // An existing item matches when product and distributor are equal and the
                    // institution codes are equal. A null code and an empty code count as the same
                    // here.
                    var item = g2nDiscount.Items.FirstOrDefault(x => (x.Product.Id == product.Id && (x.DistributorId == distributorId || x.DistributorId == null && distributorId == null) && ((string.IsNullOrEmpty(zc) && string.IsNullOrEmpty(x.DistributorInstitutionCode)) || x.DistributorInstitutionCode == zc)));
                    if (item != null)
                    {
                        // A duplicate row adds its amount, rounded half away from zero so 2.5
                        // becomes 3, and its compensation to the existing item. Its note is
                        // dropped.
                        item.Amount = item.Amount + Convert.ToInt32(Math.Round(amount, MidpointRounding.AwayFromZero)); //some duplicates in excel, and one possible rounding problem detected
                        item.BonusAbsolut = item.BonusAbsolut + compensation;
                        continue;
                    }
                    else
                    {
                        item = new G2NDiscountItemDto();
                    }
                    
                    item.Product = product;
                    item.Amount = Convert.ToInt32(Math.Round(amount, MidpointRounding.AwayFromZero));
                    item.BonusAbsolut = compensation;
                    item.DistributorId = distributorId;

                    item.DistributorInstitutionCode = zc;

                    item.Note = note;

                    g2nDiscount.Items.Add(item);
                }

                return dict.Values.ToList();
            }
        }
    }
}
