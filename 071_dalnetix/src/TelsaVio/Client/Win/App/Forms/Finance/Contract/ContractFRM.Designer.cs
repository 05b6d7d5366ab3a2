using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using System.ComponentModel.Design;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    public partial class ContractFRM : TelsaVio.Client.Win.Base.Services.AppBaseForm, welvolor.dalnetix.Client.Win.Base.Services.IObjectSelector
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar19 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbAttachment");
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar20 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tlb_amount");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContractFRM));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar22 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton3 = new Infragistics.Win.UltraWinEditors.EditorButton("btBrowsePerson");
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("btBrowseOrganization");
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance76 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton5 = new Infragistics.Win.UltraWinEditors.EditorButton("btnDelete");
            Infragistics.Win.Appearance appearance68 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton6 = new Infragistics.Win.UltraWinEditors.EditorButton("btnDetail");
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar23 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbLinks");
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tlpGeneral = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedTableLayoutPanelCTRL(this.components);
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panAmount = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grdData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panAmountsBottom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.contractAmountCZCTRL1 = new TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractAmountCZCTRL();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panel6 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.noteLister = new TelsaVio.Client.Win.App.Controls.Listers.NoteListerCTRL();
            this.panel5 = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tabHistory = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ChangeLogCTRL = new TelsaVio.Client.Win.App.Controls.ChangeLogCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panStatus = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tlpStatus = new System.Windows.Forms.TableLayoutPanel();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panContractFamily = new System.Windows.Forms.Panel();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.btnRemoveQuest = new Infragistics.Win.Misc.UltraButton();
            this.grdTrialQuest = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bsTrials = new System.Windows.Forms.BindingSource(this.components);
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.attachmentCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL();
            this._panel1_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmAttachment = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panel1_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panel1_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbm_amounts = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ilstToolbar = new System.Windows.Forms.ImageList(this.components);
            this.timParentContract = new System.Windows.Forms.Timer(this.components);
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.tabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._panBody_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._panBody_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panBody_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._panBody_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.lblContractState = new Infragistics.Win.Misc.UltraLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblContract = new Infragistics.Win.Misc.UltraLabel();
            this.lstSupplierPicker = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSupplier = new Infragistics.Win.Misc.UltraLabel();
            this.lblContractNumber = new Infragistics.Win.Misc.UltraLabel();
            this.lblType = new Infragistics.Win.Misc.UltraLabel();
            this.lblState = new Infragistics.Win.Misc.UltraLabel();
            this.lstCoType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblRole = new Infragistics.Win.Misc.UltraLabel();
            this.cmbRoles = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblBum1 = new Infragistics.Win.Misc.UltraLabel();
            this.lstSigners = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblRep1 = new Infragistics.Win.Misc.UltraLabel();
            this.cmbRep = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblParentContract = new Infragistics.Win.Misc.UltraLabel();
            this.lblSignerPosition = new Infragistics.Win.Misc.UltraLabel();
            this.cmbParent = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblManufacturer = new Infragistics.Win.Misc.UltraLabel();
            this.lstManufacturer = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lstCoProduct = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblCoProduct = new Infragistics.Win.Misc.UltraLabel();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdClose = new Infragistics.Win.Misc.UltraButton();
            this.lblTotalNum = new Infragistics.Win.Misc.UltraLabel();
            this.lblTotal = new Infragistics.Win.Misc.UltraLabel();
            this._AppBaseForm_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmModuleLinks = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._AppBaseForm_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._AppBaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.panAmount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.panAmountsBottom.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.tabHistory.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.panStatus.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdTrialQuest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTrials)).BeginInit();
            this.ultraTabPageControl9.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbm_amounts)).BeginInit();
            this.panBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
            this.tlpHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSupplierPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCoType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRoles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSigners)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbParent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstManufacturer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCoProduct)).BeginInit();
            this.panCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmModuleLinks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.tlpGeneral);
            this.ultraTabPageControl1.Controls.Add(this.splitter2);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(865, 420);
            // 
            // tlpGeneral
            // 
            this.tlpGeneral.AutoScroll = true;
            this.tlpGeneral.AutoSize = true;
            this.tlpGeneral.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpGeneral.BackColor = System.Drawing.Color.Transparent;
            this.tlpGeneral.ColumnCount = 2;
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGeneral.Location = new System.Drawing.Point(0, 1);
            this.tlpGeneral.Margin = new System.Windows.Forms.Padding(1);
            this.tlpGeneral.Name = "tlpGeneral";
            this.tlpGeneral.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
            this.tlpGeneral.RowCount = 1;
            this.tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpGeneral.Size = new System.Drawing.Size(865, 419);
            this.tlpGeneral.TabIndex = 13;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitter2.Location = new System.Drawing.Point(0, 0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(865, 1);
            this.splitter2.TabIndex = 12;
            this.splitter2.TabStop = false;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.panAmount);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(922, 420);
            // 
            // panAmount
            // 
            this.panAmount.BackColor = System.Drawing.Color.Transparent;
            this.panAmount.Controls.Add(this.grdData);
            this.panAmount.Controls.Add(this.panAmountsBottom);
            this.panAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAmount.Location = new System.Drawing.Point(0, 0);
            this.panAmount.Name = "panAmount";
            this.panAmount.Size = new System.Drawing.Size(922, 420);
            this.panAmount.TabIndex = 1;
            // 
            // grdData
            // 
            this.grdData.Cursor = System.Windows.Forms.Cursors.Default;
            ultraGridBand3.SummaryFooterCaption = "Grand Summaries";
            this.grdData.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.grdData.Location = new System.Drawing.Point(0, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(922, 312);
            this.grdData.TabIndex = 4;
            this.grdData.AfterCellActivate += new System.EventHandler(this.grdData_AfterCellActivate);
            this.grdData.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_AfterCellUpdate);
            this.grdData.AfterRowActivate += new System.EventHandler(this.grdData_AfterRowActivate);
            this.grdData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdData_KeyPress);
            // 
            // panAmountsBottom
            // 
            this.panAmountsBottom.Controls.Add(this.contractAmountCZCTRL1);
            this.panAmountsBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panAmountsBottom.Location = new System.Drawing.Point(0, 312);
            this.panAmountsBottom.Name = "panAmountsBottom";
            this.panAmountsBottom.Size = new System.Drawing.Size(922, 108);
            this.panAmountsBottom.TabIndex = 53;
            // 
            // contractAmountCZCTRL1
            // 
            this.contractAmountCZCTRL1.CoEntry = null;
            this.contractAmountCZCTRL1.Contract = null;
            this.contractAmountCZCTRL1.Dock = System.Windows.Forms.DockStyle.Left;
            this.contractAmountCZCTRL1.IGStyleSetName = "";
            this.contractAmountCZCTRL1.Location = new System.Drawing.Point(0, 0);
            this.contractAmountCZCTRL1.Name = "contractAmountCZCTRL1";
            this.contractAmountCZCTRL1.SelectedCostCenter = null;
            this.contractAmountCZCTRL1.Size = new System.Drawing.Size(388, 108);
            this.contractAmountCZCTRL1.TabIndex = 52;
            this.contractAmountCZCTRL1.AmountApplied += new TelsaVio.Client.Win.App.Controls.Finance.Contract.AmountAppliedHandler(this.contractAmountCZCTRL1_AmountApplied);
            this.contractAmountCZCTRL1.AmountCreated += new TelsaVio.Client.Win.App.Controls.Finance.Contract.AmountAppliedHandler(this.contractAmountCZCTRL1_AmountCreated);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.panel6);
            this.ultraTabPageControl4.Controls.Add(this.panel5);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(922, 420);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.noteLister);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(922, 420);
            this.panel6.TabIndex = 1;
            // 
            // noteLister
            // 
            this.noteLister.AutoScroll = true;
            this.noteLister.CanEditNotes = false;
            this.noteLister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noteLister.FilteredNoteTypes = null;
            this.noteLister.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noteLister.IGStyleSetName = "";
            this.noteLister.Location = new System.Drawing.Point(0, 0);
            this.noteLister.Name = "noteLister";
            this.noteLister.Size = new System.Drawing.Size(922, 420);
            this.noteLister.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Location = new System.Drawing.Point(98, 109);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1, 1);
            this.panel5.TabIndex = 0;
            // 
            // tabHistory
            // 
            this.tabHistory.Controls.Add(this.ChangeLogCTRL);
            this.tabHistory.Location = new System.Drawing.Point(-10000, -10000);
            this.tabHistory.Name = "tabHistory";
            this.tabHistory.Size = new System.Drawing.Size(922, 420);
            // 
            // ChangeLogCTRL
            // 
            this.ChangeLogCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ChangeLogCTRL.IGStyleSetName = "";
            this.ChangeLogCTRL.Location = new System.Drawing.Point(0, 0);
            this.ChangeLogCTRL.Name = "ChangeLogCTRL";
            this.ChangeLogCTRL.Size = new System.Drawing.Size(922, 420);
            this.ChangeLogCTRL.TabIndex = 53;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.panStatus);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(922, 420);
            // 
            // panStatus
            // 
            this.panStatus.BackColor = System.Drawing.Color.Transparent;
            this.panStatus.Controls.Add(this.tlpStatus);
            this.panStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panStatus.Location = new System.Drawing.Point(0, 0);
            this.panStatus.Name = "panStatus";
            this.panStatus.Size = new System.Drawing.Size(922, 420);
            this.panStatus.TabIndex = 0;
            // 
            // tlpStatus
            // 
            this.tlpStatus.AutoScroll = true;
            this.tlpStatus.AutoSize = true;
            this.tlpStatus.ColumnCount = 3;
            this.tlpStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpStatus.Location = new System.Drawing.Point(0, 0);
            this.tlpStatus.Margin = new System.Windows.Forms.Padding(5);
            this.tlpStatus.Name = "tlpStatus";
            this.tlpStatus.RowCount = 1;
            this.tlpStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpStatus.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpStatus.Size = new System.Drawing.Size(922, 0);
            this.tlpStatus.TabIndex = 0;
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.panContractFamily);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(922, 420);
            // 
            // panContractFamily
            // 
            this.panContractFamily.Cursor = System.Windows.Forms.Cursors.Default;
            this.panContractFamily.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContractFamily.Location = new System.Drawing.Point(0, 0);
            this.panContractFamily.Name = "panContractFamily";
            this.panContractFamily.Size = new System.Drawing.Size(922, 420);
            this.panContractFamily.TabIndex = 0;
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.btnRemoveQuest);
            this.ultraTabPageControl8.Controls.Add(this.grdTrialQuest);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(922, 420);
            // 
            // btnRemoveQuest
            // 
            this.btnRemoveQuest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveQuest.Location = new System.Drawing.Point(804, 3);
            this.btnRemoveQuest.Name = "btnRemoveQuest";
            this.btnRemoveQuest.Size = new System.Drawing.Size(113, 40);
            this.btnRemoveQuest.TabIndex = 2;
            this.btnRemoveQuest.Text = "Remove questionaire";
            this.btnRemoveQuest.Click += new System.EventHandler(this.btnRemoveQuest_Click);
            // 
            // grdTrialQuest
            // 
            this.grdTrialQuest.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTrialQuest.DataSource = this.bsTrials;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            appearance19.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdTrialQuest.DisplayLayout.Appearance = appearance19;
            this.grdTrialQuest.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.grdTrialQuest.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdTrialQuest.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance18.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.BorderColor = System.Drawing.SystemColors.Window;
            this.grdTrialQuest.DisplayLayout.GroupByBox.Appearance = appearance18;
            appearance29.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdTrialQuest.DisplayLayout.GroupByBox.BandLabelAppearance = appearance29;
            this.grdTrialQuest.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance30.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance30.BackColor2 = System.Drawing.SystemColors.Control;
            appearance30.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance30.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdTrialQuest.DisplayLayout.GroupByBox.PromptAppearance = appearance30;
            this.grdTrialQuest.DisplayLayout.MaxColScrollRegions = 1;
            this.grdTrialQuest.DisplayLayout.MaxRowScrollRegions = 1;
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            appearance31.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdTrialQuest.DisplayLayout.Override.ActiveCellAppearance = appearance31;
            appearance32.BackColor = System.Drawing.SystemColors.Highlight;
            appearance32.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdTrialQuest.DisplayLayout.Override.ActiveRowAppearance = appearance32;
            this.grdTrialQuest.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdTrialQuest.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.grdTrialQuest.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.None;
            this.grdTrialQuest.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.grdTrialQuest.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdTrialQuest.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdTrialQuest.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdTrialQuest.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance33.BackColor = System.Drawing.SystemColors.Window;
            this.grdTrialQuest.DisplayLayout.Override.CardAreaAppearance = appearance33;
            appearance34.BorderColor = System.Drawing.Color.Silver;
            appearance34.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdTrialQuest.DisplayLayout.Override.CellAppearance = appearance34;
            this.grdTrialQuest.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdTrialQuest.DisplayLayout.Override.CellPadding = 0;
            appearance35.BackColor = System.Drawing.SystemColors.Control;
            appearance35.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance35.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance35.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance35.BorderColor = System.Drawing.SystemColors.Window;
            this.grdTrialQuest.DisplayLayout.Override.GroupByRowAppearance = appearance35;
            appearance36.TextHAlignAsString = "Left";
            this.grdTrialQuest.DisplayLayout.Override.HeaderAppearance = appearance36;
            this.grdTrialQuest.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdTrialQuest.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance37.BackColor = System.Drawing.SystemColors.Window;
            appearance37.BorderColor = System.Drawing.Color.Silver;
            this.grdTrialQuest.DisplayLayout.Override.RowAppearance = appearance37;
            this.grdTrialQuest.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdTrialQuest.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdTrialQuest.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.grdTrialQuest.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance38.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdTrialQuest.DisplayLayout.Override.TemplateAddRowAppearance = appearance38;
            this.grdTrialQuest.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdTrialQuest.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdTrialQuest.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.grdTrialQuest.Location = new System.Drawing.Point(0, 0);
            this.grdTrialQuest.Name = "grdTrialQuest";
            this.grdTrialQuest.Size = new System.Drawing.Size(798, 420);
            this.grdTrialQuest.TabIndex = 0;
            this.grdTrialQuest.Text = "ultraGrid1";
            // 
            // bsTrials
            // 
            this.bsTrials.DataSource = typeof(welvolor.dalnetix.Core.Objects.Finance.Contract.TrialQuestionaireForContractDisplayObject);
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.panel1);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(922, 420);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.attachmentCTRL1);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Left);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Right);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Bottom);
            this.panel1.Controls.Add(this._panel1_Toolbars_Dock_Area_Top);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(922, 420);
            this.panel1.TabIndex = 1;
            // 
            // attachmentCTRL1
            // 
            this.attachmentCTRL1.CanDelete = false;
            this.attachmentCTRL1.CanEdit = false;
            this.attachmentCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.attachmentCTRL1.Location = new System.Drawing.Point(0, 23);
            this.attachmentCTRL1.Name = "attachmentCTRL1";
            this.attachmentCTRL1.Size = new System.Drawing.Size(922, 397);
            this.attachmentCTRL1.TabIndex = 0;
            this.attachmentCTRL1.AttachmentsCountChanged += new System.EventHandler(this.AttachmentCTRL1_AttachmentsCountChanged);
            this.attachmentCTRL1.BinaryDataChanged += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_BinaryDataChanged);
            this.attachmentCTRL1.DeleteRequired += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_DeleteRequired);
            this.attachmentCTRL1.AfterBinaryDataDeletedAtServer += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_AfterBinaryDataDeletedAtServer);
            this.attachmentCTRL1.AfterBinaryDataUpdatedAtServer += new welvolor.dalnetix.Client.Win.App.Controls.AttachmentCTRL.AttachmentEventHandler(this.AttachmentCTRL1_AfterBinaryDataUpdatedAtServer);
            // 
            // _panel1_Toolbars_Dock_Area_Left
            // 
            this._panel1_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.WhiteSmoke;
            this._panel1_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panel1_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._panel1_Toolbars_Dock_Area_Left.Name = "_panel1_Toolbars_Dock_Area_Left";
            this._panel1_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 397);
            this._panel1_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmAttachment;
            // 
            // tbmAttachment
            // 
            this.tbmAttachment.DesignerFlags = 1;
            this.tbmAttachment.DockWithinContainer = this.panel1;
            this.tbmAttachment.MenuSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            ultraToolbar19.DockedColumn = 0;
            ultraToolbar19.DockedRow = 0;
            ultraToolbar19.Text = "tbAttachment";
            this.tbmAttachment.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar19});
            this.tbmAttachment.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmAttachment_ToolClick);
            // 
            // _panel1_Toolbars_Dock_Area_Right
            // 
            this._panel1_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.WhiteSmoke;
            this._panel1_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panel1_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(922, 23);
            this._panel1_Toolbars_Dock_Area_Right.Name = "_panel1_Toolbars_Dock_Area_Right";
            this._panel1_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 397);
            this._panel1_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmAttachment;
            // 
            // _panel1_Toolbars_Dock_Area_Bottom
            // 
            this._panel1_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.WhiteSmoke;
            this._panel1_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panel1_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 420);
            this._panel1_Toolbars_Dock_Area_Bottom.Name = "_panel1_Toolbars_Dock_Area_Bottom";
            this._panel1_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(922, 0);
            this._panel1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmAttachment;
            // 
            // _panel1_Toolbars_Dock_Area_Top
            // 
            this._panel1_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panel1_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.WhiteSmoke;
            this._panel1_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panel1_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panel1_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panel1_Toolbars_Dock_Area_Top.Name = "_panel1_Toolbars_Dock_Area_Top";
            this._panel1_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(922, 23);
            this._panel1_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmAttachment;
            // 
            // tbm_amounts
            // 
            this.tbm_amounts.DesignerFlags = 1;
            this.tbm_amounts.DockWithinContainer = this.ultraTabPageControl2;
            this.tbm_amounts.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbm_amounts.LockToolbars = true;
            this.tbm_amounts.MdiMergeable = false;
            this.tbm_amounts.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbm_amounts.ShowFullMenusDelay = 500;
            ultraToolbar20.DockedColumn = 0;
            ultraToolbar20.DockedRow = 0;
            ultraToolbar20.Settings.CaptionPlacement = Infragistics.Win.TextPlacement.DownOrRight;
            ultraToolbar20.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            ultraToolbar20.Text = "tlb_amount";
            this.tbm_amounts.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar20});
            this.tbm_amounts.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbm_amounts.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.DownOrRight;
            this.tbm_amounts.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            this.tbm_amounts.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbm_amounts_ToolClick);
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(922, 417);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(922, 417);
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
            this.ilstToolbar.Images.SetKeyName(8, "");
            // 
            // timParentContract
            // 
            this.timParentContract.Interval = 1000;
            this.timParentContract.Tick += new System.EventHandler(this.timParentContract_Tick);
            // 
            // panBody
            // 
            this.panBody.AutoSize = true;
            this.panBody.Controls.Add(this.tabMain);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Left);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Right);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Bottom);
            this.panBody.Controls.Add(this._panBody_Toolbars_Dock_Area_Top);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 163);
            this.panBody.Margin = new System.Windows.Forms.Padding(0);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(869, 469);
            this.panBody.TabIndex = 55;
            // 
            // tabMain
            // 
            this.tabMain.BackColorInternal = System.Drawing.Color.WhiteSmoke;
            this.tabMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabMain.Controls.Add(this.ultraTabPageControl1);
            this.tabMain.Controls.Add(this.ultraTabPageControl2);
            this.tabMain.Controls.Add(this.ultraTabPageControl3);
            this.tabMain.Controls.Add(this.ultraTabPageControl4);
            this.tabMain.Controls.Add(this.tabHistory);
            this.tabMain.Controls.Add(this.ultraTabPageControl7);
            this.tabMain.Controls.Add(this.ultraTabPageControl8);
            this.tabMain.Controls.Add(this.ultraTabPageControl9);
            this.tabMain.Controls.Add(this.ultraTabPageControl10);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 23);
            this.tabMain.Name = "tabMain";
            this.tabMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabMain.Size = new System.Drawing.Size(869, 446);
            this.tabMain.TabIndex = 54;
            ultraTab1.Key = "tabGeneral";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "General";
            ultraTab2.Key = "tabAmounts";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Amounts";
            ultraTab3.Key = "tabNotes";
            ultraTab3.TabPage = this.ultraTabPageControl4;
            ultraTab3.Text = "Notes";
            ultraTab4.Key = "tabHistory";
            ultraTab4.TabPage = this.tabHistory;
            ultraTab4.Text = "History";
            ultraTab5.Key = "tabStatus";
            ultraTab5.TabPage = this.ultraTabPageControl3;
            ultraTab5.Text = "Status";
            ultraTab6.Key = "tabContractFamily";
            ultraTab6.TabPage = this.ultraTabPageControl7;
            ultraTab6.Text = "Contract family";
            ultraTab7.Key = "tabTrialQuestionaires";
            ultraTab7.TabPage = this.ultraTabPageControl8;
            ultraTab7.Text = "Trial questionaires";
            ultraTab8.Key = "tabAttachment";
            ultraTab8.TabPage = this.ultraTabPageControl9;
            ultraTab8.Text = "Attachments";
            ultraTab8.Visible = false;
            ultraTab9.Key = "tabCommissions";
            ultraTab9.TabPage = this.ultraTabPageControl10;
            ultraTab9.Text = "Commissions";
            this.tabMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9});
            this.tabMain.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabMain_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(865, 420);
            // 
            // _panBody_Toolbars_Dock_Area_Left
            // 
            this._panBody_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._panBody_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._panBody_Toolbars_Dock_Area_Left.Name = "_panBody_Toolbars_Dock_Area_Left";
            this._panBody_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 446);
            this._panBody_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
            // 
            // tbmMain
            // 
            this.tbmMain.DesignerFlags = 1;
            this.tbmMain.DockWithinContainer = this.panBody;
            this.tbmMain.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmMain.LockToolbars = true;
            this.tbmMain.MdiMergeable = false;
            this.tbmMain.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.Move;
            this.tbmMain.ShowFullMenusDelay = 500;
            ultraToolbar22.DockedColumn = 0;
            ultraToolbar22.DockedRow = 0;
            ultraToolbar22.ShowInToolbarList = false;
            ultraToolbar22.Text = "tbMain";
            this.tbmMain.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar22});
            this.tbmMain.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmMain.ToolbarSettings.CaptionPlacement = Infragistics.Win.TextPlacement.DownOrRight;
            this.tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            this.tbmMain.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmMain_ToolClick);
            // 
            // _panBody_Toolbars_Dock_Area_Right
            // 
            this._panBody_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._panBody_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(869, 23);
            this._panBody_Toolbars_Dock_Area_Right.Name = "_panBody_Toolbars_Dock_Area_Right";
            this._panBody_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 446);
            this._panBody_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
            // 
            // _panBody_Toolbars_Dock_Area_Bottom
            // 
            this._panBody_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._panBody_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 469);
            this._panBody_Toolbars_Dock_Area_Bottom.Name = "_panBody_Toolbars_Dock_Area_Bottom";
            this._panBody_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(869, 0);
            this._panBody_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
            // 
            // _panBody_Toolbars_Dock_Area_Top
            // 
            this._panBody_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._panBody_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._panBody_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._panBody_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._panBody_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._panBody_Toolbars_Dock_Area_Top.Name = "_panBody_Toolbars_Dock_Area_Top";
            this._panBody_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(869, 23);
            this._panBody_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
            // 
            // tlpHeader
            // 
            this.tlpHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tlpHeader.ColumnCount = 6;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.Controls.Add(this.lblContractState, 0, 3);
            this.tlpHeader.Controls.Add(this.pictureBox1, 0, 0);
            this.tlpHeader.Controls.Add(this.lblContract, 1, 0);
            this.tlpHeader.Controls.Add(this.lstSupplierPicker, 2, 2);
            this.tlpHeader.Controls.Add(this.lblSupplier, 1, 2);
            this.tlpHeader.Controls.Add(this.lblContractNumber, 2, 0);
            this.tlpHeader.Controls.Add(this.lblType, 1, 1);
            this.tlpHeader.Controls.Add(this.lblState, 2, 3);
            this.tlpHeader.Controls.Add(this.lstCoType, 2, 1);
            this.tlpHeader.Controls.Add(this.lblRole, 3, 3);
            this.tlpHeader.Controls.Add(this.cmbRoles, 4, 3);
            this.tlpHeader.Controls.Add(this.lblBum1, 3, 2);
            this.tlpHeader.Controls.Add(this.lstSigners, 4, 2);
            this.tlpHeader.Controls.Add(this.lblRep1, 3, 1);
            this.tlpHeader.Controls.Add(this.cmbRep, 4, 1);
            this.tlpHeader.Controls.Add(this.lblParentContract, 3, 0);
            this.tlpHeader.Controls.Add(this.lblSignerPosition, 5, 2);
            this.tlpHeader.Controls.Add(this.cmbParent, 4, 0);
            this.tlpHeader.Controls.Add(this.lblManufacturer, 1, 4);
            this.tlpHeader.Controls.Add(this.lstManufacturer, 2, 4);
            this.tlpHeader.Controls.Add(this.lstCoProduct, 4, 4);
            this.tlpHeader.Controls.Add(this.lblCoProduct, 3, 4);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeader.Location = new System.Drawing.Point(0, 23);
            this.tlpHeader.Name = "tlpHeader";
            this.tlpHeader.RowCount = 5;
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHeader.Size = new System.Drawing.Size(869, 140);
            this.tlpHeader.TabIndex = 17;
            // 
            // lblContractState
            // 
            this.lblContractState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance16.TextHAlignAsString = "Right";
            this.lblContractState.Appearance = appearance16;
            this.lblContractState.AutoSize = true;
            this.lblContractState.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblContractState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblContractState.Location = new System.Drawing.Point(137, 89);
            this.lblContractState.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblContractState.Name = "lblContractState";
            this.lblContractState.Size = new System.Drawing.Size(42, 17);
            this.lblContractState.TabIndex = 16;
            this.lblContractState.Text = "State:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(10, 20);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(10, 20, 10, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.tlpHeader.SetRowSpan(this.pictureBox1, 4);
            this.pictureBox1.Size = new System.Drawing.Size(63, 63);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // lblContract
            // 
            this.lblContract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance46.TextHAlignAsString = "Right";
            this.lblContract.Appearance = appearance46;
            this.lblContract.AutoSize = true;
            this.lblContract.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblContract.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblContract.Location = new System.Drawing.Point(103, 6);
            this.lblContract.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblContract.Name = "lblContract";
            this.lblContract.Size = new System.Drawing.Size(76, 21);
            this.lblContract.TabIndex = 1;
            this.lblContract.Text = "Contract:";
            // 
            // lstSupplierPicker
            // 
            appearance48.BackColor = System.Drawing.Color.MistyRose;
            appearance48.ForeColorDisabled = System.Drawing.Color.Black;
            this.lstSupplierPicker.Appearance = appearance48;
            this.lstSupplierPicker.BackColor = System.Drawing.Color.MistyRose;
            appearance49.BorderColor = System.Drawing.Color.Black;
            appearance49.Image = ((object)(resources.GetObject("appearance16.Image")));
            editorButton3.Appearance = appearance49;
            editorButton3.Key = "btBrowsePerson";
            editorButton3.Text = "";
            appearance52.BorderColor = System.Drawing.Color.Black;
            appearance52.Image = ((object)(resources.GetObject("appearance17.Image")));
            editorButton4.Appearance = appearance52;
            editorButton4.Key = "btBrowseOrganization";
            editorButton4.Text = "";
            this.lstSupplierPicker.ButtonsRight.Add(editorButton3);
            this.lstSupplierPicker.ButtonsRight.Add(editorButton4);
            this.lstSupplierPicker.Location = new System.Drawing.Point(185, 33);
            this.lstSupplierPicker.Name = "lstSupplierPicker";
            this.lstSupplierPicker.Size = new System.Drawing.Size(266, 21);
            this.lstSupplierPicker.TabIndex = 1;
            this.lstSupplierPicker.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.txtSupplierPicker_EditorButtonClick);
            this.lstSupplierPicker.TextChanged += new System.EventHandler(this.lstSupplierPicker_TextChanged);
            this.lstSupplierPicker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lstSupplierPicker_KeyPress);
            this.lstSupplierPicker.Leave += new System.EventHandler(this.lstSupplierPicker_Leave);
            // 
            // lblSupplier
            // 
            this.lblSupplier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance53.TextHAlignAsString = "Right";
            this.lblSupplier.Appearance = appearance53;
            this.lblSupplier.AutoSize = true;
            this.lblSupplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblSupplier.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSupplier.Location = new System.Drawing.Point(117, 35);
            this.lblSupplier.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblSupplier.Name = "lblSupplier";
            this.lblSupplier.Size = new System.Drawing.Size(62, 17);
            this.lblSupplier.TabIndex = 9;
            this.lblSupplier.Text = "Supplier:";
            // 
            // lblContractNumber
            // 
            this.lblContractNumber.AutoSize = true;
            this.lblContractNumber.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblContractNumber.DoubleClick += new System.EventHandler(this.lblContractNumber_doubleClick);
            this.lblContractNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblContractNumber.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblContractNumber.Location = new System.Drawing.Point(185, 6);
            this.lblContractNumber.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblContractNumber.Name = "lblContractNumber";
            this.lblContractNumber.Size = new System.Drawing.Size(150, 21);
            this.lblContractNumber.TabIndex = 6;
            this.lblContractNumber.Text = "1234567-123-1234";
            // 
            // lblType
            // 
            this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblType.AutoSize = true;
            this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblType.Location = new System.Drawing.Point(138, 62);
            this.lblType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(41, 17);
            this.lblType.TabIndex = 0;
            this.lblType.Text = "Type:";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblState.ForeColor = System.Drawing.Color.Firebrick;
            this.lblState.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblState.Location = new System.Drawing.Point(185, 89);
            this.lblState.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(69, 17);
            this.lblState.TabIndex = 8;
            this.lblState.Text = "Potvrzeno";
            // 
            // lstCoType
            // 
            this.lstCoType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance56.ForeColorDisabled = System.Drawing.Color.Black;
            this.lstCoType.Appearance = appearance56;
            this.lstCoType.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstCoType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstCoType.Location = new System.Drawing.Point(185, 60);
            this.lstCoType.Name = "lstCoType";
            this.lstCoType.Size = new System.Drawing.Size(266, 21);
            this.lstCoType.TabIndex = 1;
            this.lstCoType.SelectionChanged += new System.EventHandler(this.lstCoType_SelectionChanged);
            // 
            // lblRole
            // 
            this.lblRole.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance58.TextHAlignAsString = "Right";
            this.lblRole.Appearance = appearance58;
            this.lblRole.AutoSize = true;
            this.lblRole.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblRole.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRole.Location = new System.Drawing.Point(525, 89);
            this.lblRole.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblRole.Name = "lblRole";
            this.lblRole.Size = new System.Drawing.Size(38, 17);
            this.lblRole.TabIndex = 7;
            this.lblRole.Text = "Role:";
            this.lblRole.Visible = false;
            // 
            // cmbRoles
            // 
            this.cmbRoles.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.cmbRoles.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbRoles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cmbRoles.Location = new System.Drawing.Point(569, 87);
            this.cmbRoles.Name = "cmbRoles";
            this.cmbRoles.Size = new System.Drawing.Size(237, 21);
            this.cmbRoles.TabIndex = 17;
            this.cmbRoles.Visible = false;
            this.cmbRoles.ValueChanged += new System.EventHandler(this.cmbRoles_ValueChanged);
            // 
            // lblBum1
            // 
            this.lblBum1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance59.TextHAlignAsString = "Right";
            this.lblBum1.Appearance = appearance59;
            this.lblBum1.AutoSize = true;
            this.lblBum1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblBum1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBum1.Location = new System.Drawing.Point(513, 62);
            this.lblBum1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblBum1.Name = "lblBum1";
            this.lblBum1.Size = new System.Drawing.Size(50, 17);
            this.lblBum1.TabIndex = 13;
            this.lblBum1.Text = "Signer:";
            // 
            // lstSigners
            // 
            this.lstSigners.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstSigners.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstSigners.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lstSigners.Location = new System.Drawing.Point(569, 60);
            this.lstSigners.Name = "lstSigners";
            this.lstSigners.Size = new System.Drawing.Size(237, 21);
            this.lstSigners.TabIndex = 14;
            this.lstSigners.ValueChanged += new System.EventHandler(this.lstSigners_ValueChanged);
            // 
            // lblRep1
            // 
            this.lblRep1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance60.TextHAlignAsString = "Right";
            this.lblRep1.Appearance = appearance60;
            this.lblRep1.AutoSize = true;
            this.lblRep1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblRep1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRep1.Location = new System.Drawing.Point(524, 35);
            this.lblRep1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblRep1.Name = "lblRep1";
            this.lblRep1.Size = new System.Drawing.Size(39, 17);
            this.lblRep1.TabIndex = 12;
            this.lblRep1.Text = "User:";
            // 
            // cmbRep
            // 
            this.cmbRep.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.cmbRep.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbRep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.cmbRep.Location = new System.Drawing.Point(569, 35);
            this.cmbRep.Name = "cmbRep";
            this.cmbRep.Size = new System.Drawing.Size(237, 21);
            this.cmbRep.TabIndex = 14;
            this.cmbRep.Text = "[User]";
            this.cmbRep.ValueChanged += new System.EventHandler(this.cmbRep_ValueChanged);
            // 
            // lblParentContract
            // 
            this.lblParentContract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance76.TextHAlignAsString = "Right";
            this.lblParentContract.Appearance = appearance76;
            this.lblParentContract.AutoSize = true;
            this.lblParentContract.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblParentContract.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblParentContract.Location = new System.Drawing.Point(457, 8);
            this.lblParentContract.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.lblParentContract.Name = "lblParentContract";
            this.lblParentContract.Size = new System.Drawing.Size(106, 17);
            this.lblParentContract.TabIndex = 18;
            this.lblParentContract.Text = "Parent contract:";
            // 
            // lblSignerPosition
            // 
            this.lblSignerPosition.AutoSize = true;
            this.lblSignerPosition.Location = new System.Drawing.Point(813, 60);
            this.lblSignerPosition.Name = "lblSignerPosition";
            this.lblSignerPosition.Size = new System.Drawing.Size(53, 14);
            this.lblSignerPosition.TabIndex = 15;
            this.lblSignerPosition.Text = " [position]";
            // 
            // cmbParent
            // 
            this.cmbParent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance68.Image = ((object)(resources.GetObject("appearance24.Image")));
            editorButton5.Appearance = appearance68;
            editorButton5.Key = "btnDelete";
            editorButton6.Key = "btnDetail";
            this.cmbParent.ButtonsRight.Add(editorButton5);
            this.cmbParent.ButtonsRight.Add(editorButton6);
            this.cmbParent.Location = new System.Drawing.Point(569, 6);
            this.cmbParent.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.cmbParent.Name = "cmbParent";
            this.cmbParent.Size = new System.Drawing.Size(238, 21);
            this.cmbParent.TabIndex = 19;
            this.cmbParent.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.cmbParent_EditorButtonClick);
            this.cmbParent.TextChanged += new System.EventHandler(this.cmbParent_TextChanged);
            this.cmbParent.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbParent_KeyPress);
            this.cmbParent.Leave += new System.EventHandler(this.cmbParent_Leave);
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance67.TextHAlignAsString = "Right";
            this.lblManufacturer.Appearance = appearance67;
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblManufacturer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblManufacturer.Location = new System.Drawing.Point(86, 116);
            this.lblManufacturer.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(93, 17);
            this.lblManufacturer.TabIndex = 20;
            this.lblManufacturer.Text = "Manufacturer:";
            this.lblManufacturer.Visible = false;
            // 
            // lstManufacturer
            // 
            this.lstManufacturer.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstManufacturer.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstManufacturer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lstManufacturer.Location = new System.Drawing.Point(185, 114);
            this.lstManufacturer.Name = "lstManufacturer";
            this.lstManufacturer.Size = new System.Drawing.Size(237, 21);
            this.lstManufacturer.TabIndex = 21;
            this.lstManufacturer.Visible = false;
            this.lstManufacturer.ValueChanged += new System.EventHandler(this.lstManufacturer_ValueChanged);
            // 
            // lstCoProduct
            // 
            this.lstCoProduct.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstCoProduct.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstCoProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lstCoProduct.Location = new System.Drawing.Point(569, 114);
            this.lstCoProduct.Name = "lstCoProduct";
            this.lstCoProduct.Size = new System.Drawing.Size(237, 21);
            this.lstCoProduct.TabIndex = 22;
            this.lstCoProduct.Visible = false;
            this.lstCoProduct.ValueChanged += new System.EventHandler(this.lstCoProduct_ValueChanged);
            // 
            // lblCoProduct
            // 
            this.lblCoProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance47.TextHAlignAsString = "Right";
            this.lblCoProduct.Appearance = appearance47;
            this.lblCoProduct.AutoSize = true;
            this.lblCoProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblCoProduct.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCoProduct.Location = new System.Drawing.Point(505, 116);
            this.lblCoProduct.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.lblCoProduct.Name = "lblCoProduct";
            this.lblCoProduct.Size = new System.Drawing.Size(58, 17);
            this.lblCoProduct.TabIndex = 23;
            this.lblCoProduct.Text = "Product:";
            this.lblCoProduct.Visible = false;
            // 
            // panCommands
            // 
            this.panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panCommands.Controls.Add(this.cmdClose);
            this.panCommands.Controls.Add(this.lblTotalNum);
            this.panCommands.Controls.Add(this.lblTotal);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 632);
            this.panCommands.Margin = new System.Windows.Forms.Padding(0);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(869, 30);
            this.panCommands.TabIndex = 53;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cmdClose.Location = new System.Drawing.Point(754, 3);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(105, 24);
            this.cmdClose.TabIndex = 25;
            this.cmdClose.Text = "&Close";
            // 
            // lblTotalNum
            // 
            this.lblTotalNum.AutoSize = true;
            this.lblTotalNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTotalNum.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTotalNum.Location = new System.Drawing.Point(690, 6);
            this.lblTotalNum.Name = "lblTotalNum";
            this.lblTotalNum.Size = new System.Drawing.Size(44, 17);
            this.lblTotalNum.TabIndex = 51;
            this.lblTotalNum.Text = "20000";
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTotal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTotal.Location = new System.Drawing.Point(630, 6);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(41, 17);
            this.lblTotal.TabIndex = 47;
            this.lblTotal.Text = "Total:";
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Left
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AppBaseForm_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AppBaseForm_Toolbars_Dock_Area_Left.Name = "_AppBaseForm_Toolbars_Dock_Area_Left";
            this._AppBaseForm_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 639);
            this._AppBaseForm_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmModuleLinks;
            // 
            // tbmModuleLinks
            // 
            this.tbmModuleLinks.DesignerFlags = 1;
            this.tbmModuleLinks.DockWithinContainer = this;
            this.tbmModuleLinks.DockWithinContainerBaseType = typeof(TelsaVio.Client.Win.Base.Services.AppBaseForm);
            this.tbmModuleLinks.ImageSizeSmall = new System.Drawing.Size(24, 24);
            this.tbmModuleLinks.LockToolbars = true;
            this.tbmModuleLinks.MdiMergeable = false;
            this.tbmModuleLinks.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.tbmModuleLinks.ShowFullMenusDelay = 500;
            ultraToolbar23.DockedColumn = 0;
            ultraToolbar23.DockedRow = 0;
            ultraToolbar23.ShowInToolbarList = false;
            ultraToolbar23.Text = "tbLinks";
            this.tbmModuleLinks.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar23});
            this.tbmModuleLinks.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.tbmModuleLinks.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            this.tbmModuleLinks.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmModuleLinks_ToolClick);
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Right
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AppBaseForm_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(869, 23);
            this._AppBaseForm_Toolbars_Dock_Area_Right.Name = "_AppBaseForm_Toolbars_Dock_Area_Right";
            this._AppBaseForm_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 639);
            this._AppBaseForm_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmModuleLinks;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Bottom
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 662);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Name = "_AppBaseForm_Toolbars_Dock_Area_Bottom";
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(869, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmModuleLinks;
            // 
            // _AppBaseForm_Toolbars_Dock_Area_Top
            // 
            this._AppBaseForm_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AppBaseForm_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AppBaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AppBaseForm_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AppBaseForm_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AppBaseForm_Toolbars_Dock_Area_Top.Name = "_AppBaseForm_Toolbars_Dock_Area_Top";
            this._AppBaseForm_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(869, 23);
            this._AppBaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmModuleLinks;
            // 
            // ToolTipManager
            // 
            this.ToolTipManager.ContainingControl = this;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            // 
            // ContractFRM
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(869, 662);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.tlpHeader);
            this.Controls.Add(this.panCommands);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._AppBaseForm_Toolbars_Dock_Area_Top);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(885, 0);
            this.Name = "ContractFRM";
            this.Text = "Contract Detail";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ContractFRM_FormClosing);
            this.Load += new System.EventHandler(this.EntryFRM_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.panAmount.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.panAmountsBottom.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.tabHistory.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.panStatus.ResumeLayout(false);
            this.panStatus.PerformLayout();
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdTrialQuest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTrials)).EndInit();
            this.ultraTabPageControl9.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmAttachment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbm_amounts)).EndInit();
            this.panBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSupplierPicker)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCoType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRoles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstSigners)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbParent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstManufacturer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCoProduct)).EndInit();
            this.panCommands.ResumeLayout(false);
            this.panCommands.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmModuleLinks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
