/*
 * Moves contract custom-field values between the form and Excel, copies the supplier's
 * dynamic-field values into the contract's custom fields, and routes the module-link toolbar to
 * forms about the contract's supplier. Export writes every entry of _addedControls to a sheet
 * whose Name, Key, Value and Label headings match the columns that import reads back. Import reads
 * the first worksheet, matches each row to an enabled control by key, asks before overwriting
 * non-empty values, then pushes the values into FieldValue and the control, saves the contract and
 * refreshes. The shared state is _addedControls and _contract, and its supplier, BeSupplier,
 * decides which link actions apply.
 */
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using welvolor.dalnetix.Common;
using welvolor.dalnetix.Core.Objects.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Documents.Excel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinToolbars;
using QRCoder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using dalnetix.Core.Objects;
using QRCoder.Exceptions;
using dalnetix.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Services;
using ReactiveUI;
using ExcelEngine = Syncfusion.XlsIO.ExcelEngine;
using IWorksheet = Syncfusion.XlsIO.IWorksheet;
using ExcelExportDataTableOptions = Syncfusion.XlsIO.ExcelExportDataTableOptions;
using IPictureShape = Syncfusion.XlsIO.IPictureShape;
using System.Windows.Controls;
using ExcelDataTable = Syncfusion.XlsIO.ExcelExportDataTableOptions;
using System.Windows.Input;
using Infragistics.Win.DataVisualization;
using Infragistics.Shared;
using GridColumnCollection = Infragistics.Win.UltraWinGrid.ColumnsCollection;
using System.Xml.Serialization;
using System.ComponentModel.Design;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

public partial class ContractFRM : AppBaseForm, IObjectSelector
{

