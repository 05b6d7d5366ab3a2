namespace TelsaVio.Client.Win.App.Forms.Finance.Contract
{
    using System.ComponentModel;
    using welvolor.dalnetix.Client.Win.Base.Controls;
    using TelsaVio.Client.Win.App.Forms.Controls;

    public partial class ContractListLegacyHeader
    {
        private Infragistics.Win.Misc.UltraButton cmdBasicReset;
        private Infragistics.Win.Misc.UltraButton cmdRunSearch;
        private Infragistics.Win.Misc.UltraLabel lblBaseContratCaption;
        private ImprovedPanelCTRL panSearch;
        private welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.SearchCustomFieldCTRL searchCF;
        private TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeCTRL searchContractState;
        private TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeCTRL searchContractType;
        private SearchNameCTRL searchNameInstitutionCTRL;
        private SearchNameCTRL searchNamePersonInChargeCTRL;
        private SearchUserCTRL searchUserOwnerCTRL;
        private SearchDateCTRL searchSignatureDateCTRL;
        private Infragistics.Win.Misc.UltraLabel lblContrNo;
        private Infragistics.Win.Misc.UltraLabel label1;
        private Infragistics.Win.Misc.UltraLabel label2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtContractNumber2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtContractNumber1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtContractNumber0;
        private Infragistics.Win.Misc.UltraLabel lblBUM;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstBum;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBox1;

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContractListLegacyHeader));
            this.panSearch = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdBasicReset = new Infragistics.Win.Misc.UltraButton();
            this.lblBaseContratCaption = new Infragistics.Win.Misc.UltraLabel();
            this.label2 = new Infragistics.Win.Misc.UltraLabel();
            this.label1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtContractNumber2 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtContractNumber1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.searchContractState = new TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeCTRL();
            this.searchContractType = new TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeCTRL();
            this.searchNameInstitutionCTRL = new SearchNameCTRL();
            this.searchNamePersonInChargeCTRL = new SearchNameCTRL();
            this.searchUserOwnerCTRL = new SearchUserCTRL();
            this.txtContractNumber0 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.searchSignatureDateCTRL = new SearchDateCTRL();
            this.lblContrNo = new Infragistics.Win.Misc.UltraLabel();
            this.lblBUM = new Infragistics.Win.Misc.UltraLabel();
            this.lstBum = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.cmdRunSearch = new Infragistics.Win.Misc.UltraButton();
            this.ultraPictureBox1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.searchCF = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.SearchCustomFieldCTRL();
            this.panSearch.SuspendLayout();
            this.txtContractNumber2.BeginInit();
            this.txtContractNumber1.BeginInit();
            this.txtContractNumber0.BeginInit();
            this.lstBum.BeginInit();
            this.SuspendLayout();
            // 
            // panSearch
            // 
            this.panSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panSearch.Controls.Add(this.cmdBasicReset);
            this.panSearch.Controls.Add(this.lblBaseContratCaption);
            this.panSearch.Controls.Add(this.label2);
            this.panSearch.Controls.Add(this.label1);
            this.panSearch.Controls.Add(this.txtContractNumber2);
            this.panSearch.Controls.Add(this.txtContractNumber1);
            this.panSearch.Controls.Add(this.searchContractState);
            this.panSearch.Controls.Add(this.searchContractType);
            this.panSearch.Controls.Add(this.searchNameInstitutionCTRL);
            this.panSearch.Controls.Add(this.searchNamePersonInChargeCTRL);
            this.panSearch.Controls.Add(this.searchUserOwnerCTRL);
            this.panSearch.Controls.Add(this.txtContractNumber0);
            this.panSearch.Controls.Add(this.searchSignatureDateCTRL);
            this.panSearch.Controls.Add(this.lblContrNo);
            this.panSearch.Controls.Add(this.lblBUM);
            this.panSearch.Controls.Add(this.lstBum);
            this.panSearch.Controls.Add(this.cmdRunSearch);
            this.panSearch.Controls.Add(this.ultraPictureBox1);
            this.panSearch.Controls.Add(this.searchCF);
            this.panSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSearch.Location = new System.Drawing.Point(0, 0);
            this.panSearch.Name = "panSearch";
            this.panSearch.Size = new System.Drawing.Size(984, 260);
            this.panSearch.TabIndex = 0;
            // 
            // cmdBasicReset
            // 
            this.cmdBasicReset.Location = new System.Drawing.Point(974, 161);
            this.cmdBasicReset.Name = "cmdBasicReset";
            this.cmdBasicReset.Size = new System.Drawing.Size(150, 33);
            this.cmdBasicReset.TabIndex = 36;
            this.cmdBasicReset.Text = "Reset all conditions";
            this.cmdBasicReset.Click += new System.EventHandler(this.cmdBasicReset_Click);
            // 
            // lblBaseContratCaption
            // 
            this.lblBaseContratCaption.Location = new System.Drawing.Point(73, 32);
            this.lblBaseContratCaption.Name = "lblBaseContratCaption";
            this.lblBaseContratCaption.Size = new System.Drawing.Size(146, 22);
            this.lblBaseContratCaption.TabIndex = 35;
            this.lblBaseContratCaption.Text = "Contracts";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(553, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(8, 21);
            this.label2.TabIndex = 34;
            this.label2.Text = "-";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(460, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(8, 21);
            this.label1.TabIndex = 33;
            this.label1.Text = "-";
            // 
            // txtContractNumber2
            // 
            this.txtContractNumber2.Location = new System.Drawing.Point(564, 40);
            this.txtContractNumber2.MaxLength = 3;
            this.txtContractNumber2.Name = "txtContractNumber2";
            this.txtContractNumber2.Size = new System.Drawing.Size(40, 22);
            this.txtContractNumber2.TabIndex = 4;
            // 
            // txtContractNumber1
            // 
            this.txtContractNumber1.Location = new System.Drawing.Point(471, 40);
            this.txtContractNumber1.MaxLength = 7;
            this.txtContractNumber1.Name = "txtContractNumber1";
            this.txtContractNumber1.Size = new System.Drawing.Size(80, 22);
            this.txtContractNumber1.TabIndex = 3;
            // 
            // searchContractState
            // 
            this.searchContractState.BackColor = System.Drawing.Color.Transparent;
            this.searchContractState.ContractType = TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeEnum.State;
            this.searchContractState.FilterByRights = true;
            this.searchContractState.IGStyleSetName = "";
            this.searchContractState.Location = new System.Drawing.Point(466, 72);
            this.searchContractState.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.searchContractState.Name = "searchContractState";
            this.searchContractState.SelectedType = ((System.Collections.ArrayList)(resources.GetObject("searchContractState.SelectedType")));
            this.searchContractState.Size = new System.Drawing.Size(200, 89);
            this.searchContractState.TabIndex = 9;
            // 
            // searchContractType
            // 
            this.searchContractType.BackColor = System.Drawing.Color.Transparent;
            this.searchContractType.ContractType = TelsaVio.Client.Win.App.Controls.Finance.Contract.ContractTypeEnum.Type;
            this.searchContractType.FilterByRights = true;
            this.searchContractType.IGStyleSetName = "";
            this.searchContractType.Location = new System.Drawing.Point(466, 166);
            this.searchContractType.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.searchContractType.Name = "searchContractType";
            this.searchContractType.SelectedType = ((System.Collections.ArrayList)(resources.GetObject("searchContractType.SelectedType")));
            this.searchContractType.Size = new System.Drawing.Size(200, 89);
            this.searchContractType.TabIndex = 10;
            // 
            // searchNameInstitutionCTRL
            // 
            this.searchNameInstitutionCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchNameInstitutionCTRL.FirstName = "";
            this.searchNameInstitutionCTRL.IGStyleSetName = "";
            this.searchNameInstitutionCTRL.IsTitleStreetVisible = true;
            this.searchNameInstitutionCTRL.IsZipVisible = false;
            this.searchNameInstitutionCTRL.LastStreet = "";
            this.searchNameInstitutionCTRL.Location = new System.Drawing.Point(10, 166);
            this.searchNameInstitutionCTRL.Name = "searchNameInstitutionCTRL";
            this.searchNameInstitutionCTRL.Size = new System.Drawing.Size(240, 92);
            this.searchNameInstitutionCTRL.TabIndex = 6;
            this.searchNameInstitutionCTRL.TitleCity = "";
            this.searchNameInstitutionCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.NameTypeEnum.Institution;
            this.searchNameInstitutionCTRL.Zip = "";
            // 
            // searchNamePersonInChargeCTRL
            // 
            this.searchNamePersonInChargeCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchNamePersonInChargeCTRL.FirstName = "";
            this.searchNamePersonInChargeCTRL.IGStyleSetName = "";
            this.searchNamePersonInChargeCTRL.IsTitleStreetVisible = true;
            this.searchNamePersonInChargeCTRL.IsZipVisible = false;
            this.searchNamePersonInChargeCTRL.LastStreet = "";
            this.searchNamePersonInChargeCTRL.Location = new System.Drawing.Point(10, 72);
            this.searchNamePersonInChargeCTRL.Name = "searchNamePersonInChargeCTRL";
            this.searchNamePersonInChargeCTRL.Size = new System.Drawing.Size(240, 92);
            this.searchNamePersonInChargeCTRL.TabIndex = 5;
            this.searchNamePersonInChargeCTRL.TitleCity = "";
            this.searchNamePersonInChargeCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.NameTypeEnum.Person;
            this.searchNamePersonInChargeCTRL.Zip = "";
            // 
            // searchUserOwnerCTRL
            // 
            this.searchUserOwnerCTRL.AllowedUsers = null;
            this.searchUserOwnerCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchUserOwnerCTRL.IGStyleSetName = "";
            this.searchUserOwnerCTRL.Location = new System.Drawing.Point(258, 72);
            this.searchUserOwnerCTRL.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.searchUserOwnerCTRL.MaxSelectedUsers = 2147483647;
            this.searchUserOwnerCTRL.Name = "searchUserOwnerCTRL";
            this.searchUserOwnerCTRL.Representatives = ((System.Collections.Generic.List<TelsaVio.Core.Values.UserVO>)(resources.GetObject("searchUserOwnerCTRL.Representatives")));
            this.searchUserOwnerCTRL.SelectedOrgUnits = null;
            this.searchUserOwnerCTRL.ShowChecked = false;
            this.searchUserOwnerCTRL.ShowVisible = false;
            this.searchUserOwnerCTRL.Size = new System.Drawing.Size(200, 89);
            this.searchUserOwnerCTRL.TabIndex = 7;
            this.searchUserOwnerCTRL.Type = TelsaVio.Client.Win.App.Forms.Controls.UserTypeEnum.Contract;
            // 
            // txtContractNumber0
            // 
            this.txtContractNumber0.Location = new System.Drawing.Point(413, 40);
            this.txtContractNumber0.MaxLength = 4;
            this.txtContractNumber0.Name = "txtContractNumber0";
            this.txtContractNumber0.Size = new System.Drawing.Size(45, 22);
            this.txtContractNumber0.TabIndex = 2;
            // 
            // searchSignatureDateCTRL
            // 
            this.searchSignatureDateCTRL.BackColor = System.Drawing.Color.Transparent;
            this.searchSignatureDateCTRL.IGStyleSetName = "";
            this.searchSignatureDateCTRL.Location = new System.Drawing.Point(258, 166);
            this.searchSignatureDateCTRL.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.searchSignatureDateCTRL.Name = "searchSignatureDateCTRL";
            this.searchSignatureDateCTRL.ShowChecked = false;
            this.searchSignatureDateCTRL.ShowVisible = false;
            this.searchSignatureDateCTRL.Size = new System.Drawing.Size(200, 89);
            this.searchSignatureDateCTRL.TabIndex = 8;
            this.searchSignatureDateCTRL.Type = DateTypeEnum.Signed;
            this.searchSignatureDateCTRL.Load += new System.EventHandler(this.searchSignatureDateCTRL_Load);
            // 
            // lblContrNo
            // 
            this.lblContrNo.AutoSize = true;
            this.lblContrNo.Location = new System.Drawing.Point(297, 44);
            this.lblContrNo.Name = "lblContrNo";
            this.lblContrNo.Size = new System.Drawing.Size(87, 15);
            this.lblContrNo.TabIndex = 21;
            this.lblContrNo.Text = "Èíslo projektu:";
            // 
            // lblBUM
            // 
            this.lblBUM.AutoSize = true;
            this.lblBUM.Location = new System.Drawing.Point(297, 16);
            this.lblBUM.Name = "lblBUM";
            this.lblBUM.Size = new System.Drawing.Size(35, 15);
            this.lblBUM.TabIndex = 13;
            this.lblBUM.Text = "BUM:";
            // 
            // lstBum
            // 
            this.lstBum.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.lstBum.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstBum.Location = new System.Drawing.Point(413, 12);
            this.lstBum.MaxDropDownItems = 12;
            this.lstBum.Name = "lstBum";
            this.lstBum.Size = new System.Drawing.Size(191, 22);
            this.lstBum.TabIndex = 1;
            // 
            // cmdRunSearch
            // 
            this.cmdRunSearch.Location = new System.Drawing.Point(974, 201);
            this.cmdRunSearch.Name = "cmdRunSearch";
            this.cmdRunSearch.Size = new System.Drawing.Size(150, 50);
            this.cmdRunSearch.TabIndex = 36;
            this.cmdRunSearch.Text = "Search ...";
            this.cmdRunSearch.WrapText = false;
            this.cmdRunSearch.Click += new System.EventHandler(this.cmdRunSearch_Click);
            // 
            // ultraPictureBox1
            // 
            this.ultraPictureBox1.AutoSize = true;
            this.ultraPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.ultraPictureBox1.BorderShadowColor = System.Drawing.Color.Empty;
            this.ultraPictureBox1.Image = ((object)(resources.GetObject("ultraPictureBox1.Image")));
            this.ultraPictureBox1.Location = new System.Drawing.Point(20, 20);
            this.ultraPictureBox1.Name = "ultraPictureBox1";
            this.ultraPictureBox1.Size = new System.Drawing.Size(63, 63);
            this.ultraPictureBox1.TabIndex = 37;
            // 
            // searchCF
            // 
            this.searchCF.BackColor = System.Drawing.Color.Transparent;
            this.searchCF.IGStyleSetName = "";
            this.searchCF.Location = new System.Drawing.Point(674, 72);
            this.searchCF.Name = "searchCF";
            this.searchCF.Size = new System.Drawing.Size(292, 183);
            this.searchCF.TabIndex = 50;
            // 
            // ContractListLegacyHeader
            // 
            this.Size = new System.Drawing.Size(984, 260);
            this.Controls.Add(this.panSearch);
            this.Name = "ContractListLegacyHeader";
            this.panSearch.ResumeLayout(false);
            this.panSearch.PerformLayout();
            this.txtContractNumber2.EndInit();
            this.txtContractNumber1.EndInit();
            this.txtContractNumber0.EndInit();
            this.lstBum.EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
