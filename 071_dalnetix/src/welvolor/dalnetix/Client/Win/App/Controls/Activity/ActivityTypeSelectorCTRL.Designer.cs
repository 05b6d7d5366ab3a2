using welvolor.dalnetix.Client.Win.Base.Controls;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;

namespace welvolor.dalnetix.Client.Win.App.Controls.Activity {
    partial class ActivityTypeSelectorCTRL {
        private System.ComponentModel.IContainer components;
        private UltraListView ultraListViewActivityType;
        private UltraGroupBox ultraGroupBoxMain;
        private ImprovedPanelCTRL panActivityDetail;
        private UltraLabel Activity_lblCaption;
        private UltraLabel lblActivityType;

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            UltraListViewSubItemColumn ultraListViewSubItemColumn1 = new UltraListViewSubItemColumn("SubItemColumn 0");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraListViewActivityType = new UltraListView();
            this.ultraGroupBoxMain = new UltraGroupBox();
            this.panActivityDetail = new ImprovedPanelCTRL(this.components);
            this.lblActivityType = new UltraLabel();
            this.Activity_lblCaption = new UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewActivityType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxMain)).BeginInit();
            this.ultraGroupBoxMain.SuspendLayout();
            this.panActivityDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraListViewActivityType
            // 
            this.ultraListViewActivityType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraListViewActivityType.ItemSettings.SelectionType = SelectionType.Single;
            this.ultraListViewActivityType.Location = new System.Drawing.Point(3, 16);
            this.ultraListViewActivityType.Name = "ultraListViewActivityType";
            this.ultraListViewActivityType.Size = new System.Drawing.Size(593, 166);
            ultraListViewSubItemColumn1.Key = "SubItemColumn 0";
            this.ultraListViewActivityType.SubItemColumns.AddRange(new UltraListViewSubItemColumn[] {
            ultraListViewSubItemColumn1});
            this.ultraListViewActivityType.TabIndex = 0;
            this.ultraListViewActivityType.View = UltraListViewStyle.Icons;
            this.ultraListViewActivityType.ViewSettingsDetails.CheckBoxStyle = CheckBoxStyle.CheckBox;
            this.ultraListViewActivityType.ItemSelectionChanged += new ItemSelectionChangedEventHandler(this.ultraListViewActivityType_ItemSelectionChanged);
            this.ultraListViewActivityType.ColumnResized += new ColumnResizedEventHandler(this.ultraListViewActivityType_ColumnResized);
            // 
            // ultraGroupBoxMain
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraGroupBoxMain.Appearance = appearance1;
            this.ultraGroupBoxMain.Controls.Add(this.ultraListViewActivityType);
            this.ultraGroupBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBoxMain.Location = new System.Drawing.Point(0, 41);
            this.ultraGroupBoxMain.Name = "ultraGroupBoxMain";
            this.ultraGroupBoxMain.Size = new System.Drawing.Size(599, 185);
            this.ultraGroupBoxMain.TabIndex = 0;
            this.ultraGroupBoxMain.Text = "Select an activity type";
            // 
            // panActivityDetail
            // 
            this.panActivityDetail.BackColor = System.Drawing.Color.Transparent;
            this.panActivityDetail.Controls.Add(this.lblActivityType);
            this.panActivityDetail.Controls.Add(this.Activity_lblCaption);
            this.panActivityDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.panActivityDetail.Location = new System.Drawing.Point(0, 0);
            this.panActivityDetail.Name = "panActivityDetail";
            this.panActivityDetail.Size = new System.Drawing.Size(599, 41);
            this.panActivityDetail.TabIndex = 1;
            // 
            // lblActivityType
            // 
            this.lblActivityType.AutoSize = true;
            this.lblActivityType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblActivityType.Location = new System.Drawing.Point(101, 10);
            this.lblActivityType.Name = "lblActivityType";
            this.lblActivityType.Size = new System.Drawing.Size(113, 21);
            this.lblActivityType.TabIndex = 1;
            this.lblActivityType.Text = "[Activity Type]";
            // 
            // Activity_lblCaption
            // 
            this.Activity_lblCaption.AutoSize = true;
            this.Activity_lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.Activity_lblCaption.Location = new System.Drawing.Point(15, 10);
            this.Activity_lblCaption.Name = "Activity_lblCaption";
            this.Activity_lblCaption.Size = new System.Drawing.Size(66, 21);
            this.Activity_lblCaption.TabIndex = 0;
            this.Activity_lblCaption.Text = "Activity:";
            // 
            // ActivityTypeSelectorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBoxMain);
            this.Controls.Add(this.panActivityDetail);
            this.Name = "ActivityTypeSelectorCTRL";
            this.Size = new System.Drawing.Size(599, 226);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewActivityType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBoxMain)).EndInit();
            this.ultraGroupBoxMain.ResumeLayout(false);
            this.panActivityDetail.ResumeLayout(false);
            this.panActivityDetail.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
