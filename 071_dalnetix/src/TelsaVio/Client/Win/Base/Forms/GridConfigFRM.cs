/*
 * Edits a set of saved search configurations: which fields appear as grid columns, their order,
 * group-by order, fixed headers and filters. InitializeForm sorts a mixed parameter array by
 * runtime type into the config list, the starting config, the owner type, the config key, a source
 * grid, a dialog token and customization args, and can first seed a new config from a live grid's
 * layout. Setting CurrentConfig rebuilds the combo, the tree of hidden fields, the profile trees
 * and the grid of visible fields from the config objects. Each edit changes the SearchConfigVO
 * objects in place and records the config in _dirtyConfigs. Saving walks _dirtyConfigs, saves a
 * user link per config and then closes; cancelling resets the session's search configs instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Controls;
using welvolor.dalnetix.Client.Win.Base.Controls;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using Dalnetix.Contract.Service.Contract.Dto;
using dalnetix.Client.Win.SharedResources;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Config;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using dalnetix.Client.Win.Base.UIControls;
using SelectType = Infragistics.Win.UltraWinTree.SelectType;
using TelsaVio.Client.Win.App.Controls.Profiles;

namespace TelsaVio.Client.Win.Base.Forms
{
    /// <summary>
    /// Modal editor over a list of SearchConfigVO objects. It holds no copy of a config: the tree,
    /// the grid and the side editors all read from and write to _currConfig directly.
    /// InitializeForm must run before the form is shown, because it fills _confList and _fieldsDS,
    /// which the other methods use.
    /// </summary>
    public class GridConfigFRM : AppBaseForm
    {
        /// <summary>
        /// Cap on visible fields that carry a DynFldItem. For example, with 39 such fields visible,
        /// adding two more gives 41, so changeFieldsVisibility hides both again and shows a
        /// message.
        /// </summary>
        private const int maxProfilesColumns = 40;

        #region Execution

        /// <summary>
        /// InitializeComponent must run first because InitializeComponents looks up the toolbar,
        /// the tabs and the tree controls that it creates.
        /// </summary>
        public GridConfigFRM()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// The components container owns the image list, the panels and the toolbar manager,
        /// because they were created with it as their container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The left panel holds tabsMain with four tabs: Fields shows
        /// treeConfig, Profiles shows tvwProfiles, and the institution-profile and
        /// historical-profile tabs start hidden until ShowConfig decides to show them. The right
        /// panel holds grdConfig with move buttons and the side editors for condition, group-by
        /// order and fixed header. panConfigData starts hidden; ShowConfigData moves it into a
        /// temporary dialog. The Remove button is wired to btnClearGroupBy_Click, and cmdCancel
        /// starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GridConfigFRM));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinTree.Override override3 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbMain");
            ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            treeConfig = new UltraTree();
            ilstTree = new ImageList(components);
            ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            tvwProfiles = new TreeViewCTRL();
            ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            tvwProfiles2 = new TreeViewCTRL();
            ultraTabSharedControlsPage3 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            tvwProfilesHistInst = new TreeViewCTRL();
            panCommands = new ImprovedPanelCTRL(components);
            cmdOk = new UltraButton4U();
            cmdCancel = new UltraButton4U();
            btnSaveAndSearch = new UltraButton4U();
            panBody = new ImprovedPanelCTRL(components);
            splitMain = new Splitter();
            panList = new ImprovedPanelCTRL(components);
            chbIncludePivotConfig = new UltraCheckEditor();
            btnRemove = new UltraButton4U();
            numGroupByOrder = new UltraNumericEditor();
            lblConditionValue = new UltraLabel();
            lblConfigCondition = new UltraLabel();
            lblGoupByOrder = new UltraLabel();
            panConfigData = new ImprovedPanelCTRL(components);
            cmdConfDataOk = new PictureBox();
            cmdConfDataCancel = new PictureBox();
            cfgIsDefault = new UltraCheckEditor();
            cfgDescrValue = new UltraTextEditor();
            cfgDescrCaption = new UltraLabel();
            cfgNameValue = new UltraTextEditor();
            cfgNameCaption = new UltraLabel();
            fldInfoGridCaption = new UltraGroupBox();
            fldInfoGridDescr = new UltraLabel();
            cmdMoveFieldDown = new UltraButton();
            cmdMoveFieldUp = new UltraButton();
            cmdMoveFieldTop = new UltraButton();
            cmdMoveFieldBottom = new UltraButton();
            grdConfig = new UltraGrid();
            panTree = new ImprovedPanelCTRL(components);
            tabsMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTree1 = new UltraTree();
            ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            treeViewCTRL1 = new TreeViewCTRL();
            ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTree2 = new UltraTree();
            ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            fldInfoTreeCaption = new UltraGroupBox();
            fldInfoTreeDescr = new UltraLabel();
            cmdAddField = new UltraButton();
            cmdRemoveField = new UltraButton();
            panHeader = new ImprovedPanelCTRL(components);
            cboConfig = new UltraComboEditor();
            GridConfig_lblCaption = new UltraLabel();
            ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
            _AppBaseForm_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            chbFixedHeader = new UltraCheckEditor();
            ultraTabPageControl5.SuspendLayout();
            ((ISupportInitialize) treeConfig).BeginInit();
            ultraTabPageControl6.SuspendLayout();
            ultraTabSharedControlsPage2.SuspendLayout();
            ultraTabSharedControlsPage3.SuspendLayout();
            panCommands.SuspendLayout();
            panBody.SuspendLayout();
            panList.SuspendLayout();
            ((ISupportInitialize) chbIncludePivotConfig).BeginInit();
            ((ISupportInitialize) numGroupByOrder).BeginInit();
            panConfigData.SuspendLayout();
            ((ISupportInitialize) cmdConfDataOk).BeginInit();
            ((ISupportInitialize) cmdConfDataCancel).BeginInit();
            ((ISupportInitialize) cfgIsDefault).BeginInit();
            ((ISupportInitialize) cfgDescrValue).BeginInit();
            ((ISupportInitialize) cfgNameValue).BeginInit();
            ((ISupportInitialize) fldInfoGridCaption).BeginInit();
            fldInfoGridCaption.SuspendLayout();
            ((ISupportInitialize) grdConfig).BeginInit();
            panTree.SuspendLayout();
            ((ISupportInitialize) tabsMain).BeginInit();
            tabsMain.SuspendLayout();
            ultraTabPageControl3.SuspendLayout();
            ((ISupportInitialize) ultraTree1).BeginInit();
            ultraTabPageControl4.SuspendLayout();
            ultraTabPageControl7.SuspendLayout();
            ((ISupportInitialize) ultraTree2).BeginInit();
            ((ISupportInitialize) fldInfoTreeCaption).BeginInit();
            fldInfoTreeCaption.SuspendLayout();
            panHeader.SuspendLayout();
            ((ISupportInitialize) cboConfig).BeginInit();
            ((ISupportInitialize) tbmMain).BeginInit();
            ((ISupportInitialize) chbFixedHeader).BeginInit();
            SuspendLayout();
            ultraTabPageControl5.Controls.Add(treeConfig);
            ultraTabPageControl5.Location = new Point(1, 23);
            ultraTabPageControl5.Name = "ultraTabPageControl5";
            ultraTabPageControl5.Size = new Size(290, 339);
            treeConfig.Dock = DockStyle.Fill;
            treeConfig.HideSelection = false;
            treeConfig.ImageList = ilstTree;
            treeConfig.Location = new Point(0, 0);
            treeConfig.Name = "treeConfig";
            override1.SelectionType = SelectType.Extended;
            treeConfig.Override = override1;
            treeConfig.Size = new Size(290, 339);
            treeConfig.TabIndex = 0;
            treeConfig.AfterSelect += treeConfig_AfterSelect;
            treeConfig.DoubleClick += treeConfig_DoubleClick;
            ilstTree.ImageStream = (ImageListStreamer) resources.GetObject("ilstTree.ImageStream");
            ilstTree.TransparentColor = Color.Transparent;
            ilstTree.Images.SetKeyName(0, "");
            ilstTree.Images.SetKeyName(1, "");
            ilstTree.Images.SetKeyName(2, "");
            ultraTabPageControl6.Controls.Add(tvwProfiles);
            ultraTabPageControl6.Location = new Point(-10000, -10000);
            ultraTabPageControl6.Name = "ultraTabPageControl6";
            ultraTabPageControl6.Size = new Size(290, 339);
            tvwProfiles.Dock = DockStyle.Fill;
            tvwProfiles.IGStyleSetName = "";
            tvwProfiles.Location = new Point(0, 0);
            tvwProfiles.Name = "tvwProfiles";
            tvwProfiles.OverrideDateTimeValidity = false;
            tvwProfiles.OwnerType = null;
            tvwProfiles.SelectedGroup = null;
            tvwProfiles.SelectedItem = null;
            tvwProfiles.ShowHistoricalProfilesOnly = false;
            tvwProfiles.Size = new Size(290, 339);
            tvwProfiles.TabIndex = 0;
            ultraTabSharedControlsPage2.Controls.Add(tvwProfiles2);
            ultraTabSharedControlsPage2.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            ultraTabSharedControlsPage2.Size = new Size(290, 339);
            tvwProfiles2.Dock = DockStyle.Fill;
            tvwProfiles2.IGStyleSetName = "";
            tvwProfiles2.Location = new Point(0, 0);
            tvwProfiles2.Name = "tvwProfiles2";
            tvwProfiles2.OverrideDateTimeValidity = true;
            tvwProfiles2.OwnerType = null;
            tvwProfiles2.SelectedGroup = null;
            tvwProfiles2.SelectedItem = null;
            tvwProfiles2.ShowHistoricalProfilesOnly = false;
            tvwProfiles2.Size = new Size(290, 339);
            tvwProfiles2.TabIndex = 1;
            ultraTabSharedControlsPage3.Controls.Add(tvwProfilesHistInst);
            ultraTabSharedControlsPage3.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage3.Name = "ultraTabSharedControlsPage3";
            ultraTabSharedControlsPage3.Size = new Size(290, 339);
            tvwProfilesHistInst.Dock = DockStyle.Fill;
            tvwProfilesHistInst.IGStyleSetName = "";
            tvwProfilesHistInst.Location = new Point(0, 0);
            tvwProfilesHistInst.Name = "tvwProfilesHistInst";
            tvwProfilesHistInst.OverrideDateTimeValidity = true;
            tvwProfilesHistInst.OwnerType = null;
            tvwProfilesHistInst.SelectedGroup = null;
            tvwProfilesHistInst.SelectedItem = null;
            tvwProfilesHistInst.ShowHistoricalProfilesOnly = false;
            tvwProfilesHistInst.Size = new Size(290, 339);
            tvwProfilesHistInst.TabIndex = 1;
            panCommands.BackgroundImageLayout = ImageLayout.Stretch;
            panCommands.Controls.Add(cmdOk);
            panCommands.Controls.Add(cmdCancel);
            panCommands.Controls.Add(btnSaveAndSearch);
            panCommands.Dock = DockStyle.Bottom;
            panCommands.Location = new Point(0, 515);
            panCommands.Name = "panCommands";
            panCommands.Size = new Size(884, 51);
            panCommands.TabIndex = 48;
            cmdOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOk.Location = new Point(558, 14);
            cmdOk.Name = "cmdOk";
            cmdOk.Size = new Size(125, 30);
            cmdOk.TabIndex = 48;
            cmdOk.Text = "&Save";
            cmdOk.Click += cmdOk_Click;
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new Point(708, 14);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(125, 30);
            cmdCancel.TabIndex = 47;
            cmdCancel.Text = "&Cancel";
            cmdCancel.Visible = false;
            cmdCancel.Click += cmdCancel_Click;
            btnSaveAndSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnSaveAndSearch.Location = new Point(308, 14);
            btnSaveAndSearch.Name = "btnSaveAndSearch";
            btnSaveAndSearch.Size = new Size(150, 30);
            btnSaveAndSearch.TabIndex = 48;
            btnSaveAndSearch.Text = "Save && &Run Search";
            btnSaveAndSearch.Click += btnSaveAndSearch_Click;
            panBody.BackgroundImageLayout = ImageLayout.Stretch;
            panBody.Controls.Add(splitMain);
            panBody.Controls.Add(panList);
            panBody.Controls.Add(panTree);
            panBody.Dock = DockStyle.Fill;
            panBody.Location = new Point(0, 93);
            panBody.Name = "panBody";
            panBody.Size = new Size(884, 422);
            panBody.TabIndex = 49;
            splitMain.BackColor = SystemColors.ActiveCaption;
            splitMain.Location = new Point(348, 0);
            splitMain.Name = "splitMain";
            splitMain.Size = new Size(1, 422);
            splitMain.TabIndex = 2;
            splitMain.TabStop = false;
            panList.BackColor = Color.Transparent;
            panList.Controls.Add(chbFixedHeader);
            panList.Controls.Add(chbIncludePivotConfig);
            panList.Controls.Add(btnRemove);
            panList.Controls.Add(numGroupByOrder);
            panList.Controls.Add(lblConditionValue);
            panList.Controls.Add(lblConfigCondition);
            panList.Controls.Add(lblGoupByOrder);
            panList.Controls.Add(panConfigData);
            panList.Controls.Add(fldInfoGridCaption);
            panList.Controls.Add(cmdMoveFieldDown);
            panList.Controls.Add(cmdMoveFieldUp);
            panList.Controls.Add(cmdMoveFieldTop);
            panList.Controls.Add(cmdMoveFieldBottom);
            panList.Controls.Add(grdConfig);
            panList.Dock = DockStyle.Fill;
            panList.Location = new Point(348, 0);
            panList.Name = "panList";
            panList.Size = new Size(536, 422);
            panList.TabIndex = 1;
            chbIncludePivotConfig.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chbIncludePivotConfig.Location = new Point(280, 315);
            chbIncludePivotConfig.Name = "chbIncludePivotConfig";
            chbIncludePivotConfig.Size = new Size(209, 28);
            chbIncludePivotConfig.TabIndex = 50;
            chbIncludePivotConfig.Text = "Include current pivot config (deletes existing)";
            btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnRemove.Location = new Point(196, 348);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(71, 24);
            btnRemove.TabIndex = 49;
            btnRemove.Text = "Remove";
            btnRemove.Click += btnClearGroupBy_Click;
            numGroupByOrder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            numGroupByOrder.Location = new Point(111, 349);
            numGroupByOrder.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            numGroupByOrder.MaxValue = 200;
            numGroupByOrder.MinValue = 0;
            numGroupByOrder.Name = "numGroupByOrder";
            numGroupByOrder.Nullable = true;
            numGroupByOrder.PromptChar = ' ';
            numGroupByOrder.Size = new Size(79, 22);
            numGroupByOrder.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            numGroupByOrder.SpinIncrement = 1;
            numGroupByOrder.TabIndex = 10;
            numGroupByOrder.Value = null;
            numGroupByOrder.ValueChanged += numGroupByOrder_ValueChanged;
            lblConditionValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblConditionValue.Location = new Point(111, 311);
            lblConditionValue.Name = "lblConditionValue";
            lblConditionValue.Size = new Size(374, 39);
            lblConditionValue.TabIndex = 9;
            lblConfigCondition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblConfigCondition.Location = new Point(9, 311);
            lblConfigCondition.Name = "lblConfigCondition";
            lblConfigCondition.Size = new Size(96, 36);
            lblConfigCondition.TabIndex = 8;
            lblConfigCondition.Text = "Condition:";
            lblGoupByOrder.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblGoupByOrder.AutoSize = true;
            lblGoupByOrder.Location = new Point(9, 353);
            lblGoupByOrder.Name = "lblGoupByOrder";
            lblGoupByOrder.Size = new Size(96, 15);
            lblGoupByOrder.TabIndex = 7;
            lblGoupByOrder.Text = "Group by order:";
            panConfigData.Controls.Add(cmdConfDataOk);
            panConfigData.Controls.Add(cmdConfDataCancel);
            panConfigData.Controls.Add(cfgIsDefault);
            panConfigData.Controls.Add(cfgDescrValue);
            panConfigData.Controls.Add(cfgDescrCaption);
            panConfigData.Controls.Add(cfgNameValue);
            panConfigData.Controls.Add(cfgNameCaption);
            panConfigData.Location = new Point(16, 21);
            panConfigData.Name = "panConfigData";
            panConfigData.Size = new Size(258, 195);
            panConfigData.TabIndex = 5;
            panConfigData.Visible = false;
            cmdConfDataOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdConfDataOk.BackColor = Color.Transparent;
            cmdConfDataOk.Cursor = Cursors.Hand;
            cmdConfDataOk.Location = new Point(189, 163);
            cmdConfDataOk.Name = "cmdConfDataOk";
            cmdConfDataOk.Size = new Size(26, 26);
            cmdConfDataOk.SizeMode = PictureBoxSizeMode.StretchImage;
            cmdConfDataOk.TabIndex = 6;
            cmdConfDataOk.TabStop = false;
            cmdConfDataOk.Click += cmdConfDataOk_Click;
            cmdConfDataCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdConfDataCancel.BackColor = Color.Transparent;
            cmdConfDataCancel.Cursor = Cursors.Hand;
            cmdConfDataCancel.Location = new Point(225, 163);
            cmdConfDataCancel.Name = "cmdConfDataCancel";
            cmdConfDataCancel.Size = new Size(26, 26);
            cmdConfDataCancel.SizeMode = PictureBoxSizeMode.StretchImage;
            cmdConfDataCancel.TabIndex = 5;
            cmdConfDataCancel.TabStop = false;
            cmdConfDataCancel.Click += cmdConfDataCancel_Click;
            cfgIsDefault.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cfgIsDefault.Location = new Point(20, 166);
            cfgIsDefault.Name = "cfgIsDefault";
            cfgIsDefault.Size = new Size(154, 16);
            cfgIsDefault.TabIndex = 4;
            cfgIsDefault.Text = "Is Default";
            cfgDescrValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            cfgDescrValue.Location = new Point(20, 74);
            cfgDescrValue.Multiline = true;
            cfgDescrValue.Name = "cfgDescrValue";
            cfgDescrValue.Size = new Size(231, 83);
            cfgDescrValue.TabIndex = 3;
            cfgDescrCaption.AutoSize = true;
            cfgDescrCaption.Location = new Point(10, 56);
            cfgDescrCaption.Name = "cfgDescrCaption";
            cfgDescrCaption.Size = new Size(73, 15);
            cfgDescrCaption.TabIndex = 2;
            cfgDescrCaption.Text = "Description:";
            cfgNameValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cfgNameValue.Location = new Point(20, 27);
            cfgNameValue.Name = "cfgNameValue";
            cfgNameValue.Size = new Size(231, 22);
            cfgNameValue.TabIndex = 1;
            cfgNameValue.Text = "<new>";
            cfgNameCaption.AutoSize = true;
            cfgNameCaption.Location = new Point(10, 9);
            cfgNameCaption.Name = "cfgNameCaption";
            cfgNameCaption.Size = new Size(42, 15);
            cfgNameCaption.TabIndex = 0;
            cfgNameCaption.Text = "Name:";
            fldInfoGridCaption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fldInfoGridCaption.Controls.Add(fldInfoGridDescr);
            fldInfoGridCaption.Location = new Point(9, 374);
            fldInfoGridCaption.Name = "fldInfoGridCaption";
            fldInfoGridCaption.Size = new Size(476, 46);
            fldInfoGridCaption.TabIndex = 4;
            fldInfoGridCaption.Text = "(n/a)";
            fldInfoGridDescr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fldInfoGridDescr.Location = new Point(6, 15);
            fldInfoGridDescr.Name = "fldInfoGridDescr";
            fldInfoGridDescr.Size = new Size(463, 40);
            fldInfoGridDescr.TabIndex = 0;
            cmdMoveFieldDown.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            appearance1.Image = resources.GetObject("appearance1.Image");
            cmdMoveFieldDown.Appearance = appearance1;
            cmdMoveFieldDown.AutoSize = true;
            cmdMoveFieldDown.BackColorInternal = Color.Transparent;
            cmdMoveFieldDown.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdMoveFieldDown.Cursor = Cursors.Hand;
            cmdMoveFieldDown.ImageSize = new Size(32, 32);
            cmdMoveFieldDown.Location = new Point(490, 200);
            cmdMoveFieldDown.Name = "cmdMoveFieldDown";
            cmdMoveFieldDown.Size = new Size(40, 40);
            cmdMoveFieldDown.TabIndex = 3;
            cmdMoveFieldDown.TabStop = false;
            cmdMoveFieldDown.UseOsThemes = DefaultableBoolean.False;
            cmdMoveFieldDown.Click += cmdMoveFieldDown_Click;
            cmdMoveFieldUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance2.Image = resources.GetObject("appearance2.Image");
            cmdMoveFieldUp.Appearance = appearance2;
            cmdMoveFieldUp.AutoSize = true;
            cmdMoveFieldUp.BackColorInternal = Color.Transparent;
            cmdMoveFieldUp.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdMoveFieldUp.Cursor = Cursors.Hand;
            cmdMoveFieldUp.ImageSize = new Size(32, 32);
            cmdMoveFieldUp.Location = new Point(490, 77);
            cmdMoveFieldUp.Name = "cmdMoveFieldUp";
            cmdMoveFieldUp.Size = new Size(40, 40);
            cmdMoveFieldUp.TabIndex = 2;
            cmdMoveFieldUp.TabStop = false;
            cmdMoveFieldUp.UseOsThemes = DefaultableBoolean.False;
            cmdMoveFieldUp.Click += cmdMoveFieldUp_Click;
            cmdMoveFieldTop.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance3.Image = resources.GetObject("appearance3.Image");
            cmdMoveFieldTop.Appearance = appearance3;
            cmdMoveFieldTop.AutoSize = true;
            cmdMoveFieldTop.BackColorInternal = Color.Transparent;
            cmdMoveFieldTop.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdMoveFieldTop.Cursor = Cursors.Hand;
            cmdMoveFieldTop.ImageSize = new Size(32, 32);
            cmdMoveFieldTop.Location = new Point(490, 10);
            cmdMoveFieldTop.Name = "cmdMoveFieldTop";
            cmdMoveFieldTop.Size = new Size(40, 40);
            cmdMoveFieldTop.TabIndex = 2;
            cmdMoveFieldTop.TabStop = false;
            cmdMoveFieldTop.UseOsThemes = DefaultableBoolean.False;
            cmdMoveFieldTop.Click += cmdMoveFieldTop_Click;
            cmdMoveFieldBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            appearance4.Image = resources.GetObject("appearance4.Image");
            cmdMoveFieldBottom.Appearance = appearance4;
            cmdMoveFieldBottom.AutoSize = true;
            cmdMoveFieldBottom.BackColorInternal = Color.Transparent;
            cmdMoveFieldBottom.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdMoveFieldBottom.Cursor = Cursors.Hand;
            cmdMoveFieldBottom.ImageSize = new Size(32, 32);
            cmdMoveFieldBottom.Location = new Point(490, 265);
            cmdMoveFieldBottom.Name = "cmdMoveFieldBottom";
            cmdMoveFieldBottom.Size = new Size(40, 40);
            cmdMoveFieldBottom.TabIndex = 2;
            cmdMoveFieldBottom.TabStop = false;
            cmdMoveFieldBottom.UseOsThemes = DefaultableBoolean.False;
            cmdMoveFieldBottom.Click += cmdMoveFieldBottom_Click;
            grdConfig.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdConfig.Location = new Point(9, 9);
            grdConfig.Name = "grdConfig";
            grdConfig.Size = new Size(476, 300);
            grdConfig.TabIndex = 0;
            grdConfig.AfterRowActivate += grdConfig_AfterRowActivate;
            grdConfig.DoubleClick += grdConfig_DoubleClick;
            panTree.BackColor = Color.Transparent;
            panTree.Controls.Add(tabsMain);
            panTree.Controls.Add(fldInfoTreeCaption);
            panTree.Controls.Add(cmdAddField);
            panTree.Controls.Add(cmdRemoveField);
            panTree.Dock = DockStyle.Left;
            panTree.Location = new Point(0, 0);
            panTree.Name = "panTree";
            panTree.Size = new Size(348, 422);
            panTree.TabIndex = 0;
            tabsMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabsMain.Controls.Add(ultraTabSharedControlsPage2);
            tabsMain.Controls.Add(ultraTabSharedControlsPage3);
            tabsMain.Controls.Add(ultraTabPageControl3);
            tabsMain.Controls.Add(ultraTabPageControl4);
            tabsMain.Controls.Add(ultraTabPageControl7);
            tabsMain.Controls.Add(ultraTabSharedControlsPage1);
            tabsMain.Controls.Add(ultraTabPageControl5);
            tabsMain.Controls.Add(ultraTabPageControl6);
            tabsMain.Location = new Point(8, 8);
            tabsMain.Name = "tabsMain";
            tabsMain.SharedControlsPage = ultraTabSharedControlsPage1;
            tabsMain.Size = new Size(294, 365);
            tabsMain.TabIndex = 28;
            ultraTab1.Key = "tabStandard";
            ultraTab1.TabPage = ultraTabPageControl5;
            ultraTab1.Text = "Fields";
            ultraTab2.Key = "tabProfiles";
            ultraTab2.TabPage = ultraTabPageControl6;
            ultraTab2.Text = "Profiles";
            ultraTab3.Key = "tabProfiles2";
            ultraTab3.TabPage = ultraTabSharedControlsPage2;
            ultraTab3.Text = "Profiles";
            ultraTab3.Visible = false;
            ultraTab4.Key = "tabProfilesHistInst";
            ultraTab4.TabPage = ultraTabSharedControlsPage3;
            ultraTab4.Text = "Historical Profiles on Institution";
            ultraTab4.Visible = false;
            tabsMain.Tabs.AddRange(new[] {ultraTab1, ultraTab2, ultraTab3, ultraTab4});
            tabsMain.TabsPerRow = 4;
            ultraTabPageControl3.Controls.Add(ultraTree1);
            ultraTabPageControl3.Location = new Point(-4999, -4998);
            ultraTabPageControl3.Name = "ultraTabPageControl3";
            ultraTabPageControl3.Size = new Size(193, 222);
            ultraTree1.Dock = DockStyle.Fill;
            ultraTree1.HideSelection = false;
            ultraTree1.ImageList = ilstTree;
            ultraTree1.Location = new Point(0, 0);
            ultraTree1.Name = "ultraTree1";
            override2.SelectionType = SelectType.Extended;
            ultraTree1.Override = override2;
            ultraTree1.Size = new Size(193, 222);
            ultraTree1.TabIndex = 0;
            ultraTabPageControl4.Controls.Add(treeViewCTRL1);
            ultraTabPageControl4.Location = new Point(5002, 5025);
            ultraTabPageControl4.Name = "ultraTabPageControl4";
            ultraTabPageControl4.Size = new Size(193, 222);
            treeViewCTRL1.Dock = DockStyle.Fill;
            treeViewCTRL1.IGStyleSetName = "";
            treeViewCTRL1.Location = new Point(0, 0);
            treeViewCTRL1.Name = "treeViewCTRL1";
            treeViewCTRL1.OverrideDateTimeValidity = true;
            treeViewCTRL1.OwnerType = null;
            treeViewCTRL1.SelectedGroup = null;
            treeViewCTRL1.SelectedItem = null;
            treeViewCTRL1.ShowHistoricalProfilesOnly = false;
            treeViewCTRL1.Size = new Size(193, 222);
            treeViewCTRL1.TabIndex = 0;
            ultraTabPageControl7.Controls.Add(ultraTree2);
            ultraTabPageControl7.Location = new Point(-4999, -4998);
            ultraTabPageControl7.Name = "ultraTabPageControl7";
            ultraTabPageControl7.Size = new Size(193, 222);
            ultraTree2.Dock = DockStyle.Fill;
            ultraTree2.HideSelection = false;
            ultraTree2.ImageList = ilstTree;
            ultraTree2.Location = new Point(0, 0);
            ultraTree2.Name = "ultraTree2";
            override3.SelectionType = SelectType.Extended;
            ultraTree2.Override = override3;
            ultraTree2.Size = new Size(193, 222);
            ultraTree2.TabIndex = 1;
            ultraTabSharedControlsPage1.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTabSharedControlsPage1.Size = new Size(290, 339);
            fldInfoTreeCaption.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fldInfoTreeCaption.Controls.Add(fldInfoTreeDescr);
            fldInfoTreeCaption.Location = new Point(6, 374);
            fldInfoTreeCaption.Name = "fldInfoTreeCaption";
            fldInfoTreeCaption.Size = new Size(296, 47);
            fldInfoTreeCaption.TabIndex = 3;
            fldInfoTreeCaption.Text = "(n/a)";
            fldInfoTreeDescr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fldInfoTreeDescr.Location = new Point(6, 15);
            fldInfoTreeDescr.Name = "fldInfoTreeDescr";
            fldInfoTreeDescr.Size = new Size(283, 40);
            fldInfoTreeDescr.TabIndex = 0;
            fldInfoTreeDescr.WrapText = true;
            cmdAddField.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            appearance5.Image = resources.GetObject("appearance5.Image");
            cmdAddField.Appearance = appearance5;
            cmdAddField.AutoSize = true;
            cmdAddField.BackColorInternal = Color.Transparent;
            cmdAddField.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdAddField.Cursor = Cursors.Hand;
            cmdAddField.ImageSize = new Size(32, 32);
            cmdAddField.Location = new Point(304, 77);
            cmdAddField.Name = "cmdAddField";
            cmdAddField.Size = new Size(40, 40);
            cmdAddField.TabIndex = 2;
            cmdAddField.TabStop = false;
            cmdAddField.UseOsThemes = DefaultableBoolean.False;
            cmdAddField.Click += cmdAddField_Click;
            cmdRemoveField.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            appearance6.Image = resources.GetObject("appearance6.Image");
            cmdRemoveField.Appearance = appearance6;
            cmdRemoveField.AutoSize = true;
            cmdRemoveField.BackColorInternal = Color.Transparent;
            cmdRemoveField.ButtonStyle = UIElementButtonStyle.Borderless;
            cmdRemoveField.Cursor = Cursors.Hand;
            cmdRemoveField.ImageSize = new Size(32, 32);
            cmdRemoveField.Location = new Point(304, 269);
            cmdRemoveField.Name = "cmdRemoveField";
            cmdRemoveField.Size = new Size(40, 40);
            cmdRemoveField.TabIndex = 1;
            cmdRemoveField.TabStop = false;
            cmdRemoveField.UseOsThemes = DefaultableBoolean.False;
            cmdRemoveField.Click += cmdRemoveField_Click;
            panHeader.BackgroundImageLayout = ImageLayout.Stretch;
            panHeader.Controls.Add(cboConfig);
            panHeader.Controls.Add(GridConfig_lblCaption);
            panHeader.Dock = DockStyle.Top;
            panHeader.Location = new Point(0, 23);
            panHeader.Name = "panHeader";
            panHeader.Size = new Size(884, 70);
            panHeader.TabIndex = 50;
            cboConfig.BorderStyle = UIElementBorderStyle.Dotted;
            cboConfig.DropDownStyle = DropDownStyle.DropDown;
            cboConfig.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboConfig.HideSelection = false;
            cboConfig.Location = new Point(195, 24);
            cboConfig.Name = "cboConfig";
            cboConfig.Size = new Size(275, 23);
            cboConfig.TabIndex = 2;
            cboConfig.ValueChanged += cboConfig_ValueChanged;
            GridConfig_lblCaption.AutoSize = true;
            GridConfig_lblCaption.Font = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            GridConfig_lblCaption.Location = new Point(20, 24);
            GridConfig_lblCaption.Name = "GridConfig_lblCaption";
            GridConfig_lblCaption.Size = new Size(139, 22);
            GridConfig_lblCaption.TabIndex = 1;
            GridConfig_lblCaption.Text = "Configuration:";
            ultraTabPageControl1.Location = new Point(-10000, -10000);
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            ultraTabPageControl1.Size = new Size(193, 222);
            tbmMain.DesignerFlags = 1;
            tbmMain.DockWithinContainer = this;
            tbmMain.DockWithinContainerBaseType = typeof(AppBaseForm);
            tbmMain.ImageSizeSmall = new Size(24, 24);
            tbmMain.SettingsKey = "GridConfigFRM.tbmMain";
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            ultraToolbar1.Text = "tbMain";
            tbmMain.Toolbars.AddRange(new[] {ultraToolbar1});
            tbmMain.ToolbarSettings.CaptionPlacement = TextPlacement.BelowImage;
            tbmMain.ToolbarSettings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            tbmMain.ToolClick += tbmMain_ToolClick;
            _AppBaseForm_Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            _AppBaseForm_Toolbars_Dock_Area_Top.BackColor = SystemColors.Control;
            _AppBaseForm_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            _AppBaseForm_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            _AppBaseForm_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            _AppBaseForm_Toolbars_Dock_Area_Top.Name = "_AppBaseForm_Toolbars_Dock_Area_Top";
            _AppBaseForm_Toolbars_Dock_Area_Top.Size = new Size(884, 23);
            _AppBaseForm_Toolbars_Dock_Area_Top.ToolbarsManager = tbmMain;
            chbFixedHeader.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chbFixedHeader.Location = new Point(280, 347);
            chbFixedHeader.Name = "chbFixedHeader";
            chbFixedHeader.Size = new Size(209, 28);
            chbFixedHeader.TabIndex = 51;
            chbFixedHeader.Text = "Fixed header";
            chbFixedHeader.CheckedChanged += chbFixedHeader_CheckedChanged;
            AutoScaleBaseSize = new Size(6, 14);
            ClientSize = new Size(884, 566);
            Controls.Add(panBody);
            Controls.Add(panHeader);
            Controls.Add(panCommands);
            Controls.Add(_AppBaseForm_Toolbars_Dock_Area_Top);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimumSize = new Size(500, 400);
            Name = "GridConfigFRM";
            StartPosition = FormStartPosition.CenterParent;
            Text = "GridConfigFRM";
            ultraTabPageControl5.ResumeLayout(false);
            ((ISupportInitialize) treeConfig).EndInit();
            ultraTabPageControl6.ResumeLayout(false);
            ultraTabSharedControlsPage2.ResumeLayout(false);
            ultraTabSharedControlsPage3.ResumeLayout(false);
            panCommands.ResumeLayout(false);
            panBody.ResumeLayout(false);
            panList.ResumeLayout(false);
            panList.PerformLayout();
            ((ISupportInitialize) chbIncludePivotConfig).EndInit();
            ((ISupportInitialize) numGroupByOrder).EndInit();
            panConfigData.ResumeLayout(false);
            panConfigData.PerformLayout();
            ((ISupportInitialize) cmdConfDataOk).EndInit();
            ((ISupportInitialize) cmdConfDataCancel).EndInit();
            ((ISupportInitialize) cfgIsDefault).EndInit();
            ((ISupportInitialize) cfgDescrValue).EndInit();
            ((ISupportInitialize) cfgNameValue).EndInit();
            ((ISupportInitialize) fldInfoGridCaption).EndInit();
            fldInfoGridCaption.ResumeLayout(false);
            ((ISupportInitialize) grdConfig).EndInit();
            panTree.ResumeLayout(false);
            panTree.PerformLayout();
            ((ISupportInitialize) tabsMain).EndInit();
            tabsMain.ResumeLayout(false);
            ultraTabPageControl3.ResumeLayout(false);
            ((ISupportInitialize) ultraTree1).EndInit();
            ultraTabPageControl4.ResumeLayout(false);
            ultraTabPageControl7.ResumeLayout(false);
            ((ISupportInitialize) ultraTree2).EndInit();
            ((ISupportInitialize) fldInfoTreeCaption).EndInit();
            fldInfoTreeCaption.ResumeLayout(false);
            panHeader.ResumeLayout(false);
            panHeader.PerformLayout();
            ((ISupportInitialize) cboConfig).EndInit();
            ((ISupportInitialize) tbmMain).EndInit();
            ((ISupportInitialize) chbFixedHeader).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Adds the five toolbar tools to the "tbMain" toolbar created in InitializeComponent. The
        /// tool keys are the same strings that tbmMain_ToolClick switches on and that ShowConfig
        /// enables or disables, so renaming a key here requires the same change in both places.
        /// Note that the clone tool uses the "tbData_" prefix.
        /// </summary>
        private void InitializeDataToolbarsManager()
        {
            Infragistics.Win.UltraWinToolbars.UltraToolbar tbMain = tbmMain.Toolbars["tbMain"];
            tbMain.DockedColumn = 0;
            tbMain.DockedRow = 0;
            tbMain.Text = "Main Toolbar";
            tbMain.Settings.ToolDisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.ImageAndText;
            // In WinForms captions a double ampersand shows a literal ampersand instead of marking
            // a mnemonic.
            addMenuItem(tbmMain, tbMain, "tbMain_SaveClose", "Save && Close", ImageListFRM.Instance.ilstGetImageFromName("Save.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Details", "Details", ImageListFRM.Instance.ilstGetImageFromName("Preview.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_New", "New", ImageListFRM.Instance.ilstGetImageFromName("Add.png"));
            addMenuItem(tbmMain, tbMain, "tbData_Clone", "Clone", ImageListFRM.Instance.ilstGetImageFromName("Clone.png"));
            addMenuItem(tbmMain, tbMain, "tbMain_Delete", "Delete", ImageListFRM.Instance.ilstGetImageFromName("Delete.png"));
            ((ISupportInitialize) tbmMain).EndInit();
        }

        /// <summary>
        /// In design mode this returns early, so the designer shows the untranslated layout and the
        /// profile trees get no event handlers.
        /// </summary>
        private void InitializeComponents()
        {
            if (IsDesignMode)
            {
                return;
            }
            localizeFormControls(this);
            // Each lookup passes the current text as the fallback, so a missing resource key
            // leaves the designer text in place.
            Text = SharedStringsHelper.Text("GridConfig_frmCaption", Text);
            // _strNew is both the default name shown for a new config and the value that
            // cmdConfDataOk_Click rejects as a name, so both uses see the same localized string.
            _strNew = SharedStringsHelper.Text("strNew", _strNew);
            InitializeDataToolbarsManager();
            // All three profile trees share one pair of handlers. The handlers read the tree from
            // sender, while addProfileValue picks the tree from the selected tab.
            tvwProfiles.ActionRequest += tvwProfiles_ActionRequest;
            tvwProfiles.AfterSelect += tvwProfiles_AfterSelect;
            tvwProfiles2.ActionRequest += tvwProfiles_ActionRequest;
            tvwProfiles2.AfterSelect += tvwProfiles_AfterSelect;
            // The historical tree gets its institution owner type and the historical-only flag
            // here. ShowConfig refreshes it later only for STOCK_LIST with historical profiles
            // enabled.
            tvwProfilesHistInst.OwnerType = new InstitutionVO();
            tvwProfilesHistInst.ShowHistoricalProfilesOnly = true;
            tvwProfilesHistInst.ActionRequest += tvwProfiles_ActionRequest;
            tvwProfilesHistInst.AfterSelect += tvwProfiles_AfterSelect;
            tabsMain.Tabs["tabStandard"].Text = SharedStringsHelper.Text("tabStandard", tabsMain.Tabs["tabStandard"].Text);
            tabsMain.Tabs["tabProfiles"].Text = SharedStringsHelper.Text("tabProfiles", tabsMain.Tabs["tabProfiles"].Text);
            // Both extra profile tabs fall back to the Profiles tab's text when their own resource
            // key is missing.
            tabsMain.Tabs["tabProfiles2"].Text = SharedStringsHelper.Text("tabProfilesInstitution", tabsMain.Tabs["tabProfiles"].Text);
            tabsMain.Tabs["tabProfilesHistInst"].Text = SharedStringsHelper.Text("tabProfilesInstitutionHistorical", tabsMain.Tabs["tabProfiles"].Text);
            tabsMain.Tabs["tabStandard"].Selected = true;
            WinFormStyleHelper.Instance.LoadResources(this);
            Icon = ImageListFRM.Instance.ilstGetIconFromName("Settings.png");
            cmdConfDataCancel.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("error48.png");
            cmdConfDataOk.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("ok48.png");
        }

        #endregion

        #region Fields

        private ImprovedPanelCTRL panCommands;
        private UltraButton4U cmdOk;
        private UltraButton4U cmdCancel;
        private ImprovedPanelCTRL panBody;
        private ImprovedPanelCTRL panHeader;
        private UltraLabel GridConfig_lblCaption;
        private UltraComboEditor cboConfig;
        private ImprovedPanelCTRL panTree;
        private ImprovedPanelCTRL panList;
        private UltraTree treeConfig;
        private UltraGrid grdConfig;
        private UltraButton cmdRemoveField;
        private UltraButton cmdAddField;
        private UltraButton cmdMoveFieldUp;
        private UltraButton cmdMoveFieldDown;
        private UltraButton cmdMoveFieldTop;
        private UltraButton cmdMoveFieldBottom;
        private Splitter splitMain;
        private ImageList ilstTree;
        private UltraGroupBox fldInfoTreeCaption;
        private UltraLabel fldInfoTreeDescr;
        private UltraGroupBox fldInfoGridCaption;
        private UltraLabel fldInfoGridDescr;
        private ImprovedPanelCTRL panConfigData;
        private UltraLabel cfgNameCaption;
        private UltraTextEditor cfgNameValue;
        private UltraLabel cfgDescrCaption;
        private UltraCheckEditor cfgIsDefault;
        private PictureBox cmdConfDataCancel;
        private PictureBox cmdConfDataOk;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabsMain;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private UltraTextEditor cfgDescrValue;
        private TreeViewCTRL tvwProfiles;
        private UltraCheckEditor chbIncludePivotConfig;
        private IContainer components;
        /// <summary>
        /// The caller's list, assigned by reference in InitializeForm. Configs added by New or
        /// Clone and removed by Delete change that same list object.
        /// </summary>
        private List<SearchConfigVO> _confList;
        /// <summary>
        /// Backing field for CurrentConfig. Some paths assign it directly to skip the refresh that
        /// the property setter runs.
        /// </summary>
        private SearchConfigVO _currConfig;
        /// <summary>
        /// Decides which CreateNewConfig overload a new config uses, which owner type is the
        /// default, and which profile tabs are shown. It is overwritten when a ConfigKey is passed
        /// to InitializeForm.
        /// </summary>
        private SearchConfigVO.ConfigKey _cfgKey = SearchConfigVO.ConfigKey.HOUSEHOLD_SALE_TOP5_BY_DST;
        /// <summary>
        /// Holds one "Fields" table with one row per visible field of the current config. The
        /// schema is built by initializeFields and the rows by UpdateGrid.
        /// </summary>
        private DataSet _fieldsDS;
        private string _strNew = "<new>";
        private UltraButton4U btnSaveAndSearch;
        /// <summary>
        /// Owner type given to tvwProfiles. It comes from the parameters or from the config key,
        /// and ShowConfig can replace it with a person type.
        /// </summary>
        private IValueObject _ownerType;
        /// <summary>
        /// Configs that fdoOk validates and saves. Every edit path adds the config it changed.
        /// </summary>
        private readonly List<SearchConfigVO> _dirtyConfigs = new List<SearchConfigVO>();
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        /// <summary>
        /// Set by a bool parameter, then overwritten by fdoOk and passed to the dialog token's
        /// completion callback.
        /// </summary>
        private bool _runSearch;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private TreeViewCTRL tvwProfiles2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage3;
        private TreeViewCTRL tvwProfilesHistInst;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private UltraTree ultraTree1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private TreeViewCTRL treeViewCTRL1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private UltraTree ultraTree2;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmMain;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _AppBaseForm_Toolbars_Dock_Area_Top;
        private UltraNumericEditor numGroupByOrder;
        private UltraLabel lblConditionValue;
        private UltraLabel lblConfigCondition;
        private UltraLabel lblGoupByOrder;
        private UltraButton4U btnRemove;
        /// <summary>
        /// When present, fdoOk reports the result, the current config and the run-search flag
        /// through GuiRequestor after closing.
        /// </summary>
        private GuiRequestor.DialogToken dlgToken;
        private UltraCheckEditor chbFixedHeader;
        /// <summary>
        /// Supplies the pivot customization that CopyPivotConfigIfRequired copies. When it is
        /// absent or blank, the pivot checkbox is hidden.
        /// </summary>
        private GridConfigCustomizationEventArgs _customizationArgs;

        #endregion

        #region Properties

        /// <summary>
        /// The setter always runs ShowConfig. Assigning null makes ShowConfig choose the config
        /// with the highest Priority and assign it again.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SearchConfigVO CurrentConfig
        {
            get => _currConfig;
            set
            {
                _currConfig = value;
                ShowConfig();
            }
        }

        /// <summary>
        /// The active node of treeConfig, or null when none is active.
        /// </summary>
        private UltraTreeNode ActiveTreeNode => treeConfig.ActiveNode == null
            ? null
            : treeConfig.ActiveNode;

        /// <summary>
        /// The getter turns the active grid row back into its config field through the hidden id
        /// cell. The setter activates and selects the matching row, and does nothing for null or
        /// when no row matches.
        /// </summary>
        private SearchConfigFieldVO ActiveGridField
        {
            get => grdConfig.ActiveRow == null ? null : getFieldFromRow(grdConfig.ActiveRow);
            set
            {
                if (value == null)
                {
                    return;
                }
                UltraGridRow r = GetRowFromField(value);
                if (r != null)
                {
                    r.Activate();
                    r.Selected = true;
                }
            }
        }

        /// <summary>
        /// Lets updateTree keep the scroll position: the scrolled-to node's item is read before the
        /// tree is cleared and looked up by Id after it is rebuilt.
        /// </summary>
        private ISearchConfigItemVO TopItem
        {
            get
            {
                return treeConfig.TopNode != null && treeConfig.TopNode.Tag is ISearchConfigItemVO
                    ? (ISearchConfigItemVO) treeConfig.TopNode.Tag
                    : null;
            }
            // Searches top-level nodes and then their direct children by Id. A match among the
            // children ends only that inner loop.
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (UltraTreeNode n in treeConfig.Nodes)
                {
                    if (n.Tag != null)
                    {
                        // The cast assumes every non-null Tag implements ISearchConfigItemVO.
                        // updateTree only tags nodes with groups and fields.
                        Guid guid = ((ISearchConfigItemVO) n.Tag).Id;
                        if (guid.Equals(value.Id))
                        {
                            treeConfig.TopNode = n;
                            return;
                        }
                    }
                    if (!n.HasNodes)
                    {
                        continue;
                    }
                    foreach (UltraTreeNode n1 in n.Nodes)
                    {
                        if (n1.Tag == null)
                        {
                            continue;
                        }
                        Guid guid = ((ISearchConfigItemVO) n1.Tag).Id;
                        if (!guid.Equals(value.Id))
                        {
                            continue;
                        }
                        treeConfig.TopNode = n1;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the pivot config first, so the current config is already in _dirtyConfigs before
        /// validation. Configs are validated and saved one at a time. If a later config has no
        /// visible field, the method returns with the form still open, and the configs before it
        /// have already been saved.
        /// </summary>
        private void fdoOk(bool alsoRunSearch)
        {
            CopyPivotConfigIfRequired();
            foreach (SearchConfigVO c in _dirtyConfigs)
            {
                if (!c.Fields.Any(scf => !scf.Hidden))
                {
                    AppMessageBox.Show(SharedStringsHelper.Text("AtLeastOneColumn", "You have to select at least one column"), SharedStringsHelper.Text("msgDelConfirmCaption", "Warning"), MessageBoxButtons.OK);
                    return;
                }
                // Reuses the data owner's user link if one exists. Otherwise it creates one, so
                // every saved config is linked to that user.
                SearchConfigUserVO u = c.Users.FirstOrDefault(u => u.User.Equals(AppSession.Instance.DataOwnerUser.Values));
                if (u == null)
                {
                    u = new SearchConfigUserVO
                    {
                        Config = c,
                        User = AppSession.Instance.DataOwnerUser.Values
                    };
                    c.Users.Add(u);
                }
                new SearchConfigUserBO(u).Save(AppSession.Instance.CurrentUser.Values, true);

                // Adds new configs to the session's list so that later searches in the session can
                // find them.
                if (!AppSession.Instance.SearchConfigs.Contains(c))
                {
                    AppSession.Instance.SearchConfigs.Add(c);
                }
            }
            // A plain save reports Cancel and only Save & Run Search reports OK, so callers tell
            // the two apart by DialogResult as well as by _runSearch.
            if (alsoRunSearch)
            {
                DialogResult = DialogResult.OK;
                _runSearch = true;
            }
            else
            {
                DialogResult = DialogResult.Cancel;
                _runSearch = false;
            }
            Close();
            // The notification comes after Close and carries CurrentConfig and _runSearch, so a
            // non-modal caller learns the outcome.
            if (dlgToken != null)
            {
                GuiRequestor.Instance.NotifyDialogCompleted(DialogResult, dlgToken, CurrentConfig, _runSearch);
            }
        }

        /// <summary>
        /// Edits were applied directly to the config objects, so cancelling asks the session to
        /// reset its search configs instead of undoing each change.
        /// </summary>
        private void fdoCancel()
        {
            AppSession.Instance.ResetSearchConfigs();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Hides the Profiles tab. InitializeForm calls it for INSTITUTION_SALE_TOP5_BY_DST, whose
        /// profile tree ShowConfig also leaves unrefreshed.
        /// </summary>
        private void disableProfilesTab()
        {
            tabsMain.Tabs["tabProfiles"].Visible = false;
        }

        /// <summary>
        /// First asks for a name in the config dialog; null means the user cancelled. The new
        /// config is then filled from the sort-capable grid by SfGridConfig.
        /// </summary>
        private SearchConfigVO PopulateFromGrid(SfMultiSortGrid grid)
        {
            SearchConfigVO cfg = ShowConfigData();
            if (cfg == null)
            {
                return null;
            }
            _dirtyConfigs.Add(cfg);
            SfGridConfig.PopulateConfig(grid, cfg);
            return cfg;
        }

        /// <summary>
        /// Creates a named config and then copies the state of each band-0 column onto the field
        /// whose Key matches the column key. Columns with no matching field are skipped. It returns
        /// null when the name dialog is cancelled.
        /// </summary>
        private SearchConfigVO PopulateFromGrid(UltraGrid grid)
        {
            SearchConfigVO cfg = ShowConfigData();
            if (cfg == null)
            {
                return null;
            }
            _dirtyConfigs.Add(cfg);
            if (grid != null && grid.DisplayLayout.Bands.Count > 0)
            {
                foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
                {
                    SearchConfigFieldVO fld = cfg.Fields.FirstOrDefault(p => p.Key == column.Key);
                    if (fld == null)
                    {
                        continue;
                    }
                    // Group-by columns count as visible even when the grid hides them. For
                    // example, a hidden column used for grouping gets Hidden = false.
                    fld.Hidden = column.Hidden && !column.IsGroupByColumn;
                    // The position comes from the column's index in the band's column collection.
                    fld.ColumnPositionIndex = column.Index;
                    // Filters are rebuilt from the grid, so filters the field held before are dropped.
                    fld.Filter = new List<GridColumnFilter>();
                    // Only columns with a filter entry are looked at. A filter with no conditions
                    // adds nothing, so that field ends up with an empty filter list.
                    if (grid.DisplayLayout.Bands[0].ColumnFilters.Exists(column.Key))
                    {
                        ColumnFilter cf = grid.DisplayLayout.Bands[0].ColumnFilters[column.Key];
                        GridColumnFilter gcf = new GridColumnFilter(cf.Column.Key, cf.LogicalOperator.ToString(),
                            cf.Key);
                        if (cf.FilterConditions.Count > 0)
                        {
                            gcf.Conditions = new List<ColumnFilterCondition>();
                            foreach (FilterCondition c in cf.FilterConditions)
                            {
                                // Stores the compare value together with its runtime type name and
                                // the operator name as strings. A null compare value gives a null
                                // type name.
                                gcf.Conditions.Add(new ColumnFilterCondition(c.Column.Key, c.CompareValue,
                                    c.CompareValue?.GetType().ToString(), c.ComparisionOperator.ToString()));
                            }
                            fld.Filter.Add(gcf);
                        }
                    }
                    fld.FixedHeader = column.Header.Fixed;
                    if (column.IsGroupByColumn)
                    {
                        // The index is the column's position in SortedColumns. For example, if
                        // that collection holds Region and then City, City gets 1. A key that is
                        // not found gives -1, which updateFieldRow shows as an empty cell.
                        fld.GroupByIndex =
                            grid.DisplayLayout.Bands[0].SortedColumns.IndexOf(column.Key);
                    }
                    else
                    {
                        // Fields that are not grouped have their GroupByIndex cleared.
                        fld.GroupByIndex = null;
                    }
                }
            }            
            return cfg;
        }

        /// <summary>
        /// Refreshes every view from the current config. With no current config it takes the one
        /// with the highest Priority and assigns it through the property, which runs this method
        /// again.
        /// </summary>
        private void ShowConfig()
        {
            if (CurrentConfig == null)
            {
                CurrentConfig = _confList.OrderByDescending(c => c.Priority).FirstOrDefault();
                return;
            }
            updateCombo();
            updateTree();
            tvwProfiles.OwnerType = _ownerType;
            // These config keys show the institution profile tab. In that case tvwProfiles is
            // switched to person profiles and tvwProfiles2 shows institution profiles.
            bool showHistInst = _cfgKey == SearchConfigVO.ConfigKey.VISIT_REPORT_ADVANCED_SEARCH || _cfgKey == SearchConfigVO.ConfigKey.SALELIST || _cfgKey == SearchConfigVO.ConfigKey.SALELISTEX ||
                                (_cfgKey == SearchConfigVO.ConfigKey.STOCK_LIST && AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().ShowPersonDetail);
            tabsMain.Tabs["tabProfiles2"].Visible = showHistInst;
            if (showHistInst)
            {
                tvwProfiles.OwnerType = new PersonVO();
                tvwProfiles2.OwnerType = new InstitutionVO();
                tvwProfiles2.RefreshData();
            }
            // The top-5 config skips refreshing tvwProfiles, whose tab InitializeForm hides.
            if (_cfgKey != SearchConfigVO.ConfigKey.INSTITUTION_SALE_TOP5_BY_DST)
            {
                tvwProfiles.RefreshData();
            }
            // The historical-profiles tab appears only for STOCK_LIST when the sales-data setting
            // allows historical profiles; in all other cases it is hidden.
            if (_cfgKey == SearchConfigVO.ConfigKey.STOCK_LIST && AppSession.Instance.GetModuleSetting<SalesDataModuleSetting>().ShowHistoricalProfiles)
            {
                tabsMain.Tabs["tabProfilesHistInst"].Visible = true;
                tvwProfilesHistInst.RefreshData();
            }
            else
            {
                tabsMain.Tabs["tabProfilesHistInst"].Visible = false;
            }
            UpdateGrid();
            // Read-only or shared configs disable the whole editing body and the Save, Details and
            // Delete tools. New and Clone stay enabled, so the user can still make an editable
            // copy.
            bool enableEdit = !CurrentConfig.IsReadOnly && !CurrentConfig.IsShared;
            panBody.Enabled = enableEdit;
            var tt = tbmMain.Toolbars["tbMain"].Tools;
            tt["tbMain_SaveClose"].SharedProps.Enabled = enableEdit;
            tt["tbMain_Details"].SharedProps.Enabled = enableEdit;
            tt["tbMain_Delete"].SharedProps.Enabled = enableEdit;
        }

        /// <summary>
        /// Keeps the combo in step with _confList. Items use the config Guid as DataValue and the
        /// config as Tag; cboConfig_ValueChanged relies on DataValue being that Guid. An empty
        /// combo is filled once. Later calls remove stale items, update the current config's
        /// caption, or add the current config when it is missing.
        /// </summary>
        private void updateCombo()
        {
            if (cboConfig.Items.Count == 0)
            {
                cboConfig.ResetItems();
                foreach (SearchConfigVO c in _confList)
                {
                    ValueListItem itm = cboConfig.Items.Add(c.Id, c.Caption);
                    itm.Tag = c;
                    Guid guid = c.Id;
                    if (guid.Equals(_currConfig.Id))
                    {
                        // Setting SelectedIndex fires cboConfig_ValueChanged. That handler returns
                        // at once because the selected Id equals _currConfig.Id, so there is no
                        // re-entry.
                        cboConfig.SelectedIndex = cboConfig.Items.IndexOf(itm);
                    }
                }
                return;
            }
            // Works on a copy of the items so that removing items does not break the enumeration.
            foreach (ValueListItem itm2 in cboConfig.Items.Cast<ValueListItem>().ToList())
            {
                if (!_confList.Any(c => c.Id == (Guid) itm2.DataValue))
                {
                    cboConfig.Items.Remove(itm2);
                }
            }
            foreach (ValueListItem itm in cboConfig.Items)
            {
                // The current config is found by Equals against each item's Tag, not by Guid.
                if (!_currConfig.Equals(itm.Tag))
                {
                    continue;
                }
                itm.DisplayText = _currConfig.Caption;
                cboConfig.SelectedIndex = cboConfig.Items.IndexOf(itm);
                return;
            }
            ValueListItem newItm = cboConfig.Items.Add(_currConfig.Id, _currConfig.Caption);
            newItm.Tag = _currConfig;
            cboConfig.SelectedIndex = cboConfig.Items.IndexOf(newItm);
        }

        /// <summary>
        /// The tree lists fields that are hidden and can be added, under their groups. Groups
        /// flagged IsDynFldGroup and groups without hidden fields get no node.
        /// </summary>
        private void updateTree()
        {
            // Read before the tree is cleared, because clearing the tree loses the top node.
            ISearchConfigItemVO topItem = TopItem;
            treeConfig.Nodes.Clear();
            SearchConfigBO sc = new SearchConfigBO(_currConfig);
            // Sorting first makes node order follow the configured sort order of groups and
            // fields.
            sc.sortGroupsBySortOrder();
            sc.sortFieldsBySortOrder();
            foreach (SearchConfigGroupVO scg in _currConfig.Groups)
            {
                if (scg.IsDynFldGroup)
                {
                    continue;
                }
                if (new SearchConfigGroupBO(scg).HasHiddenFields)
                {
                    UltraTreeNode groupNode = treeConfig.Nodes.Add(scg.Id.ToString(), scg.Caption);
                    groupNode.Tag = scg;
                    groupNode.LeftImages.Add(scg.IsDynFldGroup ? 2 : 0);
                    UpdateGroupInTreee(groupNode);
                    treeConfig.ExpandAll();
                }
            }
            TopItem = topItem;
        }

        /// <summary>
        /// Rebuilds a group node's children, one per hidden field with image 1. Each child's Tag
        /// holds the field, which treeNodeIsField checks.
        /// </summary>
        private static void UpdateGroupInTreee(UltraTreeNode pGroupNode)
        {
            SearchConfigGroupVO cfgGrp = (SearchConfigGroupVO) pGroupNode.Tag;
            pGroupNode.Nodes.Clear();
            foreach (SearchConfigFieldVO cfgFld in new SearchConfigGroupBO(cfgGrp).getHiddenFields())
            {
                UltraTreeNode n = pGroupNode.Nodes.Add(cfgFld.Id.ToString(), cfgFld.Caption);
                n.Tag = cfgFld;
                n.LeftImages.Add(1);
            }
        }

        /// <summary>
        /// Rebuilds the grid rows from the visible fields in column-position order. With
        /// pKeepActiveRow the same field is active again afterwards, so repeated move clicks keep
        /// moving the same field.
        /// </summary>
        private void UpdateGrid(bool pKeepActiveRow = false)
        {
            SearchConfigFieldVO activeField = null;
            if (pKeepActiveRow && ActiveGridField != null)
            {
                activeField = ActiveGridField;
            }
            // After Clear the table is empty, so each updateFieldRow call below adds a new row.
            _fieldsDS.Clear();
            SearchConfigBO search = new SearchConfigBO(_currConfig);
            search.sortFieldsByColumnPositionIndex();
            foreach (SearchConfigFieldVO fldCfg in search.getVisibleFields())
            {
                updateFieldRow(fldCfg);
            }
            if (pKeepActiveRow)
            {
                ActiveGridField = activeField;
            }
        }

        /// <summary>
        /// Builds the table schema and the grid layout once. The primary key on cFieldId lets
        /// updateFieldRow find existing rows. The grid is read-only, so edits go through the side
        /// editors, which write cells directly. Any exception is shown instead of thrown.
        /// </summary>
        private void initializeFields()
        {
            try
            {
                _fieldsDS = new DataSet("Config");
                DataTable t = _fieldsDS.Tables.Add("Fields");
                t.Columns.Add("cFieldId", typeof (Guid));
                t.Columns.Add("cFieldColumnPositionIndex", typeof (int));
                t.Columns.Add("cFieldName", typeof (string));
                t.Columns.Add("cGroupName", typeof (string));
                t.Columns.Add("cGroupBySorder", typeof(string));
                t.Columns.Add("cFilterConditions", typeof(string));
                t.Columns.Add("cFixedHeader", typeof(bool));
                t.PrimaryKey = new[] {t.Columns["cFieldId"]};
                // Binding comes before the band settings because Bands[0] and its columns exist
                // only after the DataSource is set.
                grdConfig.DataSource = _fieldsDS;
                grdConfig.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
                grdConfig.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
                grdConfig.DisplayLayout.AutoFitColumns = true;
                grdConfig.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.None;
                grdConfig.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;
                grdConfig.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
                UltraGridBand b = grdConfig.DisplayLayout.Bands[0];
                b.Override.RowAppearance.BackColor = grdConfig.DisplayLayout.Appearance.BackColor;
                b.Columns["cFieldId"].Hidden = true;
                b.Columns["cFieldColumnPositionIndex"].Header.Caption = "#";
                b.Columns["cFieldColumnPositionIndex"].Width = 20;
                b.Columns["cFieldName"].Header.Caption =
                    LocalizationHelper.Instance.getResString(this, "grdFields_cFieldName", "cFieldName");
                b.Columns["cGroupName"].Width = 100;
                b.Columns["cGroupName"].Header.Caption =
                    LocalizationHelper.Instance.getResString(this, "grdFields_cGroupName", "cGroupName");
                // Sorts rows by position ascending, so the grid follows the config's column order
                // even when a cell is written directly later.
                b.SortedColumns.Add("cFieldColumnPositionIndex", false);
                b.Columns["cGroupBySorder"].Width = 20;
                b.Columns["cFilterConditions"].Width = 100;
                b.Columns["cGroupBySorder"].Header.Caption =
                    LocalizationHelper.Instance.getResString(this, "grdFields_cGroupBySorder", "cGroupName");
                b.Columns["cFilterConditions"].Header.Caption =
                    LocalizationHelper.Instance.getResString(this, "grdFields_cFilterConditions", "cGroupName");
                b.Columns["cFixedHeader"].Width = 30;
                b.Columns["cFixedHeader"].Header.Caption =
                    LocalizationHelper.Instance.getResString(this, "grdFields_cFixedHeader", "Fixed");
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Inserts or updates the row for a field, looked up by its Id. It writes caption, group
        /// caption, position, fixed-header flag, group-by order and a readable filter summary.
        /// </summary>
        private void updateFieldRow(SearchConfigFieldVO pField)
        {
            DataTable tbl = _fieldsDS.Tables["Fields"];
            DataRow r;
            // The DataTable filter compares against the Guid written as a quoted string.
            DataRow[] rs = tbl.Select("cFieldId = '" + pField.Id.ToString() + "'");
            if (rs.Length == 0)
            {
                r = tbl.NewRow();
                r["cFieldId"] = pField.Id;
                tbl.Rows.Add(r);
            }
            else
            {
                r = rs[0];
            }
            r["cFieldName"] = pField.Caption;
            r["cGroupName"] = pField.Group.Caption;
            r["cFieldColumnPositionIndex"] = pField.ColumnPositionIndex;
            r["cFixedHeader"] = pField.FixedHeader;
            // A null or negative GroupByIndex gives an empty cell. For example, -1 gives "" and 2
            // gives "2".
            r["cGroupBySorder"] = pField.GroupByIndex.HasValue ? (pField.GroupByIndex.Value <0 ? "" : pField.GroupByIndex.Value.ToString()) : "";
            string filter = "";
            if (pField.Filter != null)
            {
                // Joins all conditions of all filters. The first condition is written as "operator
                // value", and each later one is prefixed with its filter's logical operator. For
                // example, two conditions Equals 5 and Equals 7 under Or give "Equals 5 Or Equals
                // 7".
                pField.Filter.ForEach(p => p.Conditions.ForEach(q => {
                    filter += (filter == "") ? q.Operator + " " + q.CompareValue : " " + p.LogicalOperator + " " + q.Operator + " " + q.CompareValue;
                }));                  
            }
            r["cFilterConditions"] = filter;
        }

        /// <summary>
        /// Parses the hidden id cell text back into a Guid and looks the field up in the current
        /// config.
        /// </summary>
        private SearchConfigFieldVO getFieldFromRow(UltraGridRow pRow)
        {
            return new SearchConfigBO(_currConfig).getFieldById((Guid) new GuidConverter().ConvertFromString(pRow.Cells["cFieldId"].Text));
        }

        /// <summary>
        /// A selected group contributes all of its fields, including ones already visible. If a
        /// group and one of its fields are both selected, that field appears twice, which does no
        /// harm because the caller only sets a flag.
        /// </summary>
        private List<SearchConfigFieldVO> getTreeSelectedFields()
        {
            List<SearchConfigFieldVO> r = new List<SearchConfigFieldVO>();
            if (treeConfig.SelectedNodes.Count <= 0)
            {
                return r;
            }
            foreach (UltraTreeNode n in treeConfig.SelectedNodes)
            {
                if (treeNodeIsField(n))
                {
                    r.Add((SearchConfigFieldVO) n.Tag);
                }
                if (treeNodeIsGroup(n))
                {
                    r.AddRange(((SearchConfigGroupVO) n.Tag).Fields);
                }
            }
            return r;
        }

        /// <summary>
        /// Returns the config field for each selected grid row, in selection order.
        /// </summary>
        private List<SearchConfigFieldVO> getGridSelectedFields()
        {
            List<SearchConfigFieldVO> r = new List<SearchConfigFieldVO>();
            if (grdConfig.Selected != null)
            {
                for (int i = 0; i < grdConfig.Selected.Rows.Count; i++)
                {
                    r.Add(getFieldFromRow(grdConfig.Selected.Rows[i]));
                }
            }
            return r;
        }

        private bool treeNodeIsField(UltraTreeNode pNode)
        {
            if (pNode == null)
            {
                return false;
            }
            return pNode.Tag is SearchConfigFieldVO;
        }

        private bool treeNodeIsGroup(UltraTreeNode pNode)
        {
            if (pNode == null)
            {
                return false;
            }
            return pNode.Tag is SearchConfigGroupVO;
        }

        /// <summary>
        /// The shared path for adding and removing fields. It sets the Hidden flag, applies the
        /// profile-column cap, renumbers column positions, rebuilds the tree and the grid, and
        /// marks the config dirty. An empty list changes nothing and marks nothing dirty.
        /// </summary>
        private void changeFieldsVisibility(List<SearchConfigFieldVO> pFields, bool pHidden)
        {
            if (pFields.Count == 0)
            {
                return;
            }
            foreach (SearchConfigFieldVO fld in pFields)
            {
                fld.Hidden = pHidden;
            }
            // The count covers all visible profile fields, but only the fields in this call are
            // hidden again. In practice the cap only triggers when fields are being shown.
            if (getVisibleProfilesInConfigGrid() > maxProfilesColumns)
            {
                foreach (SearchConfigFieldVO fld in pFields)
                {
                    fld.Hidden = true;
                }
                AppMessageBox.Show(this, string.Format("Max profiles columns in grid is {0} !!",maxProfilesColumns));
            }
            // Positions are recomputed before UpdateGrid so that the "#" column and the sort order
            // match the new set of visible fields.
            new SearchConfigBO(_currConfig).updateFieldsColumnPositionIndex();
            updateTree();
            UpdateGrid();
            if (!_dirtyConfigs.Contains(_currConfig))
            {
                _dirtyConfigs.Add(_currConfig);
            }
        }

        /// <summary>
        /// Counts visible fields linked to a DynFldItem, which is the number that
        /// maxProfilesColumns limits.
        /// </summary>
        private int getVisibleProfilesInConfigGrid()
        {
            var sConf = new SearchConfigBO(_currConfig).getVisibleFields();
            return sConf.Count(fld => fld.DynFldItem != null);
        }

        /// <summary>
        /// The target position is the current position plus pDistance; SearchConfigBO does the
        /// actual move. The grid is rebuilt with the moved field kept active.
        /// </summary>
        private void ChangeFieldColumnPositionIndex(SearchConfigFieldVO pField, int pDistance)
        {
            new SearchConfigBO(_currConfig).setFieldColumnPositionIndex(pField, pField.ColumnPositionIndex + pDistance);
            UpdateGrid(true);
            if (!_dirtyConfigs.Contains(_currConfig))
            {
                _dirtyConfigs.Add(_currConfig);
            }
        }

        /// <summary>
        /// Scans every row and resolves its field to find the one equal to pField; null when there
        /// is none.
        /// </summary>
        private UltraGridRow GetRowFromField(SearchConfigFieldVO pField)
        {
            return grdConfig.Rows.Cast<UltraGridRow>().Where(t => getFieldFromRow(t).Equals(pField)).FirstOrDefault();
        }

        /// <summary>
        /// Moves panConfigData into a temporary modal form to edit a config's name, description and
        /// default flag. With pConfig null it creates a new config on OK, and a cancel returns
        /// null. Otherwise it returns the config it was given. Errors are shown, and the current
        /// pConfig is returned.
        /// </summary>
        private SearchConfigVO ShowConfigData(SearchConfigVO pConfig = null)
        {
            try
            {
                Form f = new Form
                {
                    BackColor = panBody.BackColor,
                    BackgroundImage = panBody.BackgroundImage,
                    BackgroundImageLayout = ImageLayout.Stretch,
                    FormBorderStyle = FormBorderStyle.SizableToolWindow,
                    Size = new Size(300, 200)
                };
                if (pConfig == null)
                {
                    f.Text = LocalizationHelper.Instance.getResString(this, "GridConfig_frmCaption", Text) + " - " +
                             _strNew;
                    // A new config starts with the placeholder name, which the OK handler rejects,
                    // so the user must type a name.
                    cfgNameValue.Text = _strNew;
                    cfgDescrValue.Text = "";
                    cfgIsDefault.Checked = false;
                }
                else
                {
                    f.Text = LocalizationHelper.Instance.getResString(this, "GridConfig_frmCaption", Text) + " - ";
                    // In edit mode the editors are filled from _currConfig.
                    cfgNameValue.Text = _currConfig.Caption;
                    cfgDescrValue.Text = _currConfig.Description;
                    // Checked when the current config has the highest Priority in the list. If
                    // several configs tie for the highest, each of them shows as default.
                    cfgIsDefault.Checked = _currConfig.Priority.Equals(_confList.Max(c => c.Priority));
                }
                f.StartPosition = FormStartPosition.CenterParent;
                f.KeyPreview = true;
                panConfigData.BackColor = Color.Transparent;
                panConfigData.Parent = f;
                panConfigData.Dock = DockStyle.Fill;
                panConfigData.Visible = true;
                // The Tag holds the config being edited, null for a new one, so the duplicate-name
                // check can leave that config out.
                panConfigData.Tag = pConfig;
                // ShowDialog blocks until cmdConfDataOk_Click or cmdConfDataCancel_Click sets the
                // host form's result.
                if (f.ShowDialog(this).Equals(DialogResult.OK))
                {
                    if (pConfig == null)
                    {                        
                        // The distributor list is loaded only for users with this role, and only
                        // the Institution case passes it on.
                        List<DistributorVO> distributors = AppSession.Instance.IsUserInRole(SectionType.Activity, ActionType.APPROVE_ACTIVITY_NOT_ASSIGNED_TO_DISTRIBUTOR)
                            ? DistributorSL.Instance.List
                            : null;
                        // Each key builds its new config from a different mix of session lists. An
                        // unknown key throws; the catch below shows the error, and a null config
                        // is returned.
                        switch (_cfgKey)
                        {
                            case SearchConfigVO.ConfigKey.HOUSEHOLD:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForPersonList,
                                        ClientWinCFG.AppCulture.Substring(0, 2));
                                break;
                            case SearchConfigVO.ConfigKey.Institution:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForInstitutionList,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null, null, null,
                                        null, null, distributors);
                                break;
                            case SearchConfigVO.ConfigKey.SALELIST:
                            case SearchConfigVO.ConfigKey.SALELISTEX:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForPersonList.Union(AppSession.Instance.DynFldGroupsForInstitutionList).ToList(),
                                        ClientWinCFG.AppCulture.Substring(0, 2), COFieldSL.Instance.List,
                                        AppSession.Instance.ContractStatesByRight,
                                        AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().DisplayGridOnlyInAmounts ? AppSession.Instance.DataOwnerUser.Values.AllocatedCostCenters : null,
                                        AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().DisplayGridOnlyInAmounts ? AppSession.Instance.DataOwnerUser.Values.HistoricalAllocatedCostCenters : null,
                                        null, null, null, null, null, null, null, null, null, null, AppSession.Instance.GetModuleSettingDto<ContractModuleSettingDto>().ShowCoFieldsInSearchConfigInGroupboxes);
                                break;
                            case SearchConfigVO.ConfigKey.VISIT_REPORT_ADVANCED_SEARCH:
                                var dFldGr = AppSession.Instance.DynFldGroupsForPersonList
                                    .Union(AppSession.Instance.DynFldGroupsForInstitutionList).ToList();
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey, dFldGr,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null, null,
                                        null, AppSession.Instance.ActivityStatesByRight, null, null, null,
                                        AppSession.Instance.SearchConfigBannedFields);
                                break;
                            case SearchConfigVO.ConfigKey.ACTIVITY_DETAILS:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForInstitutionList,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null,
                                        null, AppSession.Instance.TransferOrderStatesByRight,
                                        null, AppSession.Instance.GetModuleSetting<TransferOrdersModuleSetting>(),
                                        null, null, null, UserProfileRightBO.ListProfilesForUser(
                                            AppSession.Instance.DataOwnerUser,
                                            AppSession.Instance.DataOwnerUser.Values,
                                            UserProfileGroupTypeVO.GroupTypeEnum.TRANSFER_ORDERS));
                                break;
                            case SearchConfigVO.ConfigKey.STOCK_LIST:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForInstitutionList,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null,
                                        null, null, null, null, null,
                                        AppSession.Instance.G2NTypesForSearchConfig, null, UserProfileRightBO.ListProfilesForUser(
                                            AppSession.Instance.DataOwnerUser,
                                            AppSession.Instance.DataOwnerUser.Values,
                                            UserProfileGroupTypeVO.GroupTypeEnum.TRANSFER_ORDERS));
                                break;
                            case SearchConfigVO.ConfigKey.G2N_DISCOUNT_FILTER:
                                var dFld = AppSession.Instance.DynFldGroupsForPersonList
                                    .Union(AppSession.Instance.DynFldGroupsForInstitutionList).ToList();
                                pConfig =
                                   SearchConfigBO.CreateNewConfig(_cfgKey, dFld,
                                       ClientWinCFG.AppCulture.Substring(0, 2), null, null, null,
                                       null, null, AppSession.Instance.ActivityStatesByRight, null, null, null,
                                       AppSession.Instance.SearchConfigBannedFields);
                                break;
                            case SearchConfigVO.ConfigKey.DRAMEREX_BASE:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForInstitutionList,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null,
                                        null, null, null, null, null, null, null, null,
                                        DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List, null, UserProfileRightBO.ListProfilesForUser(AppSession.Instance.DataOwnerUser, AppSession.Instance.DataOwnerUser.Values,
                                        UserProfileGroupTypeVO.GroupTypeEnum.G2NDiscount));
                                break;
                            case SearchConfigVO.ConfigKey.ACTIVITY_LIST_INSTITUTION:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey,
                                        AppSession.Instance.DynFldGroupsForInstitutionList,
                                        ClientWinCFG.AppCulture.Substring(0, 2));
                                break;
                            case SearchConfigVO.ConfigKey.INSTITUTION_SALE_TOP5_BY_DST:
                                pConfig =
                                    SearchConfigBO.CreateNewConfig(_cfgKey, null,
                                        ClientWinCFG.AppCulture.Substring(0, 2), null, null, null,
                                        null, null, null, null, null, null, null, UserProfileRightBO.ListProfilesForUser(
                                            AppSession.Instance.DataOwnerUser,
                                            AppSession.Instance.DataOwnerUser.Values,
                                            UserProfileGroupTypeVO.GroupTypeEnum.TRANSFER_ORDERS));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("_cfgKey", _cfgKey, "Unknown config type");
                        }
                        pConfig.ConfigValidFrom = new DateTime(1970, 1, 1);
                        pConfig.ConfigValidTo = new DateTime(2099, 1, 1);
                        // The new config joins the list and gets a link to the data owner user,
                        // which fdoOk then finds instead of creating another.
                        _confList.Add(pConfig);
                        pConfig.Users.Add(new SearchConfigUserVO
                        {
                            Config = pConfig,
                            User = AppSession.Instance.DataOwnerUser.Values
                        });
                    }
                    pConfig.Caption = cfgNameValue.Text;
                    pConfig.Description = cfgDescrValue.Text;
                    // Makes the config the single default. For example, with priorities 1, 3, 3
                    // and this config at 3, the tie raises it to 4. If it alone has 3, nothing
                    // changes. Unchecking never lowers a priority.
                    if (cfgIsDefault.Checked)
                    {
                        int max = _confList.Max(c => c.Priority);
                        if (pConfig.Priority != max || _confList.Count(c => c.Priority == max) > 1)
                        {
                            pConfig.Priority = max + 1;
                        }
                    }
                    if (!_dirtyConfigs.Contains(pConfig))
                    {
                        _dirtyConfigs.Add(pConfig);
                    }
                    // Setting CurrentConfig refreshes all views. The combo is then cleared and
                    // refilled so that new or renamed captions appear.
                    CurrentConfig = pConfig;
                    cboConfig.ResetItems();
                    updateCombo();
                }
                // The panel is detached before the temporary form is disposed, because disposing a
                // form disposes its child controls and the panel is needed for the next dialog.
                panConfigData.Visible = false;
                panConfigData.Dock = DockStyle.None;
                panConfigData.Parent = null;
                f.Dispose();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            return pConfig;
        }

        /// <summary>
        /// Refuses to remove the last config or a shared config, and asks for confirmation.
        /// Deleting happens at once through SearchConfigBO, not in fdoOk, so Cancel does not bring
        /// a deleted config back.
        /// </summary>
        private void removeConfig()
        {
            if (_confList.Count <= 1)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgCantRemoveLastCfg", "There has to be at least one config left in the set!"), SharedStringsHelper.Text("titCantRemoveLastCfg", "Can't remove"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (_currConfig.IsShared)
            {
                AppMessageBox.Show(SharedStringsHelper.Text("msgCanDeleteOnlyPrivateConfigs", "You can't delete public config shared with other users"), SharedStringsHelper.Text("titCantRemoveLastCfg", "Can't remove"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (AppMessageBox.Show(SharedStringsHelper.Text("msgDeleteCfgConfirm", "Do you really want to delete this config?"), SharedStringsHelper.Text("titDeleteCfgConfirm", "Delete confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }
            _confList.Remove(_currConfig);
            _dirtyConfigs.Remove(_currConfig);
            AppSession.Instance.SearchConfigs.Remove(_currConfig);
            new SearchConfigBO(_currConfig).Delete(AppSession.Instance.DataOwnerUser.Values);
            // updateCombo drops the deleted config's item before the first remaining config
            // becomes current.
            updateCombo();
            CurrentConfig = _confList[0];
        }

        /// <summary>
        /// Turns the profile items selected in the active profile tab into config fields: "DF_"
        /// plus the item Id for the two profile tabs, and "HIST_" plus the item Id for the
        /// historical tab. Items with no matching field are dropped, and the rest are shown through
        /// changeFieldsVisibility.
        /// </summary>
        private void addProfileValue()
        {
            List<SearchConfigFieldVO> flds = new List<SearchConfigFieldVO>();
            SearchConfigBO configBO = new SearchConfigBO(_currConfig);

            if (tabsMain.SelectedTab.Key == "tabProfiles")
            {
                flds.AddRange((from item in tvwProfiles.SelectedItems
                               select configBO.getFieldByKey("DF_" + item.Id.ToString())).Where(fld => fld != null));
            }

            if (tabsMain.SelectedTab.Key == "tabProfiles2")
            {
                flds.AddRange((from item in tvwProfiles2.SelectedItems
                               select configBO.getFieldByKey("DF_" + item.Id.ToString())).Where(fld => fld != null));
            }

            if (tabsMain.SelectedTab.Key == "tabProfilesHistInst")
            {
                flds.AddRange((from item in tvwProfilesHistInst.SelectedItems
                               select configBO.getFieldByKey("HIST_" + item.Id.ToString())).Where(fld => fld != null));
            }

            changeFieldsVisibility(flds, false);
        }

        #endregion

        #region Events

        #region Wnd Events

        /// <summary>
        /// Runs the toolbar action for the clicked tool's key. The keys come from
        /// InitializeDataToolbarsManager.
        /// </summary>
        private void tbmMain_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            SearchConfigVO cfg = null;
            switch (e.Tool.Key)
            {
                case "tbMain_SaveClose":
                    fdoOk(false);
                    break;
                // If the name dialog is cancelled, ShowConfigData returns null and nothing
                // changes.
                case "tbMain_New":
                    cfg = ShowConfigData();
                    if (cfg == null)
                    {
                        return;
                    }
                    _dirtyConfigs.Add(cfg);
                    updateTree();
                    UpdateGrid();
                    break;
                case "tbMain_Details":
                    // Opens the dialog for the current config. The returned value is the same
                    // config, with its edits applied when confirmed.
                    _currConfig = ShowConfigData(_currConfig);
                    break;
                case "tbMain_Delete":
                    removeConfig();
                    break;
                case "tbData_Clone":
                    CloneCurrentConfig();
                    break;
                default:
                    AppMessageBox.Show(e.Tool.Key + " - not implemented yet...");
                    break;
            }
        }

        /// <summary>
        /// Clones the current config under a new Id and adds it to the lists before the dialog
        /// opens, so the default-priority logic sees it. The name field is filled with the source's
        /// caption, which the duplicate check matches against the source, so the user must rename
        /// the clone. If the dialog is cancelled, CurrentConfig is not the clone, and it is removed
        /// again.
        /// </summary>
        private void CloneCurrentConfig()
        {
            var newConfig = (SearchConfigVO) CurrentConfig.Clone();
            newConfig.Id = Guid.NewGuid();

            _confList.Add(newConfig);
            _dirtyConfigs.Add(newConfig);
            ShowConfigData(newConfig);
            if (!ReferenceEquals(CurrentConfig, newConfig))
            {
                _confList.Remove(newConfig);
                _dirtyConfigs.Remove(newConfig);
            }
        }

        private void cmdOk_Click(object sender, EventArgs e) => fdoOk(false);

        private void cmdCancel_Click(object sender, EventArgs e) => fdoCancel();

        /// <summary>
        /// On the Fields tab the tree selection is shown. On the profile tabs the selected profile
        /// items are shown. The config is marked dirty even when nothing was selected.
        /// </summary>
        private void cmdAddField_Click(object sender, EventArgs e)
        {
            if (tabsMain.SelectedTab.Key.Equals("tabStandard"))
            {
                changeFieldsVisibility(getTreeSelectedFields(), false);
            }
            else
            {
                addProfileValue();
            }
            if (!_dirtyConfigs.Contains(_currConfig))
            {
                _dirtyConfigs.Add(_currConfig);
            }
        }

        /// <summary>
        /// Hides the fields of all selected grid rows.
        /// </summary>
        private void cmdRemoveField_Click(object sender, EventArgs e) => changeFieldsVisibility(getGridSelectedFields(), true);

        /// <summary>
        /// Moves the active field one position earlier.
        /// </summary>
        private void cmdMoveFieldUp_Click(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ChangeFieldColumnPositionIndex(ActiveGridField, -1);
            }
        }

        /// <summary>
        /// The distance is minus the current position, so the target is 0. For example, position 4
        /// gives a distance of -4.
        /// </summary>
        private void cmdMoveFieldTop_Click(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ChangeFieldColumnPositionIndex(ActiveGridField,
                    -1 * ActiveGridField.ColumnPositionIndex);
            }
        }

        /// <summary>
        /// The distance is the last position minus the current one. For example, last 9 and current
        /// 3 give +6, so the target is 9.
        /// </summary>
        private void cmdMoveFieldBottom_Click(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ChangeFieldColumnPositionIndex(ActiveGridField,
                    new SearchConfigBO(_currConfig).LastColumnPositionIndex -
                    ActiveGridField.ColumnPositionIndex);
            }
        }

        /// <summary>
        /// Moves the active field one position later.
        /// </summary>
        private void cmdMoveFieldDown_Click(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ChangeFieldColumnPositionIndex(ActiveGridField, 1);
            }
        }

        /// <summary>
        /// Shows the caption and description of the group or field on the active tree node, or
        /// "(n/a)" when no node is active.
        /// </summary>
        private void treeConfig_AfterSelect(object sender, SelectEventArgs e)
        {
            if (ActiveTreeNode == null)
            {
                fldInfoTreeCaption.Text = "(n/a)";
                fldInfoTreeDescr.Text = "";
                return;
            }
            SearchConfigGroupVO g = ActiveTreeNode.Tag as SearchConfigGroupVO;
            if (g != null)
            {
                fldInfoTreeCaption.Text = g.Caption;
                fldInfoTreeDescr.Text = g.Description;
                return;
            }
            SearchConfigFieldVO f = ActiveTreeNode.Tag as SearchConfigFieldVO;
            if (f != null)
            {
                fldInfoTreeCaption.Text = f.Caption;
                fldInfoTreeDescr.Text = f.Description;
            }
        }

        /// <summary>
        /// Shows the active field's info and copies its condition, group-by order and fixed flag
        /// into the side editors. Setting those editors fires their change handlers. A parsed
        /// group-by number or a changed checkbox is then written back to the same field and marks
        /// the config dirty.
        /// </summary>
        private void grdConfig_AfterRowActivate(object sender, EventArgs e)
        {
            if (ActiveGridField == null)
            {
                fldInfoGridCaption.Text = "(n/a)";
                fldInfoGridDescr.Text = "";
                return;
            }
            fldInfoGridCaption.Text = ActiveGridField.Caption;
            fldInfoGridDescr.Text = ActiveGridField.Description;
            {
                lblConditionValue.Text = grdConfig.ActiveRow.Cells["cFilterConditions"].Text;
                // An empty group-by cell does not parse, so the editor is cleared.
                if (int.TryParse(grdConfig.ActiveRow.Cells["cGroupBySorder"].Text, out int sorder))
                    numGroupByOrder.Value = sorder;
                else numGroupByOrder.Value = null;
                // The cell always holds a bool, because updateFieldRow writes FixedHeader into it
                // for every row.
                chbFixedHeader.Checked = (bool)grdConfig.ActiveRow.Cells["cFixedHeader"].Value;
            }
        }

        /// <summary>
        /// Only a double-click on a field node shows that field. A double-click on a group node or
        /// on empty space is ignored.
        /// </summary>
        private void treeConfig_DoubleClick(object sender, EventArgs e)
        {
            UltraTreeNode n = treeConfig.GetNodeFromPoint(treeConfig.PointToClient(Cursor.Position));
            if (n == null || !treeNodeIsField(n))
            {
                return;
            }
            List<SearchConfigFieldVO> l = new List<SearchConfigFieldVO>{(SearchConfigFieldVO) n.Tag};
            changeFieldsVisibility(l, false);
        }

        /// <summary>
        /// Acts only when the double-click lands inside a row element, so double-clicking a header
        /// or empty space does not hide the active field.
        /// </summary>
        private void grdConfig_DoubleClick(object sender, EventArgs e)
        {
            UIElement el = ((UltraGrid) sender).DisplayLayout.UIElement.ElementFromPoint(((UltraGrid) sender).PointToClient(Cursor.Position));
            if (el == null)
            {
                return;
            }
            if (el.GetAncestor(typeof (RowUIElement)) == null)
            {
                return;
            }
            if (ActiveGridField != null)
            {
                List<SearchConfigFieldVO> l = new List<SearchConfigFieldVO> {ActiveGridField};
                changeFieldsVisibility(l, true);
            }
        }

        /// <summary>
        /// Returns early when the selection already matches the current config, which happens
        /// during programmatic selection in updateCombo. Otherwise it copies the pivot config onto
        /// the outgoing config before switching.
        /// </summary>
        private void cboConfig_ValueChanged(object sender, EventArgs e)
        {
            if (cboConfig.SelectedItem == null)
            {
                return;
            }
            if (((Guid) cboConfig.SelectedItem.DataValue).Equals(_currConfig.Id))
            {
                return;
            }
            CopyPivotConfigIfRequired();
            CurrentConfig = _confList.Find(c => c.Id == (Guid) cboConfig.SelectedItem.DataValue);
        }

        /// <summary>
        /// Does nothing unless the pivot checkbox is visible and checked. It is hidden when no
        /// pivot customization was passed. After copying, it unchecks the box, so one check applies
        /// to one config only.
        /// </summary>
        private void CopyPivotConfigIfRequired()
        {
            if (!chbIncludePivotConfig.Visible || !chbIncludePivotConfig.Checked)
                return;

            _currConfig.PivotTableConfiguration = _customizationArgs.PivotTableCustomization;

            if (!_dirtyConfigs.Contains(_currConfig))
            {
                _dirtyConfigs.Add(_currConfig);
            }
            chbIncludePivotConfig.Checked = false;
        }

        /// <summary>
        /// Rejects an empty or placeholder name and any exact, case-sensitive caption match with
        /// another config. The config being edited, found in the panel Tag by Id, is left out of
        /// the match.
        /// </summary>
        private void cmdConfDataOk_Click(object sender, EventArgs e)
        {
            if (cfgNameValue.Text.Equals("") || cfgNameValue.Text.Equals(_strNew))
            {
                AppMessageBox.Show("Please enter the config name first!");
                return;
            }
            SearchConfigVO cfg = panConfigData.Tag as SearchConfigVO;
            if (_confList.Any(c => (cfg == null || cfg.Id != c.Id) && c.Caption == cfgNameValue.Text))
            {
                AppMessageBox.Show(string.Format(SharedStringsHelper.Text("msgDuplicitConfigNames", "There are several configs with names {0}. Config names has to be unique, please rename them."), cfgNameValue.Text), SharedStringsHelper.Text("msgDelConfirmCaption", "Warning"), MessageBoxButtons.OK);
                return;
            }
            // The sender sits inside the temporary dialog, so FindForm returns that dialog and not
            // this form.
            Form f = ((Control) sender).FindForm();
            f.DialogResult = DialogResult.OK;
            f.Close();
        }

        /// <summary>
        /// Closes the temporary dialog with Cancel, so ShowConfigData applies no changes.
        /// </summary>
        private void cmdConfDataCancel_Click(object sender, EventArgs e)
        {
            Form f = ((Control) sender).FindForm();
            f.DialogResult = DialogResult.Cancel;
            f.Close();
        }

        #endregion

        #region Trees

        /// <summary>
        /// A double-click on a profile tree with an item selected adds the selected profiles of the
        /// current tab.
        /// </summary>
        private void tvwProfiles_ActionRequest(object sender, TreeViewCTRL.ActionRequestEventArgs e)
        {
            TreeViewCTRL t = sender as TreeViewCTRL;
            if (t == null)
            {
                return;
            }
            if ((e.Action == TreeViewCTRL.RequestedActions.DoubleClick) && t.SelectedItem != null)
            {
                addProfileValue();
            }
        }

        /// <summary>
        /// Shows info for the selected item if there is one, otherwise for the selected group,
        /// otherwise "(n/a)". An empty Text falls back to DisplayName.
        /// </summary>
        private void tvwProfiles_AfterSelect(object sender, TreeViewCTRL.AfterSelectEventArgs e)
        {
            TreeViewCTRL t = sender as TreeViewCTRL;
            if (t == null)
            {
                return;
            }
            if (t.SelectedGroup == null)
            {
                fldInfoTreeCaption.Text = "(n/a)";
                fldInfoTreeDescr.Text = "";
                return;
            }
            if (t.SelectedItem != null)
            {
                fldInfoTreeCaption.Text = t.SelectedItem.DisplayName;
                fldInfoTreeDescr.Text = string.IsNullOrEmpty(t.SelectedItem.Text)
                    ? t.SelectedItem.DisplayName
                    : t.SelectedItem.Text;
                return;
            }
            if (t.SelectedGroup != null)
            {
                fldInfoTreeCaption.Text = t.SelectedGroup.DisplayName;
                fldInfoTreeDescr.Text = string.IsNullOrEmpty(t.SelectedGroup.Text) ? t.SelectedGroup.DisplayName : t.SelectedGroup.Text;
            }
        }

        #endregion

        #region Buttons

        /// <summary>
        /// Saves like the Save button but reports OK and sets the run-search flag for the caller.
        /// </summary>
        private void btnSaveAndSearch_Click(object sender, EventArgs e) => fdoOk(true);

        #endregion

        #endregion

        /// <summary>
        /// Must run before the form is shown. initializeFields comes first because the grid-seeding
        /// path and the first ShowConfig both use _fieldsDS. Each parameter is sorted by its
        /// runtime type, and a later parameter of the same type replaces an earlier one.
        /// </summary>
        public override void InitializeForm(params object[] parameters)
        {
            initializeFields();
            SearchConfigVO currentConfig = null;
            UltraGrid grid = null;
            SfMultiSortGrid sfgrid = null;
            foreach (object o in parameters)
            {
                if (o is List<SearchConfigVO>)
                {
                    List<SearchConfigVO> list = o as List<SearchConfigVO>;
                    _confList = list;
                }
                else
                {
                    if (o is IValueObject)
                    {
                        // A SearchConfigVO is recognized only inside the IValueObject branch. It
                        // becomes the starting config, and any other value object becomes the
                        // owner type.
                        if (o is SearchConfigVO)
                        {
                            currentConfig = o as SearchConfigVO;
                        }
                        else
                        {
                            _ownerType = o as IValueObject;
                        }
                    }
                    else
                    {
                        if (o is SearchConfigVO.ConfigKey)
                        {
                            _cfgKey = (SearchConfigVO.ConfigKey) o;
                        }
                        else
                        {
                            if (o is bool)
                            {
                                _runSearch = (bool) o;
                            }
                            else
                            {
                                if (o is UltraGrid)
                                {
                                    grid = (UltraGrid) o;
                                }
                                else
                                {
                                    if (o is SfMultiSortGrid)
                                    {
                                        sfgrid = (SfMultiSortGrid) o;
                                    }
                                    else
                                    {
                                        if (o is GuiRequestor.DialogToken)
                                        {
                                            dlgToken = (GuiRequestor.DialogToken) o;
                                        }
                                        else
                                        {
                                            if (o is GridConfigCustomizationEventArgs)
                                            {
                                                _customizationArgs = (GridConfigCustomizationEventArgs) o;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // With no owner type passed, it is chosen from the config key. An unknown key throws
            // here.
            if (_ownerType == null)
            {
                switch (_cfgKey)
                {
                    case SearchConfigVO.ConfigKey.HOUSEHOLD:
                        _ownerType = new PersonVO();
                        break;
                    case SearchConfigVO.ConfigKey.Institution:
                    case SearchConfigVO.ConfigKey.VISIT_REPORT_ADVANCED_SEARCH:
                    case SearchConfigVO.ConfigKey.ACTIVITY_DETAILS:
                    case SearchConfigVO.ConfigKey.STOCK_LIST:
                    case SearchConfigVO.ConfigKey.G2N_DISCOUNT_FILTER:
                    case SearchConfigVO.ConfigKey.DRAMEREX_BASE:
                    case SearchConfigVO.ConfigKey.ACTIVITY_LIST_INSTITUTION:
                        _ownerType = new InstitutionVO();
                        break;
                    case SearchConfigVO.ConfigKey.SALELIST:
                    case SearchConfigVO.ConfigKey.SALELISTEX:
                    case SearchConfigVO.ConfigKey.INSTITUTION_SALE_TOP5_BY_DST:
                        _ownerType = new ContractVO();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("configKey", (object) _cfgKey, "Unknown config type");
                }
            }
            // A passed grid takes precedence over a passed config. The user is first asked to name
            // a new config seeded from the grid's layout; if that is cancelled, currentConfig
            // becomes null and ShowConfig falls back to the highest-priority config.
            if (grid != null)
            {
                currentConfig = PopulateFromGrid(grid);
            }
            else
            {
                if (sfgrid != null)
                {
                    currentConfig = PopulateFromGrid(sfgrid);
                }
            }
            // This first assignment runs ShowConfig and fills every view.
            CurrentConfig = currentConfig;
            if (_cfgKey == SearchConfigVO.ConfigKey.INSTITUTION_SALE_TOP5_BY_DST)
            {
                disableProfilesTab();
            }
            // Hides the pivot checkbox unless customization args with non-blank pivot text were
            // passed.
            if (_customizationArgs == null || string.IsNullOrWhiteSpace(_customizationArgs.PivotTableCustomization))
                chbIncludePivotConfig.Visible = false;
        }

        #region Menu Events

        #endregion

        /// <summary>
        /// Writes a new group-by order to the active field and its cell. A null value is ignored
        /// here, because clearing goes through btnClearGroupBy_Click. The editor limits values to 0
        /// through 200.
        /// </summary>
        private void numGroupByOrder_ValueChanged(object sender, EventArgs e)
        {
            if (ActiveGridField != null && numGroupByOrder.Value != null && numGroupByOrder.Value is int)
            {
                ActiveGridField.GroupByIndex = (int)numGroupByOrder.Value;
                // The cell is written directly, so the grid shows the change without an UpdateGrid
                // rebuild.
                grdConfig.ActiveRow.Cells["cGroupBySorder"].Value = ActiveGridField.GroupByIndex.ToString();
                if (!_dirtyConfigs.Contains(_currConfig))
                {
                    _dirtyConfigs.Add(_currConfig);
                }
            }
        }

        /// <summary>
        /// Clears the active field's group-by order. Setting the numeric editor to null fires its
        /// ValueChanged handler, which ignores null values.
        /// </summary>
        private void btnClearGroupBy_Click(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ActiveGridField.GroupByIndex = null;
                grdConfig.ActiveRow.Cells["cGroupBySorder"].Value = null;
                numGroupByOrder.Value = null;
                if (!_dirtyConfigs.Contains(_currConfig))
                {
                    _dirtyConfigs.Add(_currConfig);
                }
            }
        }

        /// <summary>
        /// Copies the checkbox state to the active field and its cell, and marks the config dirty.
        /// </summary>
        private void chbFixedHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (ActiveGridField != null)
            {
                ActiveGridField.FixedHeader = chbFixedHeader.Checked;
                grdConfig.ActiveRow.Cells["cFixedHeader"].Value = chbFixedHeader.Checked;
                if (!_dirtyConfigs.Contains(_currConfig))
                {
                    _dirtyConfigs.Add(_currConfig);
                }
            }
        }
    }
}
