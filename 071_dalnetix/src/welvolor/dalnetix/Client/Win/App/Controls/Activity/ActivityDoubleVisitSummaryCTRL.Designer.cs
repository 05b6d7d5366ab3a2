namespace welvolor.dalnetix.Client.Win.App.Controls.Activity
{
    public partial class ActivityDoubleVisitSummaryCTRL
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
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rep_Name", 0);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Rep_Id", 1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LINE", 2);
            this.grpSelectRepresentative = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmbRepresentative = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.panBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectRepresentative)).BeginInit();
            this.grpSelectRepresentative.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRepresentative)).BeginInit();
            this.SuspendLayout();
            // 
            // panBase
            // 
            this.panBase.Controls.Add(this.grpSelectRepresentative);
            this.panBase.Size = new System.Drawing.Size(734, 405);
            this.panBase.Controls.SetChildIndex(this.grpSelectRepresentative, 0);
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
            // grpSelectRepresentative
            // 
            this.grpSelectRepresentative.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpSelectRepresentative.Controls.Add(this.cmbRepresentative);
            this.grpSelectRepresentative.Location = new System.Drawing.Point(231, 3);
            this.grpSelectRepresentative.Name = "grpSelectRepresentative";
            this.grpSelectRepresentative.Size = new System.Drawing.Size(500, 47);
            this.grpSelectRepresentative.TabIndex = 0;
            this.grpSelectRepresentative.Text = "Select representative";
            // 
            // cmbRepresentative
            // 
            this.cmbRepresentative.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.DataType = typeof(System.Guid);
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            this.cmbRepresentative.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.cmbRepresentative.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbRepresentative.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.cmbRepresentative.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.cmbRepresentative.DisplayLayout.MaxColScrollRegions = 1;
            this.cmbRepresentative.DisplayLayout.MaxRowScrollRegions = 1;
            this.cmbRepresentative.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbRepresentative.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.cmbRepresentative.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            this.cmbRepresentative.DisplayLayout.Override.CellPadding = 0;
            this.cmbRepresentative.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.cmbRepresentative.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.cmbRepresentative.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.cmbRepresentative.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.cmbRepresentative.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.cmbRepresentative.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.cmbRepresentative.DisplayMember = "Rep_Name";
            this.cmbRepresentative.Location = new System.Drawing.Point(6, 19);
            this.cmbRepresentative.Name = "cmbRepresentative";
            this.cmbRepresentative.Size = new System.Drawing.Size(286, 22);
            this.cmbRepresentative.TabIndex = 1;
            this.cmbRepresentative.ValueMember = "Rep_Id";
            this.cmbRepresentative.Click += new System.EventHandler(this.cmbRepresentative_Click);
            // 
            // ActivityDoubleVisitSummaryCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ActivityDoubleVisitSummaryCTRL";
            this.Size = new System.Drawing.Size(734, 405);
            this.panBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtPlannedNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpSelectRepresentative)).EndInit();
            this.grpSelectRepresentative.ResumeLayout(false);
            this.grpSelectRepresentative.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbRepresentative)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpSelectRepresentative;
        private Infragistics.Win.UltraWinGrid.UltraCombo cmbRepresentative;
    }
}
