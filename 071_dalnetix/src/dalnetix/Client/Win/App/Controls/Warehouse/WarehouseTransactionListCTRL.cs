/*
 * User control that lists warehouse transactions in a sortable grid, with a toolbar to refresh,
 * accept, reject, confirm, edit, delete, export and print the highlighted transaction. The host
 * supplies the rows through DataSource and the viewed warehouse through Warehouse. It also handles
 * the public events to reload data, open an editor or export items, because this control only
 * raises those events. Each row activation rebuilds Current around the row's transaction,
 * recomputes which toolbar buttons are visible and reloads the print template combo. Toolbar
 * clicks go through one switch to the action methods, and several of those ask the host to refresh
 * afterwards.
 */
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects.Warehouse;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core.ServiceLocator;
using dalnetix.Core.Values.Warehouse;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Objects.Warehouse.StaticLists;
using dalnetix.Validation;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinToolbars;
using Serilog;
using Syncfusion.UI.Xaml.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using StyledMessageBoxButton = welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxButton;
using StyledMessageBoxImage = welvolor.dalnetix.Client.Win.Base.Forms.StyledMessageBoxFRM.StyledMessageBoxImage;

namespace dalnetix.Client.Win.App.Controls.Warehouse;

/// <summary>
/// Seznam skladových pohybů
/// </summary>
public class WarehouseTransactionListCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
{
    /// <summary>
    /// Logger tagged with this control's type and shared by all instances; it records debug traces
    /// of tool clicks and of the accept and validation steps.
    /// </summary>
    private static readonly ILogger Log =
        Serilog.Log.ForContext<WarehouseTransactionListCTRL>();

    /// <summary>
    /// Raised by the Edit tool with the current transaction's values. The subscriber does the
    /// editing, and nothing happens when no one subscribes.
    /// </summary>
    public event EventHandler<TransactionEventArgs>? EditTransactionRequested;
    /// <summary>
    /// Raised after each row activation, once Current and the toolbar state have been updated, with
    /// null event args.
    /// </summary>
    public event EventHandler? RowChanged;
    /// <summary>
    /// Raised with null event args whenever the list should be reloaded: on Refresh, after Accept
    /// or Reject, and after a Confirm or Delete that succeeded.
    /// </summary>
    public event EventHandler? RefreshDataRequested;
    /// <summary>
    /// Raised by the Export items tool only while a row is current. The subscriber performs the
    /// export, as the args carry no data.
    /// </summary>
    public event EventHandler? ExportItemsRequired;

    /// <summary>
    /// Read by UpdateToolbarButtonState: for closing transfers, the User and SupervisorReadOnly
    /// views never get Edit, Delete or Confirm.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WarehouseViewType ViewType { get; set; }

    /// <summary>
    /// Warehouse the list is shown for. UpdateToolbarButtonState dereferences it whenever a row is
    /// current, so the host must set Warehouse before assigning DataSource or activating a row.
    /// </summary>
    private WarehouseVO? _warehouse;
    /// <summary>
    /// Read once at startup from the user's ConfirmReceipt role; it gates toggling of the receipt
    /// checkboxes in grdData_CellClick.
    /// </summary>
    private bool _canConfirmReceipts;

    /// <summary>
    /// Container that owns the toolbar manager, panel and binding source, so Dispose releases them
    /// together.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    /// <summary>
    /// Grid of TransactionDisplay rows; its active row drives Current.
    /// </summary>
    private SfMultiSortGrid grdData;
    private ImprovedPanelCTRL panBody;
    private BindingSource bndSrcTransaction;
    /// <summary>
    /// Toolbar manager whose tool keys are the strings matched in utlmMain_ToolClick,
    /// UpdateToolbarButtonState and Print.
    /// </summary>
    private UltraToolbarsManager utlmMain;
    private UltraToolbarsDockArea _AppBaseUserControl_Toolbars_Dock_Area_Top;

    /// <summary>
    /// Vlastní konstruktor
    /// </summary>
    public WarehouseTransactionListCTRL()
    {
        // The designer-built controls must exist before InitializeComponents wires their events
        // and adds tools.
        InitializeComponent();

        InitializeComponents();
    }

    /// <summary>
    /// Inicializace komponentů
    /// </summary>
    private void InitializeComponents()
    {
        // Grid handlers are wired before the design-mode check, so they are attached in the
        // designer as well as at run time.
        grdData.InitializeRow += grdData_InitializeRow;
        grdData.AfterRowActivate += grdData_AfterRowActivate;
        grdData.CellClick += grdData_CellClick;

        // Pro designer končíme zde
        if(IsDesignMode)
        {
            return;
        }

        localizeUserControlControls(this);

        grdData.HeaderTooltipMessage = Strings.toolHoldShiftForMultiSort;

        // The role is read only here, so a role change during the session takes effect only when
        // the control is created again.
        _canConfirmReceipts = AppSession.Instance.IsUserInRole(SectionType.WarehouseTransaction,
            ActionType.ConfirmReceipt);

        utlmMain.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;

        // Looks up the toolbar by the key it was given in InitializeComponent.
        var utlbMain = utlmMain.Toolbars["utlbMain"];

        // Accept, Reject, Edit, Delete and Confirm are always added; UpdateToolbarButtonState sets
        // their visibility on each row activation.
        addMenuItem(utlmMain, utlbMain, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));
        addMenuItem(utlmMain, utlbMain, "tbMain_Confirm", SharedStringsHelper.Text("tbMain_Confirm", "Confirm"),
            ImageListFRM.Instance.ilstGetIndexFromName("OK.png"));