    private void ImportFieldsFromExcel()
    {
        try
        {
            string fileName = null;

            // Only enabled controls can receive imported values, so rows whose key matches a
            // disabled control are counted later as invalid properties rather than updated.
            var editableContractCoFields = _addedControls.Where(p => p.GetEnabled()).ToList();
            if (editableContractCoFields.Count == 0)
            {
                AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgImportContractFieldsNotAvailableBecauseThereAreNoEditableFields,
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.capError,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var oDialog = new OpenFileDialog();
            oDialog.CheckFileExists = true;
            oDialog.Multiselect = false;
            oDialog.Filter = "Excel (*.xls, *.xlsx)|*.xls;*.xlsx";
            // Offers the last exported file as the default choice.
            if (!string.IsNullOrEmpty(lastExporttedFile))
            {
                oDialog.FileName = lastExporttedFile;
            }

            if (oDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            fileName = oDialog.FileName;
            DataTable tblResult = null;
            using (ExcelEngine excelEngine = new ExcelEngine())
            {
                IWorksheet worksheet = null;
                using (var fileSteam = File.OpenRead(fileName))
                {
                    // Only the first worksheet is used, and the file stream is closed once the
                    // workbook is loaded.
                    worksheet = excelEngine.Excel.Application.Workbooks.Open(fileSteam)
                        .Worksheets[0];
                }

                // Exports from row 1, column 1, to the used size of the sheet, so the header row
                // written by GenerateImportFieldsExcel supplies the DataTable column names looked
                // up below.
                tblResult = worksheet
                    .ExportDataTable(1, 1, worksheet.Rows.Length, worksheet.Columns.Length, (ExcelDataTable)399);
            }

            if (tblResult == null)
            {
                return;
            }

            // Because && binds tighter than ||, this requires a Value column plus at least one of
            // Key or Name. A sheet with Value and Name but no Key passes, and a sheet with Key and
            // Name but no Value fails.
            if (!tblResult.Columns.Contains("Value") || !tblResult.Columns.Contains("Key") && !tblResult.Columns.Contains("Name"))
            {
                AppMessageBox.Show(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgImportContractFromExcelMandatoryColumns,
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.capError,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The contract's full field definitions are used to fill in whichever of Key or Name
            // the sheet lacks.
            var contractCoFields = CoFieldBO.GetAllFieldsForContractList(
                new List<ContractVO>
                {
                    _contract.Values
                });

            var rowsToUpdateControlValue = new List<Tuple<ImportRow, ControlCoField>>();
            var rowsToUpdateContractCoField = new List<Tuple<ImportRow, ControlCoField>>();
            var updatedRows = new List<Tuple<ImportRow, ControlCoField>>();
            var failedRows = new List<Tuple<ImportRow, ControlCoField>>();
            var notupdatedRows = new List<Tuple<ImportRow, ControlCoField>>();
            int rowCount = 0;
            int emptyValuesCount = 0;
            int invalidPropertyCount = 0;
            // Each data row lands in exactly one of three buckets: an empty value, an invalid
            // property when no enabled control has the key, or a matched row. Each matched row
            // goes either to the update list or to the unchanged list.
            foreach (DataRow row in tblResult.Rows)
            {
                rowCount++;

                var importValue = row["Value"];
                // A blank Value cell is skipped outright. An empty cell is how a row says "leave
                // this field alone", and it never clears a field.
                if (importValue == DBNull.Value)
                {
                    emptyValuesCount++;
                    continue;
                }

                string key = null;
                string name = null;
                if (tblResult.Columns.Contains("Key"))
                {
                    key = row["Key"].ToString();
                }

                if (tblResult.Columns.Contains("Name"))
                {
                    name = row["Name"].ToString();
                }

                // key stays null only when the sheet has no Key column; the field is then found by
                // display name. A name with no match leaves key null, and such a row normally ends
                // up as an invalid property.
                if (key == null)
                {
                    key = contractCoFields.FirstOrDefault(f => f.DisplayName == name)?.Key;
                }

                // Fills the name the same way when only Key was given, so failure messages can
                // still show the field's display name.
                if (name == null)
                {
                    name = contractCoFields.FirstOrDefault(f => f.Key == key)?.DisplayName;
                }

                string label = tblResult.Columns.Contains("Label") ? row["Label"].ToString() : null;
                // Matching is on key only; the Name column does not override a Key that is
                // present.
                var coFieldControl = editableContractCoFields.FirstOrDefault(p => p.FieldValue.COField.Key == key);

                if (coFieldControl == null)
                {
                    invalidPropertyCount++;
                }
                else
                {
                    var importRow = new ImportRow(importValue, key, label, name, coFieldControl.FieldValue.COField.Type);
                    // Differences on fields that already hold a non-empty value go into this list
                    // so the user can confirm them. Filling a field that is currently empty needs
                    // no confirmation.
                    if (!string.IsNullOrEmpty(coFieldControl.FieldValue.Value) && GetStringValueFromControl(coFieldControl) != importRow.StringValue)
                    {
                        rowsToUpdateControlValue.Add(new Tuple<ImportRow, ControlCoField>(importRow, coFieldControl));
                    }

                    // Compares the import's string form with the control's current string form.
                    // Equal values go to notupdatedRows and appear only as a count in the final
                    // summary.
                    if (GetStringValueFromControl(coFieldControl) != importRow.StringValue)
                    {
                        rowsToUpdateContractCoField.Add(new Tuple<ImportRow, ControlCoField>(importRow, coFieldControl));
                    }
                    else
                    {
                        notupdatedRows.Add(new Tuple<ImportRow, ControlCoField>(importRow, coFieldControl));
                    }
                }
            }

            if (rowsToUpdateControlValue.Count > 0)
            {
                // Lists one line per field to be overwritten, in the form "Display: 'current text'
                // => 'imported value'", for the confirmation box.
                string rowsToUpdateMessage = string.Join(Environment.NewLine, rowsToUpdateControlValue.Select(a => $"{a.Item2.FieldValue.COField.DisplayName}: '{a.Item2.Ctrl.Text}' => '{a.Item1.Value}'"));
                string msgConfirmOverwrite = dalnetix.Client.Win.SharedStrings.Resources.Strings.msgConfirmContractFieldsOverwriting;
                if (AppMessageBox.Show(rowsToUpdateMessage, msgConfirmOverwrite,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    // Cancelling aborts the whole import, so nothing is written, including changes
                    // to fields that were empty.
                    return;
                }
            }

            foreach (var pair in rowsToUpdateContractCoField)
            {
                var importRow = pair.Item1;
                var coFieldControl = pair.Item2;

                // Assigns the value to FieldValue first, because UpdateControlValue reads it from
                // FieldValue to refresh the control.
                coFieldControl.FieldValue.Value = importRow.StringValue;

                // An empty Label cell keeps the existing label instead of blanking it.
                if (!string.IsNullOrEmpty(importRow.Label))
                {
                    coFieldControl.FieldValue.Label = importRow.Label;
                }

                // A getmore-att row without a label is treated as failed without calling
                // UpdateControlValue. Otherwise a false return from UpdateControlValue marks the
                // row as failed.
                if ((importRow.Type == "getmore-att" && String.IsNullOrEmpty(importRow.Label)) ||
                    !UpdateControlValue(coFieldControl.Ctrl, coFieldControl.FieldValue, null, false, coFieldControl.GetEnabled()))
                {
                    failedRows.Add(pair);
                }
                else
                {
                    updatedRows.Add(pair);
                    // Only successfully applied fields are marked dirty, so the save below
                    // persists just those fields.
                    coFieldControl.FieldValue.SetDirty();
                }
            }

            // Saving and refreshing happen only when at least one field changed, so an import with
            // no changes does not trigger a save.
            if (updatedRows.Count > 0)
            {
                saveContract();
                refreshData();
            }

            // prepare messages for AppMessageBox
            var successLines = string.Join(Environment.NewLine, updatedRows.Select(a => $"{a.Item2.FieldValue.COField.DisplayName}: '{a.Item1.StringValue}'"));

            // Each failed row is formatted with the localized template using its value, name, key
            // and type, in that order.
            var failedLines = string.Join(Environment.NewLine,
                failedRows.Select(a => a.Item1)
                .Select(importRow => String.Format(
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.msgCouldNotImportValue,
                    importRow.Value, 
                    importRow.Name, 
                    importRow.Key, 
                    importRow.Type))
                );


            // Sections are separated by a blank line, and an empty section adds no separator. For
            // example, two successes and no failures give two success lines, one blank line, then
            // the skipped, invalid and unchanged counts.
            var message = $"{successLines}{(!string.IsNullOrEmpty(successLines) ? Environment.NewLine : string.Empty)}{(!string.IsNullOrEmpty(successLines) ? Environment.NewLine : string.Empty)}{failedLines}{(!string.IsNullOrEmpty(failedLines) ? Environment.NewLine : string.Empty)}{(!string.IsNullOrEmpty(failedLines) ? Environment.NewLine : string.Empty)}{(string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgImportContractFieldsSkippedAndNotEditable, emptyValuesCount, invalidPropertyCount, notupdatedRows.Count))}";
            string capConfirm = string.Format(dalnetix.Client.Win.SharedStrings.Resources.Strings.msgContractFieldsImported, updatedRows.Count);

            // A warning icon appears when any row failed or referenced a field that is unknown or
            // not editable; otherwise the icon is informational.
            AppMessageBox.Show(message, capConfirm,
                MessageBoxButtons.OK, ((failedRows.Count > 0 || invalidPropertyCount > 0) ? MessageBoxIcon.Warning : MessageBoxIcon.Information));
        }
        catch (Exception e)
        {
            // Any exception during reading, matching or saving ends the import here and is
            // reported with its message only.
            AppMessageBox.Show(e.Message, dalnetix.Client.Win.SharedStrings.Resources.Strings.capError,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }


    /// <summary>
    /// Returns the chosen path after writing and opening the file, or null when the dialog is
    /// cancelled.
    /// </summary>
    private string ExportFieldsToExcel()
    {
        string fileName = null;
        // Falls back to the system temp folder when no export folder is configured.
        string pathForLastContracts = AppSession.Instance.SystemInfo.Values.ExportFolder ?? Path.GetTempPath();

        var oDialog = new SaveFileDialog();
        oDialog.Title = dalnetix.Client.Win.SharedStrings.Resources.Strings.capSaveContractFieldsTo;
        oDialog.Filter = "Excel Files|*.xlsx";
        oDialog.InitialDirectory = pathForLastContracts;
        // The suggested name is the contract type name, an underscore, and the current time to the
        // second, with no extension. When the contract has no type, the name starts with the
        // underscore.
        oDialog.FileName = Path.Combine(pathForLastContracts, $"{_contract.Values.Type?.TypeName}_{DateTime.Now.ToString("yyyyMMddHHmmss")}");
        if (oDialog.ShowDialog() == DialogResult.OK)
        {
            // Passes every added control, enabled or not, so the sheet also lists fields that
            // import would report as not editable.
            GenerateImportFieldsExcel(this._addedControls, oDialog.FileName);
            fileName = oDialog.FileName;
            ShellHelper.OpenFile(fileName);
        }

        return fileName;
    }

    /// <summary>
    /// Builds the template that ImportFieldsFromExcel reads back. Import uses the Name, Key, Value
    /// and Label columns; Type and Possible Values are there for the person filling in the sheet.
    /// </summary>
    private void GenerateImportFieldsExcel(List<ControlCoField> editableContractCoFields, string FileName)
    {
        using (ExcelEngine excelEngine = new ExcelEngine())
        {
            var workbook = excelEngine.Excel.Application.Workbooks.Create(1);
            var worksheet = workbook.Worksheets[0];
            int firstcol = 1;
            int firstrow = 1;

            var cellHeadings = new List<string>
                { "Name", "Key", "Type", "Value", "Label", "Possible Values" };
            // Writes the six bold headings in row 1; the loop count has to match the number of
            // entries in cellHeadings.
            for (int i = 0; i < 6; i++)
            {
                var range = worksheet.Range[firstrow, firstcol + i];
                range.Text = cellHeadings[i];
                range.CellStyle.Font.Bold = true;
            }

            // Rows start at row 2 and are sorted by display name, so the row order does not follow
            // the control order on the form.
            foreach (var field in editableContractCoFields.OrderBy(f => f.FieldValue.COField.DisplayName))
            {
                firstrow++;
                worksheet.Range[firstrow, 1].Text = field.FieldValue.COField.DisplayName;
                worksheet.Range[firstrow, 2].Text = field.FieldValue.COField.Key;
                worksheet.Range[firstrow, 3].Text = field.FieldValue.COField.Type;
                // Value is set through Value, not Text, so the spreadsheet library can interpret
                // it as a number or date where possible; the other cells are plain text.
                worksheet.Range[firstrow, 4].Value = field.FieldValue.Value;
                worksheet.Range[firstrow, 5].Text = field.FieldValue.Label;
                // Only list-type fields get their allowed values, joined with a pipe.
                if (field.FieldValue.COField.Type == "valuelist" ||
                    field.FieldValue.COField.Type == "multivalue")
                {
                    worksheet.Range[firstrow, 6].Text = string.Join("|", field.FieldValue.COField.ValueListItems.Select(s => s.Value));
                }

            }

            // File.Create overwrites an existing file with the same name.
            using (FileStream stream = File.Create(FileName))
            {
                workbook.SaveAs(stream);
            }
        }
    }
    
    /// <summary>
    /// The pairs in MS.CustomFieldDynamicProfilePairs map a contract custom-field id (Key) to the
    /// Value handed to DynFldItemBO.findValue together with the supplier id.
    /// </summary>
    private void CopyCustomFieldsFromPersonToContract()
    {
        // save newly added custom fields
        _contract.CustomFields = _addedControls.Select(p => p.FieldValue).ToList();
        // Saves the values from the form first, so anything not yet stored is not lost before
        // supplier values are written over it.
        saveContract();

        if (this._contract.CustomFields == null)
        {
            this._contract.CustomFields = new List<CoFieldValueVO>();
        }
        else if (this._contract.CustomFields.Count > 0)
        {
            bool overwriteContractCustomFields = false;
            // Asks only when a mapped field already exists on the contract with a different value.
            // Adding fields that are missing, or rewriting equal values, goes ahead without a
            // prompt.
            foreach (var cfdf in MS.CustomFieldDynamicProfilePairs)
            {
                var dfi = DynFldItemBO.findValue(cfdf.Value, this._contract.Values.BeSupplier.Id);
                if (dfi != null && dfi.Value != null &&
                    this._contract.CustomFields.FirstOrDefault(c => c.COField.Id == cfdf.Key) is var customField &&
                    customField != null && customField.Value != dfi.Value.ToString())
                {
                    overwriteContractCustomFields = true;
                    break;
                }
            }

            if (overwriteContractCustomFields)
            {
                if (AppMessageBox.Show(this.LocalizeKey("msgSureOverwriteCustomFields", "This contract already contains custom fields. Are you sure you want to overwrite them?"), 
                    "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }   
            }
        }

        // Every mapped pair whose supplier value exists is applied, and pairs with no supplier
        // value leave the contract field as it is.
        foreach (var cfdf in MS.CustomFieldDynamicProfilePairs)
        {
            var dfi = DynFldItemBO.findValue(cfdf.Value, this._contract.Values.BeSupplier.Id);
            if (dfi != null && dfi.Value != null)
            {
                var customField = this._contract.CustomFields.FirstOrDefault(c => c.COField.Id == cfdf.Key);
                // Creates the field entry on the contract when it is missing, keyed by the
                // custom-field id from the pair.
                if (customField == null)
                {
                    customField = new CoFieldValueVO
                    {
                        IdContract = this._contract.Values.Id,
                        IdCoType = this._contract.Values.Type.Id,
                        COField = new CoFieldVO(cfdf.Key)
                    };
                    this._contract.CustomFields.Add(customField);
                }

                // Entries created before the contract had an id carry Guid.Empty and get the
                // contract id attached here.
                if (customField.IdContract == Guid.Empty)
                {
                    customField.IdContract = this._contract.Values.Id;
                }
                customField.Value = dfi.Value.ToString();
                customField.SetDirty();
                // Each value is saved on its own as the data-owner user rather than through
                // saveContract, and the form is refreshed once at the end.
                CoFieldBO.SaveValue(customField, AppSession.Instance.DataOwnerUser.Values);
            }
        }
        this.refreshData();
    }

    /// <summary>
    /// Opens the update request type selector for the contract's supplier (a person with its first
    /// workplace preselected, or an institution); the selector offers the request types.
    /// </summary>
    private void ShowUpdateRequest()
    {
        switch (_contract.Values.BeSupplier)
        {
            case PersonVO person:
                var personBO = new PersonBO(person);
                var workplaces = personBO.ListAllWorkplaces(false);
                // The property pattern also guards against a null list. With no workplaces the
                // person BO is passed on without one.
                if (workplaces is { Count: > 0 })
                    personBO.Workplace = new WorkplaceBO(workplaces[0]);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<PersonBO> { personBO });
                break;
            // Suppliers that are neither a person nor an institution match no case, and nothing
            // opens.
            case InstitutionVO institution:
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.UpdateRequestTypeSelectorFRM, new List<InstitutionBO> { new InstitutionBO(institution) });
                break;
        }
    }

    private void tbmModuleLinks_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
    {
        try
        {
            // The person and institution variants of a link share one handler. The handler picks
            // the right form from the supplier's runtime type, not from which tool was clicked.
            switch (e.Tool.Key)
            {
                case "tbmModuleLinks_UpdateRequestInstitution":
                case "tbmModuleLinks_UpdateRequestPerson":
                    ShowUpdateRequest();
                    break;
                case "tbmModuleLinks_PersonDetail":
                case "tbmModuleLinks_InstitutionDetail":
                    ShowDetail();
                    break;
                case "tbmModuleLinks_InstitutionProfiles":
                case "tbmModuleLinks_PersonProfiles":
                    ShowProfiles();
                    break;
                case "tbData_TMDetail":
                    ShowTMDetail();
                    break;
                case "tbData_ShowOrders":
                    ShowOrders();
                    break;
                default:
                    break;
            }

        }
        catch (Exception ex)
        {
            // Errors from any link action are reported here instead of leaving the toolbar event.
            AppSession.showErrorMessage(ex);
        }
    }

    private void ShowProfiles()
    {
        if (this._contract != null && this._contract.Values != null && this._contract.Values.BeSupplier != null)
        {
            // Anything that is not a PersonVO is treated as an institution and passed on through
            // an as-cast.
            if (this._contract.Values.BeSupplier is PersonVO)
            {
                var person = new PersonBO((PersonVO)this._contract.Values.BeSupplier);
                // Loads the person before DynamicFieldsFRM is shown.
                person.ensureLoaded(false, false, false);
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, person);
            }
            else
            {
                var institution = new InstitutionBO(this._contract.Values.BeSupplier as InstitutionVO);
                institution.ensureLoaded();
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DynamicFieldsFRM, institution);
            }
        }
    }

    private void ShowDetail()
    {
        var beSupplier = this._contract?.Values?.BeSupplier;
        if (beSupplier != null)
        {
            // Person suppliers open the person detail form, and all other suppliers open the
            // institution detail form.
            if (beSupplier is PersonVO personVo)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM,
                    new PersonBO(personVo), true);
            }
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.InstitutionDetailFRM,
                    new InstitutionBO(this._contract.Values.BeSupplier as InstitutionVO), true);
            }

        }
    }

    private void ShowTMDetail()
    {
        var beSupplier = this._contract?.Values?.BeSupplier;
        if (beSupplier != null)
        {
            // Unlike ShowDetail, this passes the supplier VO itself rather than a BO wrapping it.
            if (beSupplier is PersonVO personVo)
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM,
                    personVo, true);
            }
            else
            {
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TMDetailFRM,
                    this._contract.Values.BeSupplier as InstitutionVO, true);
            }
        }
    }


    private void ShowOrders()
    {
        // Orders are shown only for institution suppliers; for a person, or with no supplier,
        // nothing happens.
        if(this._contract?.Values?.BeSupplier is InstitutionVO beSupplier)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.TransferOrderListFRM,
                    true, beSupplier);
        }
    }

    private void EnableLinkButtons()
    {
        // The tools are enabled only when the contract has a supplier, whatever its type.
        var enable = (this._contract?.Values?.BeSupplier != null);
        // Only the three person-named tools are toggled here; the institution variants and the
        // data tools keep whatever state they already have.
        tbmModuleLinks.Tools["tbmModuleLinks_UpdateRequestPerson"].SharedProps.Enabled = enable;
        tbmModuleLinks.Tools["tbmModuleLinks_PersonDetail"].SharedProps.Enabled = enable;
        tbmModuleLinks.Tools["tbmModuleLinks_PersonProfiles"].SharedProps.Enabled = enable;
    }

}
