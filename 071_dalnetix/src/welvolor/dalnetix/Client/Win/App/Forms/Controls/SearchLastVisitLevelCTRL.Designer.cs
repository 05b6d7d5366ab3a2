using Dalnetix.TerritoryManagement.Settings;
using Infragistics.Win.Misc;

namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    partial class SearchLastVisitLevelCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraGroupBox grpBox_DaysFromLastVisit;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkFilterByProfile;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkRed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkBlue;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkGreen;
        private welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL multiSelectComboctrl1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private UltraLabel lblGreen;
        private UltraLabel lblBlue;
        private UltraLabel lblRed;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager1;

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
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.grpBox_DaysFromLastVisit = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblRed = new Infragistics.Win.Misc.UltraLabel();
            this.lblBlue = new Infragistics.Win.Misc.UltraLabel();
            this.lblGreen = new Infragistics.Win.Misc.UltraLabel();
            this.chkRed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkBlue = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkGreen = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkFilterByProfile = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.multiSelectComboctrl1 = new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL();
            this.ultraToolTipManager1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox_DaysFromLastVisit)).BeginInit();
            this.grpBox_DaysFromLastVisit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGreen)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkFilterByProfile)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox_DaysFromLastVisit
            // 
            this.grpBox_DaysFromLastVisit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox_DaysFromLastVisit.Controls.Add(this.lblRed);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.lblBlue);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.lblGreen);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.chkRed);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.chkBlue);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.chkGreen);
            this.grpBox_DaysFromLastVisit.Controls.Add(this.flowLayoutPanel1);
            this.grpBox_DaysFromLastVisit.Location = new System.Drawing.Point(0, 0);
            this.grpBox_DaysFromLastVisit.Name = "grpBox_DaysFromLastVisit";
            this.grpBox_DaysFromLastVisit.Size = new System.Drawing.Size(476, 151);
            this.grpBox_DaysFromLastVisit.TabIndex = 0;
            this.grpBox_DaysFromLastVisit.Text = "Days from last visit";
            // 
            // lblRed
            // 
            appearance1.BackColor = System.Drawing.Color.Red;
            this.lblRed.Appearance = appearance1;
            this.lblRed.Location = new System.Drawing.Point(151, 64);
            this.lblRed.Name = "lblRed";
            this.lblRed.Size = new System.Drawing.Size(35, 15);
            this.lblRed.TabIndex = 7;
            this.lblRed.UseAppStyling = false;
            // 
            // lblBlue
            // 
            appearance2.BackColor = System.Drawing.Color.Blue;
            this.lblBlue.Appearance = appearance2;
            this.lblBlue.Location = new System.Drawing.Point(85, 64);
            this.lblBlue.Name = "lblBlue";
            this.lblBlue.Size = new System.Drawing.Size(35, 15);
            this.lblBlue.TabIndex = 6;
            this.lblBlue.UseAppStyling = false;
            // 
            // lblGreen
            // 
            appearance3.BackColor = System.Drawing.Color.Green;
            this.lblGreen.Appearance = appearance3;
            this.lblGreen.Location = new System.Drawing.Point(24, 64);
            this.lblGreen.Name = "lblGreen";
            this.lblGreen.Size = new System.Drawing.Size(35, 15);
            this.lblGreen.TabIndex = 5;
            this.lblGreen.UseAppStyling = false;
            // 
            // chkRed
            // 
            this.chkRed.Location = new System.Drawing.Point(132, 61);
            this.chkRed.Name = "chkRed";
            this.chkRed.Size = new System.Drawing.Size(20, 20);
            this.chkRed.TabIndex = 4;
            this.chkRed.CheckedChanged += new System.EventHandler(this.chkRed_CheckedChanged);
            // 
            // chkBlue
            // 
            this.chkBlue.Location = new System.Drawing.Point(67, 61);
            this.chkBlue.Name = "chkBlue";
            this.chkBlue.Size = new System.Drawing.Size(20, 20);
            this.chkBlue.TabIndex = 3;
            this.chkBlue.CheckedChanged += new System.EventHandler(this.chkBlue_CheckedChanged);
            // 
            // chkGreen
            // 
            this.chkGreen.Location = new System.Drawing.Point(6, 61);
            this.chkGreen.Name = "chkGreen";
            this.chkGreen.Size = new System.Drawing.Size(20, 20);
            this.chkGreen.TabIndex = 2;
            this.chkGreen.CheckedChanged += new System.EventHandler(this.chkGreen_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.chkFilterByProfile);
            this.flowLayoutPanel1.Controls.Add(this.multiSelectComboctrl1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 20);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(470, 37);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // chkFilterByProfile
            // 
            this.chkFilterByProfile.AutoSize = true;
            this.chkFilterByProfile.Location = new System.Drawing.Point(3, 5);
            this.chkFilterByProfile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.chkFilterByProfile.Name = "chkFilterByProfile";
            this.chkFilterByProfile.Size = new System.Drawing.Size(80, 25);
            this.chkFilterByProfile.TabIndex = 1;
            this.chkFilterByProfile.Text = "Filter by:";
            this.chkFilterByProfile.CheckedChanged += new System.EventHandler(this.chkFilterByProfile_CheckedChanged);
            // 
            // multiSelectComboctrl1
            // 
            this.multiSelectComboctrl1.AutoSize = true;
            this.multiSelectComboctrl1.Location = new System.Drawing.Point(90, 3);
            this.multiSelectComboctrl1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.multiSelectComboctrl1.MinimumSize = new System.Drawing.Size(100, 21);
            this.multiSelectComboctrl1.Name = "multiSelectComboctrl1";
            this.multiSelectComboctrl1.Size = new System.Drawing.Size(100, 29);
            this.multiSelectComboctrl1.TabIndex = 5;
            this.multiSelectComboctrl1.SelectionChanged += new welvolor.dalnetix.Client.Win.Base.Controls.MultiSelectComboCTRL.MultiComboSelectionChangedEventHandler(this.multiSelectComboctrl1_SelectionChanged);
            // 
            // ultraToolTipManager1
            // 
            this.ultraToolTipManager1.ContainingControl = this;
            // 
            // SearchLastVisitLevelCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpBox_DaysFromLastVisit);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Size = new System.Drawing.Size(300, 100);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox_DaysFromLastVisit)).EndInit();
            this.grpBox_DaysFromLastVisit.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkRed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkBlue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkGreen)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkFilterByProfile)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