        addMenuItem(utlmMain, utlbMain, "whcmdAccept", "Accept", ImageListFRM.Instance.ilstGetIndexFromName("OK.png"));
        addMenuItem(utlmMain, utlbMain, "whcmdReject", "Reject", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));

        addMenuItem(utlmMain, utlbMain, "tbMain_Edit", "Edit", ImageListFRM.Instance.ilstGetIndexFromName("Edit.png"));
        addMenuItem(utlmMain, utlbMain, "tbMain_Delete", "Delete", ImageListFRM.Instance.ilstGetIndexFromName("Delete.png"));

        // The export tools exist only for users with the Export role, which is why their display
        // style is set below behind Exists checks.
        if(AppSession.Instance.IsUserInRole(SectionType.WarehouseTransaction, ActionType.Export))
        {
            addMenuItem(utlmMain, utlbMain, "tbData_Export", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            addMenuItem(utlmMain, utlbMain, "tbData_ExportItems", "Export items", ImageListFRM.Instance.ilstGetIndexFromName("export_items.png"));
        }

        // A checkable state button; utlmMain_ToolClick reads its Checked value to show or hide the
        // grid's group drop area.
        CommonGuiServices.addStateButton(utlmMain, utlbMain, "tbTools_Groupping", "Group by",
            ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));

        var whmSetting = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>();

        //print template
        if (whmSetting.ShowPrint && AppSession.Instance.IsUserInRole(SectionType.WarehouseTransaction, ActionType.Print))
        {
            //combos
            var cmbtool = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("tbMain_cmbPrintTemplate");
            cmbtool.SharedProps.Width = 150;
            // The combo and the Print and Export PDF buttons are created together in this branch,
            // so Print can read the combo without checking that it exists.
            utlmMain.Tools.Add(cmbtool);
            utlbMain.Tools.AddTool("tbMain_cmbPrintTemplate");

            addMenuItem(utlmMain, utlbMain, "tbMain_Print", "Print", ImageListFRM.Instance.ilstGetIndexFromName("Print.png")).SharedProps.Enabled = true;
            addMenuItem(utlmMain, utlbMain, "tbMain_ExportPDF", "Export PDF", ImageListFRM.Instance.ilstGetIndexFromName("print_PDF.png")).SharedProps.Enabled = true;
            utlmMain.Tools["tbMain_Print"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            utlmMain.Tools["tbMain_ExportPDF"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        }

        utlmMain.Tools["tbData_Refresh"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        utlmMain.Tools["whcmdAccept"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        utlmMain.Tools["whcmdReject"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        utlmMain.Tools["tbMain_Edit"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        utlmMain.Tools["tbMain_Delete"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;

        if(utlmMain.Tools.Exists("tbData_Export"))
        {
            utlmMain.Tools["tbData_Export"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        }

        if(utlmMain.Tools.Exists("tbData_ExportItems"))
        {
            utlmMain.Tools["tbData_ExportItems"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        }

        // TM Detail depends on a person-transaction role rather than a warehouse one. It opens a
        // person detail form for the current transaction's destination.
        if(AppSession.Instance.IsUserInRole(SectionType.PersonTransaction, ActionType.CheckTransaction))
        {
            addMenuItem(utlmMain, utlbMain, "tbData_TMDetail", "TM Detail",
                ImageListFRM.Instance.ilstGetIndexFromName("TM_detail.png"));

            utlmMain.Tools["tbData_TMDetail"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
        }

        // Contract tools go on a separate toolbar built from this manager and this control.
        if(AppSession.Instance.HasRightsForContracts())
        {
            utlmMain.Toolbars.AddRange(new UltraToolbar[]
            {
                new ContractToolbar(utlmMain, this)
            });
        }

        // Restores the saved toolbar layout last, after all conditional tools and toolbars are in
        // place; utlmMain_ToolbarModified saves it again on every change.
        loadToolbarPositions(utlmMain);
    }

    /// <summary>
    /// Colors each row. The checks run in a fixed order and the first match wins, so operation type
    /// beats status: a rejected StockOut row is LightGray, not LightSalmon. Rows matching none of
    /// the checks keep the default background.
    /// </summary>
    private void grdData_InitializeRow(object sender, SfGridInitializeRowEventArgs e)
    {
        // Rows of any other type are left untouched.
        if(e.Row is not TransactionDisplay row)
        {
            return;
        }

        if(row.Transaction.Operation.Type == OperationType.StockOut)
        {
            e.BackColor = Color.LightGray;
            return;
        }

        if(row.Transaction.Operation.Type == OperationType.ClosingTransfer)
        {
            e.BackColor = Color.Khaki;
            return;
        }

        if(row.Transaction.Status == TransactionStatus.Rejected)
        {
            e.BackColor = Color.LightSalmon;
            return;
        }

        if(row.Transaction.Status == TransactionStatus.WaitingForConfirmation)
        {
            e.BackColor = Color.YellowGreen;
        }
    }

    /// <summary>
    /// Called from the DataSource setter after every assignment to set column visibility, formats,
    /// widths and the default sort.
    /// </summary>
    private void ApplyColumns()
    {
        // Transaction holds the full value object and TransactionId the raw key; both stay in the
        // row but are hidden.
        grdData.SetColumnVisible(nameof(TransactionDisplay.Transaction), false);
        grdData.SetColumnVisible(nameof(TransactionDisplay.TransactionId), false);
        grdData.SetColumnVisible(nameof(TransactionDisplay.TrnNo), AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().ShowTransactionID);
        grdData.SetColumnVisible(nameof(TransactionDisplay.Description), AppSession.Instance.IsUserInRole(SectionType.WarehouseTransaction, ActionType.ShowDescription));
        // Each receipt confirmation column is shown if at least one operation type in the static
        // list allows that confirmation, whatever rows are loaded.
        grdData.SetColumnVisible(nameof(TransactionDisplay.ReceiptConfirmed1), WarehouseOperationTypeSL.Instance.List.Any(o => o.AllowReceiptConfirm1));
        grdData.SetColumnVisible(nameof(TransactionDisplay.ReceiptConfirmed2), WarehouseOperationTypeSL.Instance.List.Any(o => o.AllowReceiptConfirm2));

        // "g" is the culture's short date with short time; "d" is the short date only.
        grdData.SetColumnFormat(nameof(TransactionDisplay.CreateDate), "g");
        grdData.SetColumnFormat(nameof(TransactionDisplay.TransferDate), "d");

        grdData.SetColumnWidth(nameof(TransactionDisplay.Operation), 166);
        grdData.SetColumnWidth(nameof(TransactionDisplay.Status), 127);
        grdData.SetColumnWidth(nameof(TransactionDisplay.Source), 167);
        grdData.SetColumnWidth(nameof(TransactionDisplay.Destination), 227);

        // The newest-first sort is applied only when no sort exists, so a sort the user chose
        // survives data reloads.
        if(grdData.Grid.SortColumnDescriptions.Count == 0)
        {
            grdData.SortBy(nameof(TransactionDisplay.CreateDate), ListSortDirection.Descending, false);
        }
    }

    /// <summary>
    /// Naplnění datového zdroje seznamem skladových pohybů
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public IEnumerable<TransactionDisplay> DataSource
    {
        set
        {
            // Null becomes an empty list. ToList materializes the sequence, so the grid receives a
            // list even when a lazy query is passed.
            grdData.DataSource = (value ?? new List<TransactionDisplay>()).ToList();

            ApplyColumns();
            // Resyncs Current, toolbar visibility and the template combo with the new rows, since
            // the active row may have changed or gone.
            grdData_AfterRowActivate(this, EventArgs.Empty);
        }
    }


    /// <summary>
    /// Nastavení aktuálního skladu
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public WarehouseVO Warehouse
    {
        set
        {
            _warehouse = value;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public WarehouseTransactionBO? Current
    {
        // Business object rebuilt from the active row on each activation, and null when no row is
        // active. Each action method does nothing while it is null.
        get; private set;
    }

    /// <summary>
    /// Naplnění datového zdroje seznamem šablon
    /// </summary>
    /// <param name="templates">Seznam šablon.</param>
    public void SetPrintTemplates(IEnumerable<WarehousePrintTemplateVO> templates)
    {
        // Returns before touching the combo when printing is off in the module settings.
        var whmSetting = AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>();

        if(!whmSetting.ShowPrint)
        {
            return;
        }

        // Each item stores the template object as its data value and shows the template's Name.
        var valuelist = new Infragistics.Win.ValueList();

        foreach(var row in templates)
        {
            valuelist.ValueListItems.Add(row, row.Name);
        }

        // The combo is missing when the user lacks the Print role, even with ShowPrint on.
        if(!utlmMain.Tools.Exists("tbMain_cmbPrintTemplate"))
        {
            return;
        }

        // The previous selection is read before the list is replaced, so it can be restored by
        // data value below.
        var selectedItem = (Infragistics.Win.ValueListItem?)((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem;

        ((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).ValueList = valuelist;

        // An empty template list leaves the combo with no items and no selection.
        if(valuelist.ValueListItems == null || valuelist.ValueListItems.Count <= 0)
        {
            return;
        }

        // Reselects the earlier template, matched by data value, so moving between rows keeps the
        // user's choice when the new list contains it.
        if(selectedItem != null)
        {
            ((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem = valuelist.FindByDataValue(selectedItem.DataValue);
        }

        // Falls back to the first template when there was no earlier choice or it is not in the
        // new list.
        if(((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem == null)
        {
            ((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Vyvolá událost pro obnovu seznamu a výběru pozic
    /// </summary>
    private void OnRefreshDataRequested()
    {
        // The event args are null, so subscribers must not read them.
        if(RefreshDataRequested != null)
        {
            RefreshDataRequested(this, null);
        }
    }

    /// <summary>
    /// Přijme transakci (Active).
    /// </summary>
    private void AcceptTransaction()
    {
        try
        {
            Log.Debug("Accepting, Current = '{0}'", Current?.Values.Id);

            // Does nothing when no row is current. An exception from the business layer is shown
            // to the user instead of propagating, and the caller still raises a refresh
            // afterwards.
            Current?.Accept(AppSession.Instance.CurrentUser.Values);
        }
        catch(Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Odmítne transakci (Rejected).
    /// </summary>
    private void RejectTransaction()
    {
        try
        {
            // Same pattern as AcceptTransaction: no-op without a current row, errors shown,
            // refresh raised by the caller regardless.
            Current?.Reject(AppSession.Instance.CurrentUser.Values);
        }
        catch(Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// Derives which action buttons are visible from the current transaction, the viewed warehouse
    /// and the session user. With no current row, Accept, Reject, Edit, Delete and Confirm are all
    /// hidden.
    /// </summary>
    private void UpdateToolbarButtonState()
    {
        var showAccept = false;
        var showEdit = false;

        if((Current != null))
        {
            // Accept and Reject share this flag: the transaction must be waiting for confirmation
            // and be headed to the warehouse being viewed.
            showAccept = (Current.Values.Status == TransactionStatus.WaitingForConfirmation)
                && _warehouse!.Equals(Current.Values.DestWarehouse);

            if(Current.Values.Operation.Type == OperationType.Transfer)
            {
                // By operator precedence this reads owner || (!TransferUseConfirmRole ||
                // TransferApprove role). The warehouse owner may always accept a transfer; anyone
                // else only when the setting is off or they hold the approve role.
                showAccept &= _warehouse!.Owner.Equals(AppSession.Instance.DataOwnerUser.Values)
                              ||
                              (!AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>().TransferUseConfirmRole
                               || AppSession.Instance.IsUserInRole(SectionType.WarehouseTransaction, ActionType.TransferApprove));
            }
            else
            {
                // For other operations, someone who is not the owner may accept only when
                // AllowTransactionOnInstitutionStatusChange is on.
                showAccept &= _warehouse!.Owner.Equals(AppSession.Instance.DataOwnerUser.Values)
                              || AppSession.Instance.GetModuleSetting<WarehouseModuleSetting>()
                                  .AllowTransactionOnInstitutionStatusChange;
            }

            // Edit, Delete and Confirm share this flag: a New transaction leaving the viewed
            // warehouse, which must be owned by the data owner user.
            showEdit = (Current.Values.Status == TransactionStatus.New)
                       && Current.Values.SourceWarehouse.Equals(_warehouse)
                       && _warehouse!.Owner.Equals(AppSession.Instance.DataOwnerUser.Values);

            // Closing transfers replace that rule: ownership is not required, but the User and
            // SupervisorReadOnly views are excluded, and such transfers are never accepted or
            // rejected here.
            if(Current.Values.Operation.Type == OperationType.ClosingTransfer)
            {
                showEdit = (Current.Values.Status == TransactionStatus.New)
                           && Current.Values.SourceWarehouse.Equals(_warehouse)
                           && ViewType != WarehouseViewType.User
                           && ViewType != WarehouseViewType.SupervisorReadOnly;

                showAccept = false;
            }
        }

        utlmMain.Tools["whcmdAccept"].SharedProps.Visible = showAccept;
        utlmMain.Tools["whcmdReject"].SharedProps.Visible = showAccept;
        utlmMain.Tools["tbMain_Edit"].SharedProps.Visible = showEdit;
        utlmMain.Tools["tbMain_Delete"].SharedProps.Visible = showEdit;
        utlmMain.Tools["tbMain_Confirm"].SharedProps.Visible = showEdit;
    }

    private void grdData_AfterRowActivate(object sender, EventArgs e)
    {
        // ActiveRow is null, or not a TransactionDisplay, when nothing is selected; that gives a
        // null Current.
        var row = grdData.ActiveRow as TransactionDisplay;

        // A new business object is created on every activation, so nothing held by the previous
        // one carries over.
        Current = row == null ? null : new WarehouseTransactionBO(row.Transaction);

        UpdateToolbarButtonState();

        // Raised only after Current and the buttons are updated, so subscribers see the new row's
        // state.
        if(RowChanged != null)
        {
            RowChanged(this, null);
        }

        // The template combo is refreshed only while a row is current; otherwise it keeps the last
        // templates loaded.
        if(Current != null)
        {
            // Templates are filtered for this transaction and for the data owner user's roles.
            SetPrintTemplates(Current.GetTemplatesForUserRightsAndTransaction(AppSession.Instance.DataOwnerUser.Roles));
        }
    }

    private void utlmMain_ToolClick(object sender, ToolClickEventArgs e)
    {
        Log.Debug("Tool key: {0}", e.Tool.Key);

        // Keys must match the tool keys given in InitializeComponents. Keys not listed here, such
        // as the print template combo, fall through with no action.
        switch(e.Tool.Key)
        {
            case "tbData_Refresh":
                OnRefreshDataRequested();
                break;
            // A refresh is requested even when Accept failed, because AcceptTransaction catches
            // the error and shows it.
            case "whcmdAccept":
                AcceptTransaction();
                OnRefreshDataRequested();
                break;
            case "whcmdReject":
                RejectTransaction();
                OnRefreshDataRequested();
                break;
            case "tbData_Export":
                // Exports the grid's rows to Excel; null is passed straight through to the grid's
                // ExportToExcel.
                grdData.ExportToExcel(null);
                break;
            case "tbData_ExportItems":
                ExportItemsToExcel();
                break;
            case "tbMain_Edit":
                EditTransaction();
                break;
            case "tbMain_Delete":
                DeleteTransaction();
                break;
            case "tbMain_Print":
                Print(false);
                break;
            case "tbMain_ExportPDF":
                Print(true);
                break;
            // Turning grouping off also removes the existing groups, so the grid is flat again.
            case "tbTools_Groupping":
                var showGroupingBar = ((StateButtonTool)e.Tool).Checked;
                grdData.ShowGroupDropArea = showGroupingBar;

                if(!showGroupingBar)
                {
                    grdData.ClearGrouping();
                }

                break;
            case "tbMain_Confirm":
                ConfirmTransaction();
                break;
            case "tbData_TMDetail":
                ShowTMDetail();
                break;
        }
    }

    /// <summary>
    /// Opens the person detail form for the first destination found, in the same order as
    /// ObjectSelectorValue: person, then institution, then the destination warehouse owner's
    /// person.
    /// </summary>
    private void ShowTMDetail()
    {
        if(Current == null)
        {
            return;
        }


        if(Current.Values.DestPerson != null)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, Current.Values.DestPerson);
        }
        else if(Current.Values.DestInstitution != null)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, Current.Values.DestInstitution);
        }
        else if(Current.Values.DestWarehouse != null)
        {
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonDetailFRM, Current.Values.DestWarehouse.Owner.Person);
        }
    }

    /// <summary>
    /// Prints every selected transaction plus the current one with the template chosen in the
    /// combo; toPdf exports to PDF instead.
    /// </summary>
    private void Print(bool toPdf)
    {
        if(Current == null)
        {
            return;
        }

        WarehousePrintTemplateVO? printTemplate = null;

        // Droplist - vyber tisk
        if(((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"]).SelectedItem != null)
        {
            // Reached only when the combo exists, because the Print and Export PDF tools are
            // created with it. A selected item whose data value is not a template yields null.
            printTemplate = ((Infragistics.Win.ValueListItem)((Infragistics.Win.UltraWinToolbars.ComboBoxTool)utlmMain.Tools["tbMain_cmbPrintTemplate"])
                .SelectedItem).DataValue as WarehousePrintTemplateVO;
        }

        // Nothing is printed without a chosen template.
        if(printTemplate == null)
        {
            return;
        }

        // Union drops entries that are equal under WarehouseTransactionVO's default equality and
        // keeps first-seen order: selected rows first, then Current.
        IEnumerable<WarehouseTransactionVO> transactions = grdData.SelectedRows.OfType<TransactionDisplay>().Select(row => row.Transaction)
            .Union(new[] { Current.Values });
        // One WordUtil call per transaction, so several selected rows produce several documents.
        foreach(WarehouseTransactionVO transaction in transactions)
        {

            // The map is rebuilt for each transaction because it holds that transaction's items
            // and totals.
            var allValues = BuildDictionaryForReplacements(transaction, printTemplate);
            // tisk
            WordUtil.Print(true, toPdf, allValues, printTemplate, null, null, null, null, false, null);
        }
    }

    /// <summary>
    /// Maps template placeholders such as [TRANSACTION_ID] to values for one transaction. It emits
    /// header fields first, then numbered item slots ITEM1..n, the grand totals, and then the same
    /// slots and totals for each product type. Dictionary.Add throws on a repeated key, so each
    /// placeholder must be produced exactly once.
    /// </summary>
    private static Dictionary<string, object> BuildDictionaryForReplacements(WarehouseTransactionVO? Current, WarehousePrintTemplateVO template)
    {
        var valueToBookmarkRelation = new Dictionary<string, object>();

        // The parameter is the transaction being printed, not the control's Current property; the
        // method is static.
        var transaction = Current;

        // A null transaction yields an empty map.
        if(transaction == null)
        {
            return new Dictionary<string, object>();
        }
        // The print time is taken when the map is built, so each document in a multi-row print
        // gets its own timestamp.
        valueToBookmarkRelation.Add("[CURRENT_USER]", AppSession.Instance.CurrentUserName);
        // "F" is the culture's full date with long time pattern.
        valueToBookmarkRelation.Add("[PRINT_DATETIME]", DateTime.Now.ToString("F"));
        valueToBookmarkRelation.Add("[PRINT_ONLYDATE]", DateTime.Today.ToShortDateString());

        valueToBookmarkRelation.Add("[TRANSACTION_CREATEDATE]", transaction.CreateDate.ToShortDateString());
        valueToBookmarkRelation.Add("[TRANSACTION_CHANGEDDATE]", transaction.ChangedDate.ToShortDateString());
        // Missing optional values become empty strings, so the placeholder is still replaced.
        valueToBookmarkRelation.Add("[TRANSACTION_TRANSFERDATE]", transaction.TransferDate == null ? "" : transaction.TransferDate.Value.ToShortDateString());
        valueToBookmarkRelation.Add("[TRANSACTION_STATUS_DATE]", transaction.StatusDate.ToShortDateString());
        valueToBookmarkRelation.Add("[TRANSACTION_ID]", transaction.Id.ToString());
        valueToBookmarkRelation.Add("[TRANSACTION_TRNNO]", string.IsNullOrEmpty(transaction.TrnNo) ? "" : transaction.TrnNo);
        valueToBookmarkRelation.Add("[TRANSACTION_STATUS]", TransactionStatusMapper.ToString(transaction.Status));
        valueToBookmarkRelation.Add("[TRANSACTION_OPERATION_NAME]", transaction.Operation != null ? transaction.Operation.Name : "");
        valueToBookmarkRelation.Add("[TRANSACTION_OPERATION_CODE]", transaction.Operation != null ? transaction.Operation.Code : "");
        valueToBookmarkRelation.Add("[SRCWAREHOUSE_OWNER_USERNAME]", transaction.SourceWarehouse != null && transaction.SourceWarehouse.Owner != null
            ? transaction.SourceWarehouse.Owner.UserName : "");
        valueToBookmarkRelation.Add("[SRCWAREHOUSE_TYPENAME]", transaction.SourceWarehouse != null ? transaction.SourceWarehouse.Type.TypeName : "");
        valueToBookmarkRelation.Add("[SRCWAREHOUSE_TYPEKEY]", transaction.SourceWarehouse != null ? transaction.SourceWarehouse.Type.TypeKey : "");
        // The destination owner comes from Target.Warehouse, not DestWarehouse; it is empty when
        // the target has no warehouse.
        valueToBookmarkRelation.Add("[DESTWAREHOUSE_OWNER_USERNAME]", transaction.Target?.Warehouse != null && transaction.Target.Warehouse.Owner != null ? transaction.Target.Warehouse.Owner.UserName : "");
        valueToBookmarkRelation.Add("[TARGET_DISPLAYNAME]", transaction.Target?.Target != null ? transaction.Target.Target.DisplayName : "");

        // Target detail fields default to empty, so they are emitted even for a target that is
        // neither a person nor an institution.
        string targetAddressDisplayName = "";
        string targetAddressCity = "";
        string targetAddressZip = "";
        string targetAddressStreet = "";
        string phone = "";
        string email = "";
        string targetIdNo1 = "";
        string targetIdNo2 = "";
        string targetIdNo3 = "";
        string targetDic = "";
        string targetIco = "";

        if(transaction.Target != null && transaction.Target.Target != null)
        {
            // A person target is reloaded by Id together with its workplace, and the address comes
            // from the workplace rather than the person.
            if(transaction.Target.Target is PersonVO)
            {
                var person = new PersonBO(new PersonVO(((PersonVO)transaction.Target.Target).Id));
                person.findWithWorkplace(true, false);

                if(person.Workplace != null && person.Workplace.Values.Address != null)
                {
                    var address = person.Workplace.Values.Address;
                    targetAddressDisplayName = address.PrintName;
                    targetAddressCity = address.City;
                    targetAddressZip = address.Zip;
                    targetAddressStreet = address.AddressLine1;
                    phone = address.PhoneWork1;
                    email = address.EmailWork;
                }

                targetIdNo1 = person.Values.IdNo1;
                targetIdNo2 = person.Values.IdNo2;
                targetIdNo3 = person.Values.IdNo3;
            }
            else if(transaction.Target.Target is InstitutionVO)
            {
                // An institution target is reloaded by Id and uses its own address.
                var institution = new InstitutionBO(new InstitutionVO(((InstitutionVO)transaction.Target.Target).Id));
                institution.ensureLoaded();

                if(institution.Values.Address != null)
                {
                    var address = institution.Values.Address;
                    targetAddressDisplayName = address.PrintName;
                    targetAddressCity = address.City;
                    targetAddressZip = address.Zip;
                    targetAddressStreet = address.AddressLine1;
                    phone = address.PhoneWork1;
                    email = address.EmailWork;
                }

                // Null Dic and Ico become empty strings.
                targetDic = institution.Values.Dic == null ? "" : institution.Values.Dic;
                targetIco = institution.Values.Ico == null ? "" : institution.Values.Ico;

                targetIdNo1 = institution.Values.IdNo1;
                targetIdNo2 = institution.Values.IdNo2;
                targetIdNo3 = institution.Values.IdNo3;

                // [TARGET_DIC] and [TARGET_ICO] are added only for institution targets; for other
                // targets these placeholders get no value from this map.
                valueToBookmarkRelation.Add("[TARGET_DIC]", targetDic);
                valueToBookmarkRelation.Add("[TARGET_ICO]", targetIco);
            }
        }

        valueToBookmarkRelation.Add("[TARGET_ADDRESS_DISPLAYNAME]", targetAddressDisplayName);
        valueToBookmarkRelation.Add("[TARGET_ADDRESS_CITY]", targetAddressCity);
        valueToBookmarkRelation.Add("[TARGET_ADDRESS_ZIP]", targetAddressZip);
        valueToBookmarkRelation.Add("[TARGET_ADDRESS_STREET]", targetAddressStreet);
        valueToBookmarkRelation.Add("[TARGET_ADDRESS_PHONE]", phone);
        valueToBookmarkRelation.Add("[TARGET_ADDRESS_EMAIL]", email);

        valueToBookmarkRelation.Add("[TARGET_IDNO1]", targetIdNo1);
        valueToBookmarkRelation.Add("[TARGET_IDNO2]", targetIdNo2);
        valueToBookmarkRelation.Add("[TARGET_IDNO3]", targetIdNo3);

        // Grand total over all items.
        decimal sum = 0;

        // i is the next slot number, so after the loop i - 1 is the item count.
        int i = 1;
        // Example: two items whose batch price is 12.50, with amounts -2 and 3, give ITEM1_SUM
        // "-25.00", ITEM2_SUM "37.50" and [SUM] "12.50", written with the current culture's
        // decimal separator.
        foreach(var item in transaction.Items)
        {
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_BATCHNO]", i),
                                item.ProductBatch != null ? item.ProductBatch.Batch : "");

            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_PRODUCT]", i),
                                item.ProductBatch != null && item.ProductBatch.Product != null
                                    ? item.ProductBatch.Product.ProductName : "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_BRAND]", i),
                                item.ProductBatch != null && item.ProductBatch.Product != null
                                    && item.ProductBatch.Product.Brand != null
                                    ? item.ProductBatch.Product.Brand.ProductBrandName : "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_AMOUNT]", i),
                                item.Amount.ToString());
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_OPPOSITESIGNAMOUNT]", i),
                                (-item.Amount).ToString());

            // ITEM_PRICE is the price stored on the item, while CURRENTPRICE and the sums use the
            // batch's current price.
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_PRICE]", i),
                                item.Price.ToString("0.00"));

            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_CURRENTPRICE]", i),
            item.ProductBatch != null ? item.ProductBatch.Price.ToString("0.00") : "");

            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_EXPIRATIONDATE]", i),
                                item.ExpirationDate == null ? string.Empty : item.ExpirationDate.Value.ToShortDateString());

            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_SUM]", i),
                item.ProductBatch != null ? (item.ProductBatch.Price * item.Amount).ToString("0.00") : "");

            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_OPPOSITESIGNSUM]", i),
                item.ProductBatch != null ? (item.ProductBatch.Price * (-item.Amount)).ToString("0.00") : "");

            ++i;

            // Items without a batch add nothing to the total.
            sum += item.ProductBatch != null ? item.ProductBatch.Price * item.Amount : 0;
        }

        //vyplnime volne polozky az do maxima
        for(int j = i; j <= template.MaxItemsCount; j++)
        {
            // Blank slots run from the next free number up to the template's MaxItemsCount to
            // clear unused placeholders. For example, 3 items with MaxItemsCount 5 fill ITEM4 and
            // ITEM5 with empty strings; with more items than the maximum, no blank slots are
            // added.
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_BATCHNO]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_PRODUCT]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_BRAND]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_AMOUNT]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_OPPOSITESIGNAMOUNT]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_PRICE]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_CURRENTPRICE]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_EXPIRATIONDATE]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_SUM]", j), "");
            valueToBookmarkRelation.Add(string.Format("[ITEM{0}_OPPOSITESIGNSUM]", j), "");
        }

        valueToBookmarkRelation.Add("[SUM]", sum.ToString("0.00"));
        valueToBookmarkRelation.Add("[OPPOSITESIGNSUM]", (-sum).ToString("0.00"));

        // Count of items written, the same number as the last ITEM slot.
        valueToBookmarkRelation.Add("[ITEMS_COUNT]", (i - 1).ToString());

        //Typy produktů použité v položkách pohybu
        var usedProductTypes = new Dictionary<Guid, ProductTypeVO>();
        // Collects the distinct product types used by the items, keyed by Id, for the per-type
        // section.
        transaction.Items.ForEach(transactionItem =>
        {
            if(transactionItem.ProductBatch?.Product?.Type != null)
            {
                usedProductTypes[transactionItem.ProductBatch.Product.Type.Id] = transactionItem.ProductBatch.Product.Type;
            }
        });


        //Vygenerování per-ProductType itemů 
        foreach(ProductTypeVO productType in DramerexTypeSL<ProductTypeVO>.Instance.List)
        {
            // Numbering restarts at 1 for every product type in the static list.
            i = 1;

            // Only types used by this transaction get item values and per-type totals; unused
            // types get only blank slots.
            if(usedProductTypes.ContainsKey(productType.Id))
            {
                // sum is reused for the per-type total; the grand total has already been written.
                sum = 0;

                //Do vysledneho seznamu naformatujeme parametry pro vsechny predmety DANEHO productType
                foreach(WarehouseTransactionItemVO item in transaction.Items.FindAll(t => t.ProductBatch?.Product?.Type != null && t.ProductBatch.Product.Type.Id.Equals(productType.Id)))
                {

                    // The type's TypeKey goes before the slot number, so TypeKey K gives
                    // [K1_BATCHNO], [K2_BATCHNO] and so on.
                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_BATCHNO]",
                                i, productType.TypeKey), item.ProductBatch != null ? item.ProductBatch.Batch : "");

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_PRODUCT]",
                                i, productType.TypeKey), item.ProductBatch != null && item.ProductBatch.Product != null
                                    ? item.ProductBatch.Product.ProductName : "");

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_BRAND]",
                                i, productType.TypeKey), item.ProductBatch != null && item.ProductBatch.Product != null
                                    && item.ProductBatch.Product.Brand != null
                                    ? item.ProductBatch.Product.Brand.ProductBrandName : "");

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_AMOUNT]",
                                i, productType.TypeKey), item.Amount.ToString());

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_OPPOSITESIGNAMOUNT]",
                                i, productType.TypeKey), (-item.Amount).ToString());

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_PRICE]",
                                i, productType.TypeKey), item.Price.ToString("0.00"));

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_CURRENTPRICE]",
                                    i, productType.TypeKey),
                            item.ProductBatch != null ? item.ProductBatch.Price.ToString("0.00") : "");

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_EXPIRATIONDATE]",
                        i, productType.TypeKey),
                        item.ExpirationDate == null ? string.Empty : item.ExpirationDate.Value.ToShortDateString());

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_SUM]",
                        i, productType.TypeKey),
                        item.ProductBatch != null ? (item.ProductBatch.Price * item.Amount).ToString("0.00") : "");

                    valueToBookmarkRelation.Add(string.Format("[{1}{0}_OPPOSITESIGNSUM]",
                        i, productType.TypeKey),
                        item.ProductBatch != null ? (item.ProductBatch.Price * (-item.Amount)).ToString("0.00") : "");

                    ++i;

                    // As in the grand total, items without a batch add nothing.
                    sum += item.ProductBatch != null ? item.ProductBatch.Price * item.Amount : 0;
                }
                //Po naformatovani vsech itemu z productType.
                valueToBookmarkRelation.Add(string.Format("[{0}_SUM]",
                        productType.TypeKey),
                        sum.ToString("0.00"));
                valueToBookmarkRelation.Add(string.Format("[{0}_OPPOSITESIGNSUM]",
                         productType.TypeKey),
                         (-sum).ToString("0.00"));
                // The per-type count uses i - 1 as before; the per-type total keys carry no slot
                // number, for example [K_SUM].
                valueToBookmarkRelation.Add(string.Format("[{0}_ITEMS_COUNT]",
                         productType.TypeKey),
                        (i - 1).ToString());
            }

            //vyplnime volne polozky az do maxima
            for(int j = i; j <= template.MaxItemsCount; j++)
            {
                // Example with MaxItemsCount 5: an unused type gets empty [K1_...] to [K5_...],
                // and a used type with two items gets empty [K3_...] to [K5_...].
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_BATCHNO]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_PRODUCT]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_BRAND]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_AMOUNT]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_OPPOSITESIGNAMOUNT]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_PRICE]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_CURRENTPRICE]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_EXPIRATIONDATE]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_SUM]", j, productType.TypeKey), "");
                valueToBookmarkRelation.Add(string.Format("[{1}{0}_OPPOSITESIGNSUM]", j, productType.TypeKey), "");
            }
        }
        // The map is passed to WordUtil together with the template.
        return valueToBookmarkRelation;
    }


    /// <summary>
    /// Potvrzení transakce (z Wait > Paused > Complete)
    /// </summary>
    private void ConfirmTransaction()
    {
        if(Current == null)
        {
            return;
        }

        try
        {
            Log.Debug("Validating");

            IEnumerable<string>? validationResults;

            // ValidationManager is resolved from the service locator. On failure, its messages are
            // joined into one dialog, each followed by a newline.
            if(!Locator.Get<ValidationManager>().Validate(Current, out validationResults, null))
            {
                Log.Debug("Not validated");

                if(validationResults != null)
                {
                    AppMessageBox.Show(validationResults.Aggregate(string.Empty, (agg, next) => agg + next + "\n"),
                        LocalizeKey("TO_Validation_Errors", "Errors"), MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    // Validation failed without messages, so only the log records it.
                    Log.Warning("Not validated and no error message displayed");
                }

                return;
            }

            // Moves the transaction to its next state as the current user. The refresh is
            // requested only when this succeeds, because an exception skips straight to the catch.
            Current.MoveToNextState(AppSession.Instance.CurrentUser.Values);
            OnRefreshDataRequested();
        }
        catch(Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    private void DeleteTransaction()
    {
        if(Current == null)
        {
            return;
        }

        // Deletion needs confirmation, and only a No answer cancels it.
        var dialogResult = StyledMessageBoxFRM.Show(
                SharedStringsHelper.Text("MSGBOX_Warning", "Warning"),
                SharedStringsHelper.Text("DeleteTransactionPrompt", "Do you really want to delete selected transaction?"),
                StyledMessageBoxButton.YesNo,
                StyledMessageBoxImage.Exclamation);

        if(dialogResult == DialogResult.No)
        {
            return;
        }

        try
        {
            // Deleted as the current user; on failure the error is shown and no refresh is
            // requested.
            Current.Delete(AppSession.Instance.CurrentUser.Values);
            OnRefreshDataRequested();
        }
        catch(Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    private void EditTransaction()
    {
        // Does nothing when no row is current or no host listens.
        if(Current == null || EditTransactionRequested == null)
        {
            return;
        }

        EditTransactionRequested(this, new TransactionEventArgs()
        {
            Transaction = Current.Values
        });
    }

    private void ExportItemsToExcel()
    {
        if(Current == null || ExportItemsRequired == null)
        {
            return;
        }

        // The args are empty, so the subscriber has to get what it exports elsewhere.
        ExportItemsRequired(this, new EventArgs());
    }

    /// <summary>
    /// Value for the object selector: the destination person, else the institution, else the
    /// destination warehouse owner's person. It is null when no row is current or the transaction
    /// has no destination.
    /// </summary>
    public object? ObjectSelectorValue
    {
        get
        {
            if(Current != null)
            {
                if(Current.Values.DestPerson != null)
                {
                    return Current.Values.DestPerson;
                }
                if(Current.Values.DestInstitution != null)
                {
                    return Current.Values.DestInstitution;
                }
                if(Current.Values.DestWarehouse != null)
                {
                    return Current.Values.DestWarehouse.Owner.Person;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Clicking a receipt confirmation cell toggles that flag and saves it at once.
    /// </summary>
    private void grdData_CellClick(object sender, SfGridRowEventArgs e)
    {
        if(e.ColumnName != nameof(TransactionDisplay.ReceiptConfirmed1) && e.ColumnName != nameof(TransactionDisplay.ReceiptConfirmed2))
        {
            return;
        }
        // Requires the ConfirmReceipt role cached at startup.
        if(!_canConfirmReceipts || e.Row is not TransactionDisplay row)
        {
            return;
        }
        var transaction = row.Transaction;

        // Receipts can be confirmed only on finished transactions.
        if(transaction.Status != TransactionStatus.Finished)
        {
            return;
        }

        // The click counts only if the transaction's operation allows that confirmation; otherwise
        // nothing changes and nothing is saved.
        if(e.ColumnName == nameof(TransactionDisplay.ReceiptConfirmed1) && transaction.Operation.AllowReceiptConfirm1)
        {
            row.ReceiptConfirmed1 = !row.ReceiptConfirmed1;
        }
        else if(e.ColumnName == nameof(TransactionDisplay.ReceiptConfirmed2) && transaction.Operation.AllowReceiptConfirm2)
        {
            row.ReceiptConfirmed2 = !row.ReceiptConfirmed2;
        }
        else
        {
            return;
        }

        // Saved through a new business object as the current user, then the grid is refreshed so
        // the cell shows the new state.
        new WarehouseTransactionBO(transaction).Save(AppSession.Instance.CurrentUser.Values);

        grdData.RefreshView();
    }

    /// <summary>
    /// Saves the toolbar layout on every user change, paired with loadToolbarPositions at startup.
    /// </summary>
    private void utlmMain_ToolbarModified(object sender, ToolbarModifiedEventArgs e)
    {
        saveToolbarPositions(utlmMain, e);
    }

    /// <summary>
    /// Releases the components created in InitializeComponent, then the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if(disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the grid fills a panel below a top toolbar dock area bound to utlmMain. The
    /// manager's ToolClick and ToolbarModified handlers are wired here, not in
    /// InitializeComponents.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var ultraToolbar1 = new UltraToolbar("utlbMain");
        grdData = new SfMultiSortGrid();
        panBody = new ImprovedPanelCTRL(components);
        _AppBaseUserControl_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
        utlmMain = new UltraToolbarsManager(components);
        bndSrcTransaction = new BindingSource(components);
        panBody.SuspendLayout();
        ((ISupportInitialize)utlmMain).BeginInit();
        ((ISupportInitialize)bndSrcTransaction).BeginInit();
        SuspendLayout();
        //
        // grdData
        //
        grdData.Font = new Font("Segoe UI", 9F);
        grdData.Dock = DockStyle.Fill;
        grdData.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
        grdData.Location = new Point(0, 0);
        grdData.Name = "grdData";
        grdData.Size = new Size(874, 286);
        grdData.TabIndex = 0;
        //
        // panBody
        //
        panBody.Controls.Add(grdData);
        panBody.Cursor = Cursors.Default;
        panBody.Dock = DockStyle.Fill;
        panBody.Location = new Point(0, 23);
        panBody.Name = "panBody";
        panBody.Size = new Size(874, 286);
        panBody.TabIndex = 0;
        //
        // _AppBaseUserControl_Toolbars_Dock_Area_Top
        //
        _AppBaseUserControl_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
        _AppBaseUserControl_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
        _AppBaseUserControl_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
        _AppBaseUserControl_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
        _AppBaseUserControl_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
        _AppBaseUserControl_Toolbars_Dock_Area_Top.Name = "_AppBaseUserControl_Toolbars_Dock_Area_Top";
        _AppBaseUserControl_Toolbars_Dock_Area_Top.Size = new Size(874, 23);
        _AppBaseUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = utlmMain;
        //
        // utlmMain
        //
        utlmMain.DesignerFlags = 1;
        utlmMain.DockWithinContainer = this;
        utlmMain.ImageSizeSmall = new Size(24, 24);
        utlmMain.ShowFullMenusDelay = 500;
        ultraToolbar1.DockedColumn = 0;
        ultraToolbar1.DockedRow = 0;
        ultraToolbar1.Text = "utlbMain";
        utlmMain.Toolbars.AddRange(new UltraToolbar[] { ultraToolbar1 });
        utlmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.LeftOfImage;
        utlmMain.ToolbarSettings.ToolDisplayStyle = ToolDisplayStyle.ImageAndText;
        utlmMain.ToolbarModified += utlmMain_ToolbarModified;
        utlmMain.ToolClick += utlmMain_ToolClick;
        //
        // bndSrcTransaction
        //
        bndSrcTransaction.DataSource = typeof(TransactionDisplay);
        //
        // WarehouseTransactionListCTRL
        //
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(panBody);
        Controls.Add(_AppBaseUserControl_Toolbars_Dock_Area_Top);
        Name = "WarehouseTransactionListCTRL";
        Size = new Size(874, 309);
        panBody.ResumeLayout(false);
        ((ISupportInitialize)utlmMain).EndInit();
        ((ISupportInitialize)bndSrcTransaction).EndInit();
        ResumeLayout(false);
    }
}
