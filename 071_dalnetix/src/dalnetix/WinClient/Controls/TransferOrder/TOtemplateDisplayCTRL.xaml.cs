/*
 * Exports transfer order instances to files and opens them for the user. One class asks the order
 * service to render each order with a print template and writes the returned bytes to disk. The
 * other two copy a "TEMPLATE" worksheet from the Excel workbook stored in the print template and
 * fill each copy. The first Excel variant builds one sheet per instance: it replaces placeholders
 * from the instance's fields and writes product rows under cells whose text matches grid-column
 * display names. The second builds one sheet per institution with merged product quantities, and
 * reuses SaveAndOpen and ExportProductItems from the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Syncfusion.XlsIO;
namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public class TOExporterToTemplateMobile : IExportToTemplate
    {
        /// <summary>
        /// Returns the path of the last file written, or null when the input is null or the search
        /// yields no orders; each order produces its own file, which is opened straight away.
        /// </summary>
        public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, PrintTemplateVO printTemp)
        {
            if (objectsToExport == null)
                return null;
            // Only the instance ids are used here; the orders themselves, with their items, are
            // fetched again from the service.
            var orderIds = objectsToExport.Select(vo => vo.Id).ToList();
            var orderManageService = Core.ServiceLocator.Locator.Get<TOrder.Service.Contract.IManageOrderService>("ManageOrderService");
            // The paging from 0 with int.MaxValue rows requests every matching order in one page,
            // newest change first, so files are produced and opened in that order.
            var ordersr = orderManageService.SearchOrder(new TransferOrderSearchFilterDto { OrderIds = orderIds, LoadItems = true }, new Dalnetix.Core.Dto.PagingInfoDto(0, int.MaxValue), new Dalnetix.Core.Dto.SortingInfoDto("Changedate", Dalnetix.Core.Dto.SortDirection.Descending)).CurrentData;
            string exportFile = null;
            foreach (TransferOrderDto order in ordersr)
            {
                // A fresh name is taken for every order, so each iteration writes a separate file
                // rather than overwriting the previous one.
                exportFile = TOExporterToTemplate.GetExportFilename(null);                 
                // The service returns the rendered document as bytes for this order and the chosen
                // template id; the bytes are written unchanged.
                var dataForExport = orderManageService.Print(order, printTemp.Id); 
                System.IO.File.WriteAllBytes(exportFile, dataForExport);
                CommonGuiServices.SaveToHiddenFolder(exportFile);
                CommonGuiServices.OpenFile(exportFile);
            }

            return exportFile;
        }
    }

    public class TOExporterToTemplate_Velnevan : IExportToTemplate
    {
        /// <summary>
        /// Builds one workbook from the template's Excel data, with one sheet per non-null
        /// instance, and saves and opens it; any exception is shown to the user and null is
        /// returned instead of a path.
        /// </summary>
        public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, PrintTemplateVO printTemp)
        {
            if (objectsToExport == null || objectsToExport.Count() == 0)
                return null;

            ExcelEngine excelEngine = null; IWorkbook wb = null; string filename = string.Empty;

            try
            {
                excelEngine = new ExcelEngine();

                wb = CommonExcelServices.OpenWorkbook(excelEngine, printTemp.Data);

                IWorksheets sheets = wb.Worksheets;
                // The workbook must contain a sheet named exactly "TEMPLATE"; it is the source
                // that every filled sheet is copied from.
                IWorksheet template = sheets["TEMPLATE"];

                // skrytie listu s templatefom
                try
                {
                    template.Visibility = WorksheetVisibility.Hidden;
                }
                catch
                { }

                // Counts only non-null instances, so sheet prefixes stay consecutive (1_, 2_, 3_…)
                // even when nulls are skipped.
                long no = 0;
                foreach (TOtemplateInstanceVO toi in objectsToExport)
                {
                    if (toi != null)
                    {
                        no++;
                        // Each copy is inserted before the template sheet, so the filled sheets
                        // keep their processing order and the hidden template ends up last.
                        IWorksheet newList = sheets.AddCopyBefore(template);
                        // Sheet name is the running number and the distributor name, e.g. the
                        // second instance for distributor "Alfa" gives "2_Alfa"; the number keeps
                        // names distinct when several instances share a distributor.
                        newList.Name = no.ToString()+"_"+toi.Distributor.Name;
                        ExportOrderToNewList(newList, toi);
                    }
                }
                // skrytie sheetu s templatom
                try
                {
                    template.Visibility = WorksheetVisibility.Hidden;
                }
                catch
                { }

                // An empty filename is passed on purpose, so SaveAndOpen builds a timestamp-based
                // name.
                filename = SaveAndOpen(wb, filename, printTemp.Extension);

                return filename;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
            finally
            {
                // The workbook and engine are released here on both the success and the error
                // path.
                if (wb != null)
                    wb.Close();

                if (excelEngine != null)
                    excelEngine.Dispose();
            }
        }

    /// <summary>
    /// Fills one copied sheet for a single instance: loads the instance, builds its product rows,
    /// replaces header placeholders, then writes the products. Rows whose ToValue.Value is 0 are
    /// left out of the sheet.
    /// </summary>
    internal static void ExportOrderToNewList(IWorksheet list, TOtemplateInstanceVO toi)
        {
            TOtemplateInstanceBO template_instanceBO = new TOtemplateInstanceBO(toi);
            // The instance must be fully loaded before its Values, Date and TOtemplate are read
            // below.
            template_instanceBO.EnsureLoaded(true, true, true);
            template_instanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(template_instanceBO.Values, template_instanceBO.Values.Date); // naloaduje prazdne objednavky
            TOtemplateVO selectedTemplate = template_instanceBO.Values.TOtemplate;

            List<TOdetailCTRL.TOValueForGrid> displayListProducts = new List<TOdetailCTRL.TOValueForGrid>();

            var dictItems = new Dictionary<string, object>();

            // When no product items come back, the list stays empty, so placeholders are still
            // replaced but no product rows are written.
            if (template_instanceBO.TOvaluesProducts != null)
            {
                displayListProducts = template_instanceBO.TOvaluesProducts.Select(p => new TOdetailCTRL.TOValueForGrid(p, selectedTemplate)).ToList();
            }

            BuildDictionaryForReplacements(dictItems, template_instanceBO.Values);

            CommonExcelServices.ReplacePlaceholders(list, dictItems);

            ExportProductItems(displayListProducts.Where(q => q.ToValue.Value != 0).ToList(), list);
        }

        /// <summary>
        /// Saves the workbook into the encrypted export directory and opens it, returning the full
        /// path. When that directory is null, nothing is saved and the incoming filename is opened
        /// and returned as is.
        /// </summary>
        internal static string SaveAndOpen(IWorkbook wb, string filename, string extension)
        {
            var exportDirectory = CommonGuiServices.getEncryptedDirectory();
            if (exportDirectory != null)
            {
                string f = string.Empty;
                // A null or empty extension falls back to "xlsx".
                extension = (string.IsNullOrEmpty(extension) ? "xlsx" : extension);

                // With no name given, a 14-digit yyyyMMddHHmmss stamp becomes the name, e.g. stamp
                // + ".xlsx"; two exports in the same second get the same name, and FileMode.Create
                // below overwrites the earlier file.
                if (String.IsNullOrEmpty(filename))
                    f = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), extension);
                else
                    f = Path.ChangeExtension(filename, extension);

                filename = System.IO.Path.Combine(exportDirectory, f);
                using (FileStream stream = new FileStream(filename, FileMode.Create))
               {
                    wb.SaveAs(stream);
                    wb.Close();
                }

                CommonGuiServices.SaveToHiddenFolder(filename);
            }

            CommonGuiServices.OpenFile(filename);

            return filename;
        }

        /// <summary>
        /// Uses reflection over the grid row type: for every property marked with
        /// DisplayNameLocAttribute, it looks for a sheet cell holding that display name. If found,
        /// it writes that property's value for each product in consecutive rows, starting at that
        /// cell itself.
        /// </summary>
        internal static void ExportProductItems(List<TOdetailCTRL.TOValueForGrid> displayListProducts, IWorksheet sheet)
        {
            foreach (var item in typeof(TOdetailCTRL.TOValueForGrid).GetProperties())
            {
                foreach (Attribute attr in item.GetCustomAttributes(typeof(DisplayNameLocAttribute), true))
                {
                    DisplayNameLocAttribute dnla = attr as DisplayNameLocAttribute;
                    if (dnla != null)
                    {
                        // When the sheet has no cell with this display name, the column is simply
                        // not exported.
                        var cell = CommonExcelServices.FindText(sheet.Range, dnla.DisplayNameValue);
                        if (cell != null)
                        {
                            // Starting at 0 means the first product's value overwrites the marker
                            // cell, and the next product goes one row below.
                            int rowNumber = 0;
                            foreach (var pi in displayListProducts)
                            {
                                decimal n;
                                var val = pi.GetType().GetProperty(item.Name).GetValue(pi, null);
                                // Values in columns whose display name contains "DISCOUNT" (any
                                // case) are divided by 100, e.g. 15 becomes 0.15, so a
                                // percent-formatted cell shows 15%.
                                if (dnla.DisplayNameValue.ToUpper().Contains("DISCOUNT") && decimal.TryParse(val.ToString(), out n))
                                {
                                    val = (decimal)val / 100;
                                }
                                CommonExcelServices.CellSetValue(sheet.Range, cell.Row + rowNumber, cell.Column, val);
                                rowNumber++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys are the bracketed placeholder texts searched for in the sheet; values come from the
        /// instance, its owner, institutions, distributor and configured dynamic fields.
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private static void BuildDictionaryForReplacements(Dictionary<string, object> pDictItems, TOtemplateInstanceVO tempIns)
        { // naplni dictionary na nahradenie hodnot v exportnutom sheete xls/xlsx, podla nazvu objektu sa hlada v sheete nahrada
            UserBO u = new UserBO(tempIns.Owner);
            u.ensureLoaded();
            // The FSM type is swapped for the loaded item from the static list when it is only a
            // reference.
            if (!tempIns.TOtemplate.TOtemplateFSMType.IsLoaded)
                tempIns.TOtemplate.TOtemplateFSMType = TOTemplateFSMTypeSL.Instance.getItemById(tempIns.TOtemplate.TOtemplateFSMType.Id);


            pDictItems.Add("[OWNER_USERNAME]", tempIns.Owner.UserName);
            pDictItems.Add("[OWNER_PERSONALNO]", tempIns.Owner.Details.PersonalNo);
            // Dates here use the fixed dd.MM.yyyy pattern with invariant culture, so the output
            // does not depend on the user's locale.
            pDictItems.Add("[DATE]", tempIns.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
            pDictItems.Add("[EXTERNAL_ID]", tempIns.ExternalID);
            pDictItems.Add("[INSTITUTION_NAME]", tempIns.InstitutionName);
            pDictItems.Add("[INSTITUTION_STREET]", tempIns.InstitutionStreet);
            pDictItems.Add("[INSTITUTION_PHONE]", tempIns.Institution.Address.PhoneWork1);
            pDictItems.Add("[INSTITUTION_IBAN]", tempIns.InstitutionIBAN);
            pDictItems.Add("[INSTITUTION_CITY]", tempIns.Institution.Address.City);
            pDictItems.Add("[INSTITUTION_PARISH]", tempIns.Institution.Address.Parish);
            pDictItems.Add("[INSTITUTION_ZIP]", tempIns.Institution.Address.Zip);
            pDictItems.Add("[INSTITUTION_ICO]", tempIns.InstitutionICO);
            pDictItems.Add("[DISTRIBUTOR_NAME]", tempIns.Distributor?.Name);
            pDictItems.Add("[DISTRIBUTOR_KEY]", tempIns.Distributor?.Key);
            pDictItems.Add("[TEMPLATE_NAME]", tempIns.TOtemplate.Name);
            pDictItems.Add("[NOTE]", tempIns.Note);
            pDictItems.Add("[TONUMBER]", tempIns.TONumber);
            pDictItems.Add("[S_DATEOFSHIPPING]", tempIns.DateOfShipping.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
            pDictItems.Add("[PAYMENT_TYPE]", tempIns.PaymentDueDate);
            pDictItems.Add("[DISTRIBUTORCODE]", tempIns.DistributorCode);
            pDictItems.Add("[INSTITUTIONDISTRIBUTORCODE]", tempIns.InstitutionDistributorCode);
            pDictItems.Add("[INSTITUTIONSECONDDISTRIBUTORCODE]", tempIns.InstitutionSecondDistributorCode);
            pDictItems.Add("[STATENAME]", tempIns.State.DisplayName);
            pDictItems.Add("[PHARMACIST]", tempIns.Pharmacist);
            pDictItems.Add("[MAXIMALDISCOUNT]", tempIns.MaximalDiscount);
            pDictItems.Add("[EXPORTED]", tempIns.Exported);
            pDictItems.Add("[DISTRIBUTORTONUMBER]", tempIns.DistributorTONumber);
            pDictItems.Add("[DISTRIBUTORSEMAIL]", tempIns.DistributorsEmail);
            // [APPLIEDDISCOUNT] is only added when a discount is set, so otherwise the placeholder
            // has no entry in the dictionary.
            if (tempIns.AppliedDiscount.HasValue)
                pDictItems.Add("[APPLIEDDISCOUNT]", tempIns.AppliedDiscount.Value);

            // Billing placeholders exist only when a bill-to institution is set.
            if (tempIns.BillToInstitution != null)
            {
                pDictItems.Add("[B_IDNO1]", tempIns.BillToInstitution.IdNo1);
                pDictItems.Add("[B_IDNO2]", tempIns.BillToInstitution.IdNo2);
                pDictItems.Add("[B_INSTITUTION_NAME]", tempIns.BillToInstitutionName);
                pDictItems.Add("[B_INSTITUTION_STREET]", tempIns.BillToInstitutionStreet);
                pDictItems.Add("[B_CITY]", tempIns.BillToInstitution.Address.City);
                pDictItems.Add("[B_ZIP]", tempIns.BillToInstitution.Address.Zip);
                pDictItems.Add("[B_GU_PARENT]", tempIns.BillToInstitution.Address.GeoUnit?.ParentGeoUnit?.GeoUnitName);
                pDictItems.Add("[B_DIC]", tempIns.BillToInstitution.Dic);
                pDictItems.Add("[B_ICO]", tempIns.BillToInstitution.Ico);
            }

            // When the institution equals the bill-to institution, every shipping placeholder
            // below gets null, so the shipping block stays blank and the address is not printed
            // twice.
            bool q = tempIns.Institution.Equals(tempIns.BillToInstitution);

            pDictItems.Add("[S_IDNO1]", (!q ? tempIns.Institution.IdNo1 : null));
            pDictItems.Add("[S_IDNO2]", (!q ? tempIns.Institution.IdNo2 : null));
            pDictItems.Add("[S_NAME]", (!q ? tempIns.InstitutionName : null));
            pDictItems.Add("[S_STREET]", (!q ? tempIns.InstitutionStreet : null));
            pDictItems.Add("[S_CITY]", (!q ? tempIns.Institution.Address.City : null));
            pDictItems.Add("[S_ZIP]", (!q ? tempIns.Institution.Address.Zip : null));
            pDictItems.Add("[S_GU]", (!q ? tempIns.Institution.Address.GeoUnit.ParentGeoUnit?.GeoUnitName : null));

            // No culture is passed, so the day and month names follow the current culture.
            pDictItems.Add("[PRINT_DATE]", DateTime.Today.ToString("dddd, dd MMMM yyyy"));
            // The distributor's institution is loaded first, so the address, phone, IBAN and ICO
            // read below are populated; every distributor value falls back to "" when any link in
            // the chain is null.
            if (tempIns.Distributor != null && tempIns.Distributor.Institution != null && !tempIns.Distributor.Institution.IsLoaded)
                new InstitutionBO(tempIns.Distributor.Institution).ensureLoaded();
            pDictItems.Add("[DISTRIBUTOR_ADDRESS]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                tempIns.Distributor.Institution.Address.DisplayName : ""));
            pDictItems.Add("[DISTRIBUTOR_PHONE]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                 tempIns.Distributor.Institution.Address.PhoneWork1 : ""));
            pDictItems.Add("[DISTRIBUTOR_IBAN]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null ?
                tempIns.Distributor.Institution.IBAN : ""));
            pDictItems.Add("[DISTRIBUTOR_CITY]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                tempIns.Distributor.Institution.Address.City : ""));
            pDictItems.Add("[DISTRIBUTOR_PARISH]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                tempIns.Distributor.Institution.Address.Parish : ""));
            pDictItems.Add("[DISTRIBUTOR_ZIP]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                tempIns.Distributor.Institution.Address.Zip : ""));
            pDictItems.Add("[DISTRIBUTOR_ICO]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null ?
                tempIns.Distributor.Institution.Ico : ""));
            pDictItems.Add("[DISTRIBUTOR_ADDRESS_PRINT]", (tempIns.Distributor != null && tempIns.Distributor.Institution != null && tempIns.Distributor.Institution.Address != null ?
                tempIns.Distributor.Institution.Address.PrintName : ""));

            // Each configured profile adds a "[value]" placeholder filled from the institution's
            // dynamic field whose id is the profile key.
            foreach (var profile in AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ProfilesForExporList)
            {
                // An unparsable key (Guid format error) or a placeholder name that is already used
                // (Add throws) is reported to the user for that profile only, and the loop
                // continues with the next one.
                try
                {
                    var v = DynFldItemBO.FindValue(new Guid(profile.Key), tempIns.Institution);
                    pDictItems.Add("[" + profile.Value + "]", (String.IsNullOrEmpty(v) ? "" : v));
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex, profile);
                }
            }
        }
    }

    public class TOExporterToTemplate_Velnevan_Dobropis : IExportToTemplate
    {
        /// <summary>
        /// Same workbook flow as the per-instance variant, but builds one sheet per distinct
        /// institution, aggregating that institution's orders, and fills no placeholders except the
        /// institution name.
        /// </summary>
        public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, PrintTemplateVO printTemp)
        {
            if (objectsToExport == null || objectsToExport.Count() == 0)
                return null;

            ExcelEngine excelEngine = null; IWorkbook wb = null; string filename = string.Empty;

            try
            {
                excelEngine = new ExcelEngine();

                wb = CommonExcelServices.OpenWorkbook(excelEngine, printTemp.Data);

                IWorksheets sheets = wb.Worksheets;
                IWorksheet template = sheets["TEMPLATE"];

                // skrytie listu s templatefom
                try
                {
                    template.Visibility = WorksheetVisibility.Hidden;
                }
                catch
                { }

                long no = 0;

                // Distinct relies on InstitutionVO equality; each institution is loaded before its
                // SortName is used in the sheet name, e.g. "1_" followed by the SortName.
                foreach (InstitutionVO inst in objectsToExport.Select(p => p.Institution).Distinct())
                {
                    new InstitutionBO(inst).ensureLoaded();
                    no++;
                    IWorksheet newList = sheets.AddCopyBefore(template);
                    newList.Name = no.ToString() + "_" + inst.SortName;
                    // The orders for the sheet are selected by institution Id, not by object
                    // equality.
                    ExportOrderToNewList(newList, objectsToExport.Where(p => p.Institution.Id.Equals(inst.Id)).Distinct().ToList(), inst);
                }

                // skrytie sheetu s templatom
                try
                {
                    template.Visibility = WorksheetVisibility.Hidden;
                }
                catch
                { }
                filename = TOExporterToTemplate_Velnevan.SaveAndOpen(wb, filename, printTemp.Extension);

                return filename;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return null;
            }
            finally
            {
                if (wb != null)
                    wb.Close();

                if (excelEngine != null)
                    excelEngine.Dispose();
            }
        }

        /// <summary>
        /// Merges the product rows of all given orders into one list: rows with the same product
        /// id, price and discount are combined by adding their pieces. For example, 3 and 2 pieces
        /// of one product at the same price and discount become one row with 5 pieces.
        /// </summary>
        private void ExportOrderToNewList(IWorksheet list, List<TOtemplateInstanceVO> toi, InstitutionVO inst)
        {
            List<TOdetailCTRL.TOValueForGrid> displayListProducts = new List<TOdetailCTRL.TOValueForGrid>();

            foreach (TOtemplateInstanceVO t in toi)
            {
                TOtemplateInstanceBO template_instanceBO = new TOtemplateInstanceBO(t);

                template_instanceBO.EnsureLoaded(true, true, true);

                template_instanceBO.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(template_instanceBO.Values, template_instanceBO.Values.Date); // naloaduje prazdne objednavky
                TOtemplateVO selectedTemplate = template_instanceBO.Values.TOtemplate;

                if (template_instanceBO.TOvaluesProducts != null)
                {
                    foreach (var item in template_instanceBO.TOvaluesProducts.Select(p => new TOdetailCTRL.TOValueForGrid(p, selectedTemplate)))
                    {
                        if (displayListProducts.Any(p => p.ToValue.Product.Id.Equals(item.ToValue.Product.Id) && p.Price == item.Price && p.Discount == item.Discount))
                        {
                            // The first matching row is mutated in place, so the merged row keeps
                            // the first order's other values, including the ToValue used by the
                            // filter below.
                            displayListProducts.First(p => p.ToValue.Product.Id.Equals(item.ToValue.Product.Id) && p.Price == item.Price && p.Discount == item.Discount).Pieces += item.Pieces;
                        }
                        else
                            displayListProducts.Add(item);
                    }
                }
            }
            
            // The institution name goes into a fixed cell, row 1 column 3, instead of a
            // placeholder.
            CommonExcelServices.CellSetValue(list.Range, 1,3, inst.SortName);

           

            // Rows are filtered on ToValue.Value, not on the summed pieces, and are then written
            // through the shared column-matching export.
            TOExporterToTemplate_Velnevan.ExportProductItems(displayListProducts.Where(q => q.ToValue.Value != 0).ToList(), list);
        }
    }

}
