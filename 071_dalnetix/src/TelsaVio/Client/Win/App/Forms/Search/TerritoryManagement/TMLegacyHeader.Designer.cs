namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    public partial class TMLegacyHeader
    {
        private System.ComponentModel.IContainer components;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdBasicSearchTopClients;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkAllPersonWithExpense;
        private Infragistics.Win.Misc.UltraLabel lblPeriod;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBasic;
        private Infragistics.Win.Misc.UltraLabel lblBannerSearch;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstGridConfig;
        private TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL userList;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox picBoxBasic;
        private System.Windows.Forms.RadioButton rbInstitution;
        private System.Windows.Forms.RadioButton rbPerson;
        private TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewCTRL schMonthViewMain;
        private System.Windows.Forms.RadioButton rbDistrict;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkNoEmptyRows;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbContractsOnly;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cbTargetGroup;
        private Infragistics.Win.Misc.UltraLabel lbTargetGroup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TMLegacyHeader));
            new Infragistics.Win.ValueList(0);
            new Infragistics.Win.ValueListItem();
            new Infragistics.Win.ValueListItem();
            var ap1 = new Infragistics.Win.Appearance();
            var ap2 = new Infragistics.Win.Appearance();
            var ap3 = new Infragistics.Win.Appearance();
            var ap4 = new Infragistics.Win.Appearance();
            chkAllPersonWithExpense = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            cmdBasicSearchTopClients = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            lblPeriod = new Infragistics.Win.Misc.UltraLabel();
            panBasic = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(components);
            lstGridConfig = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            lbTargetGroup = new Infragistics.Win.Misc.UltraLabel();
            cbTargetGroup = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            cbContractsOnly = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            userList = new TelsaVio.Client.Win.App.Forms.Controls.SearchUserCTRL();
            chkNoEmptyRows = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            rbDistrict = new System.Windows.Forms.RadioButton();
            rbInstitution = new System.Windows.Forms.RadioButton();
            rbPerson = new System.Windows.Forms.RadioButton();
            lblBannerSearch = new Infragistics.Win.Misc.UltraLabel();
            picBoxBasic = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            schMonthViewMain = new TelsaVio.Client.Win.App.Controls.Planning.ScheduleMonthViewCTRL();
            ((System.ComponentModel.ISupportInitialize)chkAllPersonWithExpense).BeginInit();
            panBasic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lstGridConfig).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbTargetGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbContractsOnly).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkNoEmptyRows).BeginInit();
            SuspendLayout();
            // 
            // chkAllPersonWithExpense
            // 
            ap1.BackColor = System.Drawing.Color.Transparent;
            ap1.TextHAlignAsString = "Left";
            ap1.TextVAlignAsString = "Top";
            chkAllPersonWithExpense.Appearance = ap1;
            chkAllPersonWithExpense.BackColor = System.Drawing.Color.Transparent;
            chkAllPersonWithExpense.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            chkAllPersonWithExpense.Location = new System.Drawing.Point(279, 137);
            chkAllPersonWithExpense.Name = "chkAllPersonWithExpense";
            chkAllPersonWithExpense.Size = new System.Drawing.Size(232, 29);
            chkAllPersonWithExpense.TabIndex = 3;
            chkAllPersonWithExpense.Text = "only with expense";
            // 
            // cmdBasicSearchTopClients
            // 
            cmdBasicSearchTopClients.Location = new System.Drawing.Point(523, 120);
            cmdBasicSearchTopClients.Name = "cmdBasicSearchTopClients";
            cmdBasicSearchTopClients.Size = new System.Drawing.Size(158, 50);
            cmdBasicSearchTopClients.TabIndex = 4;
            cmdBasicSearchTopClients.Text = "Show Report";
            cmdBasicSearchTopClients.Click += cmdBasicSearchTopClients_Click;
            // 
            // lblPeriod
            // 
            lblPeriod.AutoSize = true;
            lblPeriod.Location = new System.Drawing.Point(279, 71);
            lblPeriod.Name = "lblPeriod";
            lblPeriod.Size = new System.Drawing.Size(40, 15);
            lblPeriod.TabIndex = 6;
            lblPeriod.Text = "Period";
            // 
            // panBasic
            // 
            panBasic.AutoScroll = true;
            panBasic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panBasic.Controls.Add(chkAllPersonWithExpense);
            panBasic.Controls.Add(lstGridConfig);
            panBasic.Controls.Add(lblPeriod);
            panBasic.Controls.Add(lbTargetGroup);
            panBasic.Controls.Add(cbTargetGroup);
            panBasic.Controls.Add(cbContractsOnly);
            panBasic.Controls.Add(userList);
            panBasic.Controls.Add(chkNoEmptyRows);
            panBasic.Controls.Add(rbDistrict);
            panBasic.Controls.Add(rbInstitution);
            panBasic.Controls.Add(rbPerson);
            panBasic.Controls.Add(lblBannerSearch);
            panBasic.Controls.Add(cmdBasicSearchTopClients);
            panBasic.Controls.Add(picBoxBasic);
            panBasic.Controls.Add(schMonthViewMain);
            panBasic.Dock = System.Windows.Forms.DockStyle.Fill;
            panBasic.Location = new System.Drawing.Point(0, 0);
            panBasic.Name = "panBasic";
            panBasic.Size = new System.Drawing.Size(1184, 185);
            panBasic.TabIndex = 0;
            // 
            // lstGridConfig
            // 
            lstGridConfig.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            lstGridConfig.Location = new System.Drawing.Point(279, 36);
            lstGridConfig.Name = "lstGridConfig";
            lstGridConfig.Size = new System.Drawing.Size(402, 22);
            lstGridConfig.TabIndex = 1;
            lstGridConfig.SelectionChanged += lstGridConfig_SelectedIndexChanged;
            // 
            // lbTargetGroup
            // 
            lbTargetGroup.AutoSize = true;
            lbTargetGroup.Location = new System.Drawing.Point(523, 71);
            lbTargetGroup.Name = "lbTargetGroup";
            lbTargetGroup.Size = new System.Drawing.Size(78, 15);
            lbTargetGroup.TabIndex = 40;
            lbTargetGroup.Text = "Target group";
            // 
            // cbTargetGroup
            // 
            cbTargetGroup.Location = new System.Drawing.Point(523, 88);
            cbTargetGroup.Name = "cbTargetGroup";
            cbTargetGroup.Size = new System.Drawing.Size(158, 22);
            cbTargetGroup.TabIndex = 39;
            cbTargetGroup.SelectionChanged += cbTargetGroup_SelectionChanged;
            // 
            // cbContractsOnly
            // 
            ap2.BackColor = System.Drawing.Color.Transparent;
            ap2.TextHAlignAsString = "Left";
            cbContractsOnly.Appearance = ap2;
            cbContractsOnly.BackColor = System.Drawing.Color.Transparent;
            cbContractsOnly.Location = new System.Drawing.Point(279, 90);
            cbContractsOnly.Name = "cbContractsOnly";
            cbContractsOnly.Size = new System.Drawing.Size(232, 19);
            cbContractsOnly.TabIndex = 36;
            cbContractsOnly.Text = "only with contract";
            // 
            // userList
            // 
            userList.AllowedUsers = null;
            userList.AutoSize = true;
            userList.BackColor = System.Drawing.Color.Transparent;
            userList.IGStyleSetName = "";
            userList.Location = new System.Drawing.Point(12, 73);
            userList.MaxSelectedUsers = int.MaxValue;
            userList.Name = "userList";
            userList.Representatives = (System.Collections.Generic.List<TelsaVio.Core.Values.UserVO>)resources.GetObject("userList.Representatives");
            userList.SelectedOrgUnits = null;
            userList.ShowChecked = false;
            userList.ShowVisible = false;
            userList.Size = new System.Drawing.Size(236, 107);
            userList.TabIndex = 0;
            userList.Type = TelsaVio.Client.Win.App.Forms.Controls.UserTypeEnum.TerritoryManagement;
            // 
            // chkNoEmptyRows
            // 
            ap3.BackColor = System.Drawing.Color.Transparent;
            ap3.TextHAlignAsString = "Left";
            chkNoEmptyRows.Appearance = ap3;
            chkNoEmptyRows.BackColor = System.Drawing.Color.Transparent;
            chkNoEmptyRows.Checked = true;
            chkNoEmptyRows.CheckState = System.Windows.Forms.CheckState.Checked;
            chkNoEmptyRows.Location = new System.Drawing.Point(279, 112);
            chkNoEmptyRows.Name = "chkNoEmptyRows";
            chkNoEmptyRows.Size = new System.Drawing.Size(232, 19);
            chkNoEmptyRows.TabIndex = 35;
            chkNoEmptyRows.Text = "no empty rows";
            // 
            // rbDistrict
            // 
            rbDistrict.AutoSize = true;
            rbDistrict.BackColor = System.Drawing.Color.Transparent;
            rbDistrict.ForeColor = System.Drawing.Color.White;
            rbDistrict.Location = new System.Drawing.Point(459, 16);
            rbDistrict.Name = "rbDistrict";
            rbDistrict.Size = new System.Drawing.Size(65, 17);
            rbDistrict.TabIndex = 34;
            rbDistrict.Text = "District";
            rbDistrict.UseVisualStyleBackColor = false;
            rbDistrict.CheckedChanged += rbTypes_CheckedChanged;
            // 
            // rbInstitution
            // 
            rbInstitution.AutoSize = true;
            rbInstitution.BackColor = System.Drawing.Color.Transparent;
            rbInstitution.ForeColor = System.Drawing.Color.White;
            rbInstitution.Location = new System.Drawing.Point(361, 16);
            rbInstitution.Name = "rbInstitution";
            rbInstitution.Size = new System.Drawing.Size(82, 17);
            rbInstitution.TabIndex = 33;
            rbInstitution.Text = "Institution";
            rbInstitution.UseVisualStyleBackColor = false;
            rbInstitution.CheckedChanged += rbTypes_CheckedChanged;
            // 
            // rbPerson
            // 
            rbPerson.AutoSize = true;
            rbPerson.BackColor = System.Drawing.Color.Transparent;
            rbPerson.Checked = true;
            rbPerson.ForeColor = System.Drawing.Color.White;
            rbPerson.Location = new System.Drawing.Point(279, 16);
            rbPerson.Name = "rbPerson";
            rbPerson.Size = new System.Drawing.Size(64, 17);
            rbPerson.TabIndex = 32;
            rbPerson.TabStop = true;
            rbPerson.Text = "Person";
            rbPerson.UseVisualStyleBackColor = false;
            rbPerson.CheckedChanged += rbTypes_CheckedChanged;
            // 
            // lblBannerSearch
            // 
            ap4.FontData.Name = "Arial";
            ap4.FontData.SizeInPoints = 14F;
            ap4.TextVAlign = Infragistics.Win.VAlign.Middle;
            lblBannerSearch.Appearance = ap4;
            lblBannerSearch.Location = new System.Drawing.Point(73, 22);
            lblBannerSearch.Name = "lblBannerSearch";
            lblBannerSearch.Size = new System.Drawing.Size(143, 44);
            lblBannerSearch.TabIndex = 13;
            lblBannerSearch.Text = "Territory Management";
            // 
            // picBoxBasic
            // 
            picBoxBasic.AutoSize = true;
            picBoxBasic.BackColor = System.Drawing.Color.Transparent;
            picBoxBasic.BorderShadowColor = System.Drawing.Color.Empty;
            picBoxBasic.Image = resources.GetObject("picBoxBasic.Image");
            picBoxBasic.Location = new System.Drawing.Point(20, 20);
            picBoxBasic.Name = "picBoxBasic";
            picBoxBasic.Size = new System.Drawing.Size(46, 46);
            picBoxBasic.TabIndex = 31;
            // 
            // schMonthViewMain
            // 
            schMonthViewMain.AllowDrop = true;
            schMonthViewMain.BackColor = System.Drawing.Color.Transparent;
            schMonthViewMain.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            schMonthViewMain.IGStyleSetName = "";
            schMonthViewMain.Location = new System.Drawing.Point(713, 34);
            schMonthViewMain.Name = "schMonthViewMain";
            schMonthViewMain.Schedule = null;
            schMonthViewMain.Size = new System.Drawing.Size(167, 136);
            schMonthViewMain.TabIndex = 28;
            schMonthViewMain.TabStop = false;
            // 
            // TMLegacyHeader
            // 
            Controls.Add(panBasic);
            Name = "TMLegacyHeader";
            Size = new System.Drawing.Size(1184, 185);
            ((System.ComponentModel.ISupportInitialize)chkAllPersonWithExpense).EndInit();
            panBasic.ResumeLayout(false);
            panBasic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)lstGridConfig).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbTargetGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbContractsOnly).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkNoEmptyRows).EndInit();
            ResumeLayout(false);
        }
    }
}
