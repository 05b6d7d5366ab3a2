using welvolor.dalnetix.Client.Win.Base.Controls;

namespace TelsaVio.Client.Win.App.Forms.Activity
{
    partial class PlanEventMultiDoubleVisitFRM
    {
        /// <summary>
        /// Reguired field for Designer
        /// </summary>
        private System.ComponentModel.IContainer components;


        #region Designer generated code
        /// <summary>
        /// Reguired method for DesignerSupport -  method Designer.
        /// Method not modify with code edited :-)
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanEventMultiDoubleVisitFRM));
            this.panInfo = new ImprovedPanelCTRL();
            this.PlanEventMultiDoubleVisit_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.panFooter = new ImprovedPanelCTRL();
            this.btnGenerate = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.panel1 = new ImprovedPanelCTRL();
            this.ultraGridDoubleVisit = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.panInfo.SuspendLayout();
            this.panFooter.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDoubleVisit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // panInfo
            // 
            this.panInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panInfo.Controls.Add(this.PlanEventMultiDoubleVisit_lblCaption);
            this.panInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panInfo.Location = new System.Drawing.Point(0, 0);
            this.panInfo.Name = "panInfo";
            this.panInfo.Size = new System.Drawing.Size(535, 46);
            this.panInfo.TabIndex = 0;
            // 
            // PlanEventMultiDoubleVisit_lblCaption
            // 
            this.PlanEventMultiDoubleVisit_lblCaption.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold);
            this.PlanEventMultiDoubleVisit_lblCaption.Location = new System.Drawing.Point(145, 12);
            this.PlanEventMultiDoubleVisit_lblCaption.Name = "PlanEventMultiDoubleVisit_lblCaption";
            this.PlanEventMultiDoubleVisit_lblCaption.Size = new System.Drawing.Size(320, 23);
            this.PlanEventMultiDoubleVisit_lblCaption.TabIndex = 0;
            this.PlanEventMultiDoubleVisit_lblCaption.Text = "Enter multiple double visit";
            // 
            // panFooter
            // 
            this.panFooter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panFooter.Controls.Add(this.btnGenerate);
            this.panFooter.Controls.Add(this.btnCancel);
            this.panFooter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panFooter.Location = new System.Drawing.Point(0, 343);
            this.panFooter.Name = "panFooter";
            this.panFooter.Size = new System.Drawing.Size(535, 43);
            this.panFooter.TabIndex = 1;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenerate.Location = new System.Drawing.Point(321, 11);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(90, 25);
            this.btnGenerate.TabIndex = 29;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(433, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 28;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ultraGridDoubleVisit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 46);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(535, 297);
            this.panel1.TabIndex = 2;
            // 
            // ultraGridDoubleVisit
            // 
            this.ultraGridDoubleVisit.DataSource = this.ultraDataSource1;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ultraGridDoubleVisit.DisplayLayout.Appearance = appearance1;
            this.ultraGridDoubleVisit.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ultraGridDoubleVisit.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridDoubleVisit.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance4.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridDoubleVisit.DisplayLayout.GroupByBox.Appearance = appearance4;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridDoubleVisit.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.ultraGridDoubleVisit.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance11.BackColor2 = System.Drawing.SystemColors.Control;
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ultraGridDoubleVisit.DisplayLayout.GroupByBox.PromptAppearance = appearance11;
            this.ultraGridDoubleVisit.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGridDoubleVisit.DisplayLayout.MaxRowScrollRegions = 1;
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            appearance2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ultraGridDoubleVisit.DisplayLayout.Override.ActiveCellAppearance = appearance2;
            appearance8.BackColor = System.Drawing.SystemColors.Highlight;
            appearance8.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ultraGridDoubleVisit.DisplayLayout.Override.ActiveRowAppearance = appearance8;
            this.ultraGridDoubleVisit.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridDoubleVisit.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance6.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGridDoubleVisit.DisplayLayout.Override.CardAreaAppearance = appearance6;
            appearance9.BorderColor = System.Drawing.Color.Silver;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ultraGridDoubleVisit.DisplayLayout.Override.CellAppearance = appearance9;
            this.ultraGridDoubleVisit.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridDoubleVisit.DisplayLayout.Override.CellPadding = 0;
            appearance10.BackColor = System.Drawing.SystemColors.Control;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.ultraGridDoubleVisit.DisplayLayout.Override.GroupByRowAppearance = appearance10;
            appearance13.TextHAlignAsString = "Left";
            this.ultraGridDoubleVisit.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.ultraGridDoubleVisit.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridDoubleVisit.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.XPThemed;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.Color.Silver;
            this.ultraGridDoubleVisit.DisplayLayout.Override.RowAppearance = appearance12;
            this.ultraGridDoubleVisit.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance14.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ultraGridDoubleVisit.DisplayLayout.Override.TemplateAddRowAppearance = appearance14;
            this.ultraGridDoubleVisit.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ultraGridDoubleVisit.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGridDoubleVisit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGridDoubleVisit.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGridDoubleVisit.Location = new System.Drawing.Point(0, 0);
            this.ultraGridDoubleVisit.Name = "ultraGridDoubleVisit";
            this.ultraGridDoubleVisit.Size = new System.Drawing.Size(535, 297);
            this.ultraGridDoubleVisit.TabIndex = 0;
            this.ultraGridDoubleVisit.Text = "ultraGrid1";
            this.ultraGridDoubleVisit.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.ultraGridDoubleVisit_BeforeRowsDeleted);
            this.ultraGridDoubleVisit.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridDoubleVisit_CellListSelect);
            this.ultraGridDoubleVisit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGridDoubleVisit_KeyPress);
            this.ultraGridDoubleVisit.AfterRowsDeleted += new System.EventHandler(this.ultraGridDoubleVisit_AfterRowsDeleted);
            // 
            // ultraDataSource1
            // 
            this.ultraDataSource1.UseBindingSource = true;
            // 
            // PlanEventMultiDoubleVisitFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(535, 386);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panFooter);
            this.Controls.Add(this.panInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PlanEventMultiDoubleVisitFRM";
            this.Text = "PlanEventMultiDoubleVisitFRM";
            this.panInfo.ResumeLayout(false);
            this.panFooter.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridDoubleVisit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private ImprovedPanelCTRL panInfo;
        private ImprovedPanelCTRL panFooter;
        private Infragistics.Win.Misc.UltraLabel PlanEventMultiDoubleVisit_lblCaption;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private ImprovedPanelCTRL panel1;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridDoubleVisit;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private Infragistics.Win.Misc.UltraButton btnGenerate;
    }
}
