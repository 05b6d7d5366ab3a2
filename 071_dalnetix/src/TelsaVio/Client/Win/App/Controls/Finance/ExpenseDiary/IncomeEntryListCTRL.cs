/*
 * Shows the income entries of one diary in a grid, with a toolbar above it and a row counter below
 * it. Assigning ExpenseDiary triggers refreshData: it loads the diary, looks up the primary and
 * secondary currencies for the period start date, re-captions the amount columns, rebuilds the
 * bound DataSet table and re-enables the toolbar. Add, edit, clone and row double-click are not
 * done here; they raise OnActionRequestedEventHandler so the host can act. Delete is handled in
 * place: the entry is deleted through EntryBO, then removed from the diary, totals and numbering
 * are recomputed and the grid is rebuilt.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.App.Controls.Finance.ExpenseDiary;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary;

public class IncomeEntryListCTRL : AppBaseUserControl
{
    /// <summary>
    /// Hosts subscribe to this to carry out the requested actions. It reuses the action enum and
    /// args type of the expense list control, so both lists can share one handler.
    /// </summary>
    public event EventHandler<ExpenseEntryListCTRL.ActionRequestedEventArgs>? OnActionRequestedEventHandler;

    protected void OnActionRequested(ExpenseEntryListCTRL.RequestedActions action)
    {
        OnActionRequestedEventHandler?.Invoke(this, new ExpenseEntryListCTRL.ActionRequestedEventArgs(action));
    }

    private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager? tbmMain;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea? _PersonDetail1FRM_Toolbars_Dock_Area_Top;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea? _PersonDetail1FRM_Toolbars_Dock_Area_Bottom;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea? _PersonDetail1FRM_Toolbars_Dock_Area_Left;
    private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea? _PersonDetail1FRM_Toolbars_Dock_Area_Right;
    private SfGridCounterCTRL? GridCounterCTRL1;
    private System.ComponentModel.IContainer? components;

    /// <summary>
    /// The DataSet is bound to the grid before updateGridColumnsOrder runs, because that method
    /// formats and positions columns by key. Setup errors are shown, not thrown, so a failed step
    /// leaves a partly built control.
    /// </summary>
    public IncomeEntryListCTRL()
    {
        try
        {
            InitializeComponent();
            InitializeComponents();
            if (!IsDesignMode)
            {
                initializeItemsDS();
                updateGridColumnsOrder();
            }
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }
    //UserControl overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }



    /// <summary>
    /// The setter refreshes at once. Assigning null leaves the current rows in place, because
    /// refreshData returns early when there is no diary.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DiaryBO? ExpenseDiary
    {
        get => _diary;
        set
        {
            _diary = value;
            refreshData();
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public EntryVO? SelectedEntry
    {
        get
        {
            try
            {
                // Reads the hidden cItemId of the active row and looks the entry up in the diary.
                // With no active row, or a non-Guid value such as DBNull, the result is null.
                object? value = grdMain.GetCellValue(grdMain.ActiveRow, "cItemId");
                if (value is Guid guid)
                {
                    return _diary!.getEntryById(guid);
                }

                return null;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, Array.Empty<object>());
                return null;
            }
        }
        set
        {
            try
            {
                if (value is null)
                {
                    grdMain.ActiveRow = null;
                    return;
                }

                // Matches rows by entry Id, not by reference, so an entry object rebuilt after a
                // refresh still finds its row. If no row matches, the active row stays as it was.
                object found = grdMain.Rows.FirstOrDefault(r =>
                {
                    object? v = grdMain.GetCellValue(r, "cItemId");
                    return v is Guid guid && guid.Equals(value.Id);
                });

                if (found is not null)
                    grdMain.ActiveRow = found;

                enableToolbars();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, Array.Empty<object>());
            }
        }

    }

    /// <summary>
    /// The table is created again in initializeItemsDS; this initial instance is only a placeholder
    /// until then.
    /// </summary>
    private DataSet _itemsDS = new("Items");
    private DiaryBO? _diary;
    private SfMultiSortGrid? grdMain;
    private ImageList? ilstToolbar;

    /// <summary>
    /// These are kept for column captions only; refreshItemsDS looks up its own secondary currency.
    /// </summary>
    private CurrencyVO? priCur;
    private CurrencyVO? secCur;

    public void refreshData()
    {
        try
        {
            if (_diary is null)
                return;

            _diary.ensureLoaded(true);
            // Both currencies are taken for the period start date, so every amount in the diary is
            // converted at that one date, not at each entry's own date.
            priCur = CurrencyBO.getPrimaryCurrencyForDate(ExpenseDiary!.Values.Period.DateStart);
            secCur = CurrencyBO.getSecondaryCurrencyForDate(ExpenseDiary.Values.Period.DateStart);
            // Captions are recomputed here because the amount headers carry the currency
            // abbreviations just looked up.
            LocalizeCurrencyNamesOnGrid();
            refreshItemsDS();
            enableToolbars();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }

    private void enableToolbars()
    {
        // AddNew depends only on whether the diary can be edited. Edit, Clone and Delete also need
        // a selected entry that is not tied to a tracking-diary copy setting.
        bool valEditability = ExpenseDiaryHelper.IsUserEditable(_diary);
        tbmMain?.Toolbars["tbMain"].Tools["tbMain_AddNew"].SharedProps.Enabled = valEditability;
        bool valHaveSelection = false;
        if (SelectedEntry is not null)
        {
            // For example, if the entry's type key equals a setting's NegativeValueTypeKey, Edit,
            // Clone and Delete stay disabled even in an editable diary. An entry with no type
            // always counts as a valid selection.
            valHaveSelection = SelectedEntry.Type is null || !(AppSession.Instance.GetModuleSetting<ExpenseDiaryModuleSetting>()
                .CopyValuesFromTrackingDiarySetting.Any(s => (s.PositiveValueTypeKey == SelectedEntry.Type.TypeKey || s.NegativeValueTypeKey == SelectedEntry.Type.TypeKey)));
        }
        tbmMain?.Toolbars["tbMain"].Tools["tbMain_Edit"].SharedProps.Enabled = valEditability && valHaveSelection;
        tbmMain?.Toolbars["tbMain"].Tools["tbMain_Clone"].SharedProps.Enabled = valEditability && valHaveSelection;
        tbmMain?.Toolbars["tbMain"].Tools["tbMain_Delete"].SharedProps.Enabled = valEditability && valHaveSelection;
    }

    private void initializeItemsDS()
    {
        try
        {
            _itemsDS = new DataSet("Items");
            _itemsDS.Tables.Add("Main");
            _itemsDS.Tables[0].Columns.Add("cItemId", typeof(Guid));
            _itemsDS.Tables[0].Columns.Add("cDate", typeof(DateTime));
            _itemsDS.Tables[0].Columns.Add("cNo", typeof(int));
            _itemsDS.Tables[0].Columns.Add("cDescr", typeof(string));
            _itemsDS.Tables[0].Columns.Add("cType", typeof(string));
            _itemsDS.Tables[0].Columns.Add("cAmountPri", typeof(decimal));
            _itemsDS.Tables[0].Columns.Add("cAmountSec", typeof(decimal));
            _itemsDS.Tables[0].Columns.Add("cDateAdd", typeof(DateTime));
            _itemsDS.Tables[0].Columns.Add("cReviewer", typeof(string));
            _itemsDS.Tables[0].Columns.Add("cReviewerNote", typeof(string));
            _itemsDS.Tables[0].Columns.Add("cStatus", typeof(string));
            _itemsDS.Tables[0].Columns.Add("cStatusEnum", typeof(EntryVO.EntryStatus));
            // Setting cItemId as the primary key makes a duplicate entry Id throw when the row is
            // added. That exception is caught in refreshItemsDS, leaving the table only partly
            // filled.
            _itemsDS.Tables[0].PrimaryKey = new DataColumn[]{_itemsDS.Tables[0].Columns["cItemId"]};
            grdMain.DataSource = _itemsDS;
            GridCounterCTRL1.RefreshLabels();
            LocalizeColumns();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }

    private void LocalizeCurrencyNamesOnGrid() => LocalizeColumns();
    
    private string ColumnCaption(string key)
    {
        // Looks up a localized text under a key such as "grdMain_cDate". If none exists it falls
        // back to DefaultCaptions, or to the key minus its leading 'c', so "cReviewer" becomes
        // "Reviewer". Amount headers then get the currency abbreviation appended, giving "Amount"
        // plus the primary abbreviation, and "AmountSec" plus the secondary one.
        string v = LocalizeKey($"{grdMain.Name}_{key}", DefaultCaptions.TryGetValue(key, out var c) ? c : key.TrimStart('c'));
        if (key == "cAmountPri" && priCur != null) v += $" {priCur.Abbreviation}";
        else if (key == "cAmountSec" && secCur != null) v += $" {secCur.Abbreviation}";
        return v;
    }
    private void LocalizeColumns()
    {
        // This re-captions columns that already exist; grdMain_InitializeColumn captions columns
        // the grid generates later.
        foreach (var c in grdMain.Columns)
            c.HeaderText = ColumnCaption(c.MappingName);
    }
    private void grdMain_InitializeColumn(object sender, Syncfusion.UI.Xaml.Grid.AutoGeneratingColumnArgs e)
    {
        e.Column.HeaderText = ColumnCaption(e.Column.MappingName);
    }

    private void updateGridColumnsOrder()
    {
        try
        {
            // Columns are placed by position 0 to 10 in the listed order. Only seven of them get
            // fixed widths. cDateAdd is shown only when the ED_PL_Customisation system flag is
            // set. This also runs on every grid InitializeLayout, which reapplies the layout and
            // clears any sort the user chose.
            grdMain.SetColumnFormat("cDate", "yyyy-MM-dd");
            grdMain.SetColumnFormat("cDateAdd", "yyyy-MM-dd");
            grdMain.SetColumnFormat("cAmountPri", "N2");
            grdMain.SetColumnFormat("cAmountSec", "N2");
            int position = 0;
            foreach (string key in new[] { "cNo", "cDate", "cDescr", "cType", "cAmountPri", "cAmountSec", "cDateAdd", "cReviewerNote", "cReviewer", "cStatus", "cStatusEnum" })
                grdMain.SetColumnPosition(key, position++);

            var widths = new Dictionary<string, double> { ["cNo"] = 40, ["cDate"] = 90, ["cDescr"] = 220, ["cType"] = 100, ["cAmountPri"] = 90, ["cAmountSec"] = 90, ["cDateAdd"] = 90 };
            foreach (var p in widths) grdMain.SetColumnWidth(p.Key, p.Value);
            grdMain.SetColumnVisible("cItemId", false);
            grdMain.SetColumnVisible("cDateAdd", AppSession.Instance.SystemInfo.Values.ED_PL_Customisation);
            grdMain.SetColumnVisible("cStatusEnum", false);
            grdMain.ClearSorting();
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }

    private void refreshItemsDS()
    {
        try
        {
            // The selection is read before the rows are cleared, because clearing drops the active
            // row. It is restored by Id once the table is rebuilt.
            EntryVO e = this.SelectedEntry;
            DataTable main = _itemsDS.Tables[0];
            main.Rows.Clear();
            if (_diary is null)
                return;

            // This local shadows the secCur field. When there is no secondary currency for the
            // date, cAmountSec stays DBNull and the column is hidden at the end.
            CurrencyVO secCur = CurrencyBO.getSecondaryCurrencyForDate(ExpenseDiary!.Values.Period.DateStart);

            foreach (EntryVO item in _diary.Icomes)
            {
                DataRow newRow = main.NewRow();
                newRow["cItemId"] = item.Id;
                newRow["cDate"] = item.Date;
                newRow["cDateAdd"] = item.CreatedDate;
                newRow["cNo"] = item.No;
                newRow["cDescr"] = item.Description;
                // Entries without a type leave cType as DBNull.
                if (item.Type is not null)
                    newRow["cType"] = item.Type.DisplayName;
                // The primary amount is stored as entered, with no conversion. The secondary
                // amount is converted from the entry's own currency at the period start date.
                newRow["cAmountPri"] = item.Amount;
                if (secCur is not null)
                {
                    newRow["cAmountSec"] = CurrencyBO.getAmountInSecondaryCurrencyForDate(item.Amount, item.Currency, ExpenseDiary.Values.Period.DateStart);
                }
                newRow["cReviewer"] = item.Reviewer is null ? "" : item.Reviewer.UserName;
                newRow["cReviewerNote"] = item.ReviewNote;
                // The displayed status is localized per status name, with the enum name as
                // fallback. cStatusEnum keeps the raw value for row colouring in
                // grdMain_InitializeRow.
                newRow["cStatus"] = LocalizeKey($"lblEntryStatus_{item.Status}", item.Status.ToString());
                newRow["cStatusEnum"] = item.Status;
                main.Rows.Add(newRow);
            }

            // Restoring through the setter also re-enables the toolbar for the restored row.
            if (e != null)
                SelectedEntry = e;

            GridCounterCTRL1.RefreshLabels();
            grdMain.SetColumnVisible("cAmountSec", secCur is not null);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }

    private void deleteEntry()
    {
        try
        {
            // Checks run in this order: diary editable, an entry selected, user confirmation,
            // backend delete. The local removal happens only after all of them pass.
            if (!ExpenseDiaryHelper.IsUserEditable(_diary))
            {
                AppMessageBox.Show(this.LocalizeKey("errmsgReadOnly", "You can't make any modifications. The diary is read-only!"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (SelectedEntry == null)
            {
                // With nothing selected, the request is passed to the host instead of being
                // handled here.
                OnActionRequested(ExpenseEntryListCTRL.RequestedActions.Delete);
                return;
            }

            // Need confirmation
            if (!StyledDialog.ConfirmDestructive(this,
                    this.LocalizeKey("valCaptionConfirmDelete", "Confirm delete"),
                    this.LocalizeKey("valmsgDelConfirm", "Do you really want to remove this entry?"),
                    dalnetix.Client.Win.SharedStrings.Resources.Strings.cmdDelete))
                return; // don't do anything


            // Deletes on the backend as the current user, passing the impersonation flag. If this
            // returns false, the diary and grid are left as they were.
            if (!new EntryBO(SelectedEntry).delete(AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating))
            {
                AppMessageBox.Show(this.LocalizeKey("errmsgDelFailed", "The removal of entry from diary has failed!"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            deleteEntry(SelectedEntry); // locally
        }
        catch (Exception exception)
        {
            AppSession.showErrorMessage(exception, Array.Empty<object>());
        }
    }

    /// <summary>
    /// Renumbering runs before refreshData so the rebuilt cNo column shows the new sequence.
    /// Afterwards the last income is selected; when no incomes are left, a Delete request goes to
    /// the host.
    /// </summary>
    public void deleteEntry(EntryVO income)
    {
        try
        {
            _diary.removeEntry(income);
            _diary.updateTotals(true, AppSession.Instance.CurrentUser.Values, AppSession.Instance.SystemInfo.Values.ED_PL_Customisation, AppSession.Instance.IsImpersonating, AppSession.Instance.SystemInfo.Values);

            _diary.UpdateEntriesNoSequence(_diary.Icomes, AppSession.Instance.CurrentUser.Values, AppSession.Instance.IsImpersonating);
            refreshData();
            if (_diary.Icomes.Count > 0)
                SelectedEntry = _diary.Icomes[_diary.Icomes.Count - 1];
            else if (_diary.Icomes.Count == 0)
                OnActionRequested(ExpenseEntryListCTRL.RequestedActions.Delete);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex, Array.Empty<object>());
        }
    }

    /// <summary>
    /// Lays out the controls: one toolbar, "tbMain", whose tools are added later in
    /// InitializeToolbarsManagers; the grid fills the control and the counter docks at the bottom.
    /// This method also wires the ToolClick, InitializeRow and DoubleClickRow events.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        Infragistics.Win.UltraWinToolbars.UltraToolbar tlbtMain = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IncomeEntryListCTRL));
        this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._PersonDetail1FRM_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this.GridCounterCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.SfGridCounterCTRL();
        this.grdMain = new welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid();
        this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
        this.SuspendLayout();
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
        tlbtMain.DockedColumn = 0;
        tlbtMain.DockedRow = 0;
        tlbtMain.Text = "Main Toolbar";
        this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            tlbtMain});
        this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
        this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.RightOfImage;
        this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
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
        this._PersonDetail1FRM_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(317, 23);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Bottom
        // 
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 142);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Bottom";
        this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(317, 0);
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
        this._PersonDetail1FRM_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 119);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
        // 
        // _PersonDetail1FRM_Toolbars_Dock_Area_Right
        // 
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(317, 23);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Name = "_PersonDetail1FRM_Toolbars_Dock_Area_Right";
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 119);
        this._PersonDetail1FRM_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
        // 
        // GridCounterCTRL1
        // 
        this.GridCounterCTRL1.AsociatedGrid = this.grdMain;
        this.GridCounterCTRL1.BackColor = System.Drawing.Color.Transparent;
        this.GridCounterCTRL1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.GridCounterCTRL1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.GridCounterCTRL1.Location = new System.Drawing.Point(0, 122);
        this.GridCounterCTRL1.Name = "GridCounterCTRL1";
        this.GridCounterCTRL1.Size = new System.Drawing.Size(317, 20);
        this.GridCounterCTRL1.TabIndex = 70;
        // 
        // grdMain
        // 
        this.grdMain.Font = new System.Drawing.Font("Segoe UI", 9F);
        this.grdMain.SelectionMode = Syncfusion.UI.Xaml.Grid.GridSelectionMode.Single;
        this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.grdMain.Location = new System.Drawing.Point(0, 23);
        this.grdMain.Name = "grdMain";
        this.grdMain.Size = new System.Drawing.Size(317, 99);
        this.grdMain.TabIndex = 33;
        this.grdMain.InitializeRow += new System.EventHandler<welvolor.dalnetix.Client.Win.App.Controls.SfGridInitializeRowEventArgs>(this.grdMain_InitializeRow);
        this.grdMain.DoubleClickRow += new System.EventHandler<welvolor.dalnetix.Client.Win.App.Controls.SfGridRowEventArgs>(this.grdMain_DoubleClickRow);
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

        this.Controls.Add(this.grdMain);
        this.Controls.Add(this.GridCounterCTRL1);
        this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Right);
        this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Left);
        this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Bottom);
        this.Controls.Add(this._PersonDetail1FRM_Toolbars_Dock_Area_Top);
        this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.Name = "IncomeEntryListCTRL";
        this.Size = new System.Drawing.Size(317, 142);
        ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Fallback captions used when no localized text exists. Keys not listed here show their name
    /// without the leading 'c'.
    /// </summary>
    private static readonly Dictionary<string, string> DefaultCaptions = new()
    {
        ["cNo"] = "#",
        ["cDate"] = "Date",
        ["cDescr"] = "Description",
        ["cType"] = "Type",
        ["cAmountPri"] = "Amount",
    };

    private void InitializeToolbarsManagers()
    {
        try
        {
            // The tool keys added here are the ones enableToolbars indexes and tbmMain_ToolClick
            // switches on. enableToolbars looks tools up by key, so the keys it names must be
            // added here.
            tbmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];
            addMenuItem(tbmMain, tbMain, "tbMain_AddNew", "Add New", ImageListFRM.Instance.ilstGetIndexFromName("New.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Clone", "Clone", ImageListFRM.Instance.ilstGetIndexFromName("Clone.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Delete", "Delete", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("Refresh.png"));
        }
        catch (Exception ex)
        {
            AppMessageBox.Show(ex.Message);
        }
    }

    private void InitializeComponents()
    {
        if (IsDesignMode)
            return;
        // Skipped in design mode, so the designer shows a bare grid with no tools or extra grid
        // handlers.
        this.localizeUserControlControls(this);
        InitializeToolbarsManagers();
        grdMain.AfterRowActivate += grdMain_AfterRowActivate;
        grdMain.InitializeColumn += grdMain_InitializeColumn;
        // Whenever the grid rebuilds its layout, formats, positions, widths and visibility are
        // applied again.
        grdMain.InitializeLayout += (_, _) => updateGridColumnsOrder();
    }

    private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
    {
        try
        {
            // Add, edit and clone are passed to the host, while delete and refresh run here.
            // Errors show only the exception message, unlike the other handlers.
            switch (e.Tool.Key)
            {
                case "tbMain_Edit":
                    OnActionRequested(ExpenseEntryListCTRL.RequestedActions.Edit);
                    break;
                case "tbMain_AddNew":
                    OnActionRequested(ExpenseEntryListCTRL.RequestedActions.AddNew);
                    break;
                case "tbMain_Clone":
                    OnActionRequested(ExpenseEntryListCTRL.RequestedActions.Clone);
                    break;
                case "tbMain_Delete":
                    deleteEntry();
                    break;
                case "tbMain_Refresh":
                    // The entries are reloaded first so that the rebuild that follows shows fresh
                    // data.
                    _diary.ReloadEntries();
                    refreshData();
                    break;
                case "tbMain_Export":
                    grdMain.ExportToExcel(null);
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

    private void grdMain_AfterRowActivate(object? sender, EventArgs? e)
    {
        enableToolbars();
    }

    private void grdMain_InitializeRow(object? sender, SfGridInitializeRowEventArgs e)
    {
        // Colours each row by the hidden cStatusEnum. Statuses not listed get Color.Empty, which
        // keeps the default background.
        if (e.DataRow is not null)
        {
            object? value = e.DataRow["cStatusEnum"];
            if (value is EntryVO.EntryStatus state)
            {
                e.BackColor = state switch
                {
                    EntryVO.EntryStatus.WaitingReview => Color.LightGreen,
                    EntryVO.EntryStatus.NeedMoreInfo => Color.LightSalmon,
                    EntryVO.EntryStatus.NotYetPayed => Color.LightPink,
                    EntryVO.EntryStatus.Rejected => Color.LightGray,
                    EntryVO.EntryStatus.SavedToDocs => Color.LightYellow,
                    _ => Color.Empty
                };
            }
        }

    }

    private void grdMain_DoubleClickRow(object? sender, SfGridRowEventArgs e)
    {
        // Raises Edit directly, without checking whether the Edit tool is currently enabled.
        OnActionRequested(ExpenseEntryListCTRL.RequestedActions.Edit);
    }

}
