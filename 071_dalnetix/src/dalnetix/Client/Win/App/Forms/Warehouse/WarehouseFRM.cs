/*
 * A warehouse window that lets a user pick one of their assigned warehouses and view its stock,
 * transactions, annual summary and batches on four keyed tabs, and that opens the transfer,
 * multi-transfer, inventory and closing dialogs. A WarehouseHeader object holds the warehouse
 * list, the selection, the filter flags and the button permissions; either the hosted header view
 * or the legacy buttons and combo bind to it, and selection changes flow back into
 * WarehouseSelected. Each tab has a stale flag, so a tab reloads only when it is marked stale and
 * is selected, or when RefreshAfterBack marks all four stale and reloads them together. A mutex is
 * taken in the constructor, released when the form is first shown, and passed to every tab loader.
 * The form subscribes to the global warehouse-changed event and unsubscribes on closing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using welvolor.Common.Utils;
using Welvolor.Helper.Utils;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.Base.Controls;
using dalnetix.Client.Win.App.Controls.Warehouse;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.App.Objects;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedResources;
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using welvolor.dalnetix.Core.Values;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Linq;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
  public class WarehouseFRM : AppBaseForm
  {
    public WarehouseFRM()
    {
      // Takes the mutex on the UI thread before any control exists; the field initializer has
      // already created it. WarehouseFRM_Shown releases it, and a Mutex must be released by the
      // thread that acquired it.
      _threadLock.WaitOne();
      InitializeComponent();
      InitializeComponents();
    }

    /// <summary>
    /// Stale flags, one per tab. True means the tab's data must be reloaded the next time its
    /// Refresh method runs; each Refresh method sets its flag back to false.
    /// </summary>
    private bool _refreshWar = true;
    private bool _refreshSum = true;
    private bool _refreshTrn = true;
    private bool _refreshBatch = true;

    private void TransListRowChanged(object o, EventArgs e)
    {
      // Shows the values of the selected transaction row in the summary panel, or clears the panel
      // when no row is current.
      warehouseTransactionSummaryCTRL2.DataSource = warehouseTransactionListCTRL.Current == null ? null : warehouseTransactionListCTRL.Current.Values;
    }

    WarehouseBO _warehouse;
    string startupPage;
    public override void InitializeForm(params object[] parameters)
    {
      base.InitializeForm(parameters);

      // The single parameter is a tab key such as "whctTransactions". If the product list has
      // already loaded, the tab is switched now; otherwise OnActivated applies it later. Clearing
      // startupPage makes the switch happen once.
      if (parameters.Length == 1)
      {
        startupPage = (string)parameters[0];
        if (!_refreshWar && !string.IsNullOrEmpty(startupPage))
        {
          this.utabMain.Tabs[startupPage].Selected = true;
          this.utabMain.Tabs[startupPage].Active = true;
          startupPage = null;
        }
      }
    }

    WarehouseHeader _header;
    readonly Mutex _threadLock = new();

    private void InitializeComponents()
    {
      // Returns in the designer so that no session, role or database calls run there.
      if (this.IsDesignMode) return;

      GlobalEvents.Instance.WarehouseContentChanged += WarehouseContentChanged;

      _header = new WarehouseHeader(Transfer, MultiTransfer, Inventory, CloseWarehouse);
      if (LegacyFilters.IsOn)
        BindLegacyHeader();
      else
      {
        var headerView = new WarehouseHeaderView { DataContext = _header };
        ModuleFrameHost.Host(
          WarehouseFRM_Fill_Panel, panHeader, panBody,
          headerView, headerView.Frame);
      }

      // Skip(1) drops the value WhenAnyValue emits on subscription, so only real selections reach
      // WarehouseSelected. Null selections are filtered out.
      _header.WhenAnyValue(h => h.SelectedWarehouse).Skip(1)
        .Where(w => w != null).Subscribe(WarehouseSelected);
      // A change to either filter rebuilds the list, which reselects the first warehouse, and then
      // reloads every tab.
      _header.WhenAnyValue(h => h.OnlyMy, h => h.ShowClosed).Skip(1).Subscribe(_ =>
      {
        RefreshWarehouseList();
        RefreshAfterBack();
      });

      // The first matching role wins, in the order Admin, Supervisor, SupervisorReadOnly, User.
      // This must run before RefreshWarehouseList, which reads _viewType.
      if (AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.WarehouseViewAll)) _viewType = WarehouseViewType.Admin;
      else if (AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.WarehouseViewOnlyMy)) _viewType = WarehouseViewType.Supervisor;
      else if (AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.WarehouseViewOnlyRelated)) _viewType = WarehouseViewType.SupervisorReadOnly;
      else _viewType = WarehouseViewType.User;

      _header.CanChooseWarehouse = _viewType != WarehouseViewType.User;
      warehouseTransactionListCTRL.ViewType = _viewType;
      warehouseTransactionListCTRL.RowChanged += TransListRowChanged;
      warehouseTransactionListCTRL.ExportItemsRequired += warehouseTransactionListCTRL_ExportItemsRequired;
      // Loads the list for the first time. The subscriptions above skipped their initial values,
      // so this call sets the first selection.
      RefreshWarehouseList();

      Text = SharedStringsHelper.Text("whFRM", "Warehouse");
      localizeFormControls(this);

      utabMain.Tabs["whctWarehouse"].Text = SharedStringsHelper.Text("whctWarehouse", utabMain.Tabs["whctWarehouse"].Text);
      utabMain.Tabs["whctTransactions"].Text = SharedStringsHelper.Text("whctTransactions", utabMain.Tabs["whctTransactions"].Text);
      utabMain.Tabs["whctSummary"].Text = SharedStringsHelper.Text("tabAnnualOverview", "Annual overview");
      utabMain.Tabs["whctBatch"].Text = SharedStringsHelper.Text("whctBatch", "Batch");

      // Hides the Batch tab without the batch-view role; RefreshBatch can still run through
      // RefreshAfterBack.
      if (!AppSession.Instance.IsUserInRole(SectionType.Warehouse, ActionType.ViewWhBatch))
      {
        utabMain.Tabs["whctBatch"].Visible = false;
      }

      WinFormStyleHelper.Instance.LoadResources(this);
      Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");
      if (_warehouse != null)
      {
        warehouseSummaryListCTRL1.Warehouse = _warehouse;
      }
      this.warehouseTransactionListCTRL.EditTransactionRequested += new System.EventHandler<TransactionEventArgs>(this.warehouseTransactionListCTRL_EditTransactionRequested);
      Icon = ImageListFRM.GetIcon(ImageListFRM.Icons.WH);
    }

    private void warehouseTransactionListCTRL_EditTransactionRequested(object sender, TransactionEventArgs e)
    {
      // Inventory transactions open the inventory dialog, Unspecified ones are ignored, and every
      // other operation type opens the transfer dialog.
      switch (e.Transaction.Operation.Type)
      {
        case OperationType.Inventory:
          ShowInventory(e.Transaction);
          break;
        case OperationType.Unspecified:
          break;
        default:
          ShowTransfer(e.Transaction);
          break;
      }
    }

    private void BindLegacyHeader()
    {
      btnTransfer.Text = WarehouseHeader.TransferText;
      btnMultiTransfer.Text = WarehouseHeader.MultiTransferText;
      btnInventory.Text = WarehouseHeader.InventoryText;
      btnClose.Text = WarehouseHeader.CloseWarehouseText;
      btnTransfer.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("Transfer");
      btnMultiTransfer.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("MultiTransfer");
      btnInventory.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("Inventory");
      btnClose.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("CloseWarehouse");

      // Execute() on a ReactiveCommand returns a cold observable, so Subscribe() is what actually
      // runs the command.
      btnTransfer.Click += (_, _) => _header.TransferCommand.Execute().Subscribe();
      btnMultiTransfer.Click += (_, _) => _header.MultiTransferCommand.Execute().Subscribe();
      btnInventory.Click += (_, _) => _header.InventoryCommand.Execute().Subscribe();
      btnClose.Click += (_, _) => _header.CloseWarehouseCommand.Execute().Subscribe();

      _header.WhenAnyValue(h => h.CanTransfer).Subscribe(v => btnTransfer.Visible = v);
      _header.WhenAnyValue(h => h.CanMultiTransfer).Subscribe(v => btnMultiTransfer.Visible = v);
      _header.WhenAnyValue(h => h.CanInventory).Subscribe(v => btnInventory.Visible = v);
      _header.WhenAnyValue(h => h.CanCloseWarehouse).Subscribe(v => btnClose.Visible = v);
      _header.WhenAnyValue(h => h.CanChooseWarehouse).Subscribe(v => pnlWh.Visible = v);

      whOnlyMy.CheckedChanged += (_, _) => _header.OnlyMy = whOnlyMy.Checked;
      whShowClosed.CheckedChanged += (_, _) => _header.ShowClosed = whShowClosed.Checked;

      // Rebinds the combo from a copy of the list, then colours each item gray if closed and light
      // blue otherwise. The loop stops at the shorter of the two lists so it never indexes past
      // the combo items.
      _header.WhenAnyValue(h => h.Warehouses).Subscribe(whs =>
      {
        bndSrcWarehouse.DataSource = whs.ToList();
        bndSrcWarehouse.ResetBindings(false);
        for (int i = 0; i < whs.Count && i < cboWarehouse.Items.Count; i++)
          cboWarehouse.Items[i].Appearance.BackColor =
            whs[i].Values.IsClosed ? Color.Gray : Color.LightBlue;
      });
      _header.WhenAnyValue(h => h.SelectedWarehouse).Subscribe(w =>
      {
        // Maps the selected warehouse back to its list index, with -1 for none. The index is
        // written only when it differs, so ValueChanged is not raised again for a selection that
        // is already shown.
        int idx = w == null ? -1 : _header.Warehouses.ToList().IndexOf(w);
        if (cboWarehouse.SelectedIndex != idx) cboWarehouse.SelectedIndex = idx;
      });
      cboWarehouse.ValueChanged += (_, _) =>
      {
        // A negative index counts as 0. For example, an empty selection with three warehouses
        // selects the first one; an empty list changes nothing.
        int i = cboWarehouse.SelectedIndex < 0 ? 0 : cboWarehouse.SelectedIndex;
        if (i < _header.Warehouses.Count) _header.SelectedWarehouse = _header.Warehouses[i];
      };
    }

    private WarehouseViewType _viewType = WarehouseViewType.User;

    /// <summary>
    /// Maps the role to a query view. "Only my" always queries as User; SupervisorReadOnly queries
    /// as Supervisor when not filtered; other roles query as their own view. The result is sorted
    /// and its first entry becomes the selection.
    /// </summary>
    private void RefreshWarehouseList()
    {
      WarehouseViewType view = _header.OnlyMy ? WarehouseViewType.User
                               : _viewType == WarehouseViewType.SupervisorReadOnly
                               ? WarehouseViewType.Supervisor
                               : _viewType;
      var whs = WarehouseBO.GetAssignedWarehouses(AppSession.Instance.DataOwnerUser.Values, view, _header.ShowClosed);
      whs.Sort(WarehouseBO.CompareWarehouses);
      _header.Warehouses = whs;
      if (whs.Count > 0) _header.SelectedWarehouse = whs[0];
      else
      {
        // A plain user with no warehouse has nothing to view, so the form closes and a warning is
        // shown. Other roles keep the form open with no warehouse and every action disabled.
        if (_viewType == WarehouseViewType.User)
        {
          Close();
          GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
          StyledMessageBoxFRM.Show(LocalizeKey("MSG_Warning", "Warning"), LocalizeKey("whMsgNotExist", "You don't have any warehouse in database."), StyledMessageBoxFRM.StyledMessageBoxButton.Ok, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation);
        }
        else
        {
          _warehouse = null;
          UpdateButtonState();
        }
      }
    }

    private void UpdateButtonState()
    {
      bool canTransfer = false;
      bool canMultiTransfer = false;
      bool canInventory = false;
      bool canClose = false;
      // A closed or missing warehouse leaves all four actions false. Example: a Supervisor viewing
      // another owner's open central warehouse gets transfer false, multi-transfer true, inventory
      // true and close true; if that Supervisor owns it, close becomes false.
      if (_warehouse != null && _warehouse.Values.Status != WarehouseStatus.Closed)
      {
        canTransfer = _warehouse.Values.Owner.Id == AppSession.Instance.DataOwnerUser.ValuesVO.Id;
        canMultiTransfer = _warehouse.IsCentral() && (_warehouse.Values.Owner.Id == AppSession.Instance.DataOwnerUser.ValuesVO.Id || !(_viewType == WarehouseViewType.SupervisorReadOnly));
        if (_viewType != WarehouseViewType.User && _viewType != WarehouseViewType.SupervisorReadOnly)
        {
          canInventory = true;
          canClose = _warehouse.Values.Owner.Id != AppSession.Instance.DataOwnerUser.ValuesVO.Id;
        }
      }
      _header.CanTransfer = canTransfer;
      _header.CanMultiTransfer = canMultiTransfer;
      _header.CanInventory = canInventory;
      _header.CanCloseWarehouse = canClose;
    }

    private void ShowInventory(WarehouseTransactionVO transaction = null)
    {
      try
      {
        InventoryFRM frm = new InventoryFRM();
        frm.InitializeForm([_warehouse.Values, transaction]);
        frm.ShowDialog();
        frm.BringToFront();
        // After the modal dialog returns, every tab is marked stale and reloaded, whatever the
        // dialog result.
        RefreshAfterBack();
      }
      catch (Exception ex) { AppSession.showErrorMessage(ex); }
    }

    private void ShowClosingTransfer()
    {
      try
      {
        ClosingTransferFRM frm = new ClosingTransferFRM() { Warehouse = _warehouse.Values, IsAdmin = _viewType == WarehouseViewType.Admin };
        frm.ShowDialog();
        frm.BringToFront();
        // Only a confirmed closing rebuilds the list. That reselects the first warehouse, which
        // reloads the tabs through WarehouseSelected.
        if (frm.DialogResult == DialogResult.OK) RefreshWarehouseList();
      }
      catch (Exception ex) { AppSession.showErrorMessage(ex); }
    }

    private void ShowTransfer(WarehouseTransactionVO transaction = null)
    {
      try
      {
        WarehouseTransferFRM frm = new WarehouseTransferFRM() { AllowStockIn = (_viewType == WarehouseViewType.Admin || _viewType == WarehouseViewType.Supervisor), Warehouse = _warehouse.Values };
        frm.PopulateTransaction(transaction);
        frm.ShowDialog();
        frm.BringToFront();
        RefreshAfterBack();
      }
      catch (Exception ex) { AppSession.showErrorMessage(ex); }
    }

    private void showMultiTransfer()
    {
      try
      {
        // Hands the dialog the product list that is currently bound, so it sees whatever the
        // warehouse tab last loaded.
        WarehouseMultiTransferFRM frm = new WarehouseMultiTransferFRM()
        {
          ProductList = warehouseProductListCTRL2.DataSource,
          Warehouse = _warehouse.Values,
          IsAdmin = _viewType == WarehouseViewType.Admin
        };
        frm.ShowDialog();
        frm.BringToFront();
        RefreshAfterBack();
      }
      catch (Exception ex) { AppSession.showErrorMessage(ex); }
    }

    private void RefreshWarehouse()
    {
      if (_refreshWar && _warehouse != null)
      {
        // The flag is cleared inside the load delegate, not before the call. The delegate waits
        // briefly when the tab is not the selected one, and the result callback binds the list to
        // the control.
        this.warehouseProductListCTRL2.LoadDataAsync(() =>
        {
          _refreshWar = false;
          if (!this.utabMain.Tabs["whctWarehouse"].Selected) Thread.Sleep(20);
          return ProductBatchDisplay.GetDisplayList(_warehouse.GetProductList()).ToList();
        }, (data) =>
        {
          this.warehouseProductListCTRL2.DataSource = data;
        }, null, _threadLock);
      }
    }

    private void RefreshTransactions()
    {
      if (_refreshTrn && _warehouse != null)
      {
        warehouseTransactionListCTRL.LoadDataAsync(() =>
        {
          _refreshTrn = false;
          if (!this.utabMain.Tabs["whctTransactions"].Selected) Thread.Sleep(40);
          // Each transaction is wrapped in a TransactionDisplay row for the grid.
          return WarehouseTransactionBO.FindByWarehouse(_warehouse.Values).Select(tran => new TransactionDisplay(tran)).ToList();
        }, (data) =>
        {
          this.warehouseTransactionListCTRL.DataSource = data;
        }, null, _threadLock);
      }

      // These two notification checks run on every call, even when the transactions are not stale
      // or no warehouse is selected.
      WarehouseTransactionNotification.CheckWFCTransactions();
      WarehouseTransactionDistributionNotification.CheckDaysOnStock();
    }

    private void RefreshSummary()
    {
      if (_refreshSum)
      {
        // Unlike the other tabs, this one does not check _warehouse, and its flag is cleared after
        // the call returns.
        warehouseSummaryListCTRL1.RefreshData(_threadLock);
        _refreshSum = false;
      }
    }

    private void RefreshBatch()
    {
      if (_refreshBatch && _warehouse != null)
      {
        warehouseBatchListCTRL1.RefreshData(_threadLock);
        _refreshBatch = false;
      }
    }

    /// <summary>
    /// Marks all four tabs stale and reloads them in a fixed order: products, transactions,
    /// summary, batches.
    /// </summary>
    private void RefreshAfterBack()
    {
      _refreshSum = true;
      _refreshTrn = true;
      _refreshWar = true;
      _refreshBatch = true;
      RefreshWarehouse();
      RefreshTransactions();
      RefreshSummary();
      RefreshBatch();
    }

    private void WarehouseFRM_Load(object sender, EventArgs e)
    {
      GuiRequestor.Instance.DemandProgress(GuiRequestor.ProgressTypes.HideBusy);
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      // Applies a tab key that InitializeForm deferred, once, on the first activation after it was
      // set.
      if (!string.IsNullOrEmpty(startupPage))
      {
        this.utabMain.Tabs[startupPage].Selected = true;
        this.utabMain.Tabs[startupPage].Active = true;
        startupPage = null;
      }
    }

    private void WarehouseSelected(WarehouseBO warehouse)
    {
      // Works on a new WarehouseBO built from the selected item's values, not on the instance held
      // in the header's list. It then pushes that warehouse to the transaction and summary
      // controls before reloading.
      this._warehouse = new WarehouseBO(warehouse.Values);
      this.warehouseTransactionListCTRL.Warehouse = _warehouse.Values;
      this.warehouseSummaryListCTRL1.Warehouse = _warehouse;
      UpdateButtonState();

      RefreshAfterBack();
    }

    private void utabMain_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
    {
      // Switching tabs reloads only the tab being shown, and only if its flag is stale.
      switch (e.Tab.Key)
      {
        case "whctWarehouse":
          RefreshWarehouse();
          break;
        case "whctTransactions":
          RefreshTransactions();
          break;
        case "whctSummary":
          RefreshSummary();
          break;
        case "whctBatch":
          RefreshBatch();
          break;
      }
    }

    private void warehouseProductListCTRL_RefreshDataRequested(object sender, EventArgs e)
    {
      _refreshWar = true;
      RefreshWarehouse();
    }

    private void warehouseTransactionListCTRL_RefreshDataRequested(object sender, EventArgs e)
    {
      // A refresh requested from the transaction grid reloads the product list as well as the
      // transactions.
      _refreshTrn = true;
      _refreshWar = true;
      this.RefreshTransactions();
      this.RefreshWarehouse();
    }

    private void warehouseTransactionListCTRL_ExportItemsRequired(object sender, EventArgs e)
    {
      warehouseTransactionSummaryCTRL2.ExportItemsRequired(sender, e);
    }

    private void WarehouseContentChanged(object sender, WarehouseEventArgs e)
    {
      // Reacts only when the changed warehouse equals the one shown; changes to other warehouses
      // are ignored.
      if (e.Warehouse != null && _warehouse != null && e.Warehouse.Equals(_warehouse.Values)) RefreshAfterBack();
    }

    private void Transfer()
    {
      // If the product list is stale, a reload is started before the action's dialog opens. The
      // same pattern is used by the other three action handlers.
      if (_refreshWar) RefreshWarehouse();
      ShowTransfer();
    }

    private void MultiTransfer()
    {
      if (_refreshWar) RefreshWarehouse();
      showMultiTransfer();
    }

    private void Inventory()
    {
      if (_refreshWar) RefreshWarehouse();
      ShowInventory();
    }

    private void CloseWarehouse()
    {
      if (_refreshWar) RefreshWarehouse();
      ShowClosingTransfer();
    }

    private void WarehouseFRM_Shown(object sender, EventArgs e)
    {
      // Releases the mutex taken in the constructor, on the same UI thread.
      _threadLock.ReleaseMutex();
    }

    private void WarehouseFRM_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Detaches from the global event so the closed form no longer receives warehouse changes.
      GlobalEvents.Instance.WarehouseContentChanged -= WarehouseContentChanged;
    }

    private System.ComponentModel.IContainer components;
    private ImprovedPanelCTRL panHeader;
    private UltraPictureBox upicBoxIcon;
    private UltraComboEditor cboWarehouse;
    private UltraLabel whlblCaption;
    private ImprovedPanelCTRL panCommands;
    private UltraButton cmdClose;
    private UltraTabSharedControlsPage ultraTabSharedControlsPage2;
    private ImprovedPanelCTRL panBody;
    private UltraTabControl utabMain;
    private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private UltraTabPageControl ultraTabPageControl1;
    private UltraTabPageControl ultraTabPageControl2;
    private ImprovedPanelCTRL panel2;
    private WarehouseTransactionSummaryCTRL warehouseTransactionSummaryCTRL2;
    private ImprovedPanelCTRL WarehouseFRM_Fill_Panel;
    private WarehouseTransactionListCTRL warehouseTransactionListCTRL;
    private BindingSource bndSrcWarehouse;
    private UltraTabPageControl ultraTabPageControl4;
    private UltraTabPageControl ultraTabPageControl5;
    private WarehouseSummaryListCTRL warehouseSummaryListCTRL1;
    private WarehouseProductListWithItemsCTRL warehouseProductListCTRL2;
    private WarehouseBatchListCTRL warehouseBatchListCTRL1;
    private UltraCheckEditor whShowClosed;
    private UltraCheckEditor whOnlyMy;
    private Panel pnlWh;
    private UltraButton btnClose;
    private UltraButton btnInventory;
    private UltraButton btnMultiTransfer;
    private UltraButton btnTransfer;
    private FlowLayoutPanel flpHead;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: a header panel with the icon, caption, action buttons and warehouse
    /// filters, and a body with a tab control whose tab keys "whctWarehouse", "whctTransactions",
    /// "whctSummary" and "whctBatch" are the keys the code above looks up. The combo is bound to
    /// bndSrcWarehouse, showing WarehouseName and using Values as its value. "Only my" starts
    /// checked.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarehouseFRM));
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      UltraTab ultraTab1 = new UltraTab();
      UltraTab ultraTab2 = new UltraTab();
      UltraTab ultraTab3 = new UltraTab();
      UltraTab ultraTab4 = new UltraTab();
      this.ultraTabPageControl1 = new UltraTabPageControl();
      this.warehouseProductListCTRL2 = new WarehouseProductListWithItemsCTRL();
      this.warehouseBatchListCTRL1 = new WarehouseBatchListCTRL();
      this.ultraTabPageControl2 = new UltraTabPageControl();
      this.panel2 = new ImprovedPanelCTRL(this.components);
      this.warehouseTransactionListCTRL = new WarehouseTransactionListCTRL();
      this.warehouseTransactionSummaryCTRL2 = new WarehouseTransactionSummaryCTRL();
      this.ultraTabPageControl4 = new UltraTabPageControl();
      this.ultraTabPageControl5 = new UltraTabPageControl();
      this.warehouseSummaryListCTRL1 = new WarehouseSummaryListCTRL();
      this.panHeader = new ImprovedPanelCTRL(this.components);
      this.whlblCaption = new UltraLabel();
      this.flpHead = new FlowLayoutPanel();
      this.btnTransfer = new UltraButton();
      this.btnMultiTransfer = new UltraButton();
      this.btnInventory = new UltraButton();
      this.btnClose = new UltraButton();
      this.pnlWh = new Panel();
      this.cboWarehouse = new UltraComboEditor();
      this.bndSrcWarehouse = new BindingSource(this.components);
      this.whOnlyMy = new UltraCheckEditor();
      this.whShowClosed = new UltraCheckEditor();
      this.upicBoxIcon = new UltraPictureBox();
      this.ultraTabSharedControlsPage2 = new UltraTabSharedControlsPage();
      this.panCommands = new ImprovedPanelCTRL(this.components);
      this.cmdClose = new UltraButton();
      this.panBody = new ImprovedPanelCTRL(this.components);
      this.utabMain = new UltraTabControl();
      this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
      this.WarehouseFRM_Fill_Panel = new ImprovedPanelCTRL(this.components);
      this.ultraTabPageControl1.SuspendLayout();
      this.ultraTabPageControl2.SuspendLayout();
      this.panel2.SuspendLayout();
      this.ultraTabPageControl4.SuspendLayout();
      this.ultraTabPageControl5.SuspendLayout();
      this.panHeader.SuspendLayout();
      this.flpHead.SuspendLayout();
      this.pnlWh.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cboWarehouse)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bndSrcWarehouse)).BeginInit();
      this.panCommands.SuspendLayout();
      this.panBody.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.utabMain)).BeginInit();
      this.utabMain.SuspendLayout();
      this.WarehouseFRM_Fill_Panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // ultraTabPageControl1
      // 
      this.ultraTabPageControl1.Controls.Add(this.warehouseProductListCTRL2);
      this.ultraTabPageControl1.Location = new Point(1, 23);
      this.ultraTabPageControl1.Name = "ultraTabPageControl1";
      this.ultraTabPageControl1.Size = new Size(1066, 556);
      // 
      // warehouseProductListCTRL2
      // 
      this.warehouseProductListCTRL2.CheckAmount = true;
      this.warehouseProductListCTRL2.Dock = DockStyle.Fill;
      this.warehouseProductListCTRL2.Location = new Point(0, 0);
      this.warehouseProductListCTRL2.Name = "warehouseProductListCTRL2";
      this.warehouseProductListCTRL2.Size = new Size(1066, 556);
      this.warehouseProductListCTRL2.TabIndex = 0;
      this.warehouseProductListCTRL2.RefreshDataRequested += new EventHandler(this.warehouseProductListCTRL_RefreshDataRequested);
      // 
      // ultraTabPageControl2
      // 
      this.ultraTabPageControl2.Controls.Add(this.panel2);
      this.ultraTabPageControl2.Location = new Point(-10000, -10000);
      this.ultraTabPageControl2.Name = "ultraTabPageControl2";
      this.ultraTabPageControl2.Size = new Size(1066, 556);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.warehouseTransactionListCTRL);
      this.panel2.Controls.Add(this.warehouseTransactionSummaryCTRL2);
      this.panel2.Dock = DockStyle.Fill;
      this.panel2.Location = new Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new Size(1066, 556);
      this.panel2.TabIndex = 0;
      // 
      // warehouseTransactionListCTRL
      // 
      this.warehouseTransactionListCTRL.Dock = DockStyle.Fill;
      this.warehouseTransactionListCTRL.IGStyleSetName = "";
      this.warehouseTransactionListCTRL.Location = new Point(0, 0);
      this.warehouseTransactionListCTRL.Name = "warehouseTransactionListCTRL";
      this.warehouseTransactionListCTRL.Size = new Size(1066, 339);
      this.warehouseTransactionListCTRL.TabIndex = 6;
      this.warehouseTransactionListCTRL.RefreshDataRequested += new EventHandler(this.warehouseTransactionListCTRL_RefreshDataRequested);
      // 
      // warehouseTransactionSummaryCTRL2
      // 
      this.warehouseTransactionSummaryCTRL2.BackgroundImageLayout = ImageLayout.Stretch;
      this.warehouseTransactionSummaryCTRL2.Dock = DockStyle.Bottom;
      this.warehouseTransactionSummaryCTRL2.Location = new Point(0, 339);
      this.warehouseTransactionSummaryCTRL2.Name = "warehouseTransactionSummaryCTRL2";
      this.warehouseTransactionSummaryCTRL2.Size = new Size(1066, 217);
      this.warehouseTransactionSummaryCTRL2.TabIndex = 5;
      // 
      // ultraTabPageControl4
      // 
      this.ultraTabPageControl4.Controls.Add(this.warehouseSummaryListCTRL1);
      this.ultraTabPageControl4.Location = new Point(-10000, -10000);
      this.ultraTabPageControl4.Name = "ultraTabPageControl4";
      this.ultraTabPageControl4.Size = new Size(1066, 556);
      // 
      // ultraTabPageControl5
      // 
      this.ultraTabPageControl5.Controls.Add(this.warehouseBatchListCTRL1);
      this.ultraTabPageControl5.Location = new Point(-10000, -10000);
      this.ultraTabPageControl5.Name = "ultraTabPageControl5";
      this.ultraTabPageControl5.Size = new Size(1066, 556);
      // 
      // warehouseSummaryListCTRL1
      // 
      this.warehouseSummaryListCTRL1.Dock = DockStyle.Fill;
      this.warehouseSummaryListCTRL1.Location = new Point(0, 0);
      this.warehouseSummaryListCTRL1.Name = "warehouseSummaryListCTRL1";
      this.warehouseSummaryListCTRL1.Size = new Size(1066, 556);
      this.warehouseSummaryListCTRL1.TabIndex = 0;
      this.warehouseSummaryListCTRL1.Warehouse = null;
      // 
      // warehouseBatchListCTRL1
      // 
      this.warehouseBatchListCTRL1.Dock = DockStyle.Fill;
      this.warehouseBatchListCTRL1.Location = new Point(0, 0);
      this.warehouseBatchListCTRL1.Name = "warehouseBatchListCTRL1";
      this.warehouseBatchListCTRL1.Size = new Size(1066, 556);
      this.warehouseBatchListCTRL1.TabIndex = 0;
      // 
      // panHeader
      // 
      this.panHeader.BackgroundImageLayout = ImageLayout.Stretch;
      this.panHeader.Controls.Add(this.whlblCaption);
      this.panHeader.Controls.Add(this.flpHead);
      this.panHeader.Controls.Add(this.upicBoxIcon);
      this.panHeader.Dock = DockStyle.Top;
      this.panHeader.Location = new Point(0, 0);
      this.panHeader.Name = "panHeader";
      this.panHeader.Size = new Size(1070, 98);
      this.panHeader.TabIndex = 0;
      // 
      // whlblCaption
      // 
      appearance1.FontData.SizeInPoints = 14F;
      appearance1.FontData.Name = "Arial";
      this.whlblCaption.Appearance = appearance1;
      this.whlblCaption.Location = new Point(73, 33);
      this.whlblCaption.Name = "whlblCaption";
      this.whlblCaption.Size = new Size(177, 49);
      this.whlblCaption.TabIndex = 20;
      this.whlblCaption.Text = "Warehouse";
      // 
      // flpHead
      // 
      this.flpHead.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.flpHead.BackColor = Color.Transparent;
      this.flpHead.Controls.Add(this.btnTransfer);
      this.flpHead.Controls.Add(this.btnMultiTransfer);
      this.flpHead.Controls.Add(this.btnInventory);
      this.flpHead.Controls.Add(this.btnClose);
      this.flpHead.Controls.Add(this.pnlWh);
      this.flpHead.Location = new Point(270, 0);
      this.flpHead.Name = "flpHead";
      this.flpHead.Size = new Size(800, 96);
      this.flpHead.TabIndex = 23;
      this.flpHead.WrapContents = false;
      // 
      // btnTransfer
      // 
      appearance2.Image = resources.GetObject("appearance2.Image");
      appearance2.ImageHAlign = HAlign.Center;
      appearance2.ImageVAlign = VAlign.Top;
      this.btnTransfer.Appearance = appearance2;
      this.btnTransfer.ImageSize = new Size(32, 32);
      this.btnTransfer.Location = new Point(4, 10);
      this.btnTransfer.Margin = new Padding(4, 10, 4, 10);
      this.btnTransfer.Name = "btnTransfer";
      this.btnTransfer.Padding = new Size(3, 3);
      this.btnTransfer.Size = new Size(80, 76);
      this.btnTransfer.TabIndex = 25;
      this.btnTransfer.Text = "Transfer";
      // 
      // btnMultiTransfer
      // 
      appearance3.ImageHAlign = HAlign.Center;
      appearance3.ImageVAlign = VAlign.Top;
      appearance3.TextVAlignAsString = "Bottom";
      this.btnMultiTransfer.Appearance = appearance3;
      this.btnMultiTransfer.ImageSize = new Size(32, 32);
      this.btnMultiTransfer.Location = new Point(82, 10);
      this.btnMultiTransfer.Margin = new Padding(4, 10, 4, 10);
      this.btnMultiTransfer.Name = "btnMultiTransfer";
      this.btnMultiTransfer.Padding = new Size(3, 3);
      this.btnMultiTransfer.Size = new Size(100, 76);
      this.btnMultiTransfer.TabIndex = 26;
      this.btnMultiTransfer.Text = "Multitransfer";
      // 
      // btnInventory
      // 
      appearance4.ImageHAlign = HAlign.Center;
      appearance4.ImageVAlign = VAlign.Top;
      appearance4.TextVAlignAsString = "Bottom";
      this.btnInventory.Appearance = appearance4;
      this.btnInventory.ImageSize = new Size(32, 32);
      this.btnInventory.Location = new Point(190, 10);
      this.btnInventory.Margin = new Padding(4, 10, 4, 10);
      this.btnInventory.Name = "btnInventory";
      this.btnInventory.Padding = new Size(0, 3);
      this.btnInventory.Size = new Size(80, 76);
      this.btnInventory.TabIndex = 27;
      this.btnInventory.Text = "Inventory";
      // 
      // btnClose
      // 
      appearance5.ImageHAlign = HAlign.Center;
      appearance5.ImageVAlign = VAlign.Top;
      appearance5.TextVAlignAsString = "Bottom";
      this.btnClose.Appearance = appearance5;
      this.btnClose.ImageSize = new Size(32, 32);
      this.btnClose.Location = new Point(268, 10);
      this.btnClose.Margin = new Padding(4, 10, 4, 10);
      this.btnClose.Name = "btnClose";
      this.btnClose.Padding = new Size(3, 3);
      this.btnClose.Size = new Size(80, 76);
      this.btnClose.TabIndex = 28;
      this.btnClose.Text = "Close";
      // 
      // pnlWh
      // 
      this.pnlWh.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.pnlWh.BackColor = Color.Transparent;
      this.pnlWh.Controls.Add(this.cboWarehouse);
      this.pnlWh.Controls.Add(this.whOnlyMy);
      this.pnlWh.Controls.Add(this.whShowClosed);
      this.pnlWh.Location = new Point(346, 4);
      this.pnlWh.Margin = new Padding(4);
      this.pnlWh.Name = "pnlWh";
      this.pnlWh.Padding = new Padding(30, 0, 0, 0);
      this.pnlWh.Size = new Size(451, 90);
      this.pnlWh.TabIndex = 29;
      // 
      // cboWarehouse
      // 
      this.cboWarehouse.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.cboWarehouse.DataSource = this.bndSrcWarehouse;
      this.cboWarehouse.DisplayMember = "WarehouseName";
      this.cboWarehouse.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
      this.cboWarehouse.HideSelection = false;
      this.cboWarehouse.Location = new Point(36, 21);
      this.cboWarehouse.MaximumSize = new Size(400, 22);
      this.cboWarehouse.Name = "cboWarehouse";
      this.cboWarehouse.Size = new Size(361, 22);
      this.cboWarehouse.TabIndex = 21;
      this.cboWarehouse.ValueMember = "Values";
      // 
      // bndSrcWarehouse
      // 
      this.bndSrcWarehouse.DataSource = typeof(WarehouseBO);
      // 
      // whOnlyMy
      // 
      this.whOnlyMy.Checked = true;
      this.whOnlyMy.CheckState = CheckState.Checked;
      this.whOnlyMy.Location = new Point(47, 49);
      this.whOnlyMy.Name = "whOnlyMy";
      this.whOnlyMy.Size = new Size(177, 20);
      this.whOnlyMy.TabIndex = 23;
      this.whOnlyMy.Text = "Only my";
      // 
      // whShowClosed
      // 
      this.whShowClosed.Location = new Point(235, 49);
      this.whShowClosed.Name = "whShowClosed";
      this.whShowClosed.Size = new Size(188, 20);
      this.whShowClosed.TabIndex = 24;
      this.whShowClosed.Text = "Show closed";
      // 
      // upicBoxIcon
      // 
      this.upicBoxIcon.AutoSize = true;
      this.upicBoxIcon.BackColor = Color.Transparent;
      this.upicBoxIcon.BorderShadowColor = Color.Empty;
      this.upicBoxIcon.Image = resources.GetObject("upicBoxIcon.Image");
      this.upicBoxIcon.Location = new Point(20, 20);
      this.upicBoxIcon.Name = "upicBoxIcon";
      this.upicBoxIcon.Size = new Size(64, 64);
      this.upicBoxIcon.TabIndex = 22;
      // 
      // ultraTabSharedControlsPage2
      // 
      this.ultraTabSharedControlsPage2.Location = new Point(-10000, -10000);
      this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
      this.ultraTabSharedControlsPage2.Size = new Size(1066, 556);
      // 
      // panCommands
      // 
      this.panCommands.BackColor = Color.FromArgb(218, 250, 245);
      this.panCommands.Controls.Add(this.cmdClose);
      this.panCommands.Dock = DockStyle.Bottom;
      this.panCommands.Enabled = false;
      this.panCommands.Location = new Point(0, 650);
      this.panCommands.Name = "panCommands";
      this.panCommands.Size = new Size(1070, 30);
      this.panCommands.TabIndex = 54;
      this.panCommands.Visible = false;
      // 
      // cmdClose
      // 
      this.cmdClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cmdClose.DialogResult = DialogResult.Cancel;
      this.cmdClose.Enabled = false;
      this.cmdClose.Location = new Point(945, 2);
      this.cmdClose.Name = "cmdClose";
      this.cmdClose.Size = new Size(117, 25);
      this.cmdClose.TabIndex = 47;
      this.cmdClose.Text = "&Close";
      // 
      // panBody
      // 
      this.panBody.BackgroundImageLayout = ImageLayout.Stretch;
      this.panBody.Controls.Add(this.utabMain);
      this.panBody.Dock = DockStyle.Fill;
      this.panBody.Location = new Point(0, 98);
      this.panBody.Name = "panBody";
      this.panBody.Size = new Size(1070, 582);
      this.panBody.TabIndex = 1;
      // 
      // utabMain
      // 
      this.utabMain.Controls.Add(this.ultraTabSharedControlsPage1);
      this.utabMain.Controls.Add(this.ultraTabPageControl1);
      this.utabMain.Controls.Add(this.ultraTabPageControl2);
      this.utabMain.Controls.Add(this.ultraTabPageControl4);
      this.utabMain.Controls.Add(this.ultraTabPageControl5);
      this.utabMain.Dock = DockStyle.Fill;
      this.utabMain.Location = new Point(0, 0);
      this.utabMain.Name = "utabMain";
      this.utabMain.SharedControlsPage = this.ultraTabSharedControlsPage2;
      this.utabMain.Size = new Size(1070, 582);
      this.utabMain.TabIndex = 0;
      ultraTab1.Key = "whctWarehouse";
      ultraTab1.TabPage = this.ultraTabPageControl1;
      ultraTab1.Text = "Warehouse";
      ultraTab2.Key = "whctTransactions";
      ultraTab2.TabPage = this.ultraTabPageControl2;
      ultraTab2.Text = "Transactions";
      ultraTab3.Key = "whctSummary";
      ultraTab3.TabPage = this.ultraTabPageControl4;
      ultraTab3.Text = "Summary";
      ultraTab4.Key = "whctBatch";
      ultraTab4.TabPage = this.ultraTabPageControl5;
      ultraTab4.Text = "Batch";
      this.utabMain.Tabs.AddRange(new UltraTab[] { ultraTab1, ultraTab2, ultraTab3, ultraTab4 });
      this.utabMain.SelectedTabChanged += new SelectedTabChangedEventHandler(this.utabMain_SelectedTabChanged);
      // 
      // ultraTabSharedControlsPage1
      // 
      this.ultraTabSharedControlsPage1.Location = new Point(-11667, -10000);
      this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      this.ultraTabSharedControlsPage1.Size = new Size(1060, 501);
      // 
      // WarehouseFRM_Fill_Panel
      // 
      this.WarehouseFRM_Fill_Panel.Controls.Add(this.panCommands);
      this.WarehouseFRM_Fill_Panel.Controls.Add(this.panBody);
      this.WarehouseFRM_Fill_Panel.Controls.Add(this.panHeader);
      this.WarehouseFRM_Fill_Panel.Cursor = Cursors.Default;
      this.WarehouseFRM_Fill_Panel.Dock = DockStyle.Fill;
      this.WarehouseFRM_Fill_Panel.Location = new Point(0, 0);
      this.WarehouseFRM_Fill_Panel.Name = "WarehouseFRM_Fill_Panel";
      this.WarehouseFRM_Fill_Panel.Size = new Size(1070, 680);
      this.WarehouseFRM_Fill_Panel.TabIndex = 0;
      // 
      // WarehouseFRM
      // 
      this.AutoScaleDimensions = new SizeF(7F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(1070, 680);
      this.Controls.Add(this.WarehouseFRM_Fill_Panel);
      this.Name = "WarehouseFRM";
      this.Text = "WarehouseFRM";
      this.FormClosing += new FormClosingEventHandler(this.WarehouseFRM_FormClosing);
      this.Load += new EventHandler(this.WarehouseFRM_Load);
      this.Shown += new EventHandler(this.WarehouseFRM_Shown);
      this.ultraTabPageControl1.ResumeLayout(false);
      this.ultraTabPageControl2.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.ultraTabPageControl4.ResumeLayout(false);
      this.ultraTabPageControl5.ResumeLayout(false);
      this.panHeader.ResumeLayout(false);
      this.panHeader.PerformLayout();
      this.flpHead.ResumeLayout(false);
      this.pnlWh.ResumeLayout(false);
      this.pnlWh.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cboWarehouse)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bndSrcWarehouse)).EndInit();
      this.panCommands.ResumeLayout(false);
      this.panBody.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.utabMain)).EndInit();
      this.utabMain.ResumeLayout(false);
      this.WarehouseFRM_Fill_Panel.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
