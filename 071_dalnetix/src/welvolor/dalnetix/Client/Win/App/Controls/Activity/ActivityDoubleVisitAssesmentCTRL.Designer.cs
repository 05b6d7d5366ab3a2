namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    partial class ActivityDoubleVisitAssesmentCTRL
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivityDoubleVisitAssesmentCTRL));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_SortName", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Pers_Id", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Name", 3);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Spec1_Name", 4);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Workpl_Id", 5);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 6);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Person_Institution_Address", 7);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Id", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Distr_Name", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Inst_Name", 2);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Addr_SortName", 3);
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rep_Name", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rep_Id", 1);
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panPerson = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grpPersonDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.personDetail = new TelsaVio.Client.Win.App.Controls.PersonViewWideCTRL();
            this.grpSelectPerson = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdDoctor = new Infragistics.Win.Misc.UltraButton();
            this.cmbPerson = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panInstitution = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grpInstitutionDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.institutionDetail = new TelsaVio.Client.Win.App.Controls.InstitutionViewWideCTRL();
            this.grpSelectInstitution = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdPharmacy = new Infragistics.Win.Misc.UltraButton();
            this.cmbInstitution = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.grpSelectRepresentative = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmbRepresentative = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.userVOBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabInstPers = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            this.panPerson.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpPersonDetail)).BeginInit();
            this.grpPersonDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectPerson)).BeginInit();
            this.grpSelectPerson.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPerson)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            this.panInstitution.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpInstitutionDetail)).BeginInit();
            this.grpInstitutionDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectInstitution)).BeginInit();
            this.grpSelectInstitution.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInstitution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectRepresentative)).BeginInit();
            this.grpSelectRepresentative.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRepresentative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userVOBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInstPers)).BeginInit();
            this.tabInstPers.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.tabInstPers);
            this.panBase.Controls.Add(this.grpSelectRepresentative);
            this.panBase.Size = new System.Drawing.Size(734, 405);
            this.panBase.Controls.SetChildIndex(this.grpSelectRepresentative, 0);
            this.panBase.Controls.SetChildIndex(this.tabInstPers, 0);
            // 
            // ActivityTiming
            // 
            this.ActivityTiming.Size = new System.Drawing.Size(213, 177);
            // 
            // txtPlannedNote
            // 
            this.txtPlannedNote.Size = new System.Drawing.Size(722, 76);
            // 
            // rtfNote
            // 
            this.rtfNote.Size = new System.Drawing.Size(722, 77);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panPerson);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(730, 332);
            // 
            // panPerson
            // 
            this.panPerson.Controls.Add(this.grpPersonDetail);
            this.panPerson.Controls.Add(this.grpSelectPerson);
            this.panPerson.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPerson.Location = new System.Drawing.Point(0, 0);
            this.panPerson.Name = "panPerson";
            this.panPerson.Size = new System.Drawing.Size(730, 332);
            this.panPerson.TabIndex = 0;
            // 
            // grpPersonDetail
            // 
            this.grpPersonDetail.Controls.Add(this.personDetail);
            this.grpPersonDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPersonDetail.Location = new System.Drawing.Point(0, 45);
            this.grpPersonDetail.Name = "grpPersonDetail";
            this.grpPersonDetail.Size = new System.Drawing.Size(730, 287);
            this.grpPersonDetail.TabIndex = 2;
            this.grpPersonDetail.Text = "Person detail";
            // 
            // personDetail
            // 
            this.personDetail.AutoScroll = true;
            this.personDetail.DisplayChangeButton = false;
            this.personDetail.DisplayRemoveButton = false;
            this.personDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personDetail.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.personDetail.IGStyleSetName = "";
            this.personDetail.Location = new System.Drawing.Point(3, 16);
            this.personDetail.Name = "personDetail";
            this.personDetail.Person = null;
            this.personDetail.Size = new System.Drawing.Size(724, 268);
            this.personDetail.TabIndex = 0;
            // 
            // grpSelectPerson
            // 
            this.grpSelectPerson.Controls.Add(this.cmdDoctor);
            this.grpSelectPerson.Controls.Add(this.cmbPerson);
            this.grpSelectPerson.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSelectPerson.Location = new System.Drawing.Point(0, 0);
            this.grpSelectPerson.Name = "grpSelectPerson";
            this.grpSelectPerson.Size = new System.Drawing.Size(730, 45);
            this.grpSelectPerson.TabIndex = 1;
            this.grpSelectPerson.Text = "Select person";
            // 
            // cmdDoctor
            // 
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdDoctor.Appearance = appearance1;
            this.cmdDoctor.Location = new System.Drawing.Point(190, 14);
            this.cmdDoctor.Name = "cmdDoctor";
            this.cmdDoctor.Padding = new System.Drawing.Size(5, 0);
            this.cmdDoctor.Size = new System.Drawing.Size(100, 26);
            this.cmdDoctor.TabIndex = 1;
            this.cmdDoctor.Text = "Doctor";
            this.cmdDoctor.Click += new System.EventHandler(this.cmdDoctor_Click);
            // 
            // cmbPerson
            // 
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Hidden = true;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn8.Hidden = true;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8});
            this.cmbPerson.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.cmbPerson.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbPerson.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.cmbPerson.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbPerson.DisplayLayout.MaxColScrollRegions = 1;
            this.cmbPerson.DisplayLayout.MaxRowScrollRegions = 1;
            this.cmbPerson.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbPerson.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbPerson.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.cmbPerson.DisplayLayout.Override.CellPadding = 0;
            this.cmbPerson.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.cmbPerson.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.cmbPerson.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.cmbPerson.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.cmbPerson.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cmbPerson.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cmbPerson.DisplayMember = "Pers_SortName";
            this.cmbPerson.Location = new System.Drawing.Point(7, 16);
            this.cmbPerson.Name = "cmbPerson";
            this.cmbPerson.Size = new System.Drawing.Size(180, 22);
            this.cmbPerson.TabIndex = 0;
            this.cmbPerson.ValueMember = "Pers_Id";
            this.cmbPerson.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.cmbPerson_RowSelected);
            this.cmbPerson.TextChanged += new System.EventHandler(this.cmbPerson_TextChanged);
            this.cmbPerson.Click += new System.EventHandler(this.cmbPerson_Click);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.panInstitution);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(730, 332);
            // 
            // panInstitution
            // 
            this.panInstitution.Controls.Add(this.grpInstitutionDetail);
            this.panInstitution.Controls.Add(this.grpSelectInstitution);
            this.panInstitution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstitution.Location = new System.Drawing.Point(0, 0);
            this.panInstitution.Name = "panInstitution";
            this.panInstitution.Size = new System.Drawing.Size(730, 332);
            this.panInstitution.TabIndex = 0;
            // 
            // grpInstitutionDetail
            // 
            this.grpInstitutionDetail.Controls.Add(this.institutionDetail);
            this.grpInstitutionDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpInstitutionDetail.Location = new System.Drawing.Point(0, 45);
            this.grpInstitutionDetail.Name = "grpInstitutionDetail";
            this.grpInstitutionDetail.Size = new System.Drawing.Size(730, 287);
            this.grpInstitutionDetail.TabIndex = 3;
            this.grpInstitutionDetail.Text = "Institution detail";
            // 
            // institutionDetail
            // 
            this.institutionDetail.AutoScroll = true;
            this.institutionDetail.DisplayChangeButton = false;
            this.institutionDetail.DisplayRemoveButton = false;
            this.institutionDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.institutionDetail.IGStyleSetName = "";
            this.institutionDetail.Institution = null;
            this.institutionDetail.Location = new System.Drawing.Point(3, 16);
            this.institutionDetail.Name = "institutionDetail";
            this.institutionDetail.Size = new System.Drawing.Size(724, 268);
            this.institutionDetail.TabIndex = 0;
            // 
            // grpSelectInstitution
            // 
            this.grpSelectInstitution.Controls.Add(this.cmdPharmacy);
            this.grpSelectInstitution.Controls.Add(this.cmbInstitution);
            this.grpSelectInstitution.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSelectInstitution.Location = new System.Drawing.Point(0, 0);
            this.grpSelectInstitution.Name = "grpSelectInstitution";
            this.grpSelectInstitution.Size = new System.Drawing.Size(730, 45);
            this.grpSelectInstitution.TabIndex = 2;
            this.grpSelectInstitution.Text = "Select institution";
            // 
            // cmdPharmacy
            // 
            this.cmdPharmacy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance2.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdPharmacy.Appearance = appearance2;
            this.cmdPharmacy.Location = new System.Drawing.Point(191, 13);
            this.cmdPharmacy.Name = "cmdPharmacy";
            this.cmdPharmacy.Padding = new System.Drawing.Size(5, 0);
            this.cmdPharmacy.Size = new System.Drawing.Size(102, 26);
            this.cmdPharmacy.TabIndex = 1;
            this.cmdPharmacy.Text = "Pharmacy";
            this.cmdPharmacy.Click += new System.EventHandler(this.cmdPharmacy_Click);
            // 
            // cmbInstitution
            // 
            ultraGridColumn9.Header.VisiblePosition = 0;
            ultraGridColumn9.Hidden = true;
            ultraGridColumn10.Header.VisiblePosition = 1;
            ultraGridColumn11.Header.VisiblePosition = 2;
            ultraGridColumn12.Header.VisiblePosition = 3;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12});
            this.cmbInstitution.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.cmbInstitution.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbInstitution.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.cmbInstitution.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbInstitution.DisplayLayout.MaxColScrollRegions = 1;
            this.cmbInstitution.DisplayLayout.MaxRowScrollRegions = 1;
            this.cmbInstitution.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbInstitution.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbInstitution.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.cmbInstitution.DisplayLayout.Override.CellPadding = 0;
            this.cmbInstitution.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.cmbInstitution.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.cmbInstitution.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.cmbInstitution.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.cmbInstitution.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cmbInstitution.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cmbInstitution.DisplayMember = "Inst_Name";
            this.cmbInstitution.Location = new System.Drawing.Point(5, 16);
            this.cmbInstitution.Name = "cmbInstitution";
            this.cmbInstitution.Size = new System.Drawing.Size(180, 22);
            this.cmbInstitution.TabIndex = 0;
            this.cmbInstitution.ValueMember = "Inst_Id";
            this.cmbInstitution.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.cmbInstitution_RowSelected);
            this.cmbInstitution.TextChanged += new System.EventHandler(this.cmbInstitution_TextChanged);
            this.cmbInstitution.Click += new System.EventHandler(this.cmbInstitution_Click);
            // 
            // grpSelectRepresentative
            // 
            this.grpSelectRepresentative.Controls.Add(this.cmbRepresentative);
            this.grpSelectRepresentative.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpSelectRepresentative.Location = new System.Drawing.Point(0, 0);
            this.grpSelectRepresentative.Name = "grpSelectRepresentative";
            this.grpSelectRepresentative.Size = new System.Drawing.Size(734, 47);
            this.grpSelectRepresentative.TabIndex = 0;
            this.grpSelectRepresentative.Text = "Select representative";
            // 
            // cmbRepresentative
            // 
            appearance3.BackColor = System.Drawing.SystemColors.Window;
            appearance3.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.cmbRepresentative.DisplayLayout.Appearance = appearance3;
            ultraGridColumn13.Header.VisiblePosition = 0;
            ultraGridColumn14.DataType = typeof(System.Guid);
            ultraGridColumn14.Header.VisiblePosition = 1;
            ultraGridColumn14.Hidden = true;
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn13,
            ultraGridColumn14});
            this.cmbRepresentative.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.cmbRepresentative.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbRepresentative.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance4.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.BorderColor = System.Drawing.SystemColors.Window;
            this.cmbRepresentative.DisplayLayout.GroupByBox.Appearance = appearance4;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbRepresentative.DisplayLayout.GroupByBox.BandLabelAppearance = appearance5;
            this.cmbRepresentative.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance6.BackColor2 = System.Drawing.SystemColors.Control;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbRepresentative.DisplayLayout.GroupByBox.PromptAppearance = appearance6;
            this.cmbRepresentative.DisplayLayout.MaxColScrollRegions = 1;
            this.cmbRepresentative.DisplayLayout.MaxRowScrollRegions = 1;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmbRepresentative.DisplayLayout.Override.ActiveCellAppearance = appearance7;
            appearance8.BackColor = System.Drawing.SystemColors.Highlight;
            appearance8.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.cmbRepresentative.DisplayLayout.Override.ActiveRowAppearance = appearance8;
            this.cmbRepresentative.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbRepresentative.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            this.cmbRepresentative.DisplayLayout.Override.CardAreaAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            appearance10.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.cmbRepresentative.DisplayLayout.Override.CellAppearance = appearance10;
            this.cmbRepresentative.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.cmbRepresentative.DisplayLayout.Override.CellPadding = 0;
            appearance11.BackColor = System.Drawing.SystemColors.Control;
            appearance11.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance11.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
            appearance11.BorderColor = System.Drawing.SystemColors.Window;
            this.cmbRepresentative.DisplayLayout.Override.GroupByRowAppearance = appearance11;
            appearance12.TextHAlignAsString = "Left";
            this.cmbRepresentative.DisplayLayout.Override.HeaderAppearance = appearance12;
            this.cmbRepresentative.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.cmbRepresentative.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.Color.Silver;
            this.cmbRepresentative.DisplayLayout.Override.RowAppearance = appearance13;
            this.cmbRepresentative.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLight;
            this.cmbRepresentative.DisplayLayout.Override.TemplateAddRowAppearance = appearance14;
            this.cmbRepresentative.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.cmbRepresentative.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cmbRepresentative.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cmbRepresentative.DisplayMember = "Rep_Name";
            this.cmbRepresentative.Location = new System.Drawing.Point(6, 19);
            this.cmbRepresentative.Name = "cmbRepresentative";
            this.cmbRepresentative.Size = new System.Drawing.Size(286, 22);
            this.cmbRepresentative.TabIndex = 0;
            this.cmbRepresentative.ValueMember = "Rep_Id";
            this.cmbRepresentative.RowSelected += new Infragistics.Win.UltraWinGrid.RowSelectedEventHandler(this.cmbRepresentative_RowSelected);
            this.cmbRepresentative.Click += new System.EventHandler(this.cmbRepresentative_Click);
            // 
            // userVOBindingSource
            // 
            this.userVOBindingSource.DataSource = typeof(TelsaVio.Core.Values.UserVO);
            // 
            // tabInstPers
            // 
            this.tabInstPers.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabInstPers.Controls.Add(this.ultraTabPageControl1);
            this.tabInstPers.Controls.Add(this.ultraTabPageControl2);
            this.tabInstPers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabInstPers.Location = new System.Drawing.Point(0, 47);
            this.tabInstPers.Name = "tabInstPers";
            this.tabInstPers.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabInstPers.Size = new System.Drawing.Size(734, 358);
            this.tabInstPers.TabIndex = 8;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Person";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Institution";
            this.tabInstPers.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(730, 332);
            // 
            // ActivityDoubleVisitAssesmentCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CalendarInfo.SettingsKey = "";
            this.Name = "ActivityDoubleVisitAssesmentCTRL";
            this.Size = new System.Drawing.Size(734, 405);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.panPerson.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpPersonDetail)).EndInit();
            this.grpPersonDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectPerson)).EndInit();
            this.grpSelectPerson.ResumeLayout(false);
            this.grpSelectPerson.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPerson)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            this.panInstitution.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpInstitutionDetail)).EndInit();
            this.grpInstitutionDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectInstitution)).EndInit();
            this.grpSelectInstitution.ResumeLayout(false);
            this.grpSelectInstitution.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbInstitution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectRepresentative)).EndInit();
            this.grpSelectRepresentative.ResumeLayout(false);
            this.grpSelectRepresentative.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRepresentative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userVOBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabInstPers)).EndInit();
            this.tabInstPers.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion        

        private Infragistics.Win.Misc.UltraGroupBox grpSelectPerson;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbPerson;
        private Infragistics.Win.Misc.UltraGroupBox grpPersonDetail;
        private TelsaVio.Client.Win.App.Controls.PersonViewWideCTRL personDetail;
        private Infragistics.Win.Misc.UltraGroupBox grpSelectRepresentative;
        private System.Windows.Forms.BindingSource userVOBindingSource;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbRepresentative;
        private Infragistics.Win.Misc.UltraButton cmdDoctor;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabInstPers;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panPerson;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panInstitution;
        private Infragistics.Win.Misc.UltraGroupBox grpSelectInstitution;
        private Infragistics.Win.Misc.UltraButton cmdPharmacy;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbInstitution;
        private Infragistics.Win.Misc.UltraGroupBox grpInstitutionDetail;
        private TelsaVio.Client.Win.App.Controls.InstitutionViewWideCTRL institutionDetail;
    }
}
