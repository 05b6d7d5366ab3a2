/*
 * Closes a warehouse by moving its stock to a destination warehouse. Setting Warehouse runs
 * RefreshData, which shows the superior warehouse as the recipient and default destination and
 * loads the current stock into the product list. The recipient control's change and remove buttons
 * replace or clear that destination. On OK, ValidateData requires a destination that differs from
 * the current warehouse, and Proceed then hands the positive-amount batches, the new-warehouse
 * checkbox and the current user to CloseWarehouse. Failed validation or a thrown error sets
 * DialogResult to None so the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using dalnetix.Client.Win.App.Controls.Warehouse;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Core.Objects.Warehouse.DisplayObjects;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Client.Win.Base.Services;
using ImageListFRM = dalnetix.Client.Win.SharedResources.ImageListFRM;
using WarehouseVO = dalnetix.Core.Values.Warehouse.WarehouseVO;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
  public class ClosingTransferFRM : AppBaseForm
  {
    #region Members
    private IContainer components;
    private ImprovedPanelCTRL panCommands;
    private Infragistics.Win.Misc.UltraButton cmdCancel;
    private ImprovedPanelCTRL panHeader;
    private Infragistics.Win.Misc.UltraGroupBox whgrpTransferDetail;
    private WarehouseProductListWithItemsCTRL warehouseProductListCTRL;
    private Infragistics.Win.Misc.UltraGroupBox whgrpSummary;
    private Infragistics.Win.Misc.UltraButton cmdOK;
    private WarehouseViewCTRL warehouseViewCTRL;
    private WarehouseVO _destinationWarehouse;
    private WarehouseVO _currentWarehouse;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor whSendSuperior;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor whSendToSuperior;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor whchkSendToSup;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSendToSup;
    private Infragistics.Win.UltraWinEditors.UltraCheckEditor whCheckNewWH;
    #endregion

    #region Construction
    public ClosingTransferFRM()
    {
      InitializeComponent();
      // Runs after the designer setup because it localizes and styles the controls
      // InitializeComponent creates. Its RefreshData call returns at once, since Warehouse is
      // still null here.
      InitializeComponents();
    }

    private void InitializeComponents()
    {
      if (IsDesignMode)
        return;

      localizeFormControls(this);
      WinFormStyleHelper.Instance.LoadResources(this);
      Text = Seltevan.Common.Utils.SharedStringsHelper.Text("whCloseWarehouseFRM", this.Text);
      this.Icon = ImageListFRM.Instance.ilstGetIconFromName("WH.png");
      RefreshData();
    }
    #endregion

    #region Properties

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<ProductBatchDisplay> TransferedItems
    {
      get
      {
        return warehouseProductListCTRL.DataSource;
      }
      set
      {
        // A null assignment is ignored, so the list keeps its previous rows.
        if (value == null) return;
        warehouseProductListCTRL.DataSource = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WarehouseVO Warehouse
    {
      get { return _currentWarehouse; }
      set
      {
        _currentWarehouse = value;
        // Callers set this after construction; it reloads both the recipient and the stock list.
        RefreshData();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsAdmin { get; set; }
    #endregion

    #region Metods
    private void RefreshData()
    {
      if (Warehouse == null) return;
      try
      {
        // With no superior warehouse the destination keeps its previous value, null on a first
        // load, so OK is rejected until the user picks one.
        var sup = new WarehouseBO(Warehouse).GetSuperiorWarehouse();
        if (sup != null)
        {
          warehouseViewCTRL.Warehouse = sup;
          _destinationWarehouse = sup.Values;
        }

        // Each row of the current stock becomes a display item that the grid edits in place.
        TransferedItems = ProductBatchDisplay.GetDisplayList(new WarehouseBO(_currentWarehouse).GetProductList()).ToList();
      }
      catch (Exception ex)
      {
        // Errors are shown, and the form keeps whatever was loaded before the failure.
        AppSession.showErrorMessage(ex);
      }
    }
    #endregion

    #region UI Events

    private void cmdOK_Click(object sender, EventArgs e)
    {
      if (ValidateData())
      {
        Proceed();
      }
      else
      {
        // The designer gives cmdOK a DialogResult of OK, so without this reset the form would
        // close despite failed validation.
        DialogResult = DialogResult.None;
      }
    }


    private void Proceed()
    {
      try
      {
        // Only batches with Amount above zero are sent; for example, rows of 5, 0 and 3 send two
        // batches.
        new WarehouseBO(Warehouse).CloseWarehouse(_destinationWarehouse, ExtractItems(), whCheckNewWH.Checked, AppSession.Instance.CurrentUser.Values);
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        DialogResult = DialogResult.None;
        AppSession.showErrorMessage(ex);
      }
    }

    private bool ValidateData()
    {
      if (_destinationWarehouse == null)
      {
        welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("whmbNotTarget", "Is not chosen target"));
        return false;
      }

      // Warehouses are compared by Id, so two separately loaded objects for one warehouse still
      // count as the same.
      if (_destinationWarehouse.Id == _currentWarehouse.Id)
      {
        welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("whmbNotSame", "I can not transfer between the same stores"));
        return false;
      }
      return true;
    }

    private IEnumerable<ProductBatchVO> ExtractItems()
    {
      if (TransferedItems != null)
        return ProductBatchDisplay.GetBatchList(TransferedItems).Where(p => p.Amount > 0);
      return null;
    }

    private void warehouseViewCTRL_OnChangeRequestMessageHandler(object sender, EventArgs e)
    {
      // A null result, such as a cancelled search, leaves the current destination unchanged.
      var sel = WarehouseSearchDialog.ShowSingle(this, Warehouse, IsAdmin);
      if (sel != null)
      {
        _destinationWarehouse = sel;
        warehouseViewCTRL.Warehouse = new WarehouseBO(sel);
      }
    }

    private void warehouseViewCTRL_OnRemoveRequestMessageHandler(object sender, EventArgs e)
    {
      // Clearing the destination makes ValidateData reject OK until a new recipient is chosen.
      _destinationWarehouse = null;
      warehouseViewCTRL.Warehouse = null;
    }


    #endregion

    #region Dispose
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Layout: the command bar is docked at the bottom and the header panel at the top, holding the
    /// recipient and info groups, while the product list fills the remaining space.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClosingTransferFRM));
      this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
      this.cmdOK = new Infragistics.Win.Misc.UltraButton();
      this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
      this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
      this.whgrpSummary = new Infragistics.Win.Misc.UltraGroupBox();
      this.whCheckNewWH = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.whSendSuperior = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.whgrpTransferDetail = new Infragistics.Win.Misc.UltraGroupBox();
      this.warehouseViewCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseViewCTRL();
      this.warehouseProductListCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseProductListWithItemsCTRL();
      this.whSendToSuperior = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.whchkSendToSup = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.chkSendToSup = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
      this.panCommands.SuspendLayout();
      this.panHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.whgrpSummary)).BeginInit();
      this.whgrpSummary.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferDetail)).BeginInit();
      this.whgrpTransferDetail.SuspendLayout();
      this.SuspendLayout();
      // 
      // panCommands
      // 
      this.panCommands.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(250)))), ((int)(((byte)(245)))));
      this.panCommands.Controls.Add(this.cmdOK);
      this.panCommands.Controls.Add(this.cmdCancel);
      this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panCommands.Location = new System.Drawing.Point(0, 509);
      this.panCommands.Name = "panCommands";
      this.panCommands.Size = new System.Drawing.Size(684, 30);
      this.panCommands.TabIndex = 56;
      // 
      // cmdOK
      // 
      this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.cmdOK.Location = new System.Drawing.Point(435, 2);
      this.cmdOK.Name = "cmdOK";
      this.cmdOK.Size = new System.Drawing.Size(117, 25);
      this.cmdOK.TabIndex = 48;
      this.cmdOK.Text = "&OK";
      this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
      // 
      // cmdCancel
      // 
      this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cmdCancel.Location = new System.Drawing.Point(559, 2);
      this.cmdCancel.Name = "cmdCancel";
      this.cmdCancel.Size = new System.Drawing.Size(117, 25);
      this.cmdCancel.TabIndex = 47;
      this.cmdCancel.Text = "&Cancel";
      // 
      // panHeader
      // 
      this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.panHeader.Controls.Add(this.whgrpSummary);
      this.panHeader.Controls.Add(this.whgrpTransferDetail);
      this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.panHeader.Location = new System.Drawing.Point(0, 0);
      this.panHeader.Name = "panHeader";
      this.panHeader.Size = new System.Drawing.Size(684, 100);
      this.panHeader.TabIndex = 57;
      // 
      // whgrpSummary
      // 
      this.whgrpSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.whgrpSummary.Controls.Add(this.whCheckNewWH);
      this.whgrpSummary.Controls.Add(this.whSendSuperior);
      this.whgrpSummary.Location = new System.Drawing.Point(364, 0);
      this.whgrpSummary.Name = "whgrpSummary";
      this.whgrpSummary.Size = new System.Drawing.Size(320, 100);
      this.whgrpSummary.TabIndex = 8;
      this.whgrpSummary.Text = "Info";
      // 
      // whCheckNewWH
      // 
      this.whCheckNewWH.Location = new System.Drawing.Point(7, 47);
      this.whCheckNewWH.Name = "whCheckNewWH";
      this.whCheckNewWH.Size = new System.Drawing.Size(178, 20);
      this.whCheckNewWH.TabIndex = 2;
      this.whCheckNewWH.Text = "Create new warehouse";
      // 
      // whSendSuperior
      // 
      this.whSendSuperior.Checked = true;
      this.whSendSuperior.CheckState = System.Windows.Forms.CheckState.Checked;
      this.whSendSuperior.Enabled = false;
      this.whSendSuperior.Location = new System.Drawing.Point(7, 21);
      this.whSendSuperior.Name = "whSendSuperior";
      this.whSendSuperior.Size = new System.Drawing.Size(169, 20);
      this.whSendSuperior.TabIndex = 0;
      this.whSendSuperior.Text = "Send to superior";
      // 
      // whgrpTransferDetail
      // 
      this.whgrpTransferDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.whgrpTransferDetail.Controls.Add(this.warehouseViewCTRL);
      this.whgrpTransferDetail.Location = new System.Drawing.Point(0, 0);
      this.whgrpTransferDetail.Name = "whgrpTransferDetail";
      this.whgrpTransferDetail.Size = new System.Drawing.Size(358, 100);
      this.whgrpTransferDetail.TabIndex = 6;
      this.whgrpTransferDetail.Text = "Recipient";
      // 
      // warehouseViewCTRL
      // 
      this.warehouseViewCTRL.DisplayChangeButton = true;
      this.warehouseViewCTRL.DisplayRemoveButton = true;
      this.warehouseViewCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
      this.warehouseViewCTRL.IGStyleSetName = "";
      this.warehouseViewCTRL.Location = new System.Drawing.Point(3, 17);
      this.warehouseViewCTRL.Name = "warehouseViewCTRL";
      this.warehouseViewCTRL.Size = new System.Drawing.Size(352, 80);
      this.warehouseViewCTRL.TabIndex = 0;
      this.warehouseViewCTRL.Warehouse = null;
      this.warehouseViewCTRL.OnChangeRequestMessageHandler += new System.EventHandler(this.warehouseViewCTRL_OnChangeRequestMessageHandler);
      this.warehouseViewCTRL.OnRemoveRequestMessageHandler += new System.EventHandler(this.warehouseViewCTRL_OnRemoveRequestMessageHandler);
      // 
      // warehouseProductListCTRL
      // 
      this.warehouseProductListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
      this.warehouseProductListCTRL.IGStyleSetName = "";
      this.warehouseProductListCTRL.CheckAmount = true;
      this.warehouseProductListCTRL.Location = new System.Drawing.Point(0, 100);
      this.warehouseProductListCTRL.Name = "warehouseProductListCTRL";
      this.warehouseProductListCTRL.Size = new System.Drawing.Size(684, 409);
      this.warehouseProductListCTRL.TabIndex = 0;
      // 
      // whSendToSuperior
      // 
      this.whSendToSuperior.Checked = true;
      this.whSendToSuperior.CheckState = System.Windows.Forms.CheckState.Checked;
      this.whSendToSuperior.Enabled = false;
      this.whSendToSuperior.Location = new System.Drawing.Point(7, 21);
      this.whSendToSuperior.Name = "whSendToSuperior";
      this.whSendToSuperior.Size = new System.Drawing.Size(169, 20);
      this.whSendToSuperior.TabIndex = 0;
      this.whSendToSuperior.Text = "Send to superior";
      // 
      // whchkSendToSup
      // 
      this.whchkSendToSup.Checked = true;
      this.whchkSendToSup.CheckState = System.Windows.Forms.CheckState.Checked;
      this.whchkSendToSup.Enabled = false;
      this.whchkSendToSup.Location = new System.Drawing.Point(7, 21);
      this.whchkSendToSup.Name = "whchkSendToSup";
      this.whchkSendToSup.Size = new System.Drawing.Size(169, 20);
      this.whchkSendToSup.TabIndex = 0;
      this.whchkSendToSup.Text = "Send to superior";
      // 
      // chkSendToSup
      // 
      this.chkSendToSup.Checked = true;
      this.chkSendToSup.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkSendToSup.Enabled = false;
      this.chkSendToSup.Location = new System.Drawing.Point(7, 21);
      this.chkSendToSup.Name = "chkSendToSup";
      this.chkSendToSup.Size = new System.Drawing.Size(169, 20);
      this.chkSendToSup.TabIndex = 0;
      this.chkSendToSup.Text = "Send to superior";
      // 
      // ClosingTransferFRM
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(684, 539);
      this.Controls.Add(this.warehouseProductListCTRL);
      this.Controls.Add(this.panHeader);
      this.Controls.Add(this.panCommands);
      this.Name = "ClosingTransferFRM";
      this.Text = "ClosingTransferFRM";
      this.panCommands.ResumeLayout(false);
      this.panHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.whgrpSummary)).EndInit();
      this.whgrpSummary.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.whgrpTransferDetail)).EndInit();
      this.whgrpTransferDetail.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
