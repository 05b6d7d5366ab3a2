/*
 * Turns a single transfer order instance into a filled-in Excel or Word document built from a
 * stored print template, and can also send such documents to institutions by email. Export loads
 * the instance and its product rows and hands them to ExportSyncfusion, which picks the template
 * and routes by its file extension. The Excel path fills a shared dictionary of bracketed
 * placeholders from BuildDictionaryForReplacements, then writes product rows, optional
 * fidelity-discount rows and a profitability cell, and saves an .xlsx file named by
 * GetExportFilename. The Word path feeds the same dictionary plus piece totals to WordUtil.Print.
 * SendExportToInstitution reuses ExportSyncfusion for each instance the current user owns and
 * mails each file produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Syncfusion.XlsIO;
using System.Data;
using Syncfusion.Drawing;
using System.Globalization;
using Color = System.Drawing.Color;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    public class TOExporterToTemplate : IExportToTemplate
    {
        /// <summary>
        /// Only the first instance of the sequence is exported. A null or empty sequence gives
        /// null, because FirstOrDefault then yields null and the private overload returns early.
        /// </summary>
        public string Export(IEnumerable<TOtemplateInstanceVO> objectsToExport, PrintTemplateVO printTemp)
        {
            if (objectsToExport == null)
            {
                return null;
            }

            return Export(objectsToExport.FirstOrDefault());
        }

        /// <summary>
        /// Loads the instance with all three load flags, fetches its product values, wraps each one
        /// as a grid row for the instance's template and exports them with no print template, so
        /// ExportSyncfusion picks the first template linked to the transfer order template.
        /// </summary>
        private static string Export(TOtemplateInstanceVO selectedTO)
        {
            if (selectedTO == null)
            {
                return null;
            }

            TOtemplateInstanceBO instance = new TOtemplateInstanceBO(selectedTO);
            instance.EnsureLoaded(true, true, true);

            // The product values are stored back on the business object before the null check
            // below, because GetProductItemsWithValuesForTOinstance may return null, which leaves
            // the export list empty.
            instance.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(instance.Values, instance.Values.Date, false, 0, null);

            TOtemplateVO selectedTemplate = instance.Values.TOtemplate;

            List<TOdetailCTRL.TOValueForGrid> listToSave = new List<TOdetailCTRL.TOValueForGrid>();
            if (instance.TOvaluesProducts != null)
            {
                listToSave = instance.TOvaluesProducts.Select(p => new TOdetailCTRL.TOValueForGrid(p, selectedTemplate, null)).ToList();
            }

            // Keeps rows whose template item is visible, plus hidden items that still carry a
            // non-zero value, so an ordered quantity is never dropped just because its item is
            // hidden.
            return ExportSyncfusion(instance.Values, listToSave.Where(q => q.ToValue.TOitem.Visible || q.ToValue.Value != 0).ToList(), null);

        }

        /// <summary>
        /// Fills pDictItems with placeholder keys such as "[CLIENTE]" mapped to values from the
        /// instance, its owner, its institutions and its distributor. Values are objects, so some
        /// entries hold a DateTime or a raw field rather than a string. Dictionary.Add throws on a
        /// repeated key, so every fixed key here must stay unique and must not match a profile
        /// label added at the end.
        /// </summary>
        private static void BuildDictionaryForReplacements(Dictionary<string, object> pDictItems, TOtemplateInstanceVO tempIns)
        {
            UserBO lOwner = new UserBO(tempIns.Owner);
            lOwner.ensureLoaded();

            // The FSM type is replaced with the fully loaded item from the static list.
            // ExportSyncfusionExcel later reads its TypeKey to choose a profitability colour.
            if (!tempIns.TOtemplate.TOtemplateFSMType.IsLoaded)
            {
                tempIns.TOtemplate.TOtemplateFSMType =
                    TOTemplateFSMTypeSL.Instance.getItemById(tempIns.TOtemplate.TOtemplateFSMType.Id);
            }

            pDictItems.Add("[DELEGADO]", tempIns.Owner.UserName);
            pDictItems.Add("[FECHA]", tempIns.Date.Date);
            pDictItems.Add("[CLIENTE]", tempIns.InstitutionName);
            pDictItems.Add("[DIRECCION]", tempIns.InstitutionStreet);
            pDictItems.Add("[TELEFONO]", tempIns.Institution.Address.PhoneWork1);
            pDictItems.Add("[EMAIL]", tempIns.Institution.Address.EmailWork);
            pDictItems.Add("[DATOS_BANCARIOS]", tempIns.InstitutionIBAN);
            pDictItems.Add("[POBLACION]", tempIns.Institution.Address.City);
            pDictItems.Add("[PROVINCIA]", tempIns.Institution.Address.Parish);
            pDictItems.Add("[CPOSTAL]", tempIns.Institution.Address.Zip);
            pDictItems.Add("[CIFNIF]", tempIns.InstitutionICO);
            pDictItems.Add("[MAYORISTA]", tempIns.Distributor?.Name);
            pDictItems.Add("[CODIGO]", tempIns.Distributor?.Key);
            pDictItems.Add("[OBSERVACIONES]", tempIns.TOtemplate.Name);
            pDictItems.Add("[NOTE]", tempIns.Note);
            // "[FECHA]" holds the DateTime itself, while "[DATE]" is a fixed dd/MM/yyyy string
            // under the invariant culture, which does not depend on the thread culture that the
            // Excel path switches.
            pDictItems.Add("[DATE]", tempIns.Date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            pDictItems.Add("[TONumber]", tempIns.TONumber);
            pDictItems.Add("[DISTRIBUTOR]", tempIns.Distributor?.Name);

            // The bill-to keys from "[B_IDNO1]" to "[CIN]" are added only when a bill-to
            // institution exists. Without one these keys are absent from the dictionary, while
            // "[B_NAME]", "[B_STREET]" and "[CF]" below are always added.
            if (tempIns.BillToInstitution != null)
            {
                pDictItems.Add("[B_IDNO1]", tempIns.BillToInstitution.IdNo1);
                pDictItems.Add("[B_IDNO2]", tempIns.BillToInstitution.IdNo2);
                pDictItems.Add("[B_IDNO3]", tempIns.BillToInstitution.IdNo3);
                pDictItems.Add("[B_CITY]", tempIns.BillToInstitution.Address.City);
                pDictItems.Add("[B_ZIP]", tempIns.BillToInstitution.Address.Zip);
                // Like the shipping variant, a missing GeoUnit gives "".
                pDictItems.Add("[GU]", tempIns.BillToInstitution.Address.GeoUnit?.ParentGeoUnit?.GeoUnitName ?? "");
                pDictItems.Add("[PI]", tempIns.BillToInstitution.Dic);
                pDictItems.Add("[B_BANK]", DynFldItemBO.FindValue("Banca", tempIns.BillToInstitution));
                pDictItems.Add("[ABI]", DynFldItemBO.FindValue("ABI", tempIns.BillToInstitution));
                pDictItems.Add("[CAB]", DynFldItemBO.FindValue("CAB", tempIns.BillToInstitution));
                pDictItems.Add("[CIN]", DynFldItemBO.FindValue("CIN", tempIns.BillToInstitution));
            }
            pDictItems.Add("[B_NAME]", tempIns.BillToInstitutionName);
            pDictItems.Add("[B_STREET]", tempIns.BillToInstitutionStreet);
            pDictItems.Add("[CF]", tempIns.BillToInstitutionICO);

            // When shipping and billing are the same institution, every "[S_...]" key is set to
            // null so the shipping block stays empty in the document.
            bool lShippingSameAsBilling = tempIns.Institution.Equals(tempIns.BillToInstitution);

            pDictItems.Add("[S_IDNO1]", lShippingSameAsBilling ? null : tempIns.Institution.IdNo1);
            pDictItems.Add("[S_IDNO2]", lShippingSameAsBilling ? null : tempIns.Institution.IdNo2);
            pDictItems.Add("[S_IDNO3]", lShippingSameAsBilling ? null : tempIns.Institution.IdNo3);
            pDictItems.Add("[S_NAME]", lShippingSameAsBilling ? null : tempIns.InstitutionName);
            pDictItems.Add("[S_STREET]", lShippingSameAsBilling ? null : tempIns.InstitutionStreet);
            pDictItems.Add("[S_CITY]", lShippingSameAsBilling ? null : tempIns.Institution.Address.City);
            pDictItems.Add("[S_ZIP]", lShippingSameAsBilling ? null : tempIns.Institution.Address.Zip);
            // Because ?? binds tighter than ?:, this gives null when shipping matches billing,
            // otherwise the parent geo unit name, or "" when any link in that chain is null.
            pDictItems.Add("[S_GU]", lShippingSameAsBilling ? null : tempIns.Institution.Address.GeoUnit?.ParentGeoUnit?.GeoUnitName ?? "");

            string pharmVer = DynFldItemBO.FindValue("Verif", tempIns.Institution);
            // An empty or missing "Verif" dynamic field is shown as "NO" rather than left blank.
            pDictItems.Add("[VER]", string.IsNullOrEmpty(pharmVer) ? "NO" : pharmVer);
            pDictItems.Add("[S_DATE]", tempIns.DateOfShipping.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));

            pDictItems.Add("[OWNER]", tempIns.Owner.UserName);
            pDictItems.Add("[NO]", tempIns.Owner.Details.PersonalNo);

            // This format has no fixed culture, so day and month names follow the thread culture.
            // Inside ExportSyncfusionExcel that is en-US, while the Word path keeps whatever
            // culture the caller has.
            pDictItems.Add("[PRINT_DATE]", DateTime.Today.ToString("dddd, dd MMMM yyyy"));

            pDictItems.Add("[PAYMENT_TYPE]", tempIns.PaymentDueDate);
            pDictItems.Add("[COOPERATIVE]", tempIns.DistributorCode);

            // The distributor's institution is loaded on demand so the "[MAY_...]" address fields
            // below can be read. Every one of them falls back to "" when the distributor, its
            // institution or its address is missing.
            if (tempIns.Distributor?.Institution != null && !tempIns.Distributor.Institution.IsLoaded)
            {
                new InstitutionBO(tempIns.Distributor.Institution).ensureLoaded();
            }

            pDictItems.Add("[MAY_DIRECCION]",
                tempIns.Distributor?.Institution?.Address?.DisplayName ?? "");
            pDictItems.Add("[MAY_TELEFONO]",
                tempIns.Distributor?.Institution?.Address?.PhoneWork1 ?? "");
            pDictItems.Add("[MAY_DATOS_BANCARIOS]",
                tempIns.Distributor?.Institution?.IBAN ?? "");
            pDictItems.Add("[MAY_POBLACION]",
                tempIns.Distributor?.Institution?.Address?.City ?? "");
            pDictItems.Add("[MAY_PROVINCIA]",
                tempIns.Distributor?.Institution?.Address?.Parish ?? "");
            pDictItems.Add("[MAY_CPOSTAL]",
                tempIns.Distributor?.Institution?.Address?.Zip ?? "");
            pDictItems.Add("[MAY_CIFNIF]",
                tempIns.Distributor?.Institution?.Ico ?? "");
            pDictItems.Add("[MAY_DIRECCION_PRINT]",
                tempIns.Distributor?.Institution?.Address?.PrintName ?? "");

            // Each configured profile adds one extra placeholder: the key is parsed as the Guid of
            // a dynamic field and the value is its label, so a label "IBAN2" becomes "[IBAN2]". A
            // key that is not a valid Guid, or a label that repeats an existing key, throws. The
            // error is shown for that entry only and the loop goes on with the next profile.
            foreach (var item in AppSession.Instance
                .GetModuleSetting<TransferOrdersModuleSetting>().ProfilesForExporList)
            {
                try
                {
                    string lVal = DynFldItemBO.FindValue(new Guid(item.Key), tempIns.Institution);
                    pDictItems.Add($"[{item.Value}]", String.IsNullOrEmpty(lVal) ? "" : lVal);
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex, item);
                }
            }
        }

        /// <summary>
        /// Chooses the print template and routes by its extension. When printTemp is null, the
        /// first template found for the instance's transfer order template is used, and null is
        /// returned when there is none. The match is exact and case-sensitive, so "XLSX" or any
        /// other extension also returns null. forDistributor only affects the Excel path.
        /// </summary>
        public static string ExportSyncfusion(TOtemplateInstanceVO temp, List<TOdetailCTRL.TOValueForGrid> displayListProducts,
            PrintTemplateVO printTemp, bool forDistributor = false, bool openExportedFile = true, string pFileName = "")
        {
            if (printTemp == null)
            {
                printTemp =
                    PrintTemplateBO.FindTemplatesForTOTemplate(temp.TOtemplate.Id).FirstOrDefault();
            }

            if (printTemp == null)
            {
                return null;
            }

            switch (printTemp.Extension)
            {
                case "xls":
                case "xlsx":
                    return ExportSyncfusionExcel(temp, displayListProducts, printTemp, forDistributor, openExportedFile, pFileName);

                case "doc":
                case "docx":
                    // The Word path keeps only rows whose ordered value is above zero, so rows
                    // with a zero value are left out even if they have free pieces.
                    return ExportSyncfusionWord(temp, displayListProducts.Where(q => q.ToValue.Value > 0).ToList(), printTemp, pFileName, openExportedFile);

                default:
                    return null;
            }

        }

        /// <summary>
        /// Adds three piece totals and the row list under the plain key "Order" to the placeholder
        /// dictionary, then prints through WordUtil.Print. With rows of value 5 and 3 and free
        /// pieces 1 and 0, "[PIECES]" is 8 and "[FREE_PIECES]" is 1.
        /// </summary>
        private static string ExportSyncfusionWord(TOtemplateInstanceVO temp, List<TOdetailCTRL.TOValueForGrid> displayListProducts,
            PrintTemplateVO printTemp, string pFileName = null, bool openFile = false)
        {
            var pDictItems = new Dictionary<string, object>();

            BuildDictionaryForReplacements(pDictItems, temp);
            pDictItems.Add("[TOTAL_PIECES]", displayListProducts.Sum(q => q.Pieces + q.FreePieces));
            pDictItems.Add("[PIECES]", displayListProducts.Sum(q => q.ToValue.Value));
            pDictItems.Add("[FREE_PIECES]", displayListProducts.Sum(q => q.ToValue.FreePieces));
            pDictItems.Add("Order", displayListProducts);

            var filename = pFileName;

            // When this module setting is on, the transfer order number replaces any file name
            // passed in.
            if (AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().UseTONumberAsFileNameForTemplateExport)
            {
                filename = temp.TONumber;
            }

            return WordUtil.Print(openFile, true, pDictItems, printTemp, null, filename, null, null);
        }

        /// <summary>
        /// Fills the first worksheet of the template workbook and saves it as .xlsx in the export
        /// directory. Returns the saved path on success and "" when anything throws, which callers
        /// can tell apart from the null that ExportSyncfusion returns when there is no template.
        /// The finally block restores the thread culture and releases the workbook and engine on
        /// both paths.
        /// </summary>
        public static string ExportSyncfusionExcel(TOtemplateInstanceVO temp, List<TOdetailCTRL.TOValueForGrid> displayListProducts,
            PrintTemplateVO printTemp, bool forDistributor = false, bool openExportedFile = true, string pFileName = "")
        {
            ExcelEngine excelEngine = null;
            IWorkbook wb = null;

            var previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // The thread culture is set to en-US for the whole export and restored in finally,
                // so numbers and formulas written into the workbook follow en-US conventions
                // whatever the user's culture is.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                excelEngine = new ExcelEngine();
                wb = CommonExcelServices.OpenWorkbook(excelEngine, printTemp.Data);
                IWorksheet worksheet = wb.Worksheets[0];

                var pDictItems = new Dictionary<string, object>();
                BuildDictionaryForReplacements(pDictItems, temp);

                // Placeholders are replaced only on the first worksheet. The grid markers below
                // are looked up across the whole workbook, and each lookup may return null, in
                // which case the matching writer returns without doing anything.
                CommonExcelServices.ReplacePlaceholders(worksheet, pDictItems);

                var gridStartFidel = CommonExcelServices.GetGridStart("[GRID_START_FIDELITY]", wb);

                var gridStart = CommonExcelServices.GetGridStart("[GRID_START]", wb);
                var gridStartProfitabilityColor = CommonExcelServices.GetGridStart("[PROFITABILITY_COLOR]", wb);

                // The colour rule is the first configured entry whose FSM key matches the
                // template's type or is empty, whose level range contains the profitability, and
                // whose validity range contains the order date, all bounds inclusive.
                // Profitability is rounded to 3 decimals away from zero first, so 0.1235 is
                // compared as 0.124 and 0.12345 as 0.123.
                if (gridStartProfitabilityColor != null)
                {
                    var profitabilityColor = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ProfitabilityColorsByFSMType
                        .FirstOrDefault(p => (p.FSMTypeKey == temp.TOtemplate.TOtemplateFSMType.TypeKey || String.IsNullOrEmpty(p.FSMTypeKey)) &&
                            p.LevelFrom <= Decimal.Round(temp.Profitability.Value, 3, MidpointRounding.AwayFromZero) &&
                            p.LevelTo >= Decimal.Round(temp.Profitability.Value, 3, MidpointRounding.AwayFromZero) &&
                            p.ValidFrom <= temp.Date.Date && p.ValidTo >= temp.Date.Date);


                    if (profitabilityColor != null)
                    {
                        gridStartProfitabilityColor.CellStyle.Color = GetSyncfusionColor(profitabilityColor.ProfitabilityColor);
                        gridStartProfitabilityColor.Text = profitabilityColor.Text;
                    }
                    else
                    {
                        // With no matching rule the marker cell is cleared so the placeholder text
                        // does not remain in the output.
                        gridStartProfitabilityColor.Clear();
                    }
                }

                // The distributor layout writes its own totals block and skips the fidelity sheet.
                // The normal layout writes product rows first, because the fidelity formulas refer
                // to rows of the product grid.
                if (forDistributor)
                {
                    ExportProductItemsForDistributors(displayListProducts, wb, gridStart, temp);
                }
                else
                {
                    ExportProductItems(displayListProducts, wb, gridStart);
                    ExportFidelityDiscounts(displayListProducts, wb, gridStart, gridStartFidel);
                }

                var lResultFile = GetExportFilename(pFileName);

                // FileMode.Create overwrites an existing file with the same name, which happens
                // whenever the same transfer order number is used as the file name again.
                using (FileStream file = new FileStream(lResultFile, FileMode.Create))
                {
                    wb.Version = ExcelVersion.Xlsx;
                    wb.SaveAs(file);
                    wb.Close();
                }

                // The saved file is passed to SaveToHiddenFolder, and then opened only when the
                // caller asks for it. SendExportToInstitution asks for it not to be opened.
                CommonGuiServices.SaveToHiddenFolder(lResultFile);

                if (openExportedFile)
                {
                    CommonGuiServices.OpenFile(lResultFile);
                }

                return lResultFile;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return "";
            }
            finally
            {
                if (wb != null)
                {
                    wb.Close();
                }

                if (excelEngine != null)
                {
                    excelEngine.Dispose();
                }

                System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
            }
        }

        private static Syncfusion.Drawing.Color GetSyncfusionColor(Color color)
        {
            // The colour is packed as a Win32 COLORREF with red in the low byte, so pure red
            // (255, 0, 0) gives 255 and pure blue (0, 0, 255) gives 16711680. That integer is what
            // is passed to FromWin32.
            var iColor = color.R + 256 * color.G + 65536 * color.B;
            return Syncfusion.Drawing.ColorTranslator.FromWin32(iColor);
        }

        /// <summary>
        /// Builds a path in the directory from getEncryptedDirectory and throws IOException when
        /// that directory is null. An empty or null name becomes a 14-digit local timestamp. The
        /// extension is always forced to xlsx, so "TO-15" gives "TO-15.xlsx" and "order.pdf" gives
        /// "order.xlsx". ChangeExtension treats the last dot as the start of the extension, so
        /// "TO.15" gives "TO.xlsx".
        /// </summary>
        public static string GetExportFilename(string filename = null)
        {
            string lResultDir = CommonGuiServices.getEncryptedDirectory();
            if (lResultDir == null)
            {
                throw new System.IO.IOException("Can't get export directory");
            }

            string lFileName = Path.ChangeExtension(
                string.IsNullOrEmpty(filename) ?
                DateTime.Now.ToString("yyyyMMddHHmmss") :
                filename
                ,"xlsx"
            );
            string lResultFile = Path.Combine(lResultDir, lFileName);
            return lResultFile;
        }

        /// <summary>
        /// Writes one row per product on the fidelity sheet, starting at its marker row, and links
        /// each row to the matching product-grid row through formula templates. The template row
        /// carries two formulas in which "_ROW_" is replaced by the product-grid row and
        /// "_FIDELROW_" by the current fidelity row.
        /// </summary>
        private static void ExportFidelityDiscounts(List<TOdetailCTRL.TOValueForGrid> displayListProducts, IWorkbook wb, IRange gridStart, IRange gridStartFidel)
        {
            if (gridStartFidel == null || gridStart == null)
            {
                return;
            }
            IRange fidelRange = gridStartFidel.Worksheet.Range;
            // rowOffset maps a fidelity row to its product-grid row. With the grid starting at 20
            // and the fidelity block at 40, fidelity row 42 maps to 42 + (20 - 40) = 22. A
            // non-empty header cell in column 8, four rows above the fidelity start, marks a
            // template with a free-quantity column, and that shifts both formula columns one place
            // to the right.
            int rowOffset = gridStart.Row - gridStartFidel.Row;

            // detect if we have fifth [Free Qty] column
            int freeQtyColumnOffset = !string.IsNullOrEmpty(fidelRange[gridStartFidel.Row - 4, 8].Cells[0].Text) ?
                1 : 0;

            // Collect formulas
            string fidelTotalPiecesFormula = fidelRange[gridStartFidel.Row, (6 + freeQtyColumnOffset)].Formula;
            // Both formula templates are captured before the loop, because the loop overwrites
            // those same cells with the substituted formula of the first product.
            string fidelTotalFormula = fidelRange[gridStartFidel.Row, (7 + freeQtyColumnOffset)].Formula;

            int row = 0;
            foreach (TOdetailCTRL.TOValueForGrid lRow in displayListProducts)
            {
                CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 1, lRow.SUKL + "-LB", false);
                CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 2, lRow.ProductName, false);
                CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 3, lRow.Pieces, false);
                // Discounts arrive as percentages and are stored as fractions with a percent
                // format, so 12.5 is written as 0.125 and shown as "12.5%".
                CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 4, lRow.Discount / 100, false);
                fidelRange[gridStartFidel.Row + row, 4].NumberFormat = "0.0%";
                CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 5, lRow.FidelDiscount / 100, false);
                fidelRange[gridStartFidel.Row + row, 5].NumberFormat = "0.0%";

                if (freeQtyColumnOffset > 0)
                {
                    CommonExcelServices.CellSetValue(fidelRange, gridStartFidel.Row + row, 6,
                        lRow.ToValue.FreePieces, false);
                }

                // A row is inserted below each written row, so template content beneath the block
                // moves down and is never overwritten by the next product.
                gridStartFidel.Worksheet.InsertRow(gridStartFidel.Row + row + 1, 1, ExcelInsertOptions.FormatDefault);

                string formula = fidelTotalPiecesFormula.Replace("_ROW_", (gridStartFidel.Row + row + rowOffset).ToString())
                                            .Replace("_FIDELROW_", (gridStartFidel.Row + row).ToString());
                fidelRange[gridStartFidel.Row + row, 6 + freeQtyColumnOffset].Formula = formula;

                formula = fidelTotalFormula.Replace("_ROW_", (gridStartFidel.Row + row + rowOffset).ToString())
                                            .Replace("_FIDELROW_", (gridStartFidel.Row + row).ToString());
                fidelRange[gridStartFidel.Row + row, 7 + freeQtyColumnOffset].Formula = formula;

                // Before the next iteration, the current row's formulas are copied into the newly
                // inserted row below.
                if (row + 1 < displayListProducts.Count)
                {
                    fidelRange[gridStartFidel.Row + row + 1, 6 + freeQtyColumnOffset].Formula = fidelRange[gridStartFidel.Row + row, 6 + freeQtyColumnOffset].Formula;
                    fidelRange[gridStartFidel.Row + row + 1, 7 + freeQtyColumnOffset].Formula = fidelRange[gridStartFidel.Row + row, 7 + freeQtyColumnOffset].Formula;
                }

                row++;
            }
            // The totals sit in fixed row 7 of the fidelity sheet. The sum runs from the start row
            // to start + count, which includes the one inserted row after the last product. With a
            // start of 10 and 3 products, the range is C10:C13.
            fidelRange[7, 3].Formula = string.Format("=SUM(C{0}:C{1})", gridStartFidel.Row, gridStartFidel.Row + row);
            fidelRange[7, 6].Formula = string.Format("=SUM(F{0}:F{1})", gridStartFidel.Row, gridStartFidel.Row + row);
            fidelRange[7, 7].Formula = string.Format("=SUM(G{0}:G{1})", gridStartFidel.Row, gridStartFidel.Row + row);

            if (freeQtyColumnOffset > 0)
            {
                fidelRange[7, 8].Formula = string.Format("=SUM(H{0}:H{1})", gridStartFidel.Row, gridStartFidel.Row + row);
            }

        }

        /// <summary>
        /// Distributor layout: column A holds a 1-based line number, F holds the discount as a
        /// fraction, G holds the negative discount amount and H the net line value. After the rows
        /// come a 40-point spacer row and a three-row block with a thick border for gross, discount
        /// and total. These totals are computed in C# rather than by formula.
        /// </summary>
        private static void ExportProductItemsForDistributors(List<TOdetailCTRL.TOValueForGrid> displayListProducts, IWorkbook wb, IRange gridStart, TOtemplateInstanceVO inst)
        {
            if (gridStart == null)
            {
                return;
            }
            IRange range = gridStart.Worksheet.Range;

            int row = 0;
            foreach (TOdetailCTRL.TOValueForGrid lRow in displayListProducts)
            {
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 1, (row + 1).ToString(), false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 2, lRow.SUKL, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 3, lRow.ProductName, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 4, lRow.Pieces, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 5, lRow.Price, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 6, (lRow.Discount / 100), false);

                // For row 12 these become =-D12*E12*F12 and =D12*E12 *(1-F12). With 10 pieces at
                // 2.50 and a discount of 20, G is -5 and H is 20.
                range[gridStart.Row + row, 7].Formula = string.Format("=-D{0}*E{0}*F{0}", (gridStart.Row + row));
                range[gridStart.Row + row, 8].Formula = string.Format("=D{0}*E{0} *(1 - F{0})", (gridStart.Row + row));

                row++;
            }

            // Using the same numbers, the gross is 10 * 2.50 = 25 and the discount is 25 * 0.20 =
            // 5. The total row below shows 25 - 5 = 20, and the discount row shows -5.
            decimal sumNetTotal = displayListProducts.Sum(p => p.Pieces * p.Price);
            decimal sumTotalDiscount = displayListProducts.Sum(p => p.Pieces * p.Price * (p.Discount / 100));

            gridStart.Worksheet.Rows[gridStart.Row + row].RowHeight = 40.0;
            row++;

            // +Border
            gridStart.Worksheet.Range[gridStart.Row + row, 1, gridStart.Row + row + 2, 8].BorderAround(ExcelLineStyle.Thick, Syncfusion.Drawing.Color.Black);

            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 6, "Importe Bruto:", false);
            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 8, sumNetTotal, false);
            gridStart.Worksheet.Rows[gridStart.Row + row].RowHeight = 40.0;
            row++;

            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 6, "Descuento:", false);
            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 8, -sumTotalDiscount, false);
            gridStart.Worksheet.Rows[gridStart.Row + row].RowHeight = 40.0;
            row++;

            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 6, "Total:", false);
            CommonExcelServices.CellSetValue(range, gridStart.Row + row, 8, sumNetTotal - sumTotalDiscount, false);
        }

        /// <summary>
        /// Standard layout: C holds pieces, D the price, E the formula pieces times price, F the
        /// discount fraction and G the net value E*(1-F). For row 12 that is =D12*C12 and
        /// =E12*(1-F12).
        /// </summary>
        private static void ExportProductItems(List<TOdetailCTRL.TOValueForGrid> displayListProducts, IWorkbook wb, IRange gridStart)
        {
            if (gridStart == null)
            {
                return;
            }
            IRange range = gridStart.Worksheet.Range;

            int row = 0;
            foreach (TOdetailCTRL.TOValueForGrid lRow in displayListProducts)
            {
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 1, lRow.SUKL, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 2, lRow.ProductName, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 3, lRow.Pieces, false);
                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 4, lRow.Price, false);

                range[gridStart.Row + row, 5].Formula = string.Format("=D{0}*C{0}", (gridStart.Row + row));

                CommonExcelServices.CellSetValue(range, gridStart.Row + row, 6,
                    (lRow.Discount / 100), false);
                range[gridStart.Row + row, 6].NumberFormat = "0.0%";
                range[gridStart.Row + row, 7].Formula = string.Format("=E{0}*(1-F{0})", (gridStart.Row + row));

                row++;
            }

            // ExportExcelRowNumberWithSummaries picks where the column totals of C, E and G go. -1
            // uses fixed row 18, -2 uses the row after the one past the last product, and a
            // positive value is used as the row number itself. 0 and other negatives add no
            // totals. Each sum runs from the grid start to start + count, so a start of 10 with 3
            // products sums rows 10 to 13.
            var addSummaries = AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>().ExportExcelRowNumberWithSummaries;
            if (addSummaries == -1)
            {
                // template default sums
                range[18, 3].Formula = string.Format("=SUM(C{0}:C{1})", gridStart.Row, gridStart.Row + row);
                range[18, 5].Formula = string.Format("=SUM(E{0}:E{1})", gridStart.Row, gridStart.Row + row);
                range[18, 7].Formula = string.Format("=SUM(G{0}:G{1})", gridStart.Row, gridStart.Row + row);
            }
            else if (addSummaries == -2)
            {
                // far below
                range[gridStart.Row + row + 1, 3].Formula = string.Format("=SUM(C{0}:C{1})", gridStart.Row, gridStart.Row + row);
                range[gridStart.Row + row + 1, 5].Formula = string.Format("=SUM(E{0}:E{1})", gridStart.Row, gridStart.Row + row);
                range[gridStart.Row + row + 1, 7].Formula = string.Format("=SUM(G{0}:G{1})", gridStart.Row, gridStart.Row + row);
            }
            else if (addSummaries > 0)
            {
                range[addSummaries, 3].Formula = string.Format("=SUM(C{0}:C{1})", gridStart.Row, gridStart.Row + row);
                range[addSummaries, 5].Formula = string.Format("=SUM(E{0}:E{1})", gridStart.Row, gridStart.Row + row);
                range[addSummaries, 7].Formula = string.Format("=SUM(G{0}:G{1})", gridStart.Row, gridStart.Row + row);
            }
        }

        /// <summary>
        /// For each instance it exports the template named in the settings and emails the resulting
        /// file. The method stops with no output when that template is not found. Instances the
        /// current user does not own through the role for opening institution transfer orders are
        /// skipped. An exception anywhere, including a missing role at index 0, shows one error and
        /// ends the loop for all remaining instances.
        /// </summary>
        public static void SendExportToInstitution(System.Collections.Generic.List<welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateInstanceVO> list, welvolor.dalnetix.Core.Values.TransferOrder.TransferOrdersModuleSetting _ms)
        {
            try
            {
                var printTemp = welvolor.dalnetix.Core.Objects.PrintTemplateBO.FindTemplatesByName(_ms.ClientExportTemplateName).FirstOrDefault();
                if (printTemp == null)
                {
                    return;
                }

                foreach (var item in list)
                {
                    TOtemplateInstanceBO instance = new TOtemplateInstanceBO(item);
                    instance.EnsureLoaded(true, true, true);

                    if (!RoleBO.IsUserADataOwnerForRole(AppSession.Instance.DataOwnerUser.FindRole(ApplicationType.WinClient, SectionType.TransferOrders, ActionType.OpenInstitutionTransferOrder)[0].Definition, instance.Values.Owner, AppSession.Instance.DataOwnerUser.Values))
                    {
                        continue;
                    }

                    instance.TOvaluesProducts = TOValueBO.GetProductItemsWithValuesForTOinstance(instance.Values, instance.Values.Date, false, 0, null);

                    List<TOdetailCTRL.TOValueForGrid> listToSave = new List<TOdetailCTRL.TOValueForGrid>();
                    if (instance.TOvaluesProducts != null)
                    {
                        // Here only products with a value above zero are exported, and the grid
                        // rows are built with the instance's motivation type, unlike Export, which
                        // passes null.
                        listToSave = instance.TOvaluesProducts.Where(p => p.Value > 0).Select(p => new TOdetailCTRL.TOValueForGrid(p, instance.Values.TOtemplate, instance.Values.MotivationType)).ToList();
                    }

                    // The file is not opened and is named after the transfer order number. A null
                    // result (unsupported extension) or "" (a failed Excel export) skips the email
                    // for that instance.
                    var fileName = ExportSyncfusion(instance.Values, listToSave, printTemp, false, false, instance.Values.TONumber);
                    if (string.IsNullOrEmpty(fileName))
                    {
                        continue;
                    }

                    var subject = _ms.ClientExportEmailSubject;
                    string receiver = instance.Values.Institution.Address?.EmailWork;
                    // The recipient is the institution's work email unless an email profile is
                    // configured and that dynamic field holds a non-null value for the
                    // institution, in which case the field's value is used instead.
                    if (_ms.ClientExportEmailProfileId != null)
                    {
                        var forProfile = DynFldItemBO.findValue(_ms.ClientExportEmailProfileId.Value, instance.Values.Institution.Id);
                        if (forProfile != null && forProfile.Value != null)
                        {
                            receiver = forProfile.Value.ToString();
                        }
                    }

                    welvolor.dalnetix.Client.Win.Base.Services.OutlookUtil.SendEmail(receiver, fileName, subject);
                }
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
    }

}
