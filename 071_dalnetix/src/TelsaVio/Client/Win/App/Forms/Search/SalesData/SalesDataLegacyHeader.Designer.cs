namespace TelsaVio.Client.Win.App.Forms.Search.SalesData
{
    partial class SalesDataLegacyHeader
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesDataLegacyHeader));
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.pnlBasic = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.dataCheck = new welvolor.dalnetix.Client.Win.App.Controls.DataCheckStatusCTRL();
            this.lblBannerSearchSD = new Infragistics.Win.Misc.UltraLabel();
            this.locationSelectCTRL1 = new dalnetix.Client.Win.App.Controls.Logistics.DistrictSelectorCTRL();
            this.txtInstitutionSearch = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmbTargetGroups = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblLineBasic = new Infragistics.Win.Misc.UltraLabel();
            this.lblOrgAnalysis = new Infragistics.Win.Misc.UltraLabel();
            this.lblInstitutionSearch = new Infragistics.Win.Misc.UltraLabel();
            this.timeSelectorCTRL1 = new dalnetix.Client.Win.App.Controls.Logistics.PeriodSelectorCTRL();
            this.cmdBasicReset = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmdRunSearch = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmdSearchTopClients = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmbOrgUnits = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cmbReps = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chboxShowAreasRelation = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chboxShowRepsRelations = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkShowInstitutionWithoutSales = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkNegativeSales = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkMergeReplacedPharmacies = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.schMonthViewMain = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewCTRL();
            this.picBoxBasic = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.pnlExtended = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grpPlans = new Infragistics.Win.Misc.UltraGroupBox();
            this.optPlan = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.lblBannerSearchSD2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.btnReset1 = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.btnSearch1 = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.wholesalerSelectorCTRL = new dalnetix.Client.Win.App.Controls.Logistics.WholesalerSelectorCTRL();
            this.productSelectorCTRL = new dalnetix.Client.Win.App.Controls.Logistics.ProductSelectorCTRL();
            this.searchTypeCTRL1 = new TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.pnlSalesDiscount = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraPictureBox2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.cbShowSalesDiscount = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tabManager = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.toStateCtrl = new TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL();
            this.ultraTabPageControl1.SuspendLayout();
            this.pnlBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTargetGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbReps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOrgUnits)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.pnlExtended.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPlans)).BeginInit();
            this.grpPlans.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optPlan)).BeginInit();
            this.ultraTabPageControl3.SuspendLayout();
            this.pnlSalesDiscount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabManager)).BeginInit();
            this.tabManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.pnlBasic);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1148, 249);
            // 
            // pnlBasic
            // 
            this.pnlBasic.BackColor = System.Drawing.Color.White;
            this.pnlBasic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlBasic.Controls.Add(this.dataCheck);
            this.pnlBasic.Controls.Add(this.lblBannerSearchSD);
            this.pnlBasic.Controls.Add(this.locationSelectCTRL1);
            this.pnlBasic.Controls.Add(this.productSelectorCTRL);
            this.pnlBasic.Controls.Add(this.cmbTargetGroups);
            this.pnlBasic.Controls.Add(this.lblLineBasic);
            this.pnlBasic.Controls.Add(this.timeSelectorCTRL1);
            this.pnlBasic.Controls.Add(this.cmdBasicReset);
            this.pnlBasic.Controls.Add(this.cmdRunSearch);
            this.pnlBasic.Controls.Add(this.cmdSearchTopClients);
            this.pnlBasic.Controls.Add(this.chkShowInstitutionWithoutSales);
            this.pnlBasic.Controls.Add(this.chkNegativeSales);
            this.pnlBasic.Controls.Add(this.chkMergeReplacedPharmacies);
            this.pnlBasic.Controls.Add(this.schMonthViewMain);
            this.pnlBasic.Controls.Add(this.picBoxBasic);
            this.pnlBasic.Controls.Add(this.lblInstitutionSearch);
            this.pnlBasic.Controls.Add(this.txtInstitutionSearch);
            this.pnlBasic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBasic.Location = new System.Drawing.Point(0, 0);
            this.pnlBasic.Name = "pnlBasic";
            this.pnlBasic.Size = new System.Drawing.Size(1148, 249);
            this.pnlBasic.TabIndex = 5;
            // 
            // dataCheck
            // 
            this.dataCheck.BackColor = System.Drawing.Color.Transparent;
            this.dataCheck.IGStyleSetName = "";
            this.dataCheck.Location = new System.Drawing.Point(1028, 149);
            this.dataCheck.Name = "dataCheck";
            this.dataCheck.Size = new System.Drawing.Size(170, 87);
            this.dataCheck.TabIndex = 33;
            this.dataCheck.ViewModel = null;
            // 
            // lblBannerSearchSD
            // 
            appearance1.FontData.SizeInPoints = 14F;
            appearance1.FontData.Name = "Arial";
            this.lblBannerSearchSD.Appearance = appearance1;
            this.lblBannerSearchSD.Location = new System.Drawing.Point(73, 31);
            this.lblBannerSearchSD.Name = "lblBannerSearchSD";
            this.lblBannerSearchSD.Size = new System.Drawing.Size(161, 34);
            this.lblBannerSearchSD.TabIndex = 31;
            this.lblBannerSearchSD.Text = "Sales Data";
            // 
            // locationSelectCTRL1
            // 
            this.locationSelectCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.locationSelectCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.locationSelectCTRL1.Enabled = false;
            this.locationSelectCTRL1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.locationSelectCTRL1.IGStyleSetName = "";
            this.locationSelectCTRL1.Location = new System.Drawing.Point(11, 80);
            this.locationSelectCTRL1.Name = "locationSelectCTRL1";
            this.locationSelectCTRL1.Size = new System.Drawing.Size(207, 174);
            this.locationSelectCTRL1.TabIndex = 18;
            this.locationSelectCTRL1.Tag = false;
            // 
            // cmbTargetGroups
            // 
            this.cmbTargetGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbTargetGroups.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbTargetGroups.Location = new System.Drawing.Point(814, 46);
            this.cmbTargetGroups.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.cmbTargetGroups.Name = "cmbTargetGroups";
            this.cmbTargetGroups.Size = new System.Drawing.Size(150, 22);
            this.cmbTargetGroups.TabIndex = 17;
            this.cmbTargetGroups.SelectionChanged += new System.EventHandler(this.cmbTargetGroups_SelectionChanged);
            // 
            // lblLineBasic
            // 
            this.lblLineBasic.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLineBasic.Location = new System.Drawing.Point(0, 0);
            this.lblLineBasic.Name = "lblLineBasic";
            this.lblLineBasic.Size = new System.Drawing.Size(1148, 1);
            this.lblLineBasic.TabIndex = 12;
            // 
            // lblOrgAnalysis
            // 
            this.lblOrgAnalysis.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOrgAnalysis.Location = new System.Drawing.Point(533, 10);
            this.lblOrgAnalysis.Name = "lblOrgAnalysis";
            this.lblOrgAnalysis.Size = new System.Drawing.Size(1148, 20);
            this.lblOrgAnalysis.TabIndex = 12;
            this.lblOrgAnalysis.Text = "Analysis for BU/Area/Rep";
            // 
            // lblInstitutionSearch
            // 
            this.lblInstitutionSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblInstitutionSearch.Location = new System.Drawing.Point(233, 223);
            this.lblInstitutionSearch.Name = "lblInstitutionSearch";
            this.lblInstitutionSearch.Size = new System.Drawing.Size(80, 20);
            this.lblInstitutionSearch.TabIndex = 12;
            this.lblInstitutionSearch.Text = "Institution";
            // 
            // txtInstitutionSearch
            // 
            this.txtInstitutionSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txtInstitutionSearch.Location = new System.Drawing.Point(316, 220);
            this.txtInstitutionSearch.Name = "txtInstitutionSearch";
            this.txtInstitutionSearch.Size = new System.Drawing.Size(484, 21);
            this.txtInstitutionSearch.TabIndex = 55;
            this.txtInstitutionSearch.NullTextAppearance.ForeColor = System.Drawing.Color.Gray;
            // 
            // timeSelectorCTRL1
            // 
            this.timeSelectorCTRL1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.timeSelectorCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.timeSelectorCTRL1.DateFrom = new System.DateTime(((long)(0)));
            this.timeSelectorCTRL1.DateTo = new System.DateTime(9999, 12, 31, 0, 0, 0, 0);
            this.timeSelectorCTRL1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.timeSelectorCTRL1.IGStyleSetName = "";
            this.timeSelectorCTRL1.Location = new System.Drawing.Point(616, 9);
            this.timeSelectorCTRL1.Name = "timeSelectorCTRL1";
            this.timeSelectorCTRL1.Selected = ((System.Collections.Generic.List<welvolor.dalnetix.Core.Values.PeriodVO>)(resources.GetObject("timeSelectorCTRL1.Selected")));
            this.timeSelectorCTRL1.ShowAllPeriodsUntilNow = false;
            this.timeSelectorCTRL1.Size = new System.Drawing.Size(190, 205);
            this.timeSelectorCTRL1.TabIndex = 0;
            // 
            // cmdBasicReset
            // 
            this.cmdBasicReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdBasicReset.Location = new System.Drawing.Point(814, 9);
            this.cmdBasicReset.Name = "cmdBasicReset";
            this.cmdBasicReset.Size = new System.Drawing.Size(150, 33);
            this.cmdBasicReset.TabIndex = 13;
            this.cmdBasicReset.Text = "Reset all conditions";
            this.cmdBasicReset.Click += new System.EventHandler(this.cmdBasicReset_Click);
            // 
            // cmdRunSearch
            // 
            this.cmdRunSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRunSearch.Location = new System.Drawing.Point(814, 108);
            this.cmdRunSearch.Name = "cmdRunSearch";
            this.cmdRunSearch.Size = new System.Drawing.Size(150, 50);
            this.cmdRunSearch.TabIndex = 14;
            this.cmdRunSearch.Text = "Search ...";
            this.cmdRunSearch.Click += new System.EventHandler(this.cmdRunSearch_Click);
            // 
            // cmdSearchTopClients
            // 
            this.cmdSearchTopClients.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSearchTopClients.Location = new System.Drawing.Point(814, 72);
            this.cmdSearchTopClients.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cmdSearchTopClients.Name = "cmdSearchTopClients";
            this.cmdSearchTopClients.Size = new System.Drawing.Size(150, 33);
            this.cmdSearchTopClients.TabIndex = 29;
            this.cmdSearchTopClients.Text = "Top Clients ";
            this.cmdSearchTopClients.Click += new System.EventHandler(this.cmdRunSearch_Click);
            // 
            // cmbOrgUnits
            // 
            this.cmbOrgUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbOrgUnits.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbOrgUnits.Enabled = false;
            this.cmbOrgUnits.Location = new System.Drawing.Point(560, 33);
            this.cmbOrgUnits.Name = "cmbOrgUnits";
            this.cmbOrgUnits.Size = new System.Drawing.Size(210, 22);
            this.cmbOrgUnits.TabIndex = 18;
            this.cmbOrgUnits.SelectionChanged += new System.EventHandler(this.CmbOrgAnalysis_SelectionChanged);
            // 
            // cmbReps
            // 
            this.cmbReps.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbReps.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbReps.Enabled = false;
            this.cmbReps.Location = new System.Drawing.Point(560, 58);
            this.cmbReps.Name = "cmbReps";
            this.cmbReps.Size = new System.Drawing.Size(210, 22);
            this.cmbReps.TabIndex = 18;
            this.cmbReps.SelectionChanged += new System.EventHandler(this.CmbOrgAnalysis_SelectionChanged);
            // 
            // chboxShowAreasRelation
            // 
            this.chboxShowAreasRelation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chboxShowAreasRelation.Location = new System.Drawing.Point(533, 32);
            this.chboxShowAreasRelation.Name = "chboxShowAreasRelation";
            this.chboxShowAreasRelation.Size = new System.Drawing.Size(23, 23);
            this.chboxShowAreasRelation.TabIndex = 17;
            this.chboxShowAreasRelation.Text = "";
            this.chboxShowAreasRelation.CheckedChanged += new System.EventHandler(this.chboxShowAreasRelations_CheckedChanged);
            // 
            // chboxShowRepsRelations
            // 
            this.chboxShowRepsRelations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chboxShowRepsRelations.Location = new System.Drawing.Point(533, 57);
            this.chboxShowRepsRelations.Name = "chboxShowRepsRelations";
            this.chboxShowRepsRelations.Size = new System.Drawing.Size(23, 23);
            this.chboxShowRepsRelations.TabIndex = 17;
            this.chboxShowRepsRelations.Text = "";
            this.chboxShowRepsRelations.CheckedChanged += new System.EventHandler(this.chboxShowAreasRelations_CheckedChanged);
            // 
            // chkShowInstitutionWithoutSales
            // 
            this.chkShowInstitutionWithoutSales.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowInstitutionWithoutSales.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkShowInstitutionWithoutSales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkShowInstitutionWithoutSales.Location = new System.Drawing.Point(814, 160);
            this.chkShowInstitutionWithoutSales.Name = "chkShowInstitutionWithoutSales";
            this.chkShowInstitutionWithoutSales.Size = new System.Drawing.Size(150, 23);
            this.chkShowInstitutionWithoutSales.TabIndex = 23;
            this.chkShowInstitutionWithoutSales.Text = "Zero sales";
            // 
            // chkNegativeSales
            // 
            this.chkNegativeSales.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkNegativeSales.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkNegativeSales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkNegativeSales.Location = new System.Drawing.Point(814, 180);
            this.chkNegativeSales.Name = "chkNegativeSales";
            this.chkNegativeSales.Size = new System.Drawing.Size(150, 23);
            this.chkNegativeSales.TabIndex = 23;
            this.chkNegativeSales.Text = "Negative sales only";
            // 
            // chkMergeReplacedPharmacies
            // 
            this.chkMergeReplacedPharmacies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chkMergeReplacedPharmacies.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.chkMergeReplacedPharmacies.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.chkMergeReplacedPharmacies.Location = new System.Drawing.Point(814, 203);
            this.chkMergeReplacedPharmacies.Name = "chkMergeReplacedPharmacies";
            this.chkMergeReplacedPharmacies.Size = new System.Drawing.Size(150, 23);
            this.chkMergeReplacedPharmacies.TabIndex = 23;
            this.chkMergeReplacedPharmacies.Text = "Merge replaced pharmacies";
            // 
            // schMonthViewMain
            // 
            this.schMonthViewMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.schMonthViewMain.AllowDrop = true;
            this.schMonthViewMain.BackColor = System.Drawing.Color.Transparent;
            this.schMonthViewMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.schMonthViewMain.IGStyleSetName = "";
            this.schMonthViewMain.Location = new System.Drawing.Point(978, 9);
            this.schMonthViewMain.Name = "schMonthViewMain";
            this.schMonthViewMain.Schedule = null;
            this.schMonthViewMain.Size = new System.Drawing.Size(174, 141);
            this.schMonthViewMain.TabIndex = 28;
            this.schMonthViewMain.TabStop = false;
            // 
            // picBoxBasic
            // 
            this.picBoxBasic.AutoSize = true;
            this.picBoxBasic.BackColor = System.Drawing.Color.Transparent;
            this.picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
            this.picBoxBasic.Image = ((object)(resources.GetObject("picBoxBasic.Image")));
            this.picBoxBasic.Location = new System.Drawing.Point(20, 20);
            this.picBoxBasic.Name = "picBoxBasic";
            this.picBoxBasic.Size = new System.Drawing.Size(91, 70);
            this.picBoxBasic.TabIndex = 32;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.pnlExtended);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1148, 249);
            // 
            // pnlExtended
            // 
            this.pnlExtended.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlExtended.Controls.Add(this.grpPlans);
            this.pnlExtended.Controls.Add(this.lblBannerSearchSD2);
            this.pnlExtended.Controls.Add(this.ultraPictureBox1);
            this.pnlExtended.Controls.Add(this.btnReset1);
            this.pnlExtended.Controls.Add(this.btnSearch1);
            this.pnlExtended.Controls.Add(this.wholesalerSelectorCTRL);
            this.pnlExtended.Controls.Add(this.searchTypeCTRL1);
            this.pnlExtended.Controls.Add(this.cmbOrgUnits);
            this.pnlExtended.Controls.Add(this.cmbReps);
            this.pnlExtended.Controls.Add(this.chboxShowAreasRelation);
            this.pnlExtended.Controls.Add(this.lblOrgAnalysis);
            this.pnlExtended.Controls.Add(this.chboxShowRepsRelations);
            this.pnlExtended.Controls.Add(this.toStateCtrl);
            this.pnlExtended.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExtended.Location = new System.Drawing.Point(0, 0);
            this.pnlExtended.Name = "pnlExtended";
            this.pnlExtended.Size = new System.Drawing.Size(1148, 249);
            this.pnlExtended.TabIndex = 1;
            // 
            // toStateCtrl
            // 
            this.toStateCtrl.BackColor = System.Drawing.Color.Transparent;
            this.toStateCtrl.IGStyleSetName = "";
            this.toStateCtrl.Location = new System.Drawing.Point(533, 100);
            this.toStateCtrl.Name = "toStateCtrl";
            this.toStateCtrl.SelectedTypes = ((System.Collections.ArrayList)(resources.GetObject("toStateCtrl.SelectedTypes")));
            this.toStateCtrl.Size = new System.Drawing.Size(238, 145);
            this.toStateCtrl.TabIndex = 8;
            this.toStateCtrl.Type = TelsaVio.Client.Win.App.Forms.Controls.TypeTypeEnum.TransferOrder;
            // 
            // grpPlans
            // 
            this.grpPlans.BackColorInternal = System.Drawing.Color.Transparent;
            this.grpPlans.Controls.Add(this.optPlan);
            this.grpPlans.Location = new System.Drawing.Point(25, 100);
            this.grpPlans.Name = "grpPlans";
            this.grpPlans.Size = new System.Drawing.Size(200, 144);
            this.grpPlans.TabIndex = 35;
            this.grpPlans.Text = "Plans";
            // 
            // optPlan
            // 
            this.optPlan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optPlan.ItemOrigin = new System.Drawing.Point(3, 3);
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText = "Default Item";
            this.optPlan.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1});
            this.optPlan.ItemSpacingVertical = 3;
            this.optPlan.Location = new System.Drawing.Point(3, 17);
            this.optPlan.Name = "optPlan";
            this.optPlan.Size = new System.Drawing.Size(194, 124);
            this.optPlan.TabIndex = 4;
            // 
            // lblBannerSearchSD2
            // 
            appearance3.FontData.SizeInPoints = 14F;
            appearance3.FontData.Name = "Arial";
            this.lblBannerSearchSD2.Appearance = appearance3;
            this.lblBannerSearchSD2.Location = new System.Drawing.Point(73, 31);
            this.lblBannerSearchSD2.Name = "lblBannerSearchSD2";
            this.lblBannerSearchSD2.Size = new System.Drawing.Size(135, 68);
            this.lblBannerSearchSD2.TabIndex = 33;
            this.lblBannerSearchSD2.Text = "Sales Data";
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(20, 20);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(91, 70);
            this.ultraPictureBox1.TabIndex = 34;
            // 
            // btnReset1
            // 
            this.btnReset1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReset1.Location = new System.Drawing.Point(843, 141);
            this.btnReset1.Name = "btnReset1";
            this.btnReset1.Size = new System.Drawing.Size(150, 35);
            this.btnReset1.TabIndex = 15;
            this.btnReset1.Text = "Reset all conditions";
            this.btnReset1.Click += new System.EventHandler(this.cmdBasicReset_Click);
            // 
            // btnSearch1
            // 
            this.btnSearch1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSearch1.Location = new System.Drawing.Point(843, 194);
            this.btnSearch1.Name = "btnSearch1";
            this.btnSearch1.Size = new System.Drawing.Size(150, 50);
            this.btnSearch1.TabIndex = 16;
            this.btnSearch1.Text = "Search ...";
            this.btnSearch1.Click += new System.EventHandler(this.cmdRunSearch_Click);
            // 
            // wholesalerSelectorCTRL
            // 
            this.wholesalerSelectorCTRL.BackColor = System.Drawing.Color.Transparent;
            this.wholesalerSelectorCTRL.EnableGrouping = false;
            this.wholesalerSelectorCTRL.Grouping = Dalnetix.Common.Service.Contract.Dto.SalesData.SalesDataWarehouseGrouping.None;
            this.wholesalerSelectorCTRL.IGStyleSetName = "";
            this.wholesalerSelectorCTRL.Location = new System.Drawing.Point(240, 10);
            this.wholesalerSelectorCTRL.Name = "wholesalerSelectorCTRL";
            this.wholesalerSelectorCTRL.Size = new System.Drawing.Size(283, 235);
            this.wholesalerSelectorCTRL.TabIndex = 0;
            // 
            // productSelectorCTRL
            // 
            this.productSelectorCTRL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.productSelectorCTRL.BackColor = System.Drawing.Color.Transparent;
            this.productSelectorCTRL.EnableGroupByBrand = false;
            this.productSelectorCTRL.EnableGroupByProduct = false;
            this.productSelectorCTRL.Grouping = welvolor.dalnetix.Core.Values.SearchObjects.LogisticsSearchVO.ProductGrouping.Brand;
            this.productSelectorCTRL.IGStyleSetName = "";
            this.productSelectorCTRL.Location = new System.Drawing.Point(226, 9);
            this.productSelectorCTRL.Name = "productSelectorCTRL";
            this.productSelectorCTRL.ShowOnlyBrands = false;
            this.productSelectorCTRL.Size = new System.Drawing.Size(380, 206);
            this.productSelectorCTRL.TabIndex = 30;
            // 
            // searchTypeCTRL1
            // 
            this.searchTypeCTRL1.BackColor = System.Drawing.Color.Transparent;
            this.searchTypeCTRL1.IGStyleSetName = "";
            this.searchTypeCTRL1.Location = new System.Drawing.Point(832, 12);
            this.searchTypeCTRL1.Name = "searchTypeCTRL1";
            this.searchTypeCTRL1.SelectedTypes = ((System.Collections.ArrayList)(resources.GetObject("searchTypeCTRL1.SelectedTypes")));
            this.searchTypeCTRL1.Size = new System.Drawing.Size(175, 88);
            this.searchTypeCTRL1.TabIndex = 14;
            this.searchTypeCTRL1.Type = TelsaVio.Client.Win.App.Forms.Controls.TypeTypeEnum.Institution;
            this.searchTypeCTRL1.TypeSet += new TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL.TypeSetDlg(this.SearchTypeCTRL1_TypeSet);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.pnlSalesDiscount);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1148, 249);
            // 
            // pnlSalesDiscount
            // 
            this.pnlSalesDiscount.BackColor = System.Drawing.Color.White;
            this.pnlSalesDiscount.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlSalesDiscount.Controls.Add(this.ultraLabel2);
            this.pnlSalesDiscount.Controls.Add(this.ultraPictureBox2);
            this.pnlSalesDiscount.Controls.Add(this.cbShowSalesDiscount);
            this.pnlSalesDiscount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSalesDiscount.Location = new System.Drawing.Point(0, 0);
            this.pnlSalesDiscount.Name = "pnlSalesDiscount";
            this.pnlSalesDiscount.Size = new System.Drawing.Size(1148, 249);
            this.pnlSalesDiscount.TabIndex = 5;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(90, 10);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(106, 31);
            this.ultraLabel2.TabIndex = 35;
            this.ultraLabel2.Text = "Sales Data";
            // 
            // ultraPictureBox2
            // 
            this.ultraPictureBox2.AutoSize = true;
            this.ultraPictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox2.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox2.Image = ((object)(resources.GetObject("ultraPictureBox2.Image")));
            this.ultraPictureBox2.Location = new System.Drawing.Point(20, 20);
            this.ultraPictureBox2.Name = "ultraPictureBox2";
            this.ultraPictureBox2.Size = new System.Drawing.Size(91, 70);
            this.ultraPictureBox2.TabIndex = 36;
            // 
            // cbShowSalesDiscount
            // 
            this.cbShowSalesDiscount.Location = new System.Drawing.Point(113, 69);
            this.cbShowSalesDiscount.Name = "cbShowSalesDiscount";
            this.cbShowSalesDiscount.Size = new System.Drawing.Size(310, 20);
            this.cbShowSalesDiscount.TabIndex = 0;
            this.cbShowSalesDiscount.Text = "show discount";
            this.cbShowSalesDiscount.CheckedChanged += new System.EventHandler(this.cbShowSalesDiscount_CheckedChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1148, 249);
            // 
            // tabManager
            // 
            this.tabManager.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabManager.Controls.Add(this.ultraTabPageControl1);
            this.tabManager.Controls.Add(this.ultraTabPageControl2);
            this.tabManager.Controls.Add(this.ultraTabPageControl3);
            this.tabManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabManager.Location = new System.Drawing.Point(0, 0);
            this.tabManager.Name = "tabManager";
            this.tabManager.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabManager.Size = new System.Drawing.Size(1152, 275);
            this.tabManager.TabIndex = 30;
            ultraTab1.Key = "tabBasic";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Basic";
            ultraTab2.Key = "tabExtended";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Extended";
            ultraTab3.Key = "tabSalesDiscount";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Sales discount";
            this.tabManager.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // SalesDataLegacyHeader
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabManager);
            this.Size = new System.Drawing.Size(1152, 275);
            this.Name = "SalesDataLegacyHeader";
            this.ultraTabPageControl1.ResumeLayout(false);
            this.pnlBasic.ResumeLayout(false);
            this.pnlBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbTargetGroups)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.pnlExtended.ResumeLayout(false);
            this.pnlExtended.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPlans)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbReps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOrgUnits)).EndInit();
            this.grpPlans.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optPlan)).EndInit();
            this.ultraTabPageControl3.ResumeLayout(false);
            this.pnlSalesDiscount.ResumeLayout(false);
            this.pnlSalesDiscount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabManager)).EndInit();
            this.tabManager.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private dalnetix.Client.Win.App.Controls.Logistics.PeriodSelectorCTRL timeSelectorCTRL1;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdBasicReset;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdRunSearch;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlBasic;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlSalesDiscount;
        private Infragistics.Win.Misc.UltraLabel lblLineBasic;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtInstitutionSearch;
        private Infragistics.Win.Misc.UltraLabel lblOrgAnalysis;
        private Infragistics.Win.Misc.UltraLabel lblInstitutionSearch;
        private dalnetix.Client.Win.App.Controls.Logistics.DistrictSelectorCTRL locationSelectCTRL1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbTargetGroups;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbOrgUnits;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbReps;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chboxShowAreasRelation;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chboxShowRepsRelations;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdSearchTopClients;
        private TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewCTRL schMonthViewMain;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabManager;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL searchTypeCTRL1;
        private dalnetix.Client.Win.App.Controls.Logistics.WholesalerSelectorCTRL wholesalerSelectorCTRL;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlExtended;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U btnReset1;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U btnSearch1;
        private dalnetix.Client.Win.App.Controls.Logistics.ProductSelectorCTRL productSelectorCTRL;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowInstitutionWithoutSales;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNegativeSales;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkMergeReplacedPharmacies;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbShowSalesDiscount;
        private Infragistics.Win.Misc.UltraLabel lblBannerSearchSD;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox picBoxBasic;
        private Infragistics.Win.Misc.UltraLabel lblBannerSearchSD2;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox2;
        private welvolor.dalnetix.Client.Win.App.Controls.DataCheckStatusCTRL dataCheck;
        private Infragistics.Win.Misc.UltraGroupBox grpPlans;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optPlan;
        private TelsaVio.Client.Win.App.Forms.Controls.SearchTypeCTRL toStateCtrl;
    }
}
