/*
 * Shows the entries of one expense diary in a grid and runs a toolbar of actions over them.
 * Setting ExpenseDiary loads the diary, resolves the primary and secondary currencies for the
 * period start, rebuilds the DataSet the grid is bound to, and then refreshes toolbar state and
 * the month-export template list. Edit, add-new and clone are passed to the host through
 * OnActionRequestedEventHandler. Delete, refresh, print, PDF export and the monthly export run
 * inside the control. The grid's active row is the shared selection state: SelectedEntry reads its
 * hidden cItemId and looks the entry up in the diary, and most handlers depend on that lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Seltevan.Common;
using TelsaVio.Client.Win.App.Forms.Finance.ExpenseDiary;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Objects.Finance;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;


using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.App.Controls;
using Syncfusion.UI.Xaml.Grid;

using System.Drawing;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Core.Objects;
using dalnetix.Client.Win.SharedStrings.Resources;
using System.IO;
using System.Diagnostics;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;
using welvolor.dalnetix.Exporter;



namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    public class ExpenseEntryListCTRL : AppBaseUserControl
    {
        #region Events
        /// <summary>
        /// Raised with the chosen RequestedActions value for work the host carries out. With no
        /// subscriber, OnActionRequested raises nothing and the request has no effect.
        /// </summary>
        public event EventHandler<ActionRequestedEventArgs> OnActionRequestedEventHandler;

        protected void OnActionRequested(RequestedActions action)
        {
            OnActionRequestedEventHandler?.Invoke(this, new ActionRequestedEventArgs(action));
        }

        /// <summary>
        /// Carries one action value, set once in the constructor and read-only afterwards.
        /// </summary>
        public class ActionRequestedEventArgs : EventArgs
        {
            public RequestedActions Action { get; }

            public ActionRequestedEventArgs(RequestedActions pAction)
            {
                Action = pAction;
            }
        }
        #endregion

        
        /// <summary>
        /// The field initialiser creates an empty set. initializeItemsDS replaces it with one
        /// holding the "Main" table before binding, and refreshItemsDS relies on Tables[0] being
        /// that table.
        /// </summary>
        private DataSet _itemsDS = new DataSet("Items");
        /// <summary>
        /// Diary whose Expenses fill the grid. It is null until ExpenseDiary is assigned, and
        /// refreshData and refreshItemsDS return early while it is null.
        /// </summary>
        private DiaryBO _diary;
        /// <summary>
        /// Resolved in refreshData for the diary period's start date. These values supply the
        /// amount column captions and are passed to the monthly exporter. A null _secCur makes
        /// refreshItemsDS hide the secondary-currency columns.
        /// </summary>
        private CurrencyVO _priCur;
        private CurrencyVO _secCur;
        /// <summary>
        /// Templates allowed by the user's Print roles for the ExpenseDiary section in the Win
        /// client. The list is loaded once in InitializeComponents.
        /// </summary>
        private List<PrintTemplateVO> _printTemplates;
        /// <summary>
        /// Links from entry types to print templates, loaded once. SetPrintTemplates intersects
        /// these links with _printTemplates for the active entry's type.
        /// </summary>
        private List<EDPrintTemplateVO> _edPrintTemplates;
        /// <summary>
        /// Requests this control can raise to its host. The enum is byte-backed, with None as zero.
        /// </summary>
        public enum RequestedActions : byte
        {
            None = 0,
            Save,
            AddNew,
            Clone,
            Select,
            Delete,
            Refresh,
            DeleteTracking,
            Edit
        }
        /// <summary>
        /// Hidden from designer serialization, so the designer never writes a diary into
        /// InitializeComponent. Every assignment, even of the same diary, triggers a full
        /// refreshData. The getter only returns the field.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiaryBO ExpenseDiary
        {
            set
            {
                _diary = value;
                refreshData();
            }

            get
            {
                return _diary;
            }
        }
        /// <summary>
        /// Selection is held only by the grid's active row; no field of this control stores it.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EntryVO SelectedEntry
        {
            set
            {
                try
                {
                    // Null clears the grid selection and returns before enableToolbars, so toolbar
                    // state stays as it was.
                    if (value == null)
                    {
                        grdMain.ActiveRow = null;
                        return;
                    }

                    // Find the row in the grid that corresponds to the selected entry
                    var rowToSelect = grdMain.Rows.FirstOrDefault(r =>
                    {
                        // Rows are matched on the hidden cItemId column. A row whose cell is not a
                        // Guid never matches.
                        var cellValue = grdMain.GetCellValue(r, "cItemId");
                        if (cellValue is Guid cellId)
                        {
                            return cellId.Equals(value.Id);
                        }
                        return false;
                    });

                    // If the entry has no row in the grid, the active row is left unchanged, but
                    // the toolbars are still re-evaluated below.
                    if (rowToSelect != null)
                    {
                        grdMain.ActiveRow = rowToSelect;
                    }
                    enableToolbars();
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user and swallowed, so assigning this property does
                    // not throw.
                    AppSession.showErrorMessage(ex);
                }
            }

            get
            {
                try
                {
                    Guid entryId;
                    // Reads the active row's cItemId. Anything that is not a Guid, such as an
                    // empty cell, makes the getter return null.
                    object valu = grdMain.GetCellValue(grdMain.ActiveRow, "cItemId");
                    if (valu is Guid)
                    {
                        entryId = (Guid)valu;
                        // The entry comes from the diary by id rather than from the grid row, so
                        // it reflects the diary's in-memory state. Each read of SelectedEntry
                        // repeats this lookup.
                        return _diary.getEntryById(entryId);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    // After the error message, null is returned, so callers treat a failed lookup
                    // as nothing selected.
                    AppSession.showErrorMessage(ex);
                    return null;
                }
            }
        }

        public ExpenseEntryListCTRL()
        {
            // The designer-built grid and toolbar manager must exist before InitializeComponents
            // binds data and attaches handlers to them.
            InitializeComponent();
            InitializeComponents();
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the toolbar manager and image list that InitializeComponent
            // created with it.
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Adds toolbar buttons at runtime: five fixed buttons, then two role-gated groups, each a
        /// combo plus its buttons. Image indices are looked up by file name in the shared image
        /// list.
        /// </summary>
        private void InitializeToolbarsManagers()
        {
            try
            {
                // The shared image list is assigned before any button is added, so the indices
                // from ilstGetIndexFromName refer to this list.
                tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
                UltraToolbar toolBar = tbmMain.Toolbars["tbMain"];

                addMenuItem(tbmMain, toolBar, "tbMain_AddNew", "Add New", ImageListFRM.Instance.ilstGetIndexFromName("New.png"));
                addMenuItem(tbmMain, toolBar, "tbMain_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
                addMenuItem(tbmMain, toolBar, "tbMain_Clone", "Clone", ImageListFRM.Instance.ilstGetIndexFromName("Clone.png"));
                addMenuItem(tbmMain, toolBar, "tbMain_Delete", "Delete", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));
                addMenuItem(tbmMain, toolBar, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));

                // The month-export combo and button exist only for users with the MonthExport
                // role. ReloadMontExportTemplates checks Exists before touching the combo.
                // ExportDiarySyncfusion reads the combo directly, which is safe because the button
                // that calls it exists only in this same branch.
                if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ExpenseDiary, welvolor.dalnetix.Core.Values.ActionType.MonthExport))
                {
                    // The combo is registered in tbmMain.Tools first and then placed on the
                    // toolbar by key. AddTool needs the key to be in the manager's tool collection
                    // already.
                    ComboBoxTool cmbMonthExport = new ComboBoxTool("tbMain_cmbMonthExport");
                    cmbMonthExport.SharedProps.Width = 150;
                    tbmMain.Tools.Add(cmbMonthExport);
                    toolBar.Tools.AddTool("tbMain_cmbMonthExport");
                    addMenuItem(tbmMain, toolBar, "tbMain_MonthExport", "Export of monthly regulation", ImageListFRM.Instance.ilstGetIndexFromName("export_monthly_billing.png"));
                }

                // The Print role gates the template combo and both the Print and Export PDF
                // buttons. Print and SetPrintTemplates look up the combo by this key.
                if (AppSession.Instance.IsUserInRole(welvolor.dalnetix.Core.Values.SectionType.ExpenseDiary, welvolor.dalnetix.Core.Values.ActionType.Print))
                {
                    ComboBoxTool cmbPrintTemplate = new ComboBoxTool("tbMain_cmbPrintTemplate");
                    cmbPrintTemplate.SharedProps.Width = 150;
                    tbmMain.Tools.Add(cmbPrintTemplate);
                    toolBar.Tools.AddTool("tbMain_cmbPrintTemplate");

                    ((ToolBase)addMenuItem(tbmMain, toolBar, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png"))).SharedProps.Enabled = true;
                    ((ToolBase)addMenuItem(tbmMain, toolBar, "tbMain_ExportPDF", "Export PDF", ImageListFRM.Instance.ilstGetIndexFromName("print_PDF.png"))).SharedProps.Enabled = true;

                    // Setting the display style on the manager-level tool applies it to every
                    // instance of that tool.
                    tbmMain.Tools["tbMain_Print"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
                    tbmMain.Tools["tbMain_ExportPDF"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
                }
            }
            catch (Exception ex)
            {
                // A failure here leaves the toolbar partly built; only the message text is shown.
                AppMessageBox.Show(ex.Message);
            }
        }

        private void InitializeComponents()
        {
            // Skipped in the designer, where the session, settings and data are not available.
            if (IsDesignMode)
                return;

            try
            {
                // Controls are localized before the toolbar is built.
                localizeUserControlControls(this);
                InitializeToolbarsManagers();

                grdMain.AfterRowActivate += grdMain_AfterRowActivate;
                grdMain.LinkClicked += grdMain_LinkClicked;
                grdMain.InitializeColumn += grdMain_InitializeColumn;
                grdMain.InitializeLayout += (_, _) => updateGridColumnsOrder();

                // The schema must be bound before column order and visibility are applied, because
                // those calls address columns by name.
                initializeItemsDS();
                updateGridColumnsOrder();

                // Only roles whose definition combines the Print action, the ExpenseDiary section
                // and the WinClient application type select templates here.
                _printTemplates = PrintTemplateBO.FindTemplatesForRoles(AppSession.Instance.DataOwnerUser.Roles.Where(p =>
                    p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.Print && p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.ExpenseDiary && p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient).ToList());
                // The full link list is kept and filtered per entry type later, in
                // SetPrintTemplates.
                _edPrintTemplates = BaseBO<EDPrintTemplateVO, EDPrintTemplateDO>.List().ToList();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void tbmMain_ToolClick(object sender, ToolClickEventArgs e)
        {
            grdMain.Focus();
            try
            {
                // Edit, AddNew and Clone are forwarded to the host. Delete, Refresh, the monthly
                // export, Print and PDF export run here. Any other key shows a not-available
                // message.
                switch (e.Tool.Key)
                {
                    case "tbMain_Edit":
                        OnActionRequested(RequestedActions.Edit);
                        break;
                    case "tbMain_AddNew":
                        OnActionRequested(RequestedActions.AddNew);
                        break;
                    case "tbMain_Clone":
                        OnActionRequested(RequestedActions.Clone);
                        break;
                    case "tbMain_Delete":
                        deleteEntry();
                        break;
                    case "tbMain_Refresh":
                        // Entries are reloaded into the diary first, so the following refreshData
                        // rebuilds the grid from the reloaded list.
                        _diary.ReloadEntries();
                        refreshData();
                        break;
                    case "tbMain_MonthExport":
                        ExportDiarySyncfusion();
                        break;
                    case "tbMain_Print":
                        // The same routine serves both buttons; the flag chooses PDF output
                        // instead of printing.
                        Print(false);
                        break;
                    case "tbMain_ExportPDF":
                        Print(true);
                        break;
                    default:
                        AppMessageBox.Show("Action is not available at this time!");
                        break;
                }
            }
            catch (Exception ex)
            {
                AppMessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Merges the selected entry into the template chosen in the print combo. If no template is
        /// chosen or no entry is selected, it returns without any message.
        /// </summary>
        private void Print(bool printToPDF)
        {
            PrintTemplateVO template = null;
            ComboBoxTool cmbPrintTemplate = (ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"];
            if (cmbPrintTemplate.SelectedItem != null)
                template = ((ValueListItem)cmbPrintTemplate.SelectedItem).DataValue as PrintTemplateVO;

            if (template == null || SelectedEntry == null)
                return;

            // SelectedEntry is looked up again here, so the dictionary is built from the diary's
            // current copy of the entry.
            Dictionary<string, object> replacements = BuildDictionaryForReplacements(SelectedEntry);
            WordUtil.Print(true, printToPDF, replacements, template, null, null, null, null);
        }

        /// <summary>
        /// Builds the placeholder-to-value map that WordUtil.Print fills into the template. Person
        /// and institution fields come only from the first target, and up to 30 target names get
        /// numbered keys.
        /// </summary>
        private Dictionary<string, object> BuildDictionaryForReplacements(EntryVO entryVO)
        {
            Dictionary<string, object> replacements = new Dictionary<string, object>();
            // A null entry gives an empty map; Print has already returned before calling this with
            // no selection.
            if (entryVO == null)
                return new Dictionary<string, object>();

            // With no targets, NAME and PLACE are empty and none of the WORKPLACE_* or
            // INSTITUTION_* keys are added at all, rather than being added with empty values.
            bool hasTargets = entryVO.Targets != null && entryVO.Targets.Count > 0;
            replacements.Add("[ED_PRNTMP_NAME]", hasTargets ? entryVO.Targets[0].Name : string.Empty);

            string place = string.Empty;
            if (hasTargets)
            {
                // When the first target is a person, its workplace supplies the place (the address
                // city), the address and the workplace institution's details. Otherwise those keys
                // are added with empty strings.
                PersonVO person = entryVO.Targets[0].ReferencedObject as PersonVO;
                if (person != null)
                {
                    PersonBO personBO = new PersonBO(person);
                    // The workplace must be loaded before Workplace is read on the next line.
                    personBO.findWithWorkplace(true, false);
                    place = personBO.Workplace.GetAddressCityName();
                    replacements.Add("[ED_PRNTMP_WORKPLACE_ADDRESS]", personBO.Workplace.Values.Address.PrintName);

                    InstitutionBO workplaceInstitution = new InstitutionBO(personBO.Workplace.Values.Institution);
                    // The workplace institution is loaded before its name, ICO, DIC and IBAN are
                    // read.
                    workplaceInstitution.ensureLoaded();
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_NAME]", workplaceInstitution.Values.DisplayName);
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_ICO]", workplaceInstitution.Values.Ico);
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_DIC]", workplaceInstitution.Values.Dic);
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_IBAN]", workplaceInstitution.Values.IBAN);
                }
                else
                {
                    replacements.Add("[ED_PRNTMP_WORKPLACE_ADDRESS]", "");
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_NAME]", "");
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_ICO]", "");
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_DIC]", "");
                    replacements.Add("[ED_PRNTMP_WORKPLACE_INSTITUTION_IBAN]", "");
                }

                // The first target is tested as an institution independently of the person branch,
                // so each group of keys is filled or blanked on its own.
                InstitutionVO institution = entryVO.Targets[0].ReferencedObject as InstitutionVO;
                if (institution != null)
                {
                    InstitutionBO institutionBO = new InstitutionBO(institution);
                    institutionBO.ensureLoaded();
                    replacements.Add("[ED_PRNTMP_INSTITUTION_NAME]", institutionBO.Values.DisplayName);
                    replacements.Add("[ED_PRNTMP_INSTITUTION_ADDRESS]", institutionBO.Values.Address.PrintName);
                    replacements.Add("[ED_PRNTMP_INSTITUTION_ICO]", institutionBO.Values.Ico);
                    replacements.Add("[ED_PRNTMP_INSTITUTION_DIC]", institutionBO.Values.Dic);
                    replacements.Add("[ED_PRNTMP_INSTITUTION_IBAN]", institutionBO.Values.IBAN);
                }
                else
                {
                    replacements.Add("[ED_PRNTMP_INSTITUTION_NAME]", "");
                    replacements.Add("[ED_PRNTMP_INSTITUTION_ADDRESS]", "");
                    replacements.Add("[ED_PRNTMP_INSTITUTION_ICO]", "");
                    replacements.Add("[ED_PRNTMP_INSTITUTION_DIC]", "");
                    replacements.Add("[ED_PRNTMP_INSTITUTION_IBAN]", "");
                }
            }

            replacements.Add("[ED_PRNTMP_PLACE]", place);
            replacements.Add("[ED_PRNTMP_DESCRIPTION]", entryVO.Description);

            // The owner is loaded only when needed, because its UserName fills REPNAME.
            if (!ExpenseDiary.Values.Owner.IsLoaded)
                new UserBO(ExpenseDiary.Values.Owner).ensureLoaded();

            replacements.Add("[ED_PRNTMP_REPNAME]", ExpenseDiary.Values.Owner.UserName);
            replacements.Add("[ED_PRNTMP_DATE]", entryVO.Date.ToShortDateString());
            // With no cost center, PRODUCT is empty; otherwise it takes the cost center's caption.
            replacements.Add("[ED_PRNTMP_PRODUCT]", entryVO.CostCenter != null ? entryVO.CostCenter.Caption : string.Empty);
            // The spaces in the pattern are literal characters, not culture group separators. Two
            // decimals are always shown, and the decimal point follows the current culture.
            replacements.Add("[ED_PRNTMP_PRICE]", entryVO.Amount.ToString("### ### ###.00"));

            // With two targets, NAME_1 and NAME_2 hold their names and NAME_3 to NAME_30 are empty
            // strings. Targets beyond the thirtieth get no key.
            for (int i = 1; i <= 30; i++)
            {
                string name = null;
                if (entryVO.Targets != null && entryVO.Targets.Count >= i)
                    name = entryVO.Targets[i - 1].Name;
                replacements.Add($"[ED_PRNTMP_NAME_{i}]", name ?? string.Empty);
            }

            return replacements;
        }

        private void grdMain_AfterRowActivate(object sender, EventArgs e)
        {
            // Toolbar state is recomputed first. The print-template list then narrows to templates
            // linked to the newly active entry's type.
            enableToolbars();
            if (SelectedEntry != null)
                SetPrintTemplates(SelectedEntry.Type);
        }

        private void grdMain_InitializeRow(object sender, SfGridInitializeRowEventArgs e)
        {
            // Rows without a data row or with no EntryStatus value in cStatusEnum are left
            // uncoloured. Statuses not listed below reset to Color.Empty.
            if (e.DataRow == null || !(e.DataRow["cStatusEnum"] is EntryVO.EntryStatus status))
                return;

            switch (status)
            {
                case EntryVO.EntryStatus.Approved:
                    e.BackColor = Color.LightGreen;
                    break;
                case EntryVO.EntryStatus.Returned:
                    e.BackColor = Color.LightSalmon;
                    break;
                case EntryVO.EntryStatus.Rejected:
                    e.BackColor = Color.LightPink;
                    break;
                case EntryVO.EntryStatus.Closed:
                    e.BackColor = Color.LightGray;
                    break;
                case EntryVO.EntryStatus.Submitted:
                    e.BackColor = Color.LightYellow;
                    break;
                default:
                    e.BackColor = Color.Empty;
                    break;
            }
        }

        private void grdMain_DoubleClickRow(object sender, SfGridRowEventArgs e)
        {
            // Double-clicking raises Edit directly, without consulting the Edit button's enabled
            // state set by enableToolbars.
            OnActionRequested(RequestedActions.Edit);
        }

        /// <summary>
        /// The order matters. The diary is loaded first, so its period start date is available for
        /// resolving currencies. Captions are redone once the currency abbreviations are known.
        /// Rows are rebuilt after that, because refreshItemsDS reads _secCur, and toolbars and
        /// export templates follow.
        /// </summary>
        private void refreshData()
        {
            try
            {
                if (_diary == null)
                    return;

                _diary.ensureLoaded(true);
                _priCur = CurrencyBO.getPrimaryCurrencyForDate(ExpenseDiary.Values.Period.DateStart);
                _secCur = CurrencyBO.getSecondaryCurrencyForDate(ExpenseDiary.Values.Period.DateStart);
                LocalizeCurrencyNamesOnGrid();
                refreshItemsDS();
                enableToolbars();

                // The month-export list depends on both the diary and the user's roles, so it is
                // rebuilt with every diary refresh.
                ReloadMontExportTemplates();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// A template is offered only if it is linked to the given entry type and also appears in
        /// the user's role-allowed list.
        /// </summary>
        private void SetPrintTemplates(EntryTypeVO type)
        {
            ValueList valuesPrintTemplates = new ValueList();
            foreach (EDPrintTemplateVO item in _edPrintTemplates.Where(q => q.EntryType.Id == type?.Id))
            {
                PrintTemplateVO prinTemplate = _printTemplates.FirstOrDefault(q => q.Id == item.PrintTemplate.Id);
                if (prinTemplate != null)
                    valuesPrintTemplates.ValueListItems.Add(prinTemplate, prinTemplate.Name);
            }

            // The previous choice is captured before the ValueList is replaced and is restored by
            // DataValue if still offered. Otherwise the first item is chosen. For example, a
            // template linked to both the old and the new entry type stays selected when the user
            // moves between such entries.
            if (tbmMain.Tools.Exists("tbMain_cmbPrintTemplate"))
            {
                var item = (ValueListItem)((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem;
                ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).ValueList = valuesPrintTemplates;
                if (valuesPrintTemplates.ValueListItems != null && valuesPrintTemplates.ValueListItems.Count > 0)
                {
                    if (item != null)
                    {

                        ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem = valuesPrintTemplates.FindByDataValue(item.DataValue);
                    }
                    if (((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem == null)
                        ((ComboBoxTool)tbmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedIndex = 0;

                }
            }
        }

        /// <summary>
        /// Fills the month-export combo with the diary's monthly templates, filtered by
        /// ExportMonthlyBilling roles, which differ from the MonthExport role that creates the
        /// combo. With no templates the combo is hidden; otherwise the first template is
        /// preselected.
        /// </summary>
        private void ReloadMontExportTemplates()
        {
            ValueList valuesMonthExportTemplates = new ValueList();
            foreach (PrintTemplateVO prinTemplate in this.ExpenseDiary.GetMonthlyPrintTemplates(AppSession.Instance.DataOwnerUser.Roles.Where(p =>
               p.Definition.ActionType == welvolor.dalnetix.Core.Values.ActionType.ExportMonthlyBilling && p.Definition.SectionType == welvolor.dalnetix.Core.Values.SectionType.ExpenseDiary && p.Definition.ApplicationType == welvolor.dalnetix.Core.Values.ApplicationType.WinClient).ToList()))
                valuesMonthExportTemplates.ValueListItems.Add(prinTemplate, prinTemplate.Name);



            if (tbmMain.Tools.Exists("tbMain_cmbMonthExport"))
            {
                ((ComboBoxTool)tbmMain.Tools["tbMain_cmbMonthExport"]).ValueList = valuesMonthExportTemplates;
                if (valuesMonthExportTemplates.ValueListItems != null && valuesMonthExportTemplates.ValueListItems.Count > 0)
                {

                    tbmMain.Tools["tbMain_cmbMonthExport"].SharedProps.Visible = true;
                    ((ComboBoxTool)tbmMain.Tools["tbMain_cmbMonthExport"]).SelectedIndex = 0;
                }
                else
                    tbmMain.Tools["tbMain_cmbMonthExport"].SharedProps.Visible = false;
            }
        }
        /// <summary>
        /// Add New needs an editable diary, Edit needs a selected entry, and Clone and Delete need
        /// both.
        /// </summary>
        private void enableToolbars()
        {
            bool dairyEditable = ExpenseDiaryHelper.IsUserEditable(_diary);

            UltraToolbar toolBar = tbmMain.Toolbars["tbMain"];
            toolBar.Tools["tbMain_AddNew"].SharedProps.Enabled = dairyEditable;

            bool entrySelected = false;
            // Entries whose type key matches a positive or negative key in
            // CopyValuesFromTrackingDiarySetting count as not selected. This disables Edit, Clone
            // and Delete for them.
            if (SelectedEntry != null)
            {
                entrySelected = true;
                if (SelectedEntry.Type != null && AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().CopyValuesFromTrackingDiarySetting.Any(s =>
                    s.PositiveValueTypeKey == SelectedEntry.Type.TypeKey || s.NegativeValueTypeKey == SelectedEntry.Type.TypeKey))
                    entrySelected = false;
            }

            toolBar.Tools["tbMain_Edit"].SharedProps.Enabled = entrySelected;
            toolBar.Tools["tbMain_Clone"].SharedProps.Enabled = dairyEditable && entrySelected;
            toolBar.Tools["tbMain_Delete"].SharedProps.Enabled = dairyEditable && entrySelected;
        }

        private void initializeItemsDS()
        {
            try
            {
                // A fresh DataSet replaces the field, so any rows in the previous one are dropped.
                _itemsDS = new DataSet("Items");
                _itemsDS.Tables.Add("Main");

                _itemsDS.Tables[0].Columns.Add("cItemId", typeof(Guid));
                _itemsDS.Tables[0].Columns.Add("cDate", typeof(DateTime));
                _itemsDS.Tables[0].Columns.Add("cNo", typeof(int));
                _itemsDS.Tables[0].Columns.Add("cSupplierNo", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cSupplier", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cInvoiceNo", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cDescr", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cType", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cAmountGrossPri", typeof(decimal));
                _itemsDS.Tables[0].Columns.Add("cAmountGrossSec", typeof(decimal));
                _itemsDS.Tables[0].Columns.Add("cVAT", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cAmountNetPri", typeof(decimal));
                _itemsDS.Tables[0].Columns.Add("cAmountNetSec", typeof(decimal));
                // The car and litres columns exist only when car expenses are configured.
                // updateGridColumnsOrder skips absent names through ColumnExists, and
                // refreshItemsDS writes them only under the same setting check.
                if (AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().CarExpensesList.Any())
                {
                    _itemsDS.Tables[0].Columns.Add("cLinkedCar", typeof(string));
                    _itemsDS.Tables[0].Columns.Add("cLitres", typeof(string));
                }
                _itemsDS.Tables[0].Columns.Add("cCostCenter", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cProduct", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cZIPCode", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cTargets", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cDateAdd", typeof(DateTime));
                _itemsDS.Tables[0].Columns.Add("cReviewer", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cReviewerNote", typeof(string));
                // cStatus holds the localized text for display. cStatusEnum keeps the raw status
                // that grdMain_InitializeRow colours by.
                _itemsDS.Tables[0].Columns.Add("cStatus", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cStatusEnum", typeof(EntryVO.EntryStatus));
                _itemsDS.Tables[0].Columns.Add("cPaidVISA", typeof(bool));
                _itemsDS.Tables[0].Columns.Add("cPaymentType", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cPaymentDueDate", typeof(string));
                _itemsDS.Tables[0].Columns.Add("cActivityType", typeof(string));
                // The attachment count is rendered as a link. The id and name columns carry what a
                // single-attachment download needs.
                _itemsDS.Tables[0].Columns.Add("cNoOfAttachments", typeof(int));
                _itemsDS.Tables[0].Columns.Add("cAttachmentId", typeof(Guid));
                _itemsDS.Tables[0].Columns.Add("cAttachmentName", typeof(string));


                // With cItemId as primary key, two entries sharing an id would make Rows.Add throw
                // a ConstraintException. The catch in refreshItemsDS would then stop the rebuild
                // at that row.
                _itemsDS.Tables[0].PrimaryKey = new DataColumn[] { _itemsDS.Tables[0].Columns["cItemId"] };

                grdMain.DataSource = _itemsDS;

                GridCounterCTRL1.RefreshLabels();

                // Captions are applied now, but the currency abbreviations are added only after
                // refreshData resolves the currencies.
                LocalizeColumns();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }
        /// <summary>
        /// Called by refreshData after the currencies are resolved, so the amount captions gain
        /// their abbreviations.
        /// </summary>
        private void LocalizeCurrencyNamesOnGrid()
        {
            LocalizeColumns();
        }

        /// <summary>
        /// Fallback captions used when no localized text exists for "grdMain_&lt;column&gt;".
        /// </summary>
        private static readonly Dictionary<string, string> DefaultCaptions = new()
{
    { "cNo",          "#" },
    { "cDate",        "Date" },
    { "cDescr",       "Description" },
    { "cType",        "Type" },
    { "cCostCenter",  "Cost Center" },
    { "cProduct",     "Product" },
    { "cTargets",     "Person" },
};

        /// <summary>
        /// The activity-type column uses the configured label when one is set. Other columns are
        /// localized under "grdMain_" plus the key, falling back to DefaultCaptions or to the key
        /// without leading 'c' characters. For example, cSupplierNo falls back to "SupplierNo".
        /// </summary>
        private string ColumnCaption(string key)
        {
            if (key == "cActivityType")
            {
            var activtyTypeLabel = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ActivityTypeLabel;
                if ( activtyTypeLabel != null ) return activtyTypeLabel;
            }
            var baseCaption = base.LocalizeKey(grdMain.Name + "_" + key,
                DefaultCaptions.TryGetValue(key, out var def) ? def : key.TrimStart('c'));

            // The abbreviation is appended after localization. For example, cAmountNetPri becomes
            // the localized caption, a space, then the primary currency's abbreviation. With no
            // currency resolved yet, the bare caption is used.
            if ((key == "cAmountNetPri" || key == "cAmountGrossPri") && _priCur != null)
                baseCaption += " " + _priCur.Abbreviation;
            else if ((key == "cAmountNetSec" || key == "cAmountGrossSec") && _secCur != null)
                baseCaption += " " + _secCur.Abbreviation;

 

            return baseCaption;
        }

        private void LocalizeColumns()
        {
            // Recaptions every column currently in the grid, including the ones added at bind
            // time.
            foreach (GridColumn c in grdMain.Columns)
                c.HeaderText = ColumnCaption(c.MappingName);
        }

        void grdMain_InitializeColumn(object? sender, AutoGeneratingColumnArgs e)
        {
          
            e.Column.HeaderText = ColumnCaption(e.Column.MappingName);
        }

        /// <summary>
        /// Applies formats, order, widths and visibility from the module setting and system
        /// parameters. It runs once at startup and again on every InitializeLayout of the grid.
        /// </summary>
        private void updateGridColumnsOrder()
        {
            try
            {
                ExpenseDiaryModuleSetting modSetting = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>();
                SystemInfoVO sysParam = AppSession.Instance.SystemInfo.Values;

                // 2) Formatting
                grdMain.SetColumnFormat("cDate", "yyyy-MM-dd");
                // Dates are shown year-first whatever the culture. The four money columns use N2,
                // two decimals with culture grouping.
                grdMain.SetColumnFormat("cDateAdd", "yyyy-MM-dd");
                // List identical money columns once, loop over it:
                foreach (var col in new[]
                    {"cAmountGrossPri","cAmountGrossSec","cAmountNetPri","cAmountNetSec"})
                    grdMain.SetColumnFormat(col, "N2");

                // VAT alignment
                var vatCol = grdMain.GetColumn("cVAT");
                // The VAT column is text such as "20%", so it is right-aligned explicitly to line
                // up with the numbers.
                if (vatCol != null) vatCol.TextAlignment = TextAlignment.Right;
                
                // The order is built as: number and date, optional supplier and invoice columns,
                // description, optional activity type, a fixed block, optional ZIP code, then a
                // trailing block.
                List<string> visibleColumnsOrder = new List<string>
                {
                    "cNo" , "cDate"
                };

                // With none of the optional flags set, cNo takes position 0, cDate 1, cDescr 2 and
                // cType 3.
                if (modSetting.ShowSupplierNoInGrid) visibleColumnsOrder.Add("cSupplierNo");
                if (modSetting.ShowSupplierNameInGrid) visibleColumnsOrder.Add("cSupplier");
                if (modSetting.ShowInvoiceNoInGrid) visibleColumnsOrder.Add("cInvoiceNo");

                visibleColumnsOrder.Add("cDescr");

                if (modSetting.Show_ActivityType) visibleColumnsOrder.Add("cActivityType");

                visibleColumnsOrder.AddRange(new[]
                {
                    "cType", "cAmountNetPri", "cAmountNetSec", "cVAT", "cAmountGrossPri", "cAmountGrossSec",
                    "cLinkedCar", "cLitres", "cCostCenter",  "cPaymentType", "cPaymentDueDate",
                    "cProduct"
                });

                if (modSetting.ShowZIPCodeInGrid) visibleColumnsOrder.Add("cZIPCode");


                visibleColumnsOrder.AddRange(new[]
                {
                    "cTargets", "cDateAdd", "cPaidVISA", "cReviewerNote", "cReviewer",
                    "cStatus", "cStatusEnum"
                });

                // Positions count only columns that exist, so skipped names such as cLinkedCar,
                // when car expenses are off, leave no gaps.
                int pos = 0;
                foreach (string col in visibleColumnsOrder.Where(grdMain.ColumnExists))
                    grdMain.SetColumnPosition(col, pos++);


                // Additional Grid Configuration
                // 4) Column Widths & Visibility
                foreach (var kvp in new Dictionary<string, double>
                {
                    ["cNo"] = 40,
                    ["cDate"] = 90,
                    ["cDescr"] = 220,
                    ["cType"] = 100,
                    ["cAmountGrossPri"] = 90,
                    ["cAmountGrossSec"] = 90,
                    ["cVAT"] = 60,
                    ["cAmountNetPri"] = 90,
                    ["cAmountNetSec"] = 90,
                    ["cCostCenter"] = 110,
                    ["cPaymentType"] = 100,
                    ["cPaymentDueDate"] = 90,
                    ["cProduct"] = 90,
                    ["cTargets"] = 120,
                    ["cDateAdd"] = 90,
                    ["cNoOfAttachments"] = 80
                })
                    grdMain.SetColumnWidth(kvp.Key, kvp.Value);

                // Show / hide columns per system parameter & setting
                grdMain.SetColumnVisible("cItemId", false);
                // ED_PL_Customisation reveals VAT, creation date, net amounts, card payment and
                // due date. Net amounts also show with ShowAdvancedAmounts, the same condition
                // under which refreshItemsDS fills them.
                grdMain.SetColumnVisible("cVAT", sysParam.ED_PL_Customisation);
                grdMain.SetColumnVisible("cDateAdd", sysParam.ED_PL_Customisation);
                grdMain.SetColumnVisible("cAmountNetPri",
                    sysParam.ED_PL_Customisation || modSetting.ShowAdvancedAmounts);
                grdMain.SetColumnVisible("cAmountNetSec",
                    sysParam.ED_PL_Customisation || modSetting.ShowAdvancedAmounts);
                grdMain.SetColumnVisible("cPaidVISA",
                    sysParam.ED_PL_Customisation || sysParam.ED_CREATE_MIRROR_INCOME);
                grdMain.SetColumnVisible("cPaymentType",
                    sysParam.ED_PaymentTypeVisibleInGrid || sysParam.ED_PL_Customisation);
                grdMain.SetColumnVisible("cPaymentDueDate", sysParam.ED_PL_Customisation);
                grdMain.SetColumnVisible("cSupplierNo", modSetting.ShowSupplierNoInGrid);
                grdMain.SetColumnVisible("cSupplier", modSetting.ShowSupplierNameInGrid);
                grdMain.SetColumnVisible("cInvoiceNo", modSetting.ShowInvoiceNoInGrid);
                grdMain.SetColumnVisible("cZIPCode", modSetting.ShowZIPCodeInGrid);

                // Used only for row colouring, so it is never shown.
                grdMain.SetColumnVisible("cStatusEnum", false); // Behavioural flag
                grdMain.SetColumnVisible("cActivityType", modSetting.Show_ActivityType);
                grdMain.SetColumnVisible("cAttachmentId", false);
                grdMain.SetColumnVisible("cAttachmentName", false);

                // The attachment count becomes a clickable link handled by grdMain_LinkClicked.
                grdMain.SetColumnHtmlLinks("cNoOfAttachments");
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void grdMain_LinkClicked(object sender, SfGridLinkEventArgs e)
        {
            // Only the attachment column reacts, and a count of "0" does nothing. The link text is
            // the attachment count written by refreshItemsDS.
            if (e.ColumnName != "cNoOfAttachments" || e.DataRow == null || e.Text == "0")
                return;

            // With several attachments, the user is sent to the entry detail, because the row
            // stores only one id and name.
            if (e.Text != "1")
            {
                AppMessageBox.Show(SharedStringsHelper.Text("MoreThanOneAttachment",
                    "There is more than one attachment, please see the expense detail."), SharedStringsHelper.Text("MSGBOX_Warning", "Warning"));
                return;
            }

            // Reached only for a count of one, where refreshItemsDS stored the real id and name
            // instead of Guid.Empty and an empty string.
            Guid binaryDataId = (Guid)e.DataRow["cAttachmentId"];
            string name = (string)e.DataRow["cAttachmentName"];
            UserProfileServices.DownloadFileAsync(binaryDataId, name);
        }

        /// <summary>
        /// Clears and rebuilds every row from _diary.Expenses, then restores the previous selection
        /// by id.
        /// </summary>
        private void refreshItemsDS()
        {
            try
            {
                // Captured before Rows.Clear, because clearing removes the active row that
                // SelectedEntry reads.
                EntryVO currentItemSelected = SelectedEntry;
                DataTable table = _itemsDS.Tables[0];
                table.Rows.Clear();

                if (_diary == null)
                    return;

                foreach (EntryVO mvo in _diary.Expenses)
                {
                    // Each entry is fully loaded before its fields are read. Tracking entries and
                    // attachments are also queried per entry, so the cost of a rebuild grows with
                    // the number of entries.
                    new EntryBO(mvo).ensureLoaded(true);

                    DataRow r = table.NewRow();
                    r["cItemId"] = mvo.Id;
                    r["cDate"] = mvo.Date;
                    r["cDateAdd"] = mvo.CreatedDate; 
                    r["cNo"] = mvo.No;
                    r["cDescr"] = mvo.Description;

                    if (mvo.Type != null)
                        r["cType"] = mvo.Type.DisplayName;

                    // Under PL customisation or advanced amounts, gross and net are shown in both
                    // currencies. Otherwise Amount fills only the gross columns and the net cells
                    // stay DBNull. Conversions use the diary period's start date, not the entry
                    // date.
                    if (AppSession.Instance.SystemInfo.Values.ED_PL_Customisation || AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ShowAdvancedAmounts)
                    {
                        r["cAmountGrossPri"] = mvo.AmountGross;
                        r["cAmountGrossSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(mvo.AmountGross, mvo.Currency, ExpenseDiary.Values.Period.DateStart);
                        r["cAmountNetPri"] = mvo.AmountNet;
                        r["cAmountNetSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(mvo.AmountNet, mvo.Currency, ExpenseDiary.Values.Period.DateStart);
                    }
                    else
                    {
                        r["cAmountGrossPri"] = mvo.Amount;
                        // Without a secondary currency, the secondary gross cell stays DBNull; the
                        // column is hidden at the end of the rebuild.
                        if (_secCur != null)
                            r["cAmountGrossSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(mvo.Amount, mvo.Currency, ExpenseDiary.Values.Period.DateStart);
                    }

                    // Double.Equals treats NaN as equal to NaN, so a missing VAT shows as empty. A
                    // VAT of 20 shows as "20%".
                    r["cVAT"] = mvo.VAT.Equals(Double.NaN) ? "" : mvo.VAT.ToString() + "%";

                    if (mvo.CostCenter != null)
                    {
                        // A single cost center goes to cCostCenter when it is a person cost center
                        // and to cProduct when it is a product one; both checks run.
                        if (new CostCenterBO(mvo.CostCenter).IsPersonCC)
                            r["cCostCenter"] = mvo.CostCenter.DisplayName;
                        if (new CostCenterBO(mvo.CostCenter).IsProductCC)
                            r["cProduct"] = mvo.CostCenter.DisplayName;
                    }
                    else if (mvo.CostCentersList != null)
                    {
                        foreach (EntryCostCenterVO item in mvo.CostCentersList)
                        {
                            if (new CostCenterBO(item.CostCenter).IsPersonCC)
                                r["cCostCenter"] = r["cCostCenter"]?.ToString() + ( r["cCostCenter"] != System.DBNull.Value ? ", " : "" ) + item.CostCenter.DisplayName;
                            if (new CostCenterBO(item.CostCenter).IsProductCC)
                                r["cProduct"] = r["cProduct"]?.ToString() + (r["cProduct"] != System.DBNull.Value ? ", " : "") + item.CostCenter.DisplayName;
                        }
                    }
                    r["cPaidVISA"] = mvo.PaidVisa;

                    string targets = "";
                    // Target display names are joined with "; ", for example "X; Y".
                    if (mvo.Targets.Count > 0)
                    {
                        foreach (IValueObject ivo in mvo.Targets)
                            targets += (targets.Equals("") ? "" : "; ") + ivo.DisplayName;
                    }
                    r["cTargets"] = targets;
                    r["cReviewer"] = mvo.Reviewer == null ? "" : mvo.Reviewer.UserName;
                    r["cReviewerNote"] = mvo.ReviewNote;
                    // Status text is localized under "lblEntryStatus_" plus the enum name, with
                    // the bare name as fallback.
                    r["cStatus"] = base.LocalizeKey($"lblEntryStatus_{mvo.Status.ToString()}", mvo.Status.ToString());
                    r["cStatusEnum"] = mvo.Status;
                    if (mvo.PaymentType != null)
                        r["cPaymentType"] = base.LocalizeKey(mvo.PaymentType.TypeKey, mvo.PaymentType.DisplayName);
                    if (mvo.PaymentDueDate != null)
                        r["cPaymentDueDate"] = base.LocalizeKey(mvo.PaymentDueDate.Key, mvo.PaymentDueDate.Name);
                    r["cSupplier"] = mvo.Supplier;
                    r["cSupplierNo"] = mvo.SupplierNo;
                    r["cInvoiceNo"] = mvo.InvoiceNo;
                    r["cZIPCode"] = mvo.ZIPCode;
                    // The activity type is looked up by id in the EDFieldSL list. A missing field
                    // or an unknown id gives an empty string.
                    r["cActivityType"] = mvo.EdField_PL_ActType != null
                            && welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists.EDFieldSL.Instance.getItemById(mvo.EdField_PL_ActType.Id) != null
                        ? welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary.StaticLists.EDFieldSL.Instance.getItemById(mvo.EdField_PL_ActType.Id).Value
                        : String.Empty;
                    // Linked Car
                    if (AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>().CarExpensesList.Any())
                    {
                        // The car comes from the first linked tracking entry. Litres are the sum
                        // of tracking values whose field is listed in
                        // ExpenseList_LitresTrackingColumnKey, parsed with the invariant culture,
                        // so "12.5" and "7.5" give 20.0.
                        List<EDEntryTrackingEntryVO> trackingEntries = EDEntryTrackingEntryBO.FindForEDEntry(mvo);
                        if (trackingEntries != null && trackingEntries.Count > 0)
                        {
                            r["cLinkedCar"] = trackingEntries[0].Car.Caption;
                            // Linked Litres
                            var filtereList = trackingEntries.Where(a => AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ExpenseList_LitresTrackingColumnKey.Contains(a.TrackingValue.Field)).ToList();
                            if (filtereList != null)
                            {
                                // A value that does not parse as a decimal throws. The catch below
                                // then ends the rebuild, keeping only the rows added so far.
                                r["cLitres"] = filtereList.Sum(y => decimal.Parse(y.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    // The row is added before the attachment columns are set; later assignments
                    // update the same row in place.
                    table.Rows.Add(r);

                    //Attachments
                    List<EDAttachmentVO> attachments = EDAttachmentBO.ListForEntry(mvo);
                    r["cNoOfAttachments"] = attachments.Count;
                    // The id and name are stored only when there is exactly one attachment, which
                    // is the only case grdMain_LinkClicked downloads.
                    r["cAttachmentId"] = attachments.Count == 1 ? attachments.First().BinaryDataId : Guid.Empty;
                    r["cAttachmentName"] = attachments.Count == 1 ? attachments.First().Name : string.Empty;

                }
                // Selection is restored by id. An entry no longer in the grid leaves no row
                // selected.
                if (currentItemSelected != null)
                    SelectedEntry = currentItemSelected;

                GridCounterCTRL1.RefreshLabels();
                // Both secondary columns are hidden without a secondary currency. Otherwise only
                // gross secondary is forced visible, and net secondary keeps the visibility set in
                // updateGridColumnsOrder.
                if (_secCur == null)
                {
                    grdMain.SetColumnVisible("cAmountGrossSec", false);
                    grdMain.SetColumnVisible("cAmountNetSec", false);
                }
                else
                    grdMain.SetColumnVisible("cAmountGrossSec", true);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the selected entry and then brings the in-memory diary, related data, the grid
        /// and listeners up to date, in that order.
        /// </summary>
        private void deleteEntry()
        {
            try
            {
                // A read-only diary is refused before any selection check or confirmation.
                if (!ExpenseDiaryHelper.IsUserEditable(_diary))
                {
                    AppMessageBox.Show(LocalizeKey("errmsgReadOnly",
                        "You can't make any modifications. The diary is read-only!"),
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // With nothing selected, the Delete request goes to the host instead of deleting
                // here.
                if (SelectedEntry == null)
                {
                    OnActionRequested(RequestedActions.Delete);
                    return;
                }

                if (!StyledDialog.ConfirmDestructive(
                    this,
                    LocalizeKey("valCaptionConfirmDelete", "Confirm delete"),
                    LocalizeKey("valmsgDelConfirm", "Do you really want to remove this entry?"),
                    Strings.cmdDelete))
                {
                    return;
                }

                EntryBO entryForDeleteBO = new EntryBO(SelectedEntry);
                // Deletes the entry as the current user, passing the impersonation flag. On
                // failure the method stops before touching the in-memory diary or related data.
                bool success = entryForDeleteBO.delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);

                if (!success)
                {
                    AppMessageBox.Show(LocalizeKey("errmsgDelFailed",
                        "The removal of entry from diary has failed!"),
                        "Error",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }

                // Delete related Tracking entries if any
                ExpenseDiaryHelper.DeleteTrackingEntries(SelectedEntry);
                ExpenseDiaryHelper.DeleteUniversalProfiles(SelectedEntry);

                // The entry and its card flag are captured before removal, because the steps after
                // removeEntry still need them.
                EntryVO deletedEntry = SelectedEntry;
                bool wasPaidByVisa = SelectedEntry.PaidVisa;
                _diary.removeEntry(SelectedEntry);

                // Totals and entry numbering are recomputed over the remaining entries before
                // refreshData rebuilds the grid from them.
                _diary.updateTotals(true, AppSession.Instance.CurrentUser.Values,
                    AppSession.Instance.SystemInfo.Values.ED_PL_Customisation,
                    AppSession.Instance.IsImpersonating,
                    AppSession.Instance.SystemInfo.Values);

                _diary.UpdateEntriesNoSequence(_diary.Expenses, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);

                refreshData();

                // The card-payment event fires only for entries paid by card. The content-changed
                // event fires on every successful delete.
                if (wasPaidByVisa)
                    ExpenseEvents.Instance.OnExpenseEntryAction(new ExpenseEvents.ExpenseEntryEventArgs(deletedEntry, ExpenseEvents.EntryAction.ExpenseEntryWithPaidVisaDeleted));

                GlobalEvents.OnExpenseDiaryContentChanged(this,
                    new ExpenseDiaryEventArgs(_diary.Values));

                // Selects the last remaining entry. When none remain, a Delete request goes to the
                // host.
                if (_diary.Expenses.Count > 0)
                    SelectedEntry = _diary.Expenses[^1];
                else if (_diary.Expenses.Count == 0)
                    OnActionRequested(RequestedActions.Delete);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Exports the diary with the exporter type named in the module setting and the template
        /// chosen in the month-export combo, then opens the result. A null export directory ends
        /// the method silently.
        /// </summary>
        private void ExportDiarySyncfusion()
        {
            string diaryExportFolder = CommonGuiServices.getEncryptedDirectory();
            if (diaryExportFolder != null)
            {
                // The timestamp has no extension, so ChangeExtension appends ".xls", giving a name
                // made of fourteen digits plus ".xls".
                string xlsFileName = System.IO.Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), "xls");
                string activeFileName = System.IO.Path.Combine(diaryExportFolder, xlsFileName);

                PrintTemplateVO template = null;
                if (((ComboBoxTool)tbmMain.Tools["tbMain_cmbMonthExport"]).SelectedItem != null)
                    template = ((ValueListItem)((ComboBoxTool)tbmMain.Tools["tbMain_cmbMonthExport"]).SelectedItem).DataValue as PrintTemplateVO;

                string expoterTypeName = AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>().ExpenseDiaryExporter;
                // The thrown exception reaches the catch in tbmMain_ToolClick, which shows its
                // message.
                if (String.IsNullOrEmpty(expoterTypeName))
                {
                    throw new Exception("Exporter type is not initialized.");
                }
                // Resolution throws if the type is missing and ignores case in the name.
                Type type = Type.GetType(expoterTypeName,true,true);
                // The type needs a constructor taking exactly these arguments in this order, or
                // CreateInstance throws.
                ExpenseDiaryExporter exporter = (ExpenseDiaryExporter)Activator.CreateInstance(type, 
                    _diary, AppSession.Instance.SystemInfo, string.Empty, _priCur, _secCur,
                    AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>(),
                    AppSession.Instance.GetModuleSetting<dalnetix.Core.Values.Tracking.TrackingDiaryModuleSetting>(),
                    activeFileName, template);
                exporter.PaidByVisaTranslation = SharedStringsHelper.Text("Card", "Card");
                exporter.NotPaidByVisaTranslation = SharedStringsHelper.Text("Cash", "Cash");

                // A non-empty validation message is shown as a warning and the export is not run.
                string validation = exporter.IsTrackingDiaryValid();
                if (!String.IsNullOrEmpty(validation))
                {
                    StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSGBOX_Warning", "Warning"), validation, StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
                    return;
                }
                if (exporter.ExportDiarySyncfusion())
                {
                    // When ResultText is set after success, it is used as the output path in place
                    // of activeFileName. The file is stored in the hidden folder and then opened
                    // through the shell with its associated application.
                    CommonGuiServices.SaveToHiddenFolder(exporter.ResultText ?? activeFileName);

                    Process p = new Process();
                    p.EnableRaisingEvents = false;
                    p.StartInfo.FileName = exporter.ResultText ?? activeFileName;
                    p.StartInfo.UseShellExecute = true;
                    p.Start();
                }
                else
                    AppMessageBox.Show(exporter.ResultText, "error", MessageBoxButtons.OK);
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The entry grid, bound to _itemsDS.Tables[0] by initializeItemsDS.
        /// </summary>
        private welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid grdMain;
        /// <summary>
        /// Row counter linked to grdMain in InitializeComponent; its labels are refreshed after
        /// binding and after every rebuild.
        /// </summary>
        private welvolor.dalnetix.Client.Win.App.Controls.SfGridCounterCTRL GridCounterCTRL1;
        /// <summary>
        /// Hosts the "tbMain" toolbar. Its buttons are added at runtime by
        /// InitializeToolbarsManagers.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _PersonDetail1FRM_Toolbars_Dock_Area_Right;
        /// <summary>
        /// Owns the toolbar manager and image list, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilstToolbar;

        /// <summary>
        /// Lays out the grid filling the control, the counter docked at the bottom, and four dock
        /// areas for the toolbar. The grid's InitializeRow and DoubleClickRow handlers and the
        /// toolbar's ToolClick are attached here; the remaining grid handlers are attached in
        /// InitializeComponents.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpenseEntryListCTRL));
            this.grdMain = new welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid();
            this.GridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.SfGridCounterCTRL();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.SuspendLayout();
            // 
            // grdMain
            // 
            this.grdMain.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.grdMain.SelectionMode = Syncfusion.UI.Xaml.Grid.GridSelectionMode.Single;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 23);
            this.grdMain.Name = "grdMain";
            this.grdMain.Size = new System.Drawing.Size(616, 347);
            this.grdMain.TabIndex = 32;
            this.grdMain.InitializeRow += new System.EventHandler<welvolor.dalnetix.Client.Win.App.Controls.SfGridInitializeRowEventArgs>(this.grdMain_InitializeRow);
            this.grdMain.DoubleClickRow += new System.EventHandler<welvolor.dalnetix.Client.Win.App.Controls.SfGridRowEventArgs>(this.grdMain_DoubleClickRow);
            // 
            // GridCounterCTRL1
            // 
            this.GridCounterCTRL1.AsociatedGrid = this.grdMain;
            this.GridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.GridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.GridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.GridCounterCTRL1.Location = new System.Drawing.Point(0, 370);
            this.GridCounterCTRL1.Name = "GridCounterCTRL1";
            this.GridCounterCTRL1.Size = new System.Drawing.Size(616, 20);
            this.GridCounterCTRL1.TabIndex = 70;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmMain.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "Main Toolbar";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.BelowImage;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            this.tbmMain.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.tbmMain.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Top
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Top";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(616, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 390);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(616, 0);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Left
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Left";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 367);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // _PersonDetail1FRM_Toolbars_Dock_Area_Right
            // 
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(616, 23);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 367);
            this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // ilstToolbar
            // 
            this.ilstToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstToolbar.ImageStream")));
            this.ilstToolbar.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstToolbar.Images.SetKeyName(0, "");
            this.ilstToolbar.Images.SetKeyName(1, "");
            this.ilstToolbar.Images.SetKeyName(2, "");
            this.ilstToolbar.Images.SetKeyName(3, "");
            this.ilstToolbar.Images.SetKeyName(4, "");
            this.ilstToolbar.Images.SetKeyName(5, "");
            this.ilstToolbar.Images.SetKeyName(6, "");
            this.ilstToolbar.Images.SetKeyName(7, "");
            // 
            // ExpenseEntryListCTRL
            // 
            this.Controls.Add(this.grdMain);
            this.Controls.Add(this.GridCounterCTRL1);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ExpenseEntryListCTRL";
            this.Size = new System.Drawing.Size(616, 390);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
