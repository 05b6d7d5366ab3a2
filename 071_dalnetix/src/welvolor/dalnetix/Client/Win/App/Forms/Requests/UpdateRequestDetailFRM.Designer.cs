namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    partial class UpdateRequestDetailFRM
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.panBottom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.tabMain = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.btnNext = new Infragistics.Win.Misc.UltraButton();
            this.btnPrevious = new Infragistics.Win.Misc.UltraButton();
            this.grpNotes = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpOperatorNote = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtOperatorNotes = new System.Windows.Forms.RichTextBox();
            this.grpUserNotes = new Infragistics.Win.Misc.UltraGroupBox();
            this.txtUserNotesNew = new System.Windows.Forms.RichTextBox();
            this.txtUserNotesOld = new System.Windows.Forms.RichTextBox();
            this.lblRequestType = new Infragistics.Win.Misc.UltraLabel();
            this.ChangeRequest_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.lblObjectName = new Infragistics.Win.Misc.UltraLabel();
            this.lblStepCounter = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpPersonName = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpPersonProfile = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpInstitutionProfile = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblGender = new Infragistics.Win.Misc.UltraLabel();
            this.lstGender = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblTitleAfter = new Infragistics.Win.Misc.UltraLabel();
            this.lblLastName = new Infragistics.Win.Misc.UltraLabel();
            this.lblMiddleName = new Infragistics.Win.Misc.UltraLabel();
            this.lblFName = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleBefore = new Infragistics.Win.Misc.UltraLabel();
            this.txtTitleBefore = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtFirstName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtTitleAfter = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtMiddleName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtLastName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblPersonType = new Infragistics.Win.Misc.UltraLabel();
            this.lstPersonType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tlpPersonDetail = new System.Windows.Forms.TableLayoutPanel();
            this.tlpPersonProfile = new System.Windows.Forms.TableLayoutPanel();
            this.tlpInstitutionProfile = new System.Windows.Forms.TableLayoutPanel();
            this.btnPickInstitution = new Infragistics.Win.Misc.UltraButton();
            this.btnCreateNewInstitution = new Infragistics.Win.Misc.UltraButton();
            this.addressEditCTRLworkplace = new welvolor.dalnetix.Client.Win.App.Controls.AddressEditCTRL();
            this.contactInformationEditWorkplace = new welvolor.dalnetix.Client.Win.App.Controls.ContactInformationEditCTRL();
            this.grpSpecialization = new Infragistics.Win.Misc.UltraGroupBox();
            this.lstSpecialization1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lstSpecialization3 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSpecialization3 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpecialization2 = new Infragistics.Win.Misc.UltraLabel();
            this.lblSpecialization1 = new Infragistics.Win.Misc.UltraLabel();
            this.lstSpecialization2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblWorkplaceInstitution = new Infragistics.Win.Misc.UltraLabel();
            this.txtInstitution = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmbWpInstUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lstPosition = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblPosition = new Infragistics.Win.Misc.UltraLabel();
            this.lblSection2 = new Infragistics.Win.Misc.UltraLabel();
            this.tlpWorkplaceOptions = new System.Windows.Forms.TableLayoutPanel();
            this.flpInstitutionButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCopyAddress = new Infragistics.Win.Misc.UltraButton();
            this.grpInstUnit = new Infragistics.Win.Misc.UltraGroupBox();
            this.btnModifySection = new Infragistics.Win.Misc.UltraButton();
            this.lblSection = new Infragistics.Win.Misc.UltraLabel();
            this.btnAddSection = new Infragistics.Win.Misc.UltraButton();
            this.addressEditCTRLsection = new welvolor.dalnetix.Client.Win.App.Controls.AddressEditCTRL();
            this.contactInformationEditCTRLsection = new welvolor.dalnetix.Client.Win.App.Controls.ContactInformationEditCTRL();
            this.lstInstUnit = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.grpInstitution = new Infragistics.Win.Misc.UltraGroupBox();
            this.addressEditCTRLinst = new welvolor.dalnetix.Client.Win.App.Controls.AddressEditCTRL();
            this.contactInformationEditCTRLinst = new welvolor.dalnetix.Client.Win.App.Controls.ContactInformationEditCTRL();
            this.lblCompanyName = new Infragistics.Win.Misc.UltraLabel();
            this.txtCompanyName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblInstType = new Infragistics.Win.Misc.UltraLabel();
            this.lstInstitutionType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tlpNotes = new System.Windows.Forms.TableLayoutPanel();
            this.tlpInstInner = new System.Windows.Forms.TableLayoutPanel();
            this.panInstContact = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.panInstName = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.tlpInstSection = new System.Windows.Forms.TableLayoutPanel();
            this.panInstSection = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.panDuplicityRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.panPersonProfiles = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.panInstitutionProfiles = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.btnRemoveItem = new Infragistics.Win.Misc.UltraButton();
            this.btnAddItem = new Infragistics.Win.Misc.UltraButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lblMSDAmount = new Infragistics.Win.Misc.UltraLabel();
            this.lblMSDDistributor = new Infragistics.Win.Misc.UltraLabel();
            this.lblMSDDate = new Infragistics.Win.Misc.UltraLabel();
            this.dteMissingSD = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblMSDProducts = new Infragistics.Win.Misc.UltraLabel();
            this.numMSDAmount = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.sData = new System.Windows.Forms.TableLayoutPanel();
            this.tlpMissingSalesData = new System.Windows.Forms.TableLayoutPanel();
            this.panSharedTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.lblStepName = new Infragistics.Win.Misc.UltraLabel();
            this.lblStepInfo = new Infragistics.Win.Misc.UltraLabel();
            this.updateRequestDiffXsltCTRL1 = new welvolor.dalnetix.Client.Win.App.Controls.UpdateRequestDiffXsltCTRL();
            this.tlpWorkplace = new System.Windows.Forms.TableLayoutPanel();
            this.lblChainProvider = new Infragistics.Win.Misc.UltraLabel();
            this.btnSaveUR = new Infragistics.Win.Misc.UltraButton();
            this.btnSend = new Infragistics.Win.Misc.UltraButton();
            this.ultraOptionSet1 = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.optMerge = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.btnRemoveAllItems = new Infragistics.Win.Misc.UltraButton();
            this.flpHeader = new System.Windows.Forms.FlowLayoutPanel();
            this.cmbMSDDistributor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.multiCmbProducts = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
            this.btnPickChainProvider = new Infragistics.Win.Misc.UltraButton();
            this.teChainProvider = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnViewDetail = new Infragistics.Win.Misc.UltraButton();
            this.lblIBAN = new Infragistics.Win.Misc.UltraLabel();
            this.txtIBAN = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblICO = new Infragistics.Win.Misc.UltraLabel();
            this.txtICO = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDICLabel = new Infragistics.Win.Misc.UltraLabel();
            this.txtDIC = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblIDNO2Label = new Infragistics.Win.Misc.UltraLabel();
            this.txtIDNO2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblBirthdate = new Infragistics.Win.Misc.UltraLabel();
            this.dtBirthdate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.btnShowSection = new Infragistics.Win.Misc.UltraButton();
            this.lblRequestDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblRequestReason = new Infragistics.Win.Misc.UltraLabel();
            this.dtRequestDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.cmbRequestReason = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panBottom.SuspendLayout();
            this.ultraTabSharedControlsPage1.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.grpNotes.SuspendLayout();
            this.grpOperatorNote.SuspendLayout();
            this.grpUserNotes.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.grpPersonName.SuspendLayout();
            this.grpPersonProfile.SuspendLayout();
            this.grpInstitutionProfile.SuspendLayout();
            this.tlpPersonDetail.SuspendLayout();
            this.tlpPersonProfile.SuspendLayout();
            this.tlpInstitutionProfile.SuspendLayout();
            this.grpSpecialization.SuspendLayout();
            this.ultraGroupBox2.SuspendLayout();
            this.tlpWorkplaceOptions.SuspendLayout();
            this.flpInstitutionButtons.SuspendLayout();
            this.grpInstUnit.SuspendLayout();
            this.grpInstitution.SuspendLayout();
            this.tlpNotes.SuspendLayout();
            this.tlpInstInner.SuspendLayout();
            this.panInstContact.SuspendLayout();
            this.panInstName.SuspendLayout();
            this.tlpInstSection.SuspendLayout();
            this.panInstSection.SuspendLayout();
            this.panDuplicityRight.SuspendLayout();
            this.panPersonProfiles.SuspendLayout();
            this.panInstitutionProfiles.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.sData.SuspendLayout();
            this.tlpMissingSalesData.SuspendLayout();
            this.panSharedTop.SuspendLayout();
            this.tlpWorkplace.SuspendLayout();
            this.flpHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBottom
            // 
            this.panBottom.Controls.Add(this.btnPrevious);
            this.panBottom.Controls.Add(this.btnNext);
            this.panBottom.Controls.Add(this.btnSaveUR);
            this.panBottom.Controls.Add(this.btnSend);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Height = 40;
            this.panBottom.Name = "panBottom";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabMain.Controls.Add(this.ultraTabPageControl1);
            this.tabMain.Controls.Add(this.ultraTabPageControl2);
            this.tabMain.Controls.Add(this.ultraTabPageControl3);
            this.tabMain.Controls.Add(this.ultraTabPageControl4);
            this.tabMain.Controls.Add(this.ultraTabPageControl5);
            this.tabMain.Controls.Add(this.ultraTabPageControl6);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Name = "tabMain";
            this.tabMain.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = "tabPerson";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "Person";
            ultraTab2.Key = "tabWorkplace";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "Workplace";
            ultraTab3.Key = "tabInstitution";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "Institution";
            ultraTab4.Key = "tabDuplicity";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "Duplicity";
            ultraTab5.Key = "tabMissingSales";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "Missing sales";
            ultraTab6.Key = "tabSummary";
            ultraTab6.TabPage = this.ultraTabPageControl6;
            ultraTab6.Text = "Summary";
            this.tabMain.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            this.tabMain.SelectedTabChanged += this.tabMain_SelectedTabChanged;
            this.tabMain.SelectedTabChanging += this.tabMain_SelectedTabChanging;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.tlpPersonDetail);
            this.ultraTabPageControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.tlpWorkplace);
            this.ultraTabPageControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.grpInstitution);
            this.ultraTabPageControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.panDuplicityRight);
            this.ultraTabPageControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.tlpMissingSalesData);
            this.ultraTabPageControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            // 
            // btnNext
            // 
            this.btnNext.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnNext.Width = 100;
            this.btnNext.Name = "btnNext";
            this.btnNext.Text = "Next";
            this.btnNext.Click += this.btnNext_Click;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnPrevious.Width = 100;
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Text = "Previous";
            this.btnPrevious.Click += this.btnPrevious_Click;
            // 
            // grpNotes
            // 
            this.grpNotes.Controls.Add(this.tlpNotes);
            this.grpNotes.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpNotes.Height = 200;
            this.grpNotes.Name = "grpNotes";
            this.grpNotes.Text = "Notes";
            // 
            // grpOperatorNote
            // 
            this.grpOperatorNote.Controls.Add(this.txtOperatorNotes);
            this.grpOperatorNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpOperatorNote.Name = "grpOperatorNote";
            this.grpOperatorNote.Text = "Operator Note";
            // 
            // txtOperatorNotes
            // 
            this.txtOperatorNotes.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtOperatorNotes.Name = "txtOperatorNotes";
            // 
            // grpUserNotes
            // 
            this.grpUserNotes.Controls.Add(this.txtUserNotesNew);
            this.grpUserNotes.Controls.Add(this.txtUserNotesOld);
            this.grpUserNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpUserNotes.Name = "grpUserNotes";
            this.grpUserNotes.Text = "User Notes";
            // 
            // txtUserNotesNew
            // 
            this.txtUserNotesNew.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtUserNotesNew.Name = "txtUserNotesNew";
            this.txtUserNotesNew.Validated += this.txtUserNotesNew_Validated;
            this.txtUserNotesNew.Enter += this.txtUserNotesNew_Enter;
            // 
            // txtUserNotesOld
            // 
            this.txtUserNotesOld.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtUserNotesOld.Name = "txtUserNotesOld";
            this.txtUserNotesOld.ReadOnly = true;
            // 
            // lblRequestType
            // 
            this.lblRequestType.AutoSize = true;
            this.lblRequestType.Name = "lblRequestType";
            this.lblRequestType.Text = "Request Type";
            // 
            // ChangeRequest_lblCaption
            // 
            this.ChangeRequest_lblCaption.AutoSize = true;
            this.ChangeRequest_lblCaption.Name = "ChangeRequest_lblCaption";
            this.ChangeRequest_lblCaption.Text = "Caption";
            // 
            // lblObjectName
            // 
            this.lblObjectName.AutoSize = true;
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Text = "Object Name";
            // 
            // lblStepCounter
            // 
            this.lblStepCounter.AutoSize = true;
            this.lblStepCounter.Name = "lblStepCounter";
            this.lblStepCounter.Text = "Step Counter";
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.grpNotes);
            this.ultraTabPageControl6.Controls.Add(this.updateRequestDiffXsltCTRL1);
            this.ultraTabPageControl6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            // 
            // grpPersonName
            // 
            this.grpPersonName.Controls.Add(this.txtIDNO2);
            this.grpPersonName.Controls.Add(this.lblIDNO2Label);
            this.grpPersonName.Controls.Add(this.dtBirthdate);
            this.grpPersonName.Controls.Add(this.lblBirthdate);
            this.grpPersonName.Controls.Add(this.lstPersonType);
            this.grpPersonName.Controls.Add(this.lblPersonType);
            this.grpPersonName.Controls.Add(this.lstGender);
            this.grpPersonName.Controls.Add(this.lblGender);
            this.grpPersonName.Controls.Add(this.txtTitleAfter);
            this.grpPersonName.Controls.Add(this.lblTitleAfter);
            this.grpPersonName.Controls.Add(this.txtLastName);
            this.grpPersonName.Controls.Add(this.lblLastName);
            this.grpPersonName.Controls.Add(this.txtMiddleName);
            this.grpPersonName.Controls.Add(this.lblMiddleName);
            this.grpPersonName.Controls.Add(this.txtFirstName);
            this.grpPersonName.Controls.Add(this.lblFName);
            this.grpPersonName.Controls.Add(this.txtTitleBefore);
            this.grpPersonName.Controls.Add(this.lblTitleBefore);
            this.grpPersonName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPersonName.Name = "grpPersonName";
            this.grpPersonName.Text = "Person Name";
            // 
            // grpPersonProfile
            // 
            this.grpPersonProfile.Controls.Add(this.tlpPersonProfile);
            this.grpPersonProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPersonProfile.Name = "grpPersonProfile";
            this.grpPersonProfile.Text = "Person Profile";
            // 
            // grpInstitutionProfile
            // 
            this.grpInstitutionProfile.Controls.Add(this.tlpInstitutionProfile);
            this.grpInstitutionProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpInstitutionProfile.Name = "grpInstitutionProfile";
            this.grpInstitutionProfile.Text = "Institution Profile";
            // 
            // lblGender
            // 
            this.lblGender.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGender.Name = "lblGender";
            this.lblGender.Text = "Gender";
            // 
            // lstGender
            // 
            this.lstGender.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstGender.Name = "lstGender";
            this.lstGender.Validated += this.lstGender_Validated;
            // 
            // lblTitleAfter
            // 
            this.lblTitleAfter.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitleAfter.Name = "lblTitleAfter";
            this.lblTitleAfter.Text = "Title After";
            // 
            // lblLastName
            // 
            this.lblLastName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Text = "Last Name";
            // 
            // lblMiddleName
            // 
            this.lblMiddleName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMiddleName.Name = "lblMiddleName";
            this.lblMiddleName.Text = "Middle Name";
            // 
            // lblFName
            // 
            this.lblFName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFName.Name = "lblFName";
            this.lblFName.Text = "FName";
            // 
            // lblTitleBefore
            // 
            this.lblTitleBefore.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitleBefore.Name = "lblTitleBefore";
            this.lblTitleBefore.Text = "Title Before";
            // 
            // txtTitleBefore
            // 
            this.txtTitleBefore.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTitleBefore.Name = "txtTitleBefore";
            this.txtTitleBefore.Validated += this.txtTitleBefore_Validated;
            // 
            // txtFirstName
            // 
            this.txtFirstName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Validated += this.txtFirstName_Validated;
            // 
            // txtTitleAfter
            // 
            this.txtTitleAfter.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTitleAfter.Name = "txtTitleAfter";
            this.txtTitleAfter.Validated += this.txtTitleAfter_Validated;
            // 
            // txtMiddleName
            // 
            this.txtMiddleName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtMiddleName.Name = "txtMiddleName";
            this.txtMiddleName.Validated += this.txtMiddleName_Validated;
            // 
            // txtLastName
            // 
            this.txtLastName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Validated += this.txtLastName_Validated;
            // 
            // lblPersonType
            // 
            this.lblPersonType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPersonType.Name = "lblPersonType";
            this.lblPersonType.Text = "Person Type";
            // 
            // lstPersonType
            // 
            this.lstPersonType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstPersonType.Name = "lstPersonType";
            this.lstPersonType.Validated += this.lstPersonType_Validated;
            // 
            // tlpPersonDetail
            // 
            this.tlpPersonDetail.ColumnCount = 1;
            this.tlpPersonDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPersonDetail.AutoScroll = true;
            this.tlpPersonDetail.Controls.Add(this.grpPersonName);
            this.tlpPersonDetail.Controls.Add(this.grpSpecialization);
            this.tlpPersonDetail.Controls.Add(this.panPersonProfiles);
            this.tlpPersonDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPersonDetail.Name = "tlpPersonDetail";
            // 
            // tlpPersonProfile
            // 
            this.tlpPersonProfile.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpPersonProfile.Name = "tlpPersonProfile";
            // 
            // tlpInstitutionProfile
            // 
            this.tlpInstitutionProfile.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpInstitutionProfile.Name = "tlpInstitutionProfile";
            // 
            // btnPickInstitution
            // 
            this.btnPickInstitution.Name = "btnPickInstitution";
            this.btnPickInstitution.Text = "Pick Institution";
            this.btnPickInstitution.Click += this.btnPickInstitution_Click;
            // 
            // btnCreateNewInstitution
            // 
            this.btnCreateNewInstitution.Name = "btnCreateNewInstitution";
            this.btnCreateNewInstitution.Text = "Create New Institution";
            this.btnCreateNewInstitution.Click += this.btnCreateNewInstitution_Click;
            // 
            // addressEditCTRLworkplace
            // 
            this.addressEditCTRLworkplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addressEditCTRLworkplace.Name = "addressEditCTRLworkplace";
            this.addressEditCTRLworkplace.OnAddressChanged += this.addressEditCTRLworkplace_OnAddressChanged;
            // 
            // contactInformationEditWorkplace
            // 
            this.contactInformationEditWorkplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contactInformationEditWorkplace.Name = "contactInformationEditWorkplace";
            this.contactInformationEditWorkplace.OnContactInfoChanged += this.contactInformationEditCTRL1_OnContactInfoChanged;
            // 
            // grpSpecialization
            // 
            this.grpSpecialization.Controls.Add(this.lstSpecialization3);
            this.grpSpecialization.Controls.Add(this.lblSpecialization3);
            this.grpSpecialization.Controls.Add(this.lstSpecialization2);
            this.grpSpecialization.Controls.Add(this.lblSpecialization2);
            this.grpSpecialization.Controls.Add(this.lstSpecialization1);
            this.grpSpecialization.Controls.Add(this.lblSpecialization1);
            this.grpSpecialization.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSpecialization.Name = "grpSpecialization";
            this.grpSpecialization.Text = "Specialization";
            // 
            // lstSpecialization1
            // 
            this.lstSpecialization1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstSpecialization1.Name = "lstSpecialization1";
            this.lstSpecialization1.Validated += this.lstSpecizalition1_Validated;
            // 
            // lstSpecialization3
            // 
            this.lstSpecialization3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstSpecialization3.Name = "lstSpecialization3";
            this.lstSpecialization3.Validated += this.lstSpecizalition3_Validated;
            // 
            // lblSpecialization3
            // 
            this.lblSpecialization3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpecialization3.Name = "lblSpecialization3";
            this.lblSpecialization3.Text = "Specialization3";
            // 
            // lblSpecialization2
            // 
            this.lblSpecialization2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpecialization2.Name = "lblSpecialization2";
            this.lblSpecialization2.Text = "Specialization2";
            // 
            // lblSpecialization1
            // 
            this.lblSpecialization1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSpecialization1.Name = "lblSpecialization1";
            this.lblSpecialization1.Text = "Specialization1";
            // 
            // lstSpecialization2
            // 
            this.lstSpecialization2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstSpecialization2.Name = "lstSpecialization2";
            this.lstSpecialization2.Validated += this.lstSpecizalition2_Validated;
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.Controls.Add(this.tlpWorkplaceOptions);
            this.ultraGroupBox2.Controls.Add(this.flpInstitutionButtons);
            this.ultraGroupBox2.Controls.Add(this.txtInstitution);
            this.ultraGroupBox2.Controls.Add(this.lblWorkplaceInstitution);
            this.ultraGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Text = "ultra Group Box2";
            // 
            // lblWorkplaceInstitution
            // 
            this.lblWorkplaceInstitution.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblWorkplaceInstitution.Name = "lblWorkplaceInstitution";
            this.lblWorkplaceInstitution.Text = "Workplace Institution";
            // 
            // txtInstitution
            // 
            this.txtInstitution.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtInstitution.Name = "txtInstitution";
            this.txtInstitution.Validated += this.txtInstitution_Validated;
            // 
            // cmbWpInstUnit
            // 
            this.cmbWpInstUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbWpInstUnit.Name = "cmbWpInstUnit";
            this.cmbWpInstUnit.Validated += this.cmbWpInstUnit_Validated;
            // 
            // lstPosition
            // 
            this.lstPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPosition.Name = "lstPosition";
            this.lstPosition.Validated += this.lstPosition_Validated;
            // 
            // lblPosition
            // 
            this.lblPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPosition.Name = "lblPosition";
            this.lblPosition.Text = "Position";
            // 
            // lblSection2
            // 
            this.lblSection2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSection2.Name = "lblSection2";
            this.lblSection2.Text = "Section2";
            // 
            // tlpWorkplaceOptions
            // 
            this.tlpWorkplaceOptions.ColumnCount = 2;
            this.tlpWorkplaceOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpWorkplaceOptions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpWorkplaceOptions.AutoScroll = true;
            this.tlpWorkplaceOptions.Controls.Add(this.lblSection2);
            this.tlpWorkplaceOptions.Controls.Add(this.cmbWpInstUnit);
            this.tlpWorkplaceOptions.Controls.Add(this.lblPosition);
            this.tlpWorkplaceOptions.Controls.Add(this.lstPosition);
            this.tlpWorkplaceOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpWorkplaceOptions.Name = "tlpWorkplaceOptions";
            // 
            // flpInstitutionButtons
            // 
            this.flpInstitutionButtons.AutoScroll = true;
            this.flpInstitutionButtons.Controls.Add(this.btnPickInstitution);
            this.flpInstitutionButtons.Controls.Add(this.btnCreateNewInstitution);
            this.flpInstitutionButtons.Controls.Add(this.btnCopyAddress);
            this.flpInstitutionButtons.Controls.Add(this.btnShowSection);
            this.flpInstitutionButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpInstitutionButtons.Name = "flpInstitutionButtons";
            // 
            // btnCopyAddress
            // 
            this.btnCopyAddress.Name = "btnCopyAddress";
            this.btnCopyAddress.Text = "Copy Address";
            this.btnCopyAddress.Click += this.btnCopyAddress_Click;
            // 
            // grpInstUnit
            // 
            this.grpInstUnit.Controls.Add(this.tlpInstSection);
            this.grpInstUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpInstUnit.Name = "grpInstUnit";
            this.grpInstUnit.Text = "Inst Unit";
            // 
            // btnModifySection
            // 
            this.btnModifySection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnModifySection.Name = "btnModifySection";
            this.btnModifySection.Text = "Modify Section";
            this.btnModifySection.Click += this.btnModifySection_Click;
            // 
            // lblSection
            // 
            this.lblSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSection.Name = "lblSection";
            this.lblSection.Text = "Section";
            // 
            // btnAddSection
            // 
            this.btnAddSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddSection.Name = "btnAddSection";
            this.btnAddSection.Text = "Add Section";
            this.btnAddSection.Click += this.btnAddSection_Click;
            // 
            // addressEditCTRLsection
            // 
            this.addressEditCTRLsection.Dock = System.Windows.Forms.DockStyle.Top;
            this.addressEditCTRLsection.Name = "addressEditCTRLsection";
            this.addressEditCTRLsection.OnAddressChanged += this.addressEditCTRLsection_OnAddressChanged;
            // 
            // contactInformationEditCTRLsection
            // 
            this.contactInformationEditCTRLsection.Dock = System.Windows.Forms.DockStyle.Top;
            this.contactInformationEditCTRLsection.Name = "contactInformationEditCTRLsection";
            this.contactInformationEditCTRLsection.OnContactInfoChanged += this.contactInformationEditCTRLsection_OnContactInfoChanged;
            // 
            // lstInstUnit
            // 
            this.lstInstUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstInstUnit.Name = "lstInstUnit";
            this.lstInstUnit.Validated += this.lstInstUnit_Validated;
            this.lstInstUnit.TextChanged += this.lstInstUnit_TextChanged;
            this.lstInstUnit.ValueChanged += this.lstInstUnit_ValueChanged;
            // 
            // grpInstitution
            // 
            this.grpInstitution.Controls.Add(this.tlpInstInner);
            this.grpInstitution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpInstitution.Name = "grpInstitution";
            this.grpInstitution.Text = "Institution";
            // 
            // addressEditCTRLinst
            // 
            this.addressEditCTRLinst.Dock = System.Windows.Forms.DockStyle.Top;
            this.addressEditCTRLinst.Name = "addressEditCTRLinst";
            this.addressEditCTRLinst.OnAddressChanged += this.addressEditCTRLinst_OnAddressChanged;
            // 
            // contactInformationEditCTRLinst
            // 
            this.contactInformationEditCTRLinst.Dock = System.Windows.Forms.DockStyle.Top;
            this.contactInformationEditCTRLinst.Name = "contactInformationEditCTRLinst";
            this.contactInformationEditCTRLinst.OnContactInfoChanged += this.contactInformationEditCTRLinst_OnContactInfoChanged;
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Text = "Company Name";
            // 
            // txtCompanyName
            // 
            this.txtCompanyName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Validated += this.txtCompanyName_Validated;
            // 
            // lblInstType
            // 
            this.lblInstType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblInstType.Name = "lblInstType";
            this.lblInstType.Text = "Inst Type";
            // 
            // lstInstitutionType
            // 
            this.lstInstitutionType.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstInstitutionType.Name = "lstInstitutionType";
            this.lstInstitutionType.Validated += this.lstInstitutionType_Validated;
            // 
            // tlpNotes
            // 
            this.tlpNotes.ColumnCount = 1;
            this.tlpNotes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpNotes.AutoScroll = true;
            this.tlpNotes.Controls.Add(this.grpUserNotes);
            this.tlpNotes.Controls.Add(this.grpOperatorNote);
            this.tlpNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpNotes.Name = "tlpNotes";
            // 
            // tlpInstInner
            // 
            this.tlpInstInner.ColumnCount = 1;
            this.tlpInstInner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpInstInner.AutoScroll = true;
            this.tlpInstInner.Controls.Add(this.panInstName);
            this.tlpInstInner.Controls.Add(this.panInstContact);
            this.tlpInstInner.Controls.Add(this.panInstitutionProfiles);
            this.tlpInstInner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpInstInner.Name = "tlpInstInner";
            // 
            // panInstContact
            // 
            this.panInstContact.Controls.Add(this.contactInformationEditCTRLinst);
            this.panInstContact.Controls.Add(this.addressEditCTRLinst);
            this.panInstContact.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstContact.Name = "panInstContact";
            // 
            // panInstName
            // 
            this.panInstName.Controls.Add(this.btnPickChainProvider);
            this.panInstName.Controls.Add(this.teChainProvider);
            this.panInstName.Controls.Add(this.lblChainProvider);
            this.panInstName.Controls.Add(this.txtIBAN);
            this.panInstName.Controls.Add(this.lblIBAN);
            this.panInstName.Controls.Add(this.txtDIC);
            this.panInstName.Controls.Add(this.lblDICLabel);
            this.panInstName.Controls.Add(this.txtICO);
            this.panInstName.Controls.Add(this.lblICO);
            this.panInstName.Controls.Add(this.lstInstitutionType);
            this.panInstName.Controls.Add(this.lblInstType);
            this.panInstName.Controls.Add(this.txtCompanyName);
            this.panInstName.Controls.Add(this.lblCompanyName);
            this.panInstName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstName.Name = "panInstName";
            // 
            // tlpInstSection
            // 
            this.tlpInstSection.ColumnCount = 2;
            this.tlpInstSection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tlpInstSection.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpInstSection.AutoScroll = true;
            this.tlpInstSection.Controls.Add(this.lblSection);
            this.tlpInstSection.Controls.Add(this.lstInstUnit);
            this.tlpInstSection.Controls.Add(this.btnAddSection);
            this.tlpInstSection.Controls.Add(this.btnModifySection);
            this.tlpInstSection.Controls.Add(this.panInstSection);
            this.tlpInstSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpInstSection.Name = "tlpInstSection";
            // 
            // panInstSection
            // 
            this.panInstSection.Controls.Add(this.contactInformationEditCTRLsection);
            this.panInstSection.Controls.Add(this.addressEditCTRLsection);
            this.panInstSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstSection.Name = "panInstSection";
            // 
            // panDuplicityRight
            // 
            this.panDuplicityRight.Controls.Add(this.ultraOptionSet1);
            this.panDuplicityRight.Controls.Add(this.optMerge);
            this.panDuplicityRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDuplicityRight.Name = "panDuplicityRight";
            // 
            // panPersonProfiles
            // 
            this.panPersonProfiles.Controls.Add(this.grpPersonProfile);
            this.panPersonProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPersonProfiles.Name = "panPersonProfiles";
            // 
            // panInstitutionProfiles
            // 
            this.panInstitutionProfiles.Controls.Add(this.grpInstitutionProfile);
            this.panInstitutionProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInstitutionProfiles.Name = "panInstitutionProfiles";
            // 
            // btnRemoveItem
            // 
            this.btnRemoveItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveItem.Name = "btnRemoveItem";
            this.btnRemoveItem.Text = "Remove Item";
            this.btnRemoveItem.Click += this.btnRemoveItem_Click;
            // 
            // btnAddItem
            // 
            this.btnAddItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.Text = "Add Item";
            this.btnAddItem.Click += this.btnAddItem_Click;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.AutoScroll = true;
            this.tableLayoutPanel3.Controls.Add(this.btnAddItem);
            this.tableLayoutPanel3.Controls.Add(this.btnRemoveItem);
            this.tableLayoutPanel3.Controls.Add(this.btnRemoveAllItems);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // lblMSDAmount
            // 
            this.lblMSDAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMSDAmount.Name = "lblMSDAmount";
            this.lblMSDAmount.Text = "MSDAmount";
            // 
            // lblMSDDistributor
            // 
            this.lblMSDDistributor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMSDDistributor.Name = "lblMSDDistributor";
            this.lblMSDDistributor.Text = "MSDDistributor";
            // 
            // lblMSDDate
            // 
            this.lblMSDDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMSDDate.Name = "lblMSDDate";
            this.lblMSDDate.Text = "MSDDate";
            // 
            // dteMissingSD
            // 
            this.dteMissingSD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dteMissingSD.Name = "dteMissingSD";
            this.dteMissingSD.ValueChanged += this.dteMissingSD_ValueChanged;
            // 
            // lblMSDProducts
            // 
            this.lblMSDProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMSDProducts.Name = "lblMSDProducts";
            this.lblMSDProducts.Text = "MSDProducts";
            // 
            // numMSDAmount
            // 
            this.numMSDAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numMSDAmount.Name = "numMSDAmount";
            this.numMSDAmount.Validated += this.uneMSDAmount_Validated;
            // 
            // sData
            // 
            this.sData.ColumnCount = 2;
            this.sData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.sData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sData.AutoScroll = true;
            this.sData.Controls.Add(this.lblMSDDate);
            this.sData.Controls.Add(this.dteMissingSD);
            this.sData.Controls.Add(this.lblMSDDistributor);
            this.sData.Controls.Add(this.cmbMSDDistributor);
            this.sData.Controls.Add(this.lblMSDProducts);
            this.sData.Controls.Add(this.multiCmbProducts);
            this.sData.Controls.Add(this.lblMSDAmount);
            this.sData.Controls.Add(this.numMSDAmount);
            this.sData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sData.Name = "sData";
            // 
            // tlpMissingSalesData
            // 
            this.tlpMissingSalesData.ColumnCount = 1;
            this.tlpMissingSalesData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMissingSalesData.AutoScroll = true;
            this.tlpMissingSalesData.Controls.Add(this.sData);
            this.tlpMissingSalesData.Controls.Add(this.tableLayoutPanel3);
            this.tlpMissingSalesData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMissingSalesData.Name = "tlpMissingSalesData";
            // 
            // panSharedTop
            // 
            this.panSharedTop.Controls.Add(this.flpHeader);
            this.panSharedTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panSharedTop.Height = 64;
            this.panSharedTop.Name = "panSharedTop";
            // 
            // lblStepName
            // 
            this.lblStepName.AutoSize = true;
            this.lblStepName.Name = "lblStepName";
            this.lblStepName.Text = "Step Name";
            // 
            // lblStepInfo
            // 
            this.lblStepInfo.AutoSize = true;
            this.lblStepInfo.Name = "lblStepInfo";
            this.lblStepInfo.Text = "Step Info";
            // 
            // updateRequestDiffXsltCTRL1
            // 
            this.updateRequestDiffXsltCTRL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updateRequestDiffXsltCTRL1.Name = "updateRequestDiffXsltCTRL1";
            // 
            // tlpWorkplace
            // 
            this.tlpWorkplace.ColumnCount = 1;
            this.tlpWorkplace.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpWorkplace.AutoScroll = true;
            this.tlpWorkplace.Controls.Add(this.ultraGroupBox2);
            this.tlpWorkplace.Controls.Add(this.addressEditCTRLworkplace);
            this.tlpWorkplace.Controls.Add(this.contactInformationEditWorkplace);
            this.tlpWorkplace.Controls.Add(this.grpInstUnit);
            this.tlpWorkplace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpWorkplace.Name = "tlpWorkplace";
            // 
            // lblChainProvider
            // 
            this.lblChainProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblChainProvider.Name = "lblChainProvider";
            this.lblChainProvider.Text = "Chain Provider";
            // 
            // btnSaveUR
            // 
            this.btnSaveUR.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSaveUR.Width = 100;
            this.btnSaveUR.Name = "btnSaveUR";
            this.btnSaveUR.Text = "Save UR";
            this.btnSaveUR.Click += this.btnSave_Click;
            // 
            // btnSend
            // 
            this.btnSend.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSend.Width = 100;
            this.btnSend.Name = "btnSend";
            this.btnSend.Text = "Send";
            this.btnSend.Click += this.btnSend_Click;
            // 
            // ultraOptionSet1
            // 
            this.ultraOptionSet1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraOptionSet1.Name = "ultraOptionSet1";
            // 
            // optMerge
            // 
            this.optMerge.Dock = System.Windows.Forms.DockStyle.Top;
            this.optMerge.Name = "optMerge";
            this.optMerge.DoubleClick += this.optMerge_DoubleClick;
            this.optMerge.ValueChanged += this.optMerge_ValueChanged;
            // 
            // btnRemoveAllItems
            // 
            this.btnRemoveAllItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRemoveAllItems.Name = "btnRemoveAllItems";
            this.btnRemoveAllItems.Text = "Remove All Items";
            this.btnRemoveAllItems.Click += this.btnRemoveAllItems_Click;
            // 
            // flpHeader
            // 
            this.flpHeader.AutoScroll = true;
            this.flpHeader.Controls.Add(this.ChangeRequest_lblCaption);
            this.flpHeader.Controls.Add(this.lblRequestType);
            this.flpHeader.Controls.Add(this.lblObjectName);
            this.flpHeader.Controls.Add(this.lblStepCounter);
            this.flpHeader.Controls.Add(this.lblStepName);
            this.flpHeader.Controls.Add(this.lblStepInfo);
            this.flpHeader.Controls.Add(this.btnViewDetail);
            this.flpHeader.Controls.Add(this.lblRequestDate);
            this.flpHeader.Controls.Add(this.dtRequestDate);
            this.flpHeader.Controls.Add(this.lblRequestReason);
            this.flpHeader.Controls.Add(this.cmbRequestReason);
            this.flpHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpHeader.Name = "flpHeader";
            // 
            // cmbMSDDistributor
            // 
            this.cmbMSDDistributor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMSDDistributor.Name = "cmbMSDDistributor";
            this.cmbMSDDistributor.Validated += this.uteMSDDistributor_Validated;
            // 
            // multiCmbProducts
            // 
            this.multiCmbProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiCmbProducts.Name = "multiCmbProducts";
            this.multiCmbProducts.Validated += this.uteMSDProducts_Validated;
            // 
            // btnPickChainProvider
            // 
            this.btnPickChainProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnPickChainProvider.Name = "btnPickChainProvider";
            this.btnPickChainProvider.Text = "Pick Chain Provider";
            this.btnPickChainProvider.Click += this.btnPickChainProvider_Click;
            // 
            // teChainProvider
            // 
            this.teChainProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.teChainProvider.Name = "teChainProvider";
            // 
            // btnViewDetail
            // 
            this.btnViewDetail.Name = "btnViewDetail";
            this.btnViewDetail.Text = "View Detail";
            this.btnViewDetail.Click += this.btnViewDetail_Click;
            // 
            // lblIBAN
            // 
            this.lblIBAN.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIBAN.Name = "lblIBAN";
            this.lblIBAN.Text = "IBAN";
            // 
            // txtIBAN
            // 
            this.txtIBAN.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtIBAN.Name = "txtIBAN";
            this.txtIBAN.Validated += this.txtIBAN_Validated;
            // 
            // lblICO
            // 
            this.lblICO.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblICO.Name = "lblICO";
            this.lblICO.Text = "ICO";
            // 
            // txtICO
            // 
            this.txtICO.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtICO.Name = "txtICO";
            this.txtICO.Validated += this.txtICO_Validated;
            // 
            // lblDICLabel
            // 
            this.lblDICLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDICLabel.Name = "lblDICLabel";
            this.lblDICLabel.Text = "DICLabel";
            // 
            // txtDIC
            // 
            this.txtDIC.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtDIC.Name = "txtDIC";
            this.txtDIC.Validated += this.txtDIC_Validated;
            // 
            // lblIDNO2Label
            // 
            this.lblIDNO2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIDNO2Label.Name = "lblIDNO2Label";
            this.lblIDNO2Label.Text = "IDNO2Label";
            // 
            // txtIDNO2
            // 
            this.txtIDNO2.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtIDNO2.Name = "txtIDNO2";
            this.txtIDNO2.Validated += this.txtIDNO2_Validated;
            // 
            // lblBirthdate
            // 
            this.lblBirthdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblBirthdate.Name = "lblBirthdate";
            this.lblBirthdate.Text = "Birthdate";
            // 
            // dtBirthdate
            // 
            this.dtBirthdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.dtBirthdate.Name = "dtBirthdate";
            this.dtBirthdate.Validated += this.dtBirthdate_Validated;
            // 
            // btnShowSection
            // 
            this.btnShowSection.Name = "btnShowSection";
            this.btnShowSection.Text = "Show Section";
            this.btnShowSection.Click += this.btnShowSection_Click;
            // 
            // lblRequestDate
            // 
            this.lblRequestDate.AutoSize = true;
            this.lblRequestDate.Name = "lblRequestDate";
            this.lblRequestDate.Text = "Request Date";
            // 
            // lblRequestReason
            // 
            this.lblRequestReason.AutoSize = true;
            this.lblRequestReason.Name = "lblRequestReason";
            this.lblRequestReason.Text = "Request Reason";
            // 
            // dtRequestDate
            // 
            this.dtRequestDate.Name = "dtRequestDate";
            this.dtRequestDate.ValueChanged += this.dtRequestDate_ValueChanged;
            // 
            // cmbRequestReason
            // 
            this.cmbRequestReason.Name = "cmbRequestReason";
            this.cmbRequestReason.Validated += this.cmbRequestReason_Validated;
            // 
            // UpdateRequestDetailFRM
            // 
            this.ClientSize = new System.Drawing.Size(900, 700);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.panSharedTop);
            this.Controls.Add(this.panBottom);
            this.Name = "UpdateRequestDetailFRM";
            this.Text = "Update request";
            this.panBottom.ResumeLayout(false);
            this.ultraTabSharedControlsPage1.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.grpNotes.ResumeLayout(false);
            this.grpOperatorNote.ResumeLayout(false);
            this.grpUserNotes.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.grpPersonName.ResumeLayout(false);
            this.grpPersonProfile.ResumeLayout(false);
            this.grpInstitutionProfile.ResumeLayout(false);
            this.tlpPersonDetail.ResumeLayout(false);
            this.tlpPersonProfile.ResumeLayout(false);
            this.tlpInstitutionProfile.ResumeLayout(false);
            this.grpSpecialization.ResumeLayout(false);
            this.ultraGroupBox2.ResumeLayout(false);
            this.tlpWorkplaceOptions.ResumeLayout(false);
            this.flpInstitutionButtons.ResumeLayout(false);
            this.grpInstUnit.ResumeLayout(false);
            this.grpInstitution.ResumeLayout(false);
            this.tlpNotes.ResumeLayout(false);
            this.tlpInstInner.ResumeLayout(false);
            this.panInstContact.ResumeLayout(false);
            this.panInstName.ResumeLayout(false);
            this.tlpInstSection.ResumeLayout(false);
            this.panInstSection.ResumeLayout(false);
            this.panDuplicityRight.ResumeLayout(false);
            this.panPersonProfiles.ResumeLayout(false);
            this.panInstitutionProfiles.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.sData.ResumeLayout(false);
            this.tlpMissingSalesData.ResumeLayout(false);
            this.panSharedTop.ResumeLayout(false);
            this.tlpWorkplace.ResumeLayout(false);
            this.flpHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
